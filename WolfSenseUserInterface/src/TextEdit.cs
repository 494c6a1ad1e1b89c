/*
 * A resizable multiline text editor that can load a file and save it back as UTF-16. Both
 * constructors call Init, which builds the controls. Init then calls SetupWolfDialog to style the
 * form, restore its last size from the "UI" registry keys and hook resizing and closing, and
 * starts a one-shot timer that moves focus to the text. OK, from the button or the caption bar,
 * writes the file only when a file name is held and the editor is not read-only, then closes. The
 * outer window size is saved back to the registry on FormClosing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using System.Text;


namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Resizable text editor dialog.
	/// </summary>
    public class TextEdit : System.Windows.Forms.Form,IWolfDialog,IResizableDialog
    {
        /// <summary>
        /// Blocks only the save in buttonOK_Click. Editing in the text box is still allowed.
        /// </summary>
        private bool _readonly = false;
        /// <summary>
        /// Null means OK closes without writing anything.
        /// </summary>
        private string _filename;
        private WolfCaptionBar _wolfcaptionbar;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Panel panelEdit;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Timer timerFocus;
        private System.Windows.Forms.Panel panelRightButtons;
        private System.Windows.Forms.Panel panelWolfDialog;

        /// <summary>
        /// With no file bound, OK only closes. The caller reads or sets the text through Value.
        /// </summary>
        public TextEdit(string caption)
        {
            this.Init();
            Text = caption;
        }
        /// <summary>
        /// The file is read as UTF-16 (Encoding.Unicode) and written back the same way. Any failure
        /// to read leaves the editor read-only with no file name, so OK then just closes. A file that
        /// is there with the read-only attribute can be viewed but not saved.
        /// </summary>
        public TextEdit(string caption, string filename)
        {
            this.Init();
            Text = caption;
            _filename = filename;

            try
            {
                this.Value = FileRelated.ReadTextFromFile(filename, Encoding.Unicode);
                FileInfo file = new FileInfo(filename);
                // The read-only attribute is checked only after a successful read, so a read
                // failure goes to the catch below.
                if (file.Exists && (file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    _readonly = true;
                }
                _wolfcaptionbar.StartInput();
            }
            catch
            {
                _readonly = true;
                _filename = null;
            }

        }

        // Initializes dialog
        private void Init()
        {
            // Order matters: the controls must exist before SetupWolfDialog, and the layout uses
            // the client size that SetupWolfDialog has just set.
            InitializeComponent();
            SetupWolfDialog();
            this.LayoutSize(this.ClientSize);

            textBox1.Font = FontManager.GetScalableFont();

            // The handler is attached here rather than in the designer, so the tick can detach it
            // and dispose the timer.
            timerFocus.Tick += new System.EventHandler(this.timerFocus_Tick);
            this.timerFocus.Enabled = true;
        }
        /// <summary>
        /// Setting false does not enable saving after a failed load, because the file name is null
        /// then.
        /// </summary>
        public bool ReadOnly
        {
           set { _readonly = value; }
        }

        /// <summary>
        /// Setting the text also restarts caption-bar input. Getting it returns the live text box
        /// contents.
        /// </summary>
        public string Value
        {
            set 
            { 
                textBox1.Text = value; 
                _wolfcaptionbar.StartInput();
            }
            get
            { 
                return this.textBox1.Text; 
            }
        }


        /// <summary>
        /// Also called by the caption-bar handler with null event args, so it must not use them.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if ((_filename != null) && (!_readonly))
            {
                FileRelated.WriteTextFile(_filename, Value, false, Encoding.Unicode);
            }
            this.DialogResult = DialogResult.OK;
        }

        private void TextEdit_Resize(object sender, System.EventArgs e)
        {
            this.LayoutSize(this.ClientSize);
        }

        /// <summary>
        /// Fits the panels to the given client size. With a height of 267, the edit panel is 267 -
        /// 60 - 5 = 202 high and the button panel is 60. On a Laptop screen the edit height becomes
        /// 267 - 105 = 162 instead. Both widths are the working panel's width minus 5.
        /// </summary>
        public void LayoutSize(Size sz)
        {
            int screenwidth = sz.Width;
            int screenheight = sz.Height;

            int padding = 5;

            int ibuttonheight = 60;

            // Called first so that panelWolfDialog.Width, used below, reflects the current size.
            WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);// set working client size for the screen size

            panelEdit.Size = new Size(this.panelWolfDialog.Width - 5, screenheight - ibuttonheight - padding);


            panelButtons.Size = new Size(this.panelWolfDialog.Width - 5, ibuttonheight);

            if (WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.Laptop)
            {
                panelEdit.Height = sz.Height - 105;
            }

            // Docking is applied after sizing. Bottom and Top docking keep the heights set above
            // and stretch the panels across the width.
            panelButtons.Dock = DockStyle.Bottom;
            panelEdit.Dock = DockStyle.Top;

            
            panelRightButtons.Dock = DockStyle.Right;
            panelRightButtons.Dock = DockStyle.Right;
        }

        private void TextEdit_Closing(object sender, CancelEventArgs e)
        {
           _wolfcaptionbar.EndInput(); 
        }


        public void SetupWolfDialog()
        {
            // These styling calls run before the caption bar is created, and the border and box
            // settings below come after them, so those are the values that remain.
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoBig);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            WolfFormStyles.SetStyle(this);

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok); // create caption bar with system menu and "Ok" button


            WolfFormStyles.SetStyle(this);

            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, true); 
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false); 

            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(this._wolfcaptionbar_CaptionButtonClicked);

            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.MinimizeBox = false;
            this.ControlBox = true;

            this.Resize += new EventHandler(this.TextEdit_Resize);
            this.FormClosing += new FormClosingEventHandler(this.TextEdit_FormClosing);

            // When no values are stored, the window defaults to 450 by 340.
            WolfRegistry reg = new WolfRegistry("UI");
            int x = (int)reg.GetRegistryItem("TextEditX", 450);
            int y = (int)reg.GetRegistryItem("TextEditY", 340);

            // Lays out again explicitly after the restored size is applied.
            this.Size = new Size(x, y);
            LayoutSize(this.ClientSize);
        }

        /// <summary>
        /// Saves the outer Size, not ClientSize, to match what SetupWolfDialog restores with
        /// this.Size.
        /// </summary>
        private void TextEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            WolfRegistry reg = new WolfRegistry("UI");
            reg.WriteRegistryItem("TextEditX", this.Size.Width);
            reg.WriteRegistryItem("TextEditY", this.Size.Height);
        }

        /// <summary>
        /// Only OK is handled here. Other caption results do not close the form from this handler.
        /// </summary>
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            if (arg.result == DialogResult.OK)
            {
                this.buttonOK_Click(this, null);			// proccess button code			
            }
        }

        /// <summary>
        /// Runs once: the timer detaches and disposes itself, then puts the caret after the last
        /// character and focuses the text box. If selecting at the end throws, the caret goes to
        /// the start instead.
        /// </summary>
        private void timerFocus_Tick(object sender, System.EventArgs e)
        {
            this.timerFocus.Enabled = false;
            this.timerFocus.Tick -= new System.EventHandler(this.timerFocus_Tick);

            this.timerFocus.Dispose();
            this.timerFocus = null;

            try
            {
                textBox1.Select(textBox1.Text.Length,0);
            }
            catch
            {
                textBox1.Select(0,0);
            }
            textBox1.Focus();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }



        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextEdit));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panelEdit = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelRightButtons = new System.Windows.Forms.Panel();
            this.timerFocus = new System.Windows.Forms.Timer();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.panelEdit.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelRightButtons.SuspendLayout();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(301, 174);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "textBox";
            // 
            // panelEdit
            // 
            this.panelEdit.Controls.Add(this.textBox1);
            this.panelEdit.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEdit.Location = new System.Drawing.Point(0, 0);
            this.panelEdit.Name = "panelEdit";
            this.panelEdit.Size = new System.Drawing.Size(301, 174);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(5, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 39);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(83, 6);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 39);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.panelRightButtons);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 210);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(301, 50);
            // 
            // panelRightButtons
            // 
            this.panelRightButtons.Controls.Add(this.buttonCancel);
            this.panelRightButtons.Controls.Add(this.buttonOK);
            this.panelRightButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRightButtons.Location = new System.Drawing.Point(139, 0);
            this.panelRightButtons.Name = "panelRightButtons";
            this.panelRightButtons.Size = new System.Drawing.Size(162, 50);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.panelEdit);
            this.panelWolfDialog.Controls.Add(this.panelButtons);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(301, 260);
            // 
            // TextEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(308, 267);
            this.Controls.Add(this.panelWolfDialog);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextEdit";
            this.Text = "TextEdit";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TextEdit_Closing);
            this.Resize += new System.EventHandler(this.TextEdit_Resize);
            this.panelEdit.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelRightButtons.ResumeLayout(false);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
