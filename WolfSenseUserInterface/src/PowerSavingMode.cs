/*
 * A full-screen power-saving screen that dims the backlight, shows battery state and watches probe
 * alarms until power saving ends. Two timers drive it: one refreshes the battery every three
 * minutes after a one-second first pass, and one polls the alarm report. A tap anywhere, a tripped
 * alarm or a critical battery calls StopPowerSave. StopPowerSave stops and disposes both timers,
 * restores the backlight, clears the shared flag and tells the action processor to resume updates
 * and show the live window. PowerSavingModeLock holds process-wide static flags.
 * CanEnterPowerSaveMode checks them together with the foreground window to decide whether entering
 * is allowed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using com.PrineRex.Utilities;
namespace com.PrineRex.WolfSenseUserInterface
{
    public class PowerSavingMode : Form, IActionDialog
    {
        WolfActionProcessor _actionprocessor;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.LinkLabel linkLabelTap;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelBetteryStat;
        private System.Windows.Forms.Timer timerUpdateBattery;
        /// <summary>
        /// Created here rather than by the designer, so it is not in components; StopPowerSave
        /// disposes it explicitly.
        /// </summary>
        System.Windows.Forms.Timer _checkalarmtimer = new System.Windows.Forms.Timer();
        public WolfActionProcessor WolfActionProcessor { set { _actionprocessor = value; } }
        public PowerSavingMode(WolfActionProcessor ap)
        {
            _actionprocessor = ap;
            // Marked before anything else, so CanEnterPowerSaveMode refuses a second entry while
            // this screen exists.
            PowerSavingModeLock.InPowerSaveMode = true;
            InitializeComponent();
            labelBetteryStat.Font = FontManager.GetSpecializedFont(8, FontStyle.Regular);
            linkLabelTap.Font = FontManager.GetSpecializedFont(12, FontStyle.Underline);
            // The first battery pass runs after one second and overrides the designer's 30000;
            // each tick then reschedules itself.
            timerUpdateBattery.Interval = 1000;
            timerUpdateBattery.Tick += new EventHandler(timerUpdateBattery_Tick);

            // The first alarm check runs after 15 seconds; each tick then picks the next interval.
            _checkalarmtimer.Interval = 15000;
            _checkalarmtimer.Tick += new EventHandler(_checkalarmtimer_Tick);
            _checkalarmtimer.Enabled = true;

            this.FormBorderStyle = FormBorderStyle.FixedSingle;
           WindowState = FormWindowState.Maximized;
            this.ControlBox = false;
            this.panelWolfDialog.Dock = DockStyle.Fill;


            timerUpdateBattery.Enabled = true;
            HardwareLayerFunctions.SetBacklight(HardwareLayerFunctions.BackLightState.PowerSave);
            // Replaces the 8-point font assigned a few lines earlier.
            labelBetteryStat.Font = FontManager.GetFont(FontManager.FontSize.Small);
        }
        void _checkalarmtimer_Tick(object sender, EventArgs e)
        {
            // Paused during the call so a slow call cannot overlap the next tick; it is re-enabled
            // at the end unless power saving stopped.
            _checkalarmtimer.Enabled = false;
            Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAlarmReport", null);
            // A failed call leaves the interval unchanged and falls through to re-enable polling.
            if (r.IsOK)
            {
                AlarmReportDecode ard = new AlarmReportDecode(r.StructuredDataText);
                if (ard.NumAlarmsTripped > 0)
                {
                    // The return skips re-enabling because StopPowerSave has already disposed this
                    // timer.
                    this.StopPowerSave(true);
                    return;
                }
                else if (ard.NumAlarmsSet > 0)
                {
                    // Polls every 15 seconds while any alarm is armed and every 60 seconds when
                    // none is.
                    _checkalarmtimer.Interval = 15000;
                }
                else  //no alarms set
                {
                    _checkalarmtimer.Interval = 60000;
                }    
            }       
            _checkalarmtimer.Enabled = true;
        }

        void PowerSavingMode_Click(object sender, EventArgs e)
        {
            StopPowerSave(true);
        }

        private void panelWolfDialog_Click(object sender, EventArgs e)
        {
            StopPowerSave(true);
        }

        private void linkLabelTap_Click(object sender, EventArgs e)
        {
            StopPowerSave(true);
        }

        /// <summary>
        /// Passing false ends power saving without closing the form. The timers are unhooked and
        /// disposed first, so no tick runs during or after the restore.
        /// </summary>
        public void StopPowerSave(bool close)
        {
            _checkalarmtimer.Enabled = false;
            timerUpdateBattery.Enabled = false;
            timerUpdateBattery.Tick -= new EventHandler(timerUpdateBattery_Tick);
            _checkalarmtimer.Tick -= new EventHandler(_checkalarmtimer_Tick);

            timerUpdateBattery.Dispose();
            _checkalarmtimer.Dispose();

            HardwareLayerFunctions.SetBacklight(HardwareLayerFunctions.UserSelectedBacklightLevel);
            // Cleared so CanEnterPowerSaveMode can allow power saving again later.
            PowerSavingModeLock.InPowerSaveMode = false;

            _actionprocessor.ResumeStatusUpdates();
            _actionprocessor.ResumeWindowsUpdates();
            _actionprocessor.EndPowerSaveMode();
            _actionprocessor.SwitchToLiveWindow();
            if (close)
            {
                Close();
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            StopPowerSave(true);
        }

        private void timerUpdateBattery_Tick(object sender, EventArgs e)
        {
            // Paused while the battery is refreshed; it is re-enabled only on the non-critical
            // path.
            timerUpdateBattery.Enabled = false;
            _actionprocessor.Battery.Refresh();
            string savestr = "";
            if (_actionprocessor.LoggerControl.IsLoggerRunning())
            {
                savestr = " Logging";
            }
            string batstr = "Battery " + _actionprocessor.Battery.BatteryStateDescription;
            // A critical battery ends power saving before the batterycritical action is executed,
            // and the method returns without restarting the timer.
            if (_actionprocessor.Battery.BatteryState == Battery.BatteryStates.Critical)
            {
                StopPowerSave(true);
                _actionprocessor.Execute("system", "batterycritical", null, null);
                return;
            }

            // Runs on every non-critical battery pass, before the label is updated.
            VELMELIXSyncPolice gwlp = new VELMELIXSyncPolice(null);
            gwlp.SmartStartVELMELIX();
            // For example, "Battery " plus the state description, with " Logging" appended while
            // the logger runs.
            labelBetteryStat.Text = batstr + savestr;
            timerUpdateBattery.Interval = 180000;  //3 Min
            timerUpdateBattery.Enabled = true;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerSavingMode));
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.labelBetteryStat = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.linkLabelTap = new System.Windows.Forms.LinkLabel();
            this.timerUpdateBattery = new System.Windows.Forms.Timer();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.BackColor = System.Drawing.Color.White;
            this.panelWolfDialog.Controls.Add(this.labelBetteryStat);
            this.panelWolfDialog.Controls.Add(this.pictureBox1);
            this.panelWolfDialog.Controls.Add(this.linkLabelTap);
            this.panelWolfDialog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWolfDialog.Location = new System.Drawing.Point(0, 0);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(230, 278);
            this.panelWolfDialog.Click += new System.EventHandler(this.panelWolfDialog_Click);
            // 
            // labelBetteryStat
            // 
            this.labelBetteryStat.BackColor = System.Drawing.Color.Transparent;
            this.labelBetteryStat.Location = new System.Drawing.Point(17, 222);
            this.labelBetteryStat.Name = "labelBetteryStat";
            this.labelBetteryStat.Size = new System.Drawing.Size(195, 23);
            this.labelBetteryStat.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(213, 222);
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // linkLabelTap
            // 
            this.linkLabelTap.BackColor = System.Drawing.Color.White;
            this.linkLabelTap.Location = new System.Drawing.Point(8, 247);
            this.linkLabelTap.Name = "linkLabelTap";
            this.linkLabelTap.Size = new System.Drawing.Size(213, 24);
            this.linkLabelTap.TabIndex = 0;
            this.linkLabelTap.Text = "Tap to turn on screen.";
            this.linkLabelTap.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkLabelTap.Click += new System.EventHandler(this.linkLabelTap_Click);
            // 
            // timerUpdateBattery
            // 
            this.timerUpdateBattery.Interval = 30000;
            // 
            // PowerSavingMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(230, 278);
            this.Controls.Add(this.panelWolfDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PowerSavingMode";
            this.Text = "Power Savings Mode";
            this.Click += new System.EventHandler(this.PowerSavingMode_Click);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
    /// <summary>
    /// Static state and checks shared by the whole application to decide when power saving may
    /// start.
    /// </summary>
    public class PowerSavingModeLock
    {

        //USE to Determine if the main Window has focus.  If the main window has focus, then it will be a safe time to enter the PowerSaverMode.

        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private static extern IntPtr GetForegroundWindow();



        /// <summary>
        /// Set by the PowerSavingMode constructor and cleared by StopPowerSave.
        /// </summary>
        public static bool InPowerSaveMode = false;
        /// <summary>
        /// While true, CanEnterPowerSaveMode always returns false.
        /// </summary>
        public static bool SuspendPowerSaverMode = false;

        /// <summary>
        /// Returns true only when neither flag is set, mainform is non-null and its handle equals
        /// the foreground window. Each call logs the check and the outcome.
        /// </summary>
        public static bool CanEnterPowerSaveMode(Form mainform, WolfErrorLog log)
        {
            if (!InPowerSaveMode && !SuspendPowerSaverMode)
            {

                log.Log(WolfErrorLog.ErrorMessageLevel.MessageOnly, "POWERSAVE CHECK MAIN WINDOW");
               
                //Safe way to determine if the main window has the focus
                IntPtr MainWindowHwnd = GetForegroundWindow(); //Get box with focus 
                if ((mainform != null) && (mainform.Handle == MainWindowHwnd)) 
                {
                    log.Log(WolfErrorLog.ErrorMessageLevel.MessageOnly, "POWERSAVE OK");
                    return true;
                }
            }
            log.Log(WolfErrorLog.ErrorMessageLevel.MessageOnly, "POWERSAVE SKIP");
            return false;
        }
    }
}
