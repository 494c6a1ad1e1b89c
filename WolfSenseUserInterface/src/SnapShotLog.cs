/*
 * Runs a snapshot log as a timed sequence inside a small dialog: an optional delay, an optional
 * averaging period, the log command, and then a short pause before closing. The constructor first
 * checks through LoggerControl that a snapshot logger may start. If it may not, it shows the
 * reason and arms an error step that ends the dialog with DialogResult.No. Otherwise, a 10 ms
 * Windows Forms timer drives the Steps state machine in timerUpdate_Tick, with _currentstep and
 * _targettime carrying state between ticks and the statistics and logger commands sent through the
 * action processor. A flashing wait label is toggled from the same ticks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class SnapShotLog : System.Windows.Forms.Form, IActionDialog, IWolfDialog
    {
        WolfActionProcessor _wolfactionprocessor;


        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelPleaseWait;
        private System.Windows.Forms.Panel panelWolfDialog;
        private TransparentIconHolder transparentIconHolder1;
        private System.Windows.Forms.ImageList imageList1;

        WolfSettings _settings;
        /// <summary>
        /// Current stage of the sequence; changed only in the constructor and in timerUpdate_Tick.
        /// </summary>
        Steps _currentstep;
        /// <summary>
        /// Deadline of the current stage; until DateTime.Now reaches it, a tick does nothing beyond
        /// refreshing the countdown text.
        /// </summary>
        DateTime _targettime;
        /// <summary>
        /// Ticks left before the wait label toggles; starting at 0 makes the first tick toggle it
        /// at once.
        /// </summary>
        int _waitcursor = 0;
        bool _waitflashenabled;
        /// <summary>
        /// Prefix shared by every status message during the delay and averaging stages.
        /// </summary>
        string _basesnapshotlogmessages = "";

        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _wolfactionprocessor = value;
            }
        }
        public SnapShotLog(WolfActionProcessor actionprocessor, WolfSettings settings)
        {
            InitializeComponent();

            labelPleaseWait.Font = FontManager.GetSpecializedFont(11, FontStyle.Bold);

            
            
            SetupWolfDialog();


            labelPleaseWait.Visible = false;
            transparentIconHolder1.Visible = false;

            // WOLFPACK_WAP1020 gets the same label layout as the block below, plus white
            // backgrounds; a platform matching both conditions just sets the layout twice.
            if (actionprocessor.DevicePlatform == Platform.WOLFPACK_WAP1020)
            {
                labelStatus.Location = new Point(5, 10);
                labelStatus.Size = new Size(panelWolfDialog.Width - 20, 120);

                labelPleaseWait.Location = new Point(5, 190);
                labelPleaseWait.Size = new Size(panelWolfDialog.Width - 20, 30);

                this.BackColor = Color.White;
                labelStatus.BackColor = Color.White;
                labelPleaseWait.BackColor = Color.White;
            }

            if (WolfSensePlatform.IsWolfPack(actionprocessor.DevicePlatform) ||
                WolfSensePlatform.IsAdvancedSense(actionprocessor.DevicePlatform))
            {
                labelStatus.Location = new Point(5, 10);
                labelStatus.Size = new Size(panelWolfDialog.Width - 20, 120);

                labelPleaseWait.Location = new Point(5, 190);
                labelPleaseWait.Size = new Size(panelWolfDialog.Width - 20, 30);
            }

            _settings = settings;
            _wolfactionprocessor = actionprocessor;

            //set initial message
            _basesnapshotlogmessages = "Snap Shot Log in progress to: " +
                StringRelated.SensibleLocationName(_settings.LoggerSettings.LocationName);
            labelStatus.Text = _basesnapshotlogmessages;
            string ErrorReason;

            //make sure we can perform snap-shot log...the actual snap shot will be attempted by the state machine
            //if we can start a logger
            bool licassert = _wolfactionprocessor.LoggerControl.CanStartLogger(true, out ErrorReason, StartLogMode.Snapshot);

            // On failure, the reason goes both to the shared status bar and to the dialog; the
            // wait label never flashes, because _waitflashenabled stays false.
            if (licassert == false)
            {
                //report the reason on the status bar
                _wolfactionprocessor.WolfBar.SetStatus(ErrorReason, WolfSenseStatusBar.StatusModes.Error, true);

                //set message
                labelStatus.Text = ErrorReason;

                //start countdown
                timerUpdate.Interval = 10;

                //error abort
                _currentstep = Steps.ErrorAbort;
                // ErrorAbort waits one second from now, so the reason stays on screen before
                // DialogResult becomes No.
                _targettime = DateTime.Now + new TimeSpan(0, 0, 1);

                //start state machine
                timerUpdate.Enabled = true;
                return;
            }

            timerUpdate.Interval = 10;

            //start log state machine
            _currentstep = Steps.Start;
            // A target equal to now lets the first tick move past Start straight away.
            _targettime = DateTime.Now;

            //start timer
            timerUpdate.Enabled = true;

            _waitflashenabled = true;

        }
        /// <summary>
        /// Called on every tick. It counts _waitcursor down, toggles the label each time the count
        /// reaches 0 and reloads it with 50, so at the nominal 10 ms interval the label changes
        /// about every half second. With flashing disabled, the label is forced hidden.
        /// </summary>
        void UpdateWait()
        {
            if (_waitflashenabled)
            {
                if (--_waitcursor <= 0)
                {
                    labelPleaseWait.Visible = !labelPleaseWait.Visible;
                    _waitcursor = 50;
                }
            }
            else
            {
                labelPleaseWait.Visible = false;
            }
        }
        /// <summary>
        /// Run order is Start, then Delay and DelayCountdown if a delay is set, then Average and
        /// AverageCountdown if averaging is set, then Log and Quit; ErrorAbort is used only when
        /// the start check fails.
        /// </summary>
        enum Steps
        {
          Start,
          Delay,
          DelayCountdown,
          Average,
          AverageCountdown,
          Log,
          Quit,
          ErrorAbort
        }
        /// <summary>
        /// The timer is switched off on entry and re-enabled only by branches that need another
        /// tick, so ticks never overlap, and Quit and ErrorAbort simply leave it off. Within one
        /// tick the step checks run top to bottom, so a stage that needs no waiting falls through
        /// to the next one; for example, with no delay and no averaging, a single tick goes from
        /// Start to Log.
        /// </summary>
        private void timerUpdate_Tick(object sender, System.EventArgs e)
        {

            timerUpdate.Enabled = false;

            UpdateWait();

            TimeSpan ts = _targettime - DateTime.Now;
            // Ceiling rounds a partial second up: 2.3 s left shows 3, and 0.2 s shows 1.
            int secondsleft = (int)Math.Ceiling(ts.TotalSeconds);

            // The countdown text is refreshed before the deadline check, so it updates on every
            // waiting tick.
            if (_currentstep == Steps.AverageCountdown)
            {
                labelStatus.Text = _basesnapshotlogmessages + ". Averaging data for " + secondsleft.ToString() + " seconds.";
            }

            if (_currentstep == Steps.DelayCountdown)
            {
                labelStatus.Text = _basesnapshotlogmessages + ". Delaying log for " + secondsleft.ToString() + " seconds.";
            }

            if (DateTime.Now < _targettime)             //count down, don't use equal check...
            {
                timerUpdate.Enabled = true;
                return;
            }

            if (_currentstep == Steps.Start)
            {
                // The delay takes priority; averaging is started later from DelayCountdown.
                if (_settings.LoggerSettings.DelaySnapShot_Secs > 0)
                {
                    _currentstep = Steps.Delay;
                }
                else
                {
                    if (_settings.LoggerSettings.AverageSnapShot_Secs > 0)
                    {
                        _currentstep = Steps.Average;
                    }
                    else
                    {
                        _currentstep = Steps.Log;   //only a Snap Shot...
                    }
                }
            }


            if (_currentstep == Steps.Delay)
            {
                _targettime = DateTime.Now + new TimeSpan(0, 0, _settings.LoggerSettings.DelaySnapShot_Secs);

                labelStatus.Text = _basesnapshotlogmessages + ". Delay log for " + _settings.LoggerSettings.DelaySnapShot_Secs.ToString() + " seconds.";
                _currentstep = Steps.DelayCountdown;
                timerUpdate.Enabled = true;
                return;

            }


            // Reached on the tick when the delay deadline passes. Average returns here and starts
            // on the next tick, where the already-past deadline lets it run at once.
            if (_currentstep == Steps.DelayCountdown)
            {
                if (_settings.LoggerSettings.AverageSnapShot_Secs > 0)
                {
                    _currentstep = Steps.Average;
                    timerUpdate.Enabled = true;
                    return;
                }
                else
                {
                    _currentstep = Steps.Log;   //only a Snap Shot...
                }
            }

            // Averaging runs until the AverageCountdown deadline, when stopauto is sent just
            // before the log command.
            if (_currentstep == Steps.Average)              //start averaging :)
            {
                _wolfactionprocessor.Execute("statistics", "clear");
                _wolfactionprocessor.Execute("statistics", "setaverageinterval", "1");
                _wolfactionprocessor.Execute("statistics", "startauto");

                labelStatus.Text = _basesnapshotlogmessages + ". Averaging data for " + _settings.LoggerSettings.AverageSnapShot_Secs.ToString() + " seconds.";
                // For example, an AverageSnapShot_Secs of 10 sets a deadline 10 s ahead, and the
                // countdown text then shows 10, 9 and so on down to 1.
                _targettime = DateTime.Now + new TimeSpan(0, 0, _settings.LoggerSettings.AverageSnapShot_Secs);

                _currentstep = Steps.AverageCountdown;
                timerUpdate.Enabled = true;
                return;
            }

            if (_currentstep == Steps.AverageCountdown)
            {
                _currentstep = Steps.Log;
                _wolfactionprocessor.Execute("statistics", "stopauto");
            }

            if (_currentstep == Steps.Log)                  //do the actual log...
            {
                timerUpdate.Enabled = false;

                string optionalmessage = "";

                if (_settings.LoggerSettings.AverageSnapShot_Secs > 0)
                {
                    // For example, a setting of 10 gives " (10 sec avg)".
                    optionalmessage = " (" + _settings.LoggerSettings.AverageSnapShot_Secs.ToString() + " sec avg)";
                }

                // The status text is written before the logger command runs.
                labelStatus.Text = "Snap Shot Log successfully recorded to '" + 
                    StringRelated.SensibleLocationName(_settings.LoggerSettings.LocationName) + "' at " + StringRelated.FormatDateTime(System.DateTime.Now) + optionalmessage;

                _wolfactionprocessor.Execute("logger", "snapshotlog", "checkandexecute");

                // The result stays on screen for 5 seconds, or 1 second when QuickFeedBack is set,
                // before the Quit step ends the dialog.
                _targettime = DateTime.Now + new TimeSpan(0, 0, 5);

                if (_settings.LoggerSettings.QuickFeedBack)
                {
                    _targettime = DateTime.Now + new TimeSpan(0, 0, 1);
                }

                _currentstep = Steps.Quit;

                timerUpdate.Enabled = true;
                return;

            }

            // Sets DialogResult.OK and then disposes the form directly.
            if (_currentstep == Steps.Quit)
            {
                timerUpdate.Enabled = false;
                DialogResult = DialogResult.OK;
                Dispose();
                return;
            }

            // Unlike Quit, this step does not dispose the form; only DialogResult.No is set.
            if (_currentstep == Steps.ErrorAbort)
            {
                timerUpdate.Enabled = false;
                DialogResult = DialogResult.No;
                return;
            }
        }
        /// <summary>
        /// Stops the timer before disposing it, so no further tick runs while the form closes.
        /// </summary>
        private void SnapShotLog_Closing(object sender, CancelEventArgs e)
        {
            timerUpdate.Enabled = false;
            timerUpdate.Dispose();
        }
        /// <summary>
        /// Styles the form, sizes it around the panel with a margin of 5, then uses the caption bar
        /// to center the icon and fit both labels; the constructor may move and resize the labels
        /// afterwards for some platforms.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);

            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 5);
            
	        _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

            _wolfcaptionbar.CenterControl(transparentIconHolder1);
            _wolfcaptionbar.AutoSetControlWidth(labelPleaseWait);
            _wolfcaptionbar.AutoSetControlWidth(labelStatus);
        }
        WolfCaptionBar _wolfcaptionbar;

        /// <summary>
        /// Disposes the designer container when called with disposing true, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the timer, labels, icon holder and image list, wires the Tick
        /// and Closing handlers, and nests the labels and icon in panelWolfDialog; the timer stays
        /// disabled until the constructor enables it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnapShotLog));
            this.timerUpdate = new System.Windows.Forms.Timer();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelPleaseWait = new System.Windows.Forms.Label();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.transparentIconHolder1 = new TransparentIconHolder();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerUpdate
            // 
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(3, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(272, 80);
            this.labelStatus.Text = "Initializing...";
            // 
            // labelPleaseWait
            // 
            this.labelPleaseWait.Location = new System.Drawing.Point(12, 96);
            this.labelPleaseWait.Name = "labelPleaseWait";
            this.labelPleaseWait.Size = new System.Drawing.Size(250, 20);
            this.labelPleaseWait.Text = "Please Wait...";
            this.labelPleaseWait.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.transparentIconHolder1);
            this.panelWolfDialog.Controls.Add(this.labelStatus);
            this.panelWolfDialog.Controls.Add(this.labelPleaseWait);
            this.panelWolfDialog.Location = new System.Drawing.Point(7, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(275, 171);
            // 
            // transparentIconHolder1
            // 
            this.transparentIconHolder1.Location = new System.Drawing.Point(128, 128);
            this.transparentIconHolder1.Name = "transparentIconHolder1";
            this.transparentIconHolder1.Size = new System.Drawing.Size(32, 32);
            this.transparentIconHolder1.TabIndex = 2;
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList1.Images.Clear();
            this.imageList1.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
            // 
            // SnapShotLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(293, 188);
            this.Controls.Add(this.panelWolfDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SnapShotLog";
            this.Text = "SnapShotLog";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SnapShotLog_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
