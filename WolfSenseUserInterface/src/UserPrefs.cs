/*
 * A preferences dialog for three interface settings stored under the "UI" registry key: the
 * short-name checkbox, the menu font size and the reading font size. The constructor loads the
 * stored values into the controls and records the starting font indexes. DoOK runs from either the
 * OK button or the caption button. It writes all three settings back, warns when the menu font
 * changed, asks the probe for full readings and closes with OK. Cancel closes through the
 * DialogResult set on it in the designer, so nothing is written.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class UserPrefs : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
        WolfActionProcessor _actionprocessor;
        WolfCaptionBar _wolfcaptionbar ;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxShortNames;
        private System.Windows.Forms.Label labelSize;
        private System.Windows.Forms.ComboBox comboBoxFontSize;
        private System.Windows.Forms.ComboBox comboBoxRdgFont;
        private System.Windows.Forms.Label label2;
        
        public WolfActionProcessor WolfActionProcessor
        {
            set{ _actionprocessor = value; }
        }

        /// <summary>
        /// Holds the index read from the registry at construction. DoOK compares it with the
        /// current selection to decide whether to show the restart message. It is -1 only until the
        /// constructor overwrites it.
        /// </summary>
        public int _selectedfont = -1;
        public int _selectedrdgfont = -1;

        public UserPrefs(WolfActionProcessor ap)
		{
            this._actionprocessor = ap;

            InitializeComponent();

            // Runs after InitializeComponent, because it styles and lays out the controls that
            // call creates.
            this.SetupWolfDialog(); 
                        
            WolfRegistry r = new WolfRegistry("UI");
            // Stored as an int flag with a default of 1. Any non-zero value checks the box.
            this.checkBoxShortNames.Checked = ((int)r.GetRegistryItem("ShortChemNames", 1) != 0);

            this.comboBoxFontSize.DropDownStyle = ComboBoxStyle.DropDownList ; 
            comboBoxFontSize.Items.Add("Normal");
            comboBoxFontSize.Items.Add("Large");
            comboBoxFontSize.Items.Add("X-Large");
            _selectedfont = ((int)r.GetRegistryItem("MenuFontSize", 0));
            // The stored index maps straight onto the three items added above: 0 for Normal up to
            // 2 for the largest size.
            comboBoxFontSize.SelectedIndex = _selectedfont;

            comboBoxRdgFont.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRdgFont.Items.Add("Normal");
            comboBoxRdgFont.Items.Add("Large");
            comboBoxRdgFont.Items.Add("X Large");

            _selectedrdgfont = ((int)r.GetRegistryItem("bigfonts", 0));
            comboBoxRdgFont.SelectedIndex = _selectedrdgfont;

            // Away from the PC platform both font lists stay visible but cannot be changed, so
            // DoOK writes back the indexes that were loaded.
            if (WolfSensePlatform.Platform != Platform.PC)
            {
                comboBoxFontSize.Enabled = false;
                comboBoxRdgFont.Enabled = false;
            }
        }
        public void SetupWolfDialog()
        {
            
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);

            _wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(this._wolfcaptionbar_CaptionButtonClicked);


            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
            
            
            WolfButtonLayout bLayout = 
                new WolfButtonLayout(this.panelWolfDialog);
            bLayout.AddButton(buttonCancel);
            bLayout.AddButton(buttonOK);
            bLayout.Layout();
        }
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            // The caption bar's OK button saves in exactly the same way as the OK button.
            this.DoOK();
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.labelSize = new System.Windows.Forms.Label();
            this.comboBoxFontSize = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxShortNames = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxRdgFont = new System.Windows.Forms.ComboBox();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.comboBoxRdgFont);
            this.panelWolfDialog.Controls.Add(this.label2);
            this.panelWolfDialog.Controls.Add(this.labelSize);
            this.panelWolfDialog.Controls.Add(this.comboBoxFontSize);
            this.panelWolfDialog.Controls.Add(this.label1);
            this.panelWolfDialog.Controls.Add(this.checkBoxShortNames);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(238, 296);
            // 
            // labelSize
            // 
            this.labelSize.Location = new System.Drawing.Point(3, 126);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(80, 20);
            this.labelSize.Text = "Menu Font:";
            // 
            // comboBoxFontSize
            // 
            this.comboBoxFontSize.Location = new System.Drawing.Point(100, 123);
            this.comboBoxFontSize.Name = "comboBoxFontSize";
            this.comboBoxFontSize.Size = new System.Drawing.Size(128, 23);
            this.comboBoxFontSize.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(39, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(187, 41);
            this.label1.Text = "Chemical symbols and abbreviations will be used instead of longer parameter names.";
            // 
            // checkBoxShortNames
            // 
            this.checkBoxShortNames.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.checkBoxShortNames.Location = new System.Drawing.Point(14, 30);
            this.checkBoxShortNames.Name = "checkBoxShortNames";
            this.checkBoxShortNames.Size = new System.Drawing.Size(210, 20);
            this.checkBoxShortNames.TabIndex = 2;
            this.checkBoxShortNames.Text = "Display shorter parameter names.";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(74, 242);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 38);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "button2";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(152, 242);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 38);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "button1";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 155);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 20);
            this.label2.Text = "Reading Font:";
            // 
            // comboBoxRdgFont
            // 
            this.comboBoxRdgFont.Location = new System.Drawing.Point(100, 152);
            this.comboBoxRdgFont.Name = "comboBoxRdgFont";
            this.comboBoxRdgFont.Size = new System.Drawing.Size(128, 23);
            this.comboBoxRdgFont.TabIndex = 6;
            // 
            // UserPrefs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(246, 307);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserPrefs";
            this.Text = "UserPrefs";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion
        
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            this.DoOK();
        }
        private void DoOK()
        {
            WolfRegistry r = new WolfRegistry("UI");
            // The checkbox is stored as 1 or 0, matching the int that the constructor reads back.
            int data = 0;
            if (this.checkBoxShortNames.Checked == true)
                data = 1;
            r.WriteRegistryItem("ShortChemNames", data);

            r.WriteRegistryItem("MenuFontSize", comboBoxFontSize.SelectedIndex);
            r.WriteRegistryItem("bigfonts", comboBoxRdgFont.SelectedIndex);

            // Only a menu font change shows the restart message. A reading font change is saved
            // without one.
            if (_selectedfont != this.comboBoxFontSize.SelectedIndex)
            {
                WolfMessageBox.DisplayMessage(this, "Font changes will not take effect until you restart the program.", "Restart Required", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
            }
            
            if(_actionprocessor != null)
            {
            // Skipped when no action processor was supplied. The request carries no parameters.
            _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "RequestFullReadings", null);
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
