/*
 * Final step of a calibration wizard. On load it shows a summary of the adjustments held in the
 * Calibration object. Pressing Send starts a one-shot timer, whose tick either finishes at once
 * for simulated probes or starts SubThread on a background thread. SubThread sends the calibration
 * commands through the action processor and reports only through the shared fields
 * _subthreadrunning, _subthreadstatus, _suberrormessage and _dsiiwascalibrated. A second timer
 * polls those fields on the UI thread and then shows success or failure. Both Calibration and
 * WolfActionProcessor must be set before the form loads and Send is pressed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using com.PrineRex.Shared;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Shared.DSII;


namespace com.PrineRex.WolfSenseUserInterface
{
    public class CalibrationCommit : System.Windows.Forms.Form, IWolfDialog, ICalibrationWizardDialog
    {
        /// <summary>
        /// Set from the UpdateOEMConstants result only, so it is true only for DSII probes whose
        /// OEM update succeeded; the success path then shows the restart notice.
        /// </summary>
        private bool _dsiiwascalibrated = false;
        private WolfActionProcessor _actionprocessor;
        private WolfCaptionBar _wolfcaptionbar;
        private Calibration _calibration;
        /// <summary>
        /// True after a successful or simulated send; buttonCancel_Click uses it to skip the "not
        /// sent" confirmation.
        /// </summary>
        private bool _sendsuccessful = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.Timer timerSend;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button buttonBack;

        /// <summary>
        /// Polls the background thread every 500 ms once it is started; its Tick is wired in the
        /// constructor because the timer is created here rather than by the designer.
        /// </summary>
        private Timer _threadtimer = new Timer();

        /// <summary>
        /// Progress text shown while sending; each poll tick appends one dot.
        /// </summary>
        private string _timertext = "";
        /// <summary>
        /// Written by SubThread and read by the UI timer; it starts true, and any failed step sets
        /// it false so later steps are skipped.
        /// </summary>
        private bool _subthreadstatus = true;

        /// <summary>
        /// True while SubThread runs; reset in its finally block so polling ends even after an
        /// exception.
        /// </summary>
        private bool _subthreadrunning = false;
        private System.Threading.Thread _subthread = null;

        /// <summary>
        /// Holds the StoreCalibration error text only; on failure it is shown in the WolfBar.
        /// </summary>
        private string _suberrormessage = "";

        public CalibrationCommit()
        {
            InitializeComponent();
            SetupWolfDialog();

            buttonBack.Enabled = false;

            VoiceOver.Play(VoiceOver.VoiceOverTypes.PleaseConfirm, false);

            _threadtimer.Tick += new System.EventHandler(this._threadtimer_Tick);

        }
        /// <summary>
        /// Write-only. SubThread and the failure path dereference it, so it must be set before Send
        /// is pressed.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _actionprocessor = value;
            }
        }
        /// <summary>
        /// The text box fills the top of the grid at four rows' height, and the Send button sits
        /// centred on the next row, two units wide; Back and Cancel go into the grid's button set.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, WolfFormStyles.ClientAreaOptions.LeftAndBottomCaptionSets_Splash);

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

            WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, false);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);

            _wolfcaptionbar.AutoSetControlWidth(textBox1);

            LayoutGrid laygrid = new LayoutGrid(this, panelWolfDialog, 6, 4);
            laygrid.Buttons.AddButton(buttonBack);
            laygrid.Buttons.AddButton(buttonCancel);
            laygrid.CreateLayoutGrid();

            laygrid.PositionControl(textBox1, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Quadruple, LayoutGrid.FontSizeMode.Normal);
            laygrid.PositionControl(buttonSend, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal,
                LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Center, 2);

            buttonSend.BackColor = Color.Green;
        }

        /// <summary>
        /// ShowSummary reads this during Load, so it must be assigned before the form is shown.
        /// </summary>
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

        private void DisplayError(string err)
        {
            WolfMessageBox.DisplayMessage(this, err, "Calibration", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
        }

        /// <summary>
        /// Hides Send and disables every button so the user can neither leave nor resend during the
        /// transfer. The work itself is deferred to timerSend's tick, so this handler returns and
        /// the new text can paint first.
        /// </summary>
        private void buttonSend_Click(object sender, System.EventArgs e)
        {
            buttonBack.Enabled = false;
            buttonCancel.Enabled = false;
            buttonSend.Enabled = false;
            buttonSend.Visible = false;

            if (DSIIConstants.IsDSIIProbeID(_calibration.ProbeID))
            {
                _timertext = "Sending information to Smart Sensor(s)... Please wait ";
            }
            else
            {
                _timertext = "Sending information to probe... Please wait ";
            }

            textBox1.Text = _timertext;
            timerSend.Enabled = true;

            buttonSend.Enabled = false;

        }
        /// <summary>
        /// Runs on a background thread and touches no controls. It sends SetCalibration for each
        /// enabled zero sensor, then StoreCalibration, WriteCalibrationToProbe, and
        /// UpdateOEMConstants for DSII probes.
        /// </summary>
        private void SubThread()
        {
            _subthreadrunning = true;
            _subthreadstatus = true;

            try
            {
                Response resp;
                Parameters parm;

                // Multiple-zero mode sends one SetCalibration per enabled sensor with setpoint 0
                // and that sensor's error point. After one call fails, the loop still runs but
                // makes no further calls.
                if (_calibration.MultipleZero)
                {
                    for (int i = 0; i < _calibration.MultiZeroCount; i++)
                    {
                        if (_calibration.MultiZeroEnabled[i])
                        {
                            parm = new Parameters();
                            parm.Add("sensor", _calibration.MultiZeroSensors[i]);
                            parm.Add("index", 0);
                            parm.Add("filter", 3); // for DSII and SNTP
                            parm.Add("setpoint", 0.0);
                            parm.Add("errorpoint", _calibration.MultiZeroErrorPoints[i]);
                            parm.Add("temperature", _calibration.CalTemp);
                            parm.Add("unit", _calibration.Unit);
                            parm.Add("stabtime", _calibration.StabilityTime);
                            parm.Add("gwserialnum", (double)_calibration.GWSerial);

                            if (_subthreadstatus)
                            {
                                resp = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "SetCalibration", parm);
                                _subthreadstatus = resp.IsOK;
                            }
                        }
                    }
                }

                // StoreCalibration runs even if a SetCalibration failed. Its error text is kept
                // and logged as Critical when the response is an error.
                parm = new Parameters();
                parm.Add("filter", 3);

                resp = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "StoreCalibration", parm);

                _suberrormessage = resp.ErrorMessage;

                WolfErrorLog.ErrorMessageLevel elev = WolfErrorLog.ErrorMessageLevel.Normal;
                if (resp.IsError)
                {
                    elev = WolfErrorLog.ErrorMessageLevel.Critical;
                }
                _actionprocessor.ErrorLogger.Log(elev, "Store Calibration: " + resp.ErrorMessage);

                // Writing to the probe needs every earlier step to have succeeded. Example: if
                // sensor 2's SetCalibration fails, the store still runs, the write is skipped, and
                // the UI reports an error.
                if (_subthreadstatus && (resp.IsOK))
                {
                    parm = new Parameters();
                    parm.Add("filter", 3);

                    resp = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "WriteCalibrationToProbe", parm);
                   
                    _subthreadstatus = resp.IsOK;

                    elev = WolfErrorLog.ErrorMessageLevel.Normal;
                    if (resp.IsError)
                    {
                        elev = WolfErrorLog.ErrorMessageLevel.Critical;
                    }
                    _actionprocessor.ErrorLogger.Log(elev, "Write Calibration: " + resp.ErrorMessage);

                }

                // Here resp is the write response, because a false status from a skipped write
                // already stops this block.
                if (DSIIConstants.IsDSIIProbeID(_calibration.ProbeID) && (_subthreadstatus) && (resp.IsOK))
                {
                    parm = new Parameters();
                    parm.Add("probeid", _calibration.ProbeID);
                    parm.Add("enable", false);
                    parm.Add("mode", "USER");

                    // The GW serial is sent only for a single-sensor calibration that is not a
                    // factory reset.
                    if (!_calibration.MultipleZero && !_calibration.FactoryReset)
                    {
                        parm.Add("gwserialnum", (double)_calibration.GWSerial);
                    }

                    resp = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "UpdateOEMConstants", parm);

                    _subthreadstatus = resp.IsOK;

                    _dsiiwascalibrated = resp.IsOK;

                    elev = WolfErrorLog.ErrorMessageLevel.Normal;
                    if (resp.IsError)
                    {
                        elev = WolfErrorLog.ErrorMessageLevel.Critical;
                    }
                    _actionprocessor.ErrorLogger.Log(elev, "Update OEM: " + resp.ErrorMessage);

                }

            }
            catch
            {
                // Any exception counts as failure; _suberrormessage keeps whatever
                // StoreCalibration set, if it ran.
                _subthreadstatus = false;
            }
            finally
            {
                _subthreadrunning = false;
            }

        }

        /// <summary>
        /// One-shot: the timer disables itself first so it cannot fire again while this tick runs
        /// modal message boxes or starts the thread.
        /// </summary>
        private void timerSend_Tick(object sender, System.EventArgs e)
        {
            timerSend.Enabled = false;

            // Simulated probes get no commands. The send still counts as successful, so Cancel
            // won't warn, and the dialog closes with Yes to calibrate more or OK to finish.
            if (_calibration.Simulated)
            {
                textBox1.Text = "Simulated probes are attached. No calibration performed.";

                _sendsuccessful = true;

                this.buttonBack.Enabled = false;
                this.buttonSend.Enabled = false;

                if (DialogResult.Yes == WolfMessageBox.DisplayMessage(this, "Simulated probes are attached. No calibration performed.\r\n\r\nCalibrate additional parameters?", 
                    "Calibration", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                {
                    this.DialogResult = DialogResult.Yes;
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
                return;
            }

            VoiceOver.Play(VoiceOver.VoiceOverTypes.PleaseWait, false);

            _threadtimer.Interval = 500;
            _subthread = new System.Threading.Thread(new System.Threading.ThreadStart(SubThread));

            _subthread.Priority = System.Threading.ThreadPriority.Highest;
            // A background thread does not keep the process alive if the application exits
            // mid-transfer.
            _subthread.IsBackground = true;
            _subthread.Start();

            _threadtimer.Enabled = true;

        }
         
        /// <summary>
        /// Runs on the UI thread. While SubThread is busy it only animates dots; after it ends, it
        /// reports the outcome once.
        /// </summary>
        private void _threadtimer_Tick(object sender, EventArgs e)
        {
            if (_subthreadrunning)
            {
                _timertext += ".";
                textBox1.Text = _timertext;

                // Caps the text length: past 500 characters it is cut back to 60. Both "Please
                // wait" prefixes are shorter than 60, so the prefix survives and the dots restart.
                if (_timertext.Length > 500)
                {
                    _timertext = _timertext.Substring(0, 60);
                }

                return;
            }

            // Stopped before any message box is shown, so the completion branch does not run a
            // second time.
            _threadtimer.Enabled = false;

            if (_subthreadstatus)
            {
                textBox1.Text = "Information was sent to probe.";
                _sendsuccessful = true;

                VoiceOver.Play(VoiceOver.VoiceOverTypes.SensorCalUpdatedOnProbe, false);

                // Blocks the UI thread for four seconds with the success text showing, then
                // processes pending window messages.
                System.Threading.Thread.Sleep(4000);
                System.Windows.Forms.Application.DoEvents();

                this.buttonBack.Enabled = false;
                this.buttonCancel.Enabled = false;

            }
            else
            {
                // Failure path: Send and Cancel are re-enabled for a retry, but Back stays
                // disabled, and the form stays open.
                VoiceOver.Play(VoiceOver.VoiceOverTypes.ErrorHasOccurred, false);

                textBox1.Text = "An error occurred. Press SEND TO PROBE button to try again.";
                _sendsuccessful = false;
                _actionprocessor.WolfBar.SetErrorMessage(_suberrormessage);

                buttonSend.Enabled = true;
                buttonSend.Visible = true;
                buttonCancel.Enabled = true;
                buttonCancel.Focus();
                return;
            }

            this.buttonBack.Enabled = false;
            this.buttonSend.Enabled = false;

            // Only success reaches here, since the failure branch returns.
            if (_subthreadstatus)
            {
                if (_dsiiwascalibrated)
                {
                    string mess = "SUCCESS. If your DSII probe is being used for OEM or Wi-Fi, it must be restarted before new calibration takes effect.";

                    // "DSIIWIFIREBOOT" is passed unchanged as the last argument to
                    // TryToDisplayMessage.
                    WolfMessageBox.TryToDisplayMessage(this, mess, 
                    WolfMessageBox.GenericCaptions.Info,
                    WolfMessageBox.MessageType.Info,
                    WolfMessageBox.MessageButtons.OK, "DSIIWIFIREBOOT");

                }

                // Yes tells the caller to calibrate another parameter; OK ends the wizard.
                if (DialogResult.Yes == WolfMessageBox.DisplayMessage(this, "Calibrate additional parameters?", 
                    "Calibration", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                {
                    this.DialogResult = DialogResult.Yes;
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Builds the read-only summary text. The multiple-zero adjustment is the negated error
        /// point: an error of 0.25 shows "(adj -0.25 )". A single-point adjustment is setpoint
        /// minus error point: setpoint 7.00 and reading 6.85 give 0.15, formatted for the sensor.
        /// </summary>
        private void ShowSummary()
        {
            string s = "";
            string caltext = "";
            Sensors sens = new Sensors();

            Units units = new Units();
            string unitname = units.LookupUnitName(_calibration.Unit);

            bool showstandard = true;

            if (_calibration.MultipleZero)
            {
                s = "Multiple zero calibration performed on the following sensors:\r\n ";

                caltext = "";
                for (int i = 0; i < _calibration.MultiZeroCount; i++)
                {
                    if (_calibration.MultiZeroEnabled[i])
                    {
                        double adjvalue = -1.0 * _calibration.MultiZeroErrorPoints[i];

                        caltext = _calibration.MultiZeroParameters[i] + " (adj " + adjvalue.ToString("N2") + " )" + "\r\n";

                        s = s + caltext;
                    }
                }

            }
            else
            {
                if (_calibration.CalCompleteLow)
                {
                    double lovalue = _calibration.SetpointLow - _calibration.ErrorpointLow;

                    caltext = "Low point adjusted " + sens.FormatValBasedOnSensor(lovalue, _calibration.Sensor, true) + " " + unitname;

                    s = s + caltext + "\r\n";

                }
                if (_calibration.CalCompleteHigh)
                {
                    double hivalue = _calibration.SetpointHigh - _calibration.ErrorpointHigh;

                    caltext = "High point adjusted " + sens.FormatValBasedOnSensor(hivalue, _calibration.Sensor, true) + " " + unitname;

                    s = s + caltext + "\r\n";

                }
                // A factory reset drops the "based on Factory Calibration" line.
                if (_calibration.FactoryReset)
                {
                    caltext = "Factory Reset" + ": " + _calibration.SensorName;

                    s = s + caltext + "\r\n";
                    showstandard = false;
                }

            }

            if (showstandard)
            {
                s = s + "\r\nAdjustments are based on Factory Calibration.";
            }

            s = s + "\r\nClick button below to send information to probe.";

            textBox1.Text = s;

        }
        private void CalibrationCommit_Load(object sender, System.EventArgs e)
        {
            ShowSummary();
        }

        /// <summary>
        /// If nothing was sent, answering anything but Yes sets DialogResult to None, which keeps
        /// the form open.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            if (!_sendsuccessful)
            {
                if (WolfMessageBox.DisplayMessage(this, "Calibration was not sent to probe! Are you sure you want to quit?",
                    "Calibration", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo) != DialogResult.Yes)
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

            }
            this.DialogResult = DialogResult.Cancel;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. timerSend fires 200 ms after Send. The Back button's DialogResult of No
        /// would close the form with No if it were ever enabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationCommit));
            this.buttonSend = new System.Windows.Forms.Button();
            this.timerSend = new System.Windows.Forms.Timer();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(44, 161);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(123, 37);
            this.buttonSend.TabIndex = 11;
            this.buttonSend.Text = "Send to Probe";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // timerSend
            // 
            this.timerSend.Interval = 200;
            this.timerSend.Tick += new System.EventHandler(this.timerSend_Tick);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.textBox1);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonSend);
            this.panelWolfDialog.Controls.Add(this.buttonBack);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(210, 257);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(213, 155);
            this.textBox1.TabIndex = 12;
            this.textBox1.Text = "textBox1";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(3, 212);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(64, 39);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonBack
            // 
            this.buttonBack.DialogResult = System.Windows.Forms.DialogResult.No;
            this.buttonBack.Location = new System.Drawing.Point(73, 212);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(64, 39);
            this.buttonBack.TabIndex = 10;
            this.buttonBack.Text = "<< Back";
            // 
            // CalibrationCommit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(216, 261);
            this.Controls.Add(this.panelWolfDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationCommit";
            this.Text = "Calibration";
            this.Load += new System.EventHandler(this.CalibrationCommit_Load);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
