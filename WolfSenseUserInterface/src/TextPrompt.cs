/*
 * A modal prompt for one line of text, with a minimum length and optional file-name validation.
 * Both constructors go through Init, which stores the keyboard type before SetupWolfDialog because
 * the caption bar is built with it. OK, from the button or the caption bar, runs DoOK. DoOK trims
 * the text, checks it and sets DialogResult only when every check passes. Otherwise it shows the
 * error and keeps the dialog open. Cancel closes through button2's designer DialogResult, and a
 * one-shot timer focuses the text box after construction.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Text Entry box
	/// </summary>
	public class TextPrompt : System.Windows.Forms.Form,IWolfDialog
    {
        private WolfCaptionBar _wolfcaptionbar;
        /// <summary>
        /// Supplies the default caption and message for the single-argument constructor, with the
        /// given fallbacks when a key has no string.
        /// </summary>
        private WolfSenseResources _generalresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.General);
        private WolfSenseResources _errorresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.Error);

        private UniversalInputPanel.KeyboardType _keytype;

        /// <summary>
        /// A value of zero or less turns the minimum-length check off.
        /// </summary>
        private int _min = -1;
        private string _error = "";
        /// <summary>
        /// Written on every OK attempt, including failed ones. So after a failed check followed by
        /// Cancel, Value still returns the trimmed text.
        /// </summary>
        private string _data = "";
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label labelInstruct;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.Timer timerFocus;
        private System.Windows.Forms.Panel panelWolfDialog;
        /// <summary>
        /// Defaults to false, so file-name checking is off unless the property is set.
        /// </summary>
        private bool _validatefilename;

        /// <summary>
        /// Constructor for TextPrompt.
        /// </summary>
        ///	<param name="prompt">Text to display for control. Defaults: ENTRY, ENTERVALUE</param>
		public TextPrompt(string prompt)
		{
            // Uses an empty default value, no minimum, at most 100 characters and the text
            // keyboard.
            Init(_generalresources.GetString("ENTRY", "Entry"),prompt,"",_generalresources.GetString("ENTERVALUE","Please enter a value"), -1, 100, com.PrineRex.WolfSenseUserInterface.UniversalInputPanel.KeyboardType.Text);
		}

        /// <summary>
        /// Constructor for TextPrompt.
        /// </summary>
        ///	<param name="caption">Title</param>
        ///	<param name="prompt">Text to display for control</param>
        ///	<param name="def">Default value</param>
        /// <param name="error">Error to show when text length &lt; min</param>
        ///	<param name="min">Minium acceptable value</param>
        ///	<param name="max">Maximum acceptable value</param>
        ///	<param name="type">Input type of keyboard</param>
		public TextPrompt(string caption,string prompt,string def, string error, int min, int max,UniversalInputPanel.KeyboardType type)
		{
            Init(caption,prompt,def,error, min, max, type);
		}

        /// <summary>
        /// Initialize Prompt
        /// </summary>
        ///	<param name="caption">Title</param>
        ///	<param name="prompt">Text to display for control</param>
        ///	<param name="def">Default value</param>
        /// <param name="error">Error to show when text length &lt; min</param>
        ///	<param name="min">Minium acceptable value</param>
        ///	<param name="max">Maximum acceptable value</param>
        ///	<param name="type">Input type of keyboard</param>
        protected void Init(string caption,string prompt,string def, string error, int min, int max,UniversalInputPanel.KeyboardType type)
		{

            // Must be set before SetupWolfDialog, which passes it to the caption bar.
            _keytype = type;

			InitializeComponent();
            SetupWolfDialog();

			labelInstruct.Text = prompt;
            textBox.Text = def;
            // MaxLength caps typing in the box. The minimum is only enforced in DoOK.
            textBox.MaxLength = max;
            _min = min;
            _error = error;

            this.Text = caption;

            this.timerFocus.Tick += new System.EventHandler(this.timerFocus_Tick);
            _wolfcaptionbar.StartInput(true);

            this.timerFocus.Enabled = true;

        }

        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);	// set the dialog style
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 5);// set working client size for the screen size

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, WolfCaptionBar.KeyboardMode.Auto, WolfCaptionBar.ButtonType.Ok, _keytype); // create caption bar
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(this._wolfcaptionbar_CaptionButtonClicked);

            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false); 
            WolfFormStyles.SetButtonText(button2, WolfFormStyles.ButtonText.Cancel, false); 


            // Buttons are registered with the grid before CreateLayoutGrid. The other three
            // controls then fill rows from the top.
            LayoutGrid layoutgrid = new LayoutGrid(this, panelWolfDialog, 6, 3);// create layout grid for screen size
            layoutgrid.Buttons.AddButton(this.button2);
            layoutgrid.Buttons.AddButton(this.buttonOK);
            layoutgrid.CreateLayoutGrid();

            layoutgrid.PositionControl(this.labelInstruct, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.AutoScale);
            layoutgrid.PositionControl(this.textBox, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            layoutgrid.PositionControl(this.labelError, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
        }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            if (arg.result == DialogResult.OK)
            {
                this.DoOK();		// proccess button code
            }
        }
        /// <summary>
        /// Only true has an effect. Setting false never clears a mask that was already set.
        /// </summary>
        public bool Password
        {
            set
            {
                if (value)
                {
                    textBox.PasswordChar = '*';
                }
            }
        }

        /// <summary>
        /// Set to true if the text should be validated as a filename
        /// </summary>
        public bool ValidateFileName
        {
            set { _validatefilename = value; }
        }
            

        /// <summary>
        /// Gets value text entered by user.
        /// </summary>
        public string Value
		{
			get { return _data; }
		}

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            this.DoOK();    // proccess OK
        }

        private void DoOK()
        {
            // TrimEnd with an empty array removes trailing white-space, so "abc  " becomes "abc"
            // before the length is checked.
            _data = textBox.Text.TrimEnd(new char[]{});

            // For example, with min 3 the text "ab" shows the error and the dialog stays open.
            if (_min>0)
            {
                if (_data.Length<_min)
                {
                    this.labelError.Text = this._error;
                    return;
                }
            }

            if (_validatefilename)
            {
                if (!FileRelated.IsSafeName(_data))
                {
                    // The fallback message is stored in _error, so later minimum-length failures
                    // show it as well.
                    if (_error == null || _error.Length == 0)
                    {
                        _error = "Invalid characters in the location name. Can not contain chracters:" + FileRelated.GetBadCharsForDisplay(false);
                    }
                    this.labelError.Text = this._error;
                    return;
                }
            }


            // This is reached only when every enabled check passes.
            this.DialogResult = DialogResult.OK;
        }

        private void TextPrompt_Closing(object sender, CancelEventArgs e)
        {
            _wolfcaptionbar.EndInput();
        }

        /// <summary>
        /// Runs once: the timer detaches and disposes itself, then focuses the text box.
        /// </summary>
        private void timerFocus_Tick(object sender, System.EventArgs e)
        {
            this.timerFocus.Enabled = false;
            this.timerFocus.Tick -= new System.EventHandler(timerFocus_Tick);

            this.timerFocus.Dispose();
            this.timerFocus = null;

            this.textBox.Focus();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.buttonOK = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.labelInstruct = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.labelError = new System.Windows.Forms.Label();
            this.timerFocus = new System.Windows.Forms.Timer();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(148, 162);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(81, 39);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(63, 162);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(81, 39);
            this.button2.TabIndex = 1;
            this.button2.Text = "Cancel";
            // 
            // labelInstruct
            // 
            this.labelInstruct.Location = new System.Drawing.Point(10, 7);
            this.labelInstruct.Name = "labelInstruct";
            this.labelInstruct.Size = new System.Drawing.Size(225, 51);
            // 
            // textBox
            // 
            this.textBox.Location = new System.Drawing.Point(16, 62);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(195, 23);
            this.textBox.TabIndex = 3;
            // 
            // labelError
            // 
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(10, 90);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(225, 42);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.textBox);
            this.panelWolfDialog.Controls.Add(this.labelError);
            this.panelWolfDialog.Controls.Add(this.labelInstruct);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Controls.Add(this.button2);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(246, 211);
            // 
            // TextPrompt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(255, 219);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextPrompt";
            this.Text = "Entry";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TextPrompt_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		
	}
}
