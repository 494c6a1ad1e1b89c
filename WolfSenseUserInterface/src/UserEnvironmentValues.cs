/*
 * A modal dialog for editing the ambient values held in UserEnvironmentData. The constructor shows
 * the stored values in three text boxes. Update parses them back into the data object and sends
 * each one to the probe through DoUpdate. Closing the form for any reason saves the data object to
 * the registry. The caption bar and both buttons end the dialog by setting DialogResult, which
 * closes it and so triggers that save. DoUpdate is static, so it works on any UserEnvironmentData
 * without the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class UserEnvironmentValues : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{       
        private WolfCaptionBar _wolfcaptionbar;
        private WolfActionProcessor _actionprocessor;

	    private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.TextBox textBoxHumidity;
        private System.Windows.Forms.TextBox textBoxTemp;
        private System.Windows.Forms.Label labelBarometric;
        private System.Windows.Forms.Label labelHumidity;
        private System.Windows.Forms.Label labelTemp;
        private System.Windows.Forms.TextBox textBoxBarometric;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelUnitsBarometric;
        private System.Windows.Forms.Label labelUnitsHumidity;
        private System.Windows.Forms.Label labelUnitsTemp;
        private System.Windows.Forms.Label labelInfo;
        
        /// <summary>
        /// This is created with the form, so it has already read the registry before Init copies
        /// its values into the text boxes.
        /// </summary>
        UserEnvironmentData _ued = new UserEnvironmentData();

        public UserEnvironmentValues(WolfActionProcessor ap)
		{
		    _actionprocessor = ap;
		    
			// The controls must exist before the handlers below are attached and before
			// SetupWolfDialog styles, sizes and lays them out.
			InitializeComponent();

		    this.Closing += new CancelEventHandler(UserEnvironmentValues_Closing);
		    
            this.textBoxTemp.KeyPress += new KeyPressEventHandler(this.textDouble_KeyPress);
            this.textBoxHumidity.KeyPress += new KeyPressEventHandler(this.textDouble_KeyPress);
            this.textBoxBarometric.KeyPress += new KeyPressEventHandler(this.textDouble_KeyPress);
        
            SetupWolfDialog();

            Init();
		}
        
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(this._wolfcaptionbar_CaptionButtonClicked);
            _wolfcaptionbar.AutoSetControlWidth(labelInfo);
            _wolfcaptionbar.AutoSetControlWidth(labelTemp);
            _wolfcaptionbar.AutoSetControlWidth(labelHumidity);
            _wolfcaptionbar.AutoSetControlWidth(labelBarometric);
            _wolfcaptionbar.AutoSetControlWidth(textBoxTemp);
            _wolfcaptionbar.AutoSetControlWidth(textBoxHumidity);
            _wolfcaptionbar.AutoSetControlWidth(textBoxBarometric);

            WolfButtonLayout wbl = new WolfButtonLayout(panelWolfDialog);
            wbl.AddButton(buttonCancel);
            wbl.AddButton(buttonUpdate);
            wbl.Layout();

            WolfFormStyles.SetButtonText(this.buttonCancel, WolfFormStyles.ButtonText.Close, false);
        }
        
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            // Passes the caption button's result through unchanged. Setting DialogResult on a
            // modal form closes it, which runs the Closing handler.
            this.DialogResult = arg.result; 
        }
        public WolfActionProcessor WolfActionProcessor
        {
            set{ _actionprocessor = value; }
        }

        private void Init()
        {
            labelInfo.Text = "Ambient values used in unit conversions and compensation calculations.";                
            WolfRegistry r = new WolfRegistry("Probe");
            
            textBoxTemp.Text = this._ued.Temperature.ToString();
            textBoxHumidity.Text = _ued.Humidity.ToString();
            textBoxBarometric.Text = _ued.Barometric.ToString();
        }
        
        private void UserEnvironmentValues_Closing(object sender, CancelEventArgs e)
        {
            // Runs on every close, Cancel included. Only Update changes _ued, so a Cancel with no
            // earlier Update writes back the values loaded at start.
            this._ued.Save();
        }
        
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            // Parsed before DoUpdate so the probe receives numbers. If DoUpdate fails, the dialog
            // stays open, but _ued already holds the new values and the next close saves them.
            _ued.SetFromStrings(this.textBoxTemp.Text, this.textBoxHumidity.Text, this.textBoxBarometric.Text);
            if(DoUpdate(_actionprocessor, _ued))
            {
                this.DialogResult = DialogResult.OK;
            }
        }
        
        /// <summary>
        /// Sends temperature, then humidity, then barometric as three UpdateEnvironmentValue calls,
        /// each with its own sensor and unit codes and level 2. It returns false at the first call
        /// that is not OK, and calls made before that one stay applied. It returns true only when
        /// all three succeed.
        /// </summary>
        public static bool DoUpdate(WolfActionProcessor ap, UserEnvironmentData ued)
        {
            Parameters parameters = new Parameters();
            parameters.Add("sensor", 0);
            parameters.Add("unit", 0);
            parameters.Add("level", 2);
            parameters.Add("value", ued.Temperature);
            if(ap.WolfCoreProcessor.SafeFunctionCall("Probe", "UpdateEnvironmentValue",parameters).IsOK == false)
                return false;
            
            parameters = new Parameters();
            parameters.Add("sensor", 1);
            parameters.Add("unit", 3);
            parameters.Add("level", 2);
            parameters.Add("value", ued.Humidity);
            if(ap.WolfCoreProcessor.SafeFunctionCall("Probe", "UpdateEnvironmentValue",parameters).IsOK == false)
                return false;
            
            
            parameters = new Parameters();
            parameters.Add("sensor", 136);
            parameters.Add("unit", 55);
            parameters.Add("level", 2);
            parameters.Add("value", ued.Barometric);
            if(ap.WolfCoreProcessor.SafeFunctionCall("Probe", "UpdateEnvironmentValue",parameters).IsOK == false)
                return false;
            
            return true;
        }

        private void textDouble_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Lets through digits, backspace (char 8) and '.'. Any other key is marked handled, so
            // the text box ignores it.
            if(e.KeyChar < '0' || e.KeyChar > '9')
            {
                if(e.KeyChar != 8 && e.KeyChar != '.')
                    e.Handled = true;
            }
        }



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit dispose; the base form then
			// releases its own resources in both cases.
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
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelUnitsBarometric = new System.Windows.Forms.Label();
            this.labelUnitsHumidity = new System.Windows.Forms.Label();
            this.labelUnitsTemp = new System.Windows.Forms.Label();
            this.labelBarometric = new System.Windows.Forms.Label();
            this.labelHumidity = new System.Windows.Forms.Label();
            this.labelTemp = new System.Windows.Forms.Label();
            this.textBoxBarometric = new System.Windows.Forms.TextBox();
            this.textBoxHumidity = new System.Windows.Forms.TextBox();
            this.textBoxTemp = new System.Windows.Forms.TextBox();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.labelInfo);
            this.panelWolfDialog.Controls.Add(this.buttonUpdate);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.labelUnitsBarometric);
            this.panelWolfDialog.Controls.Add(this.labelUnitsHumidity);
            this.panelWolfDialog.Controls.Add(this.labelUnitsTemp);
            this.panelWolfDialog.Controls.Add(this.labelBarometric);
            this.panelWolfDialog.Controls.Add(this.labelHumidity);
            this.panelWolfDialog.Controls.Add(this.labelTemp);
            this.panelWolfDialog.Controls.Add(this.textBoxBarometric);
            this.panelWolfDialog.Controls.Add(this.textBoxHumidity);
            this.panelWolfDialog.Controls.Add(this.textBoxTemp);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(3, 4);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(235, 35);
            this.labelInfo.Text = "label1";
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(172, 231);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(66, 42);
            this.buttonUpdate.TabIndex = 12;
            this.buttonUpdate.Text = "Update";
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(100, 231);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(66, 42);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelUnitsBarometric
            // 
            this.labelUnitsBarometric.Location = new System.Drawing.Point(150, 147);
            this.labelUnitsBarometric.Name = "labelUnitsBarometric";
            this.labelUnitsBarometric.Size = new System.Drawing.Size(36, 20);
            this.labelUnitsBarometric.Text = "mbar";
            // 
            // labelUnitsHumidity
            // 
            this.labelUnitsHumidity.Location = new System.Drawing.Point(150, 99);
            this.labelUnitsHumidity.Name = "labelUnitsHumidity";
            this.labelUnitsHumidity.Size = new System.Drawing.Size(36, 20);
            this.labelUnitsHumidity.Text = "%";
            // 
            // labelUnitsTemp
            // 
            this.labelUnitsTemp.Location = new System.Drawing.Point(150, 50);
            this.labelUnitsTemp.Name = "labelUnitsTemp";
            this.labelUnitsTemp.Size = new System.Drawing.Size(36, 20);
            this.labelUnitsTemp.Text = "°C";
            // 
            // labelBarometric
            // 
            this.labelBarometric.Location = new System.Drawing.Point(29, 147);
            this.labelBarometric.Name = "labelBarometric";
            this.labelBarometric.Size = new System.Drawing.Size(76, 20);
            this.labelBarometric.Text = "Barometric";
            // 
            // labelHumidity
            // 
            this.labelHumidity.Location = new System.Drawing.Point(29, 99);
            this.labelHumidity.Name = "labelHumidity";
            this.labelHumidity.Size = new System.Drawing.Size(76, 20);
            this.labelHumidity.Text = "Humidity";
            // 
            // labelTemp
            // 
            this.labelTemp.Location = new System.Drawing.Point(29, 50);
            this.labelTemp.Name = "labelTemp";
            this.labelTemp.Size = new System.Drawing.Size(86, 20);
            this.labelTemp.Text = "Temperature";
            // 
            // textBoxBarometric
            // 
            this.textBoxBarometric.Location = new System.Drawing.Point(29, 170);
            this.textBoxBarometric.Name = "textBoxBarometric";
            this.textBoxBarometric.Size = new System.Drawing.Size(137, 23);
            this.textBoxBarometric.TabIndex = 2;
            this.textBoxBarometric.Text = "textBox1";
            // 
            // textBoxHumidity
            // 
            this.textBoxHumidity.Location = new System.Drawing.Point(29, 121);
            this.textBoxHumidity.Name = "textBoxHumidity";
            this.textBoxHumidity.Size = new System.Drawing.Size(137, 23);
            this.textBoxHumidity.TabIndex = 1;
            this.textBoxHumidity.Text = "textBox2";
            // 
            // textBoxTemp
            // 
            this.textBoxTemp.Location = new System.Drawing.Point(29, 73);
            this.textBoxTemp.Name = "textBoxTemp";
            this.textBoxTemp.Size = new System.Drawing.Size(137, 23);
            this.textBoxTemp.TabIndex = 0;
            this.textBoxTemp.Text = "textBox1";
            // 
            // UserEnvironmentValues
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 298);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserEnvironmentValues";
            this.Text = "Environment Values";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion
	}
}
