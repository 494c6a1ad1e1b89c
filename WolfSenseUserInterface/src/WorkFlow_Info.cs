/*
 * Shows an information-only workflow step as a modal dialog with Back, Next and Cancel buttons.
 * The caller sets Data and calls Go, which puts Caption in the title and InfoLine in a read-only
 * text box, shows the dialog and maps the button pressed to a WorkFlowResults value. Each button
 * handler only sets DialogResult, which closes the modal form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Analysis;
using com.PrineRex.Utilities;


namespace com.PrineRex.WolfSenseUserInterface
{
    public class WorkFlow_Info : System.Windows.Forms.Form, IWolfDialog, IWorkFlow
    {
        WolfCaptionBar  _wolfcaptionbar;
	    
        private System.Windows.Forms.Button    buttonCancel;
        private System.Windows.Forms.Button    buttonNext;
        private System.Windows.Forms.Button    buttonBack;
        private System.Windows.Forms.Panel panelWolfDialog;

        private System.ComponentModel.IContainer components = null;

        private WorkFlowData _data;
        
        private System.Windows.Forms.TextBox textBox1;

        public WorkFlow_Info()
        {
            InitializeComponent();
            // SetupWolfDialog runs before the color copy that follows, so the text box takes the
            // form's color as it stands after styling.
            SetupWolfDialog();
            //
            //Retrofit for colors
            //
            textBox1.BackColor = this.BackColor;
        }

        public void SetupWolfDialog()
        {
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoWidthScreen);

            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            WolfFormStyles.SetStyle(this);

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar. ButtonType.None);

            WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, false);
            WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next,  true);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel,  false);


            _wolfcaptionbar.AutoSetControlWidth(textBox1);

            // Buttons go to the layout in Cancel, Back, Next order and are arranged by the single
            // Layout call that follows.
            WolfButtonLayout buttonlayout = new WolfButtonLayout(this.panelWolfDialog);

            buttonlayout.AddButton(buttonCancel);
            buttonlayout.AddButton(buttonBack);
            buttonlayout.AddButton(buttonNext);

            buttonlayout.Layout();
        }

        public WorkFlowData Data
        {
            get {return _data;}
            set{_data = value;}
        }

        public WorkFlowResults Go()
        {
            try
            {
                // Without Data there is nothing to show, so Error is returned and the dialog is
                // never opened.
                if (_data == null) return WorkFlowResults.Error;
                this.Text = _data.Caption;
                textBox1.Text = _data.InfoLine;
                DialogResult d = this.ShowDialog();
                // Yes means Next and No means Back, matching the click handlers below; any other
                // result, or any exception, falls through to Error.
                if (d == DialogResult.Cancel) 
                    return WorkFlowResults.Cancel;
                else if (d == DialogResult.Yes)
                    return WorkFlowResults.Next;
                else if (d == DialogResult.No)
                    return WorkFlowResults.Back;
            }
            catch {}
            return WorkFlowResults.Error;
        }

        #region Event Handlers 
        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it and becomes the value
        /// ShowDialog returns in Go.
        /// </summary>
        private void buttonNext_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
        }

        private void buttonBack_Click(object sender, System.EventArgs e)
        {
             this.DialogResult = DialogResult.No;
       }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region Windows Forms Designer generated code
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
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
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(8, 186);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(57, 38);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(156, 186);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(68, 38);
            this.buttonNext.TabIndex = 4;
            this.buttonNext.Text = "Next >>";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonBack
            // 
            this.buttonBack.Location = new System.Drawing.Point(82, 186);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(68, 38);
            this.buttonBack.TabIndex = 3;
            this.buttonBack.Text = "<< Back";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.textBox1);
            this.panelWolfDialog.Controls.Add(this.buttonNext);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonBack);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(233, 232);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(8, 6);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(216, 174);
            this.textBox1.TabIndex = 6;
            this.textBox1.Text = "textBox1";
            // 
            // WorkFlow_Info
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 239);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WorkFlow_Info";
            this.Text = "WorkFlow_Info";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
