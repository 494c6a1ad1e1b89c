/*
 * Shows a dialog with three radio buttons for choosing the fan behaviour, preloaded from
 * WolfPackFan.Setting when the form is built. The caption bar's OK button and the form's OK button
 * both run DoOK. DoOK maps the checked button back to a fan state, stores it, flushes the user
 * registry keys and applies the mode straight away. It uses the action processor to learn whether
 * the logger is running.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Summary description for FanControl.
    /// </summary>
    public class FanControl : System.Windows.Forms.Form, IWolfDialog, IActionDialog
    {
        /// <summary>
        /// DoOK reads LoggerControl from this, so it must be set by the time OK is pressed.
        /// </summary>
        WolfActionProcessor _actionprocessor;
        WolfCaptionBar _wolfcaptionbar;

        /// <summary>
        /// Write-only; it replaces the processor given to the constructor, so later OK clicks read
        /// the logger state from the new one.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set { _actionprocessor = value; }
        }


        public FanControl(WolfActionProcessor ap)
        {
            _actionprocessor = ap;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Must follow InitializeComponent because it styles, sizes and lays out
            // panelWolfDialog and buttonOK, which exist only after that call.
            SetupWolfDialog();

            WolfPackFan.WolfPackFanState fanstate = WolfPackFan.Setting;
            // All three are cleared first, so a stored state that matches none of the checks below
            // leaves nothing selected.
            radioButtonFanOff.Checked = false;
            radioButtonFanOn.Checked = false;
            radioButtonFanLogging.Checked = false;
            if (fanstate == WolfPackFan.WolfPackFanState.AlwaysOff)
                radioButtonFanOff.Checked = true;
            if (fanstate == WolfPackFan.WolfPackFanState.AlwaysOn)
                radioButtonFanOn.Checked = true;
            if (fanstate == WolfPackFan.WolfPackFanState.OnWhileLogging)
                radioButtonFanLogging.Checked = true;

        }

        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);

            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            // The caption bar's Ok button is routed to DoOK, so closing from the caption saves the
            // choice just as the OK button does.
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);

            WolfButtonLayout buttonlayout = new WolfButtonLayout(panelWolfDialog);
            buttonlayout.AddButton(buttonOK);
            buttonlayout.Layout();

        }


        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            DoOK();
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            DoOK();
        }

        private void DoOK()
        {
            // Starts at OnWhileLogging, so that state is saved when its own button is checked and
            // also when no button is checked.
            WolfPackFan.WolfPackFanState fanstate = WolfPackFan.WolfPackFanState.OnWhileLogging;
            if (radioButtonFanOn.Checked)
                fanstate = WolfPackFan.WolfPackFanState.AlwaysOn;
            if (radioButtonFanOff.Checked)
                fanstate = WolfPackFan.WolfPackFanState.AlwaysOff;
            WolfPackFan.Setting = fanstate;
            FlushRegistry.FlushUserRegistryKeys();
            // Runs after the new setting is stored, so the mode applied now reflects the new
            // choice together with whether the logger is running.
            WolfPackFan.SetCurrentFanMode(_actionprocessor.LoggerControl.IsLoggerRunning());
            // Setting DialogResult closes a modally shown form and reports OK to the caller.
            DialogResult = DialogResult.OK;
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
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.radioButtonFanOff = new System.Windows.Forms.RadioButton();
            this.radioButtonFanOn = new System.Windows.Forms.RadioButton();
            this.radioButtonFanLogging = new System.Windows.Forms.RadioButton();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.radioButtonFanLogging);
            this.panelWolfDialog.Controls.Add(this.radioButtonFanOn);
            this.panelWolfDialog.Controls.Add(this.radioButtonFanOff);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(8, 9);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(224, 264);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(141, 206);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(70, 46);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // radioButtonFanOff
            // 
            this.radioButtonFanOff.Location = new System.Drawing.Point(14, 27);
            this.radioButtonFanOff.Name = "radioButtonFanOff";
            this.radioButtonFanOff.Size = new System.Drawing.Size(172, 20);
            this.radioButtonFanOff.TabIndex = 1;
            this.radioButtonFanOff.Text = "Fan Always Off";
            // 
            // radioButtonFanOn
            // 
            this.radioButtonFanOn.Location = new System.Drawing.Point(14, 53);
            this.radioButtonFanOn.Name = "radioButtonFanOn";
            this.radioButtonFanOn.Size = new System.Drawing.Size(172, 20);
            this.radioButtonFanOn.TabIndex = 2;
            this.radioButtonFanOn.Text = "Fan Always On";
            // 
            // radioButtonFanLogging
            // 
            this.radioButtonFanLogging.Location = new System.Drawing.Point(14, 79);
            this.radioButtonFanLogging.Name = "radioButtonFanLogging";
            this.radioButtonFanLogging.Size = new System.Drawing.Size(197, 20);
            this.radioButtonFanLogging.TabIndex = 3;
            this.radioButtonFanLogging.Text = "Fan On While Logging";
            // 
            // FanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(242, 276);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FanControl";
            this.Text = "Fan Control";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.RadioButton radioButtonFanOff;
        private System.Windows.Forms.RadioButton radioButtonFanOn;
        private System.Windows.Forms.RadioButton radioButtonFanLogging;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
