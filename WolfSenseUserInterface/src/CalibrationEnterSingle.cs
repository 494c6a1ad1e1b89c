/*
 * Takes a reference value typed by the user, stores it as the low set point, and then asks the
 * probe for its factory reading to pair with it. Next parses and stores the value, locks the entry
 * box and arms timerStartCal. The timer tick calls StartCalibration and GetFactoryValue, fills the
 * calibration's error point, temperature and time, and for index 0 sends SetCalibration before
 * closing with OK or Cancel. Calibration must be assigned before the form loads, because Load
 * reads it directly, and WolfActionProcessor before Next is pressed. The caption bar's input mode
 * is started when the entry box gains focus and ended when it loses focus or the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Shared.DSII;
using com.PrineRex.WolfSenseUserInterface;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Wizard step where the user enters a measured reference value. It reads the probe's factory
    /// value and stores the pair as the low calibration point.
    /// </summary>
    public class CalibrationEnterSingle : System.Windows.Forms.Form, IWolfDialog, ICalibrationWizardDialog
    {
        /// <summary>
        /// Provides the WolfCoreProcessor through which every probe call in the timer tick is made;
        /// it is set only through the write-only property.
        /// </summary>
        private WolfActionProcessor _actionprocessor;
        /// <summary>
        /// Created in SetupWolfDialog; its StartInput and EndInput calls bracket typing in
        /// textBox1.
        /// </summary>
        private WolfCaptionBar _wolfcaptionbar;

        /// <summary>
        /// Shared with the other wizard steps; this step writes SetpointLow, ErrorpointLow,
        /// CalCompleteLow, CalDateTime, CalTemp and ErrorpointHigh.
        /// </summary>
        private Calibration _calibration;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelWolfDialog;
        private MultiPlatformTextDisplay textBoxInfo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// No interval is set, so it ticks at the Windows Forms default; the handler disables it on
        /// its first tick, which makes each press of Next run the probe sequence once.
        /// </summary>
        private System.Windows.Forms.Timer timerStartCal;

        private bool _calibrationgood = true;
        /// <summary>
        /// Filled in Load from the calibration's unit and shown in label1 beside the entry box.
        /// </summary>
        private string _unitname = "";

        public CalibrationEnterSingle()
        {
            InitializeComponent();
            SetupWolfDialog();
        }
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _actionprocessor = value;
            }
        }

        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoWidthScreen);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, WolfFormStyles.ClientAreaOptions.LeftAndBottomCaptionSets_Splash);
            
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.None);

            WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, false);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
            WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, true);

            _wolfcaptionbar.AutoSetControlWidth(textBoxInfo);

            // Buttons must be added before CreateLayoutGrid builds the grid; controls are
            // positioned only after that.
            LayoutGrid laygrid = new LayoutGrid(this, panelWolfDialog, 9, 5);

            laygrid.Buttons.AddButton(buttonCancel);
            laygrid.Buttons.AddButton(buttonBack);
            laygrid.Buttons.AddButton(buttonNext);
            laygrid.CreateLayoutGrid();

            laygrid.PositionControl(textBoxInfo, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.Normal);

            // The entry box and the unit label share one row, so the unit reads directly after the
            // typed number.
            laygrid.PositionControl(textBox1, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal,
                 LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Leave, 1);
            laygrid.PositionControl(label1, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);

        }
        private void DisplayError(string err)
        {
            WolfMessageBox.DisplayMessage(this, err, "Calibration", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
        }
        private void DisplayInfo(string mess)
        {
            WolfMessageBox.DisplayMessage(this, mess, "Information", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
        }

        public Calibration Calibration
        {
            get
            {
                return _calibration;
            }
            set
            {
                _calibration = value;
            }
        }

        /// <summary>
        /// The text is trimmed before parsing, so " 1013.2 " is handled the same as "1013.2".
        /// </summary>
        private void buttonNext_Click_1(object sender, System.EventArgs e)
        {
            string s = textBox1.Text.Trim();

            try
            {
                // Any parse failure keeps the dialog open with the entry left editable.
                double d = Parser.AutoSenseDouble(s);
                // Only the set point is stored here; the factory reading it is compared with is
                // fetched later in the timer tick.
                _calibration.SetpointLow = d;
            }
            catch
            {
                DisplayError("Invalid set point entered.");
                return;
            }
            textBox1.Enabled = false;
            textBoxInfo.Text = "Please wait...";

            // The probe calls run from a timer tick so that "Please wait..." is painted first.
            timerStartCal.Enabled = true;

        }
        private void CalibrationMeasure_Load(object sender, System.EventArgs e)
        {
            Units units = new Units();
            _unitname = units.LookupUnitName(_calibration.Unit);
            label1.Text = _unitname;

            string text = "";
            // Only index 0 of a barometric sensor gets a prompt; otherwise the info text is left
            // empty.
            if ((_calibration.CurrentCalIndex == 0) &&
                (Sensors.IsBarometricPressure(_calibration.Sensor)))
            {
                text = "Enter the measured Barometric pressure below and press NEXT.";
            }
            textBoxInfo.Text = text;
            textBoxInfo.FontSize = FontManager.FontSize.Small;
            textBoxInfo.CutOff = 275;

            // Clears the designer placeholder "textBox1" so the entry starts empty.
            textBox1.Text = "";

        }

        /// <summary>
        /// The steps run in a fixed order: start calibration on the probe, read the factory value,
        /// then store the pair.
        /// </summary>
        private void timerStartCal_Tick(object sender, System.EventArgs e)
        {
            timerStartCal.Enabled = false;

            Response resp = null;
            Parameters parm;

            parm = new Parameters();
            parm.Add("probeid", _calibration.ProbeID);

            // The StartCalibration result is overwritten straight away and never checked.
            resp = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "StartCalibration", parm);

            parm = new Parameters();
            parm.Add("channel", _calibration.Channel);

            resp = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "GetFactoryValue", parm);

            // When GetFactoryValue is not OK, none of the calibration fields are changed and its
            // response goes straight to the error checks below.
            if (resp.IsOK)
            {
                try
                {
                    double rawvalue = Parser.WolfCoreDouble(resp.GetData("raw_value"));
                    // display_value is parsed only so that a malformed value raises and takes the
                    // error path; the result is discarded.
                    Parser.WolfCoreDouble(resp.GetData("display_value"));
                    double caltemp = Parser.WolfCoreDouble(resp.GetData("temperature"));

                    // The probe's raw factory reading becomes the error point, and the set point
                    // typed in is measured against it.
                    _calibration.ErrorpointLow = rawvalue;
                    _calibration.CalCompleteLow = true;
                    _calibration.CalDateTime = DateTime.Now;
                    _calibration.CalTemp = caltemp;

                    // This single-point entry never takes a high point, so its error point is
                    // reset to zero.
                    _calibration.ErrorpointHigh = 0.0;

                }
                catch
                {
                    // Returns without setting a DialogResult, so the dialog stays open.
                    DisplayError("Unable to set barometric pressure.");
                    return;
                }
            }

            // For a nonzero index, resp is still the GetFactoryValue result, so its error state
            // decides the outcome below.
            if (resp.IsOK && (_calibration.CurrentCalIndex == 0))
            {
                // Sends the same fields as the per-sensor zero call in CalibrationCommit, but with
                // the typed set point and the factory reading in place of 0.0 and a stored error
                // point.
                parm = new Parameters();
                parm.Add("sensor", _calibration.Sensor);
                parm.Add("index", (int)(_calibration.CurrentCalIndex));
                parm.Add("filter", 3); // for DSII and SNTP
                parm.Add("setpoint", _calibration.SetpointLow);
                parm.Add("errorpoint", _calibration.ErrorpointLow);
                parm.Add("temperature", _calibration.CalTemp);
                parm.Add("unit", _calibration.Unit);
                parm.Add("stabtime", _calibration.StabilityTime);
                parm.Add("gwserialnum", (double)_calibration.GWSerial);
                resp = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "SetCalibration", parm);
            }

            // Guards against SafeFunctionCall returning no response at all.
            if (resp == null)
            {
                DisplayError("Unable to store calibration data!");
                return;
            }

            // A storage error closes the step with Cancel rather than leaving it open for a retry.
            if (resp.IsError)
            {
                DisplayError("An error occured while storing calibration information.");
                this.DialogResult = DialogResult.Cancel;
                return;
            }

            // Hands control back to the wizard with the calibration filled in; closing also raises
            // Closing, which ends caption input.
            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Ends caption input even when the form closes while the entry box still has focus, so
        /// that input mode does not outlive the form.
        /// </summary>
        private void CalibrationEnterSingle_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _wolfcaptionbar.EndInput();
        }

        /// <summary>
        /// Starts caption bar input while the user types the value; LostFocus ends it again.
        /// </summary>
        private void textBox1_GotFocus(object sender, EventArgs e)
        {
            _wolfcaptionbar.StartInput();
        }

        private void textBox1_LostFocus(object sender, EventArgs e)
        {
            _wolfcaptionbar.EndInput();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBoxInfo = new MultiPlatformTextDisplay();
            this.timerStartCal = new System.Windows.Forms.Timer();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonBack
            // 
            this.buttonBack.DialogResult = System.Windows.Forms.DialogResult.No;
            this.buttonBack.Location = new System.Drawing.Point(73, 211);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(64, 39);
            this.buttonBack.TabIndex = 5;
            this.buttonBack.Text = "<< Back";
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(143, 211);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(64, 39);
            this.buttonNext.TabIndex = 4;
            this.buttonNext.Text = "Next >>";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click_1);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(3, 211);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(64, 39);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.label1);
            this.panelWolfDialog.Controls.Add(this.textBox1);
            this.panelWolfDialog.Controls.Add(this.textBoxInfo);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonNext);
            this.panelWolfDialog.Controls.Add(this.buttonBack);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(210, 252);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(135, 153);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 20);
            this.label1.Text = "labelUnits";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(28, 151);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(100, 23);
            this.textBox1.TabIndex = 20;
            this.textBox1.Text = "textBox1";
            this.textBox1.GotFocus += new System.EventHandler(this.textBox1_GotFocus);
            this.textBox1.LostFocus += new System.EventHandler(this.textBox1_LostFocus);
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Location = new System.Drawing.Point(2, 4);
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.Size = new System.Drawing.Size(203, 118);
            this.textBoxInfo.TabIndex = 19;
            // 
            // timerStartCal
            // 
            this.timerStartCal.Tick += new System.EventHandler(this.timerStartCal_Tick);
            // 
            // CalibrationEnterSingle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(214, 256);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationEnterSingle";
            this.Text = "Measure";
            this.Load += new System.EventHandler(this.CalibrationMeasure_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CalibrationEnterSingle_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
