using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Form for getting averaged readings.
    /// </summary>
    public partial class GetAveragedReadings : Form, IActionDialog, IWolfDialog
    {
        /// <summary>Thread for executing command</summary>
        private Thread _commandthread;

        /// <summary>
        /// Wolf command for averaging values.
        /// </summary>
        private string _wccommand;

        /// <summary>
        /// Information to be displayed while averaging.
        /// </summary>
        private string _info = "";

        /// <summary>
        /// For value prefix, e.g. ChargeA: or ChargeC:, etc.
        /// </summary>
        private string _latestvalueprefix = "";

        /// <summary>
        /// For value postifx, e.g. pC.
        /// </summary>
        private string _latestvaluepostfix = "";

        /// <summary>
        /// Specified action processor.
        /// </summary>
        WolfActionProcessor _actionprocessor = null;

        /// <summary>
        /// Form with captionbar for Wolf dialog.
        /// </summary>
        private WolfCaptionBar _wolfcaptionbar = null;

        /// <summary>
        /// Response from running command.
        /// </summary>
        private Utilities.Response _response;

        /// <summary>
        /// Flag to indicate command complete.
        /// </summary>
        private volatile bool _commandcomplete = false;

        /// <summary>
        /// Countdown of averaged seconds.
        /// </summary>
        private int _countdown = -1;

        /// <summary>
        /// Number of secs to averaging over.
        /// </summary>
        private int _averagesecs = -1;

        /// <summary>
        /// Average calculated.
        /// </summary>
        private double _average = double.MinValue;

        /// <summary>
        /// Minimum value obtained during averaging.
        /// </summary>
        private double _minval = double.MaxValue;

        /// <summary>
        /// Maximum value obtained during averaging.
        /// </summary>
        private double _maxval = double.MinValue;

        /// <summary>
        /// Flag to indicate holding form message to position probe.
        /// </summary>
        private bool _holding = true;

        /// <summary>
        /// Probe postioning text.
        /// </summary>
        private string _posprobetext = "Position Probe.";

        /// <summary>
        /// Latest value acquired.
        /// </summary>
        private string _lastestvalue = "";

        /// <summary>
        /// Flag to indicate text changed.
        /// </summary>
        private bool _changed = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">Information message displayed while averaging.</param>
        /// <param name="caption">Caption for form.</param>
        /// <param name="prefix">String for latest message prefix.</param>
        /// <param name="postfix">String for latest message postfix.</param>
        public GetAveragedReadings(string info,string caption,string prefix,string postfix)
        {
            InitializeComponent();
            _info = info;
            _latestvalueprefix = prefix;
            _latestvaluepostfix = postfix;
            multiPlatformTextDisplay1.Text = info;
            this.Text = caption;
            multiPlatformTextDisplay1.Center = true;
            SetupWolfDialog();
            // A short start delay lets the dialog show before the command thread starts.
            timerGo.Interval = 100;
            timerGo.Enabled = true;            
            timerCountdown.Enabled = true;
            timerCountdown.Interval = 100;
            timerClose.Interval = 2500;
            // These are set after SetupWolfDialog, which has already positioned runWolfRun1
            // through CenterControl.
            runWolfRun1.RunInPlace = true;
            runWolfRun1.ControlBackgroundColor = this.BackColor;
        }

        #region Properties
        //----------------Properties ------------------
        /// <summary>
        /// Number of seconds to average.
        /// </summary>
        public int AverageSecs
        {
            set
            {
                _averagesecs = value;
                _countdown = _averagesecs;
                // The first close check waits about 1005 ms per averaging second, e.g. 10 seconds
                // gives 10050 ms; this does not include the five second positioning wait, so later
                // checks take over every 250 ms.
                timerClose.Interval = (1005) * _averagesecs;

            }
        }

        /// <summary>
        /// sets the command to be executed.
        /// </summary>
        public string WolfCoreCommand
        {
            set { _wccommand = value; }
        }

        /// <summary>
        /// Action processor.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set { _actionprocessor = value; }
        }

        #endregion

        #region Setting up form
        //------------------Setting up form --------------
        //Sets up form style and caption bar without buttons.
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this); //sets this form style.
            WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog, 3);//extended caption bar, pads width

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

            _wolfcaptionbar.AutoSetControlWidth(multiPlatformTextDisplay1);
            _wolfcaptionbar.CenterControl(runWolfRun1);

        }
        #endregion

        #region Command execution
        //--------------------Command execution ----------------------
        /// <summary>
		/// Property to return Wolf response.
		/// </summary>
		public Utilities.Response CommandResponse
		{
			get
			{
                // A non-null error response is returned when no command has run, so callers can
                // check IsError without a null test.
                if (_response == null) return new Utilities.Response("CommandResponse error!",true);
				return _response;
			}
		}

        /// <summary>
        /// Average value.
        /// </summary>
        public double Average
        {
            get{return _average;}
        }

        /// <summary>
        /// Min value obtained over averaging time.
        /// </summary>
        public double MinValue
        {
            get {return _minval;}
        }

        /// <summary>
        /// Max value obtained over averaging time.
        /// </summary>
        public double MaxValue
        {
            get {return _maxval;}
        }

        /// <summary>
        /// Executing command on thread.
        /// </summary>
        protected void CommandThread()
        {
            try
            {
                double dtotal = 0;
                TimeSpan ts = new TimeSpan(0, 0, 1); //wait one second
                // The first reading is taken no sooner than five seconds after the thread starts,
                // so the probe can be positioned; the display shows the hold message until then.
                DateTime datetime = DateTime.Now + ts + ts + ts + ts + ts;//wait 5 seconds 
                if ((_wccommand != null) && (_actionprocessor != null))
                {
                    int icount = 0;
                    //Need some software timing
                    while ((icount < _averagesecs) && !_commandcomplete)
                    {
                        while (DateTime.Now < datetime)
                        {
                            Thread.Sleep(100);
                        }
                        // The next deadline is set from the moment the wait ended, before the
                        // command runs, so the command's own duration does not add to the one
                        // second spacing.
                        datetime = DateTime.Now + ts;
                        // Cleared before the first command call, so the countdown display switches
                        // from the hold message to seconds remaining from this reading on.
                        _holding = false;
                        try
                        {
                            _response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(_wccommand); 
                            // An error response ends averaging at once; the error response stays
                            // in CommandResponse and Average keeps double.MinValue.
                            if (_response.IsError)
                            {
                                _commandcomplete = true;
                                return;
                            }
                            string value = _response.GetData("value").Trim();
                            // The latest value is shown even when it is empty or fails to parse,
                            // but only a parsed value counts towards the average.
                            _lastestvalue = _latestvalueprefix + value + _latestvaluepostfix;//update latest value.
                            
                            // An empty value does not advance icount, so the loop repeats once a
                            // second until enough readings parse or the close timer forces
                            // completion.
                            if (value.Length > 0)
                            {
                                try
                                {
                                    // A parse failure is caught here, so the reading is skipped
                                    // without touching the total, count or min/max.
                                    double d = Utilities.Parser.AutoSenseDouble(value);
                                    if (d > _maxval)
                                    {
                                        _maxval = d; //find high.
                                    }
                                    if (d < _minval)
                                    {
                                        _minval = d; //find low.
                                    }
                                    dtotal = dtotal + d; //add it.
                                    icount++;
                                    _countdown = _countdown - 1;
                                    // Every counted reading resets the close timer's stall
                                    // counter, so only a run of readings that never count leads to
                                    // forced completion.
                                    _loopbuster = 0;
                                    _changed = true;
                                }
                                catch
                                {
                                    Thread.Sleep(100);
                                }
                            }
                        }
                        catch
                        {
                        }
                        Thread.Sleep(100);
                        
                        
                    }
                    //Calculate the average.
                    double count = icount;
                    // With no counted readings, or when the close timer forced completion, Average
                    // keeps double.MinValue, MinValue keeps double.MaxValue and MaxValue keeps
                    // double.MinValue.
                    if ((count > 0) && (icount >= _averagesecs))
                    {
                        // For example, readings 2.0, 3.0 and 4.0 over three seconds give an
                        // average of 3.0, a minimum of 2.0 and a maximum of 4.0.
                        _average = dtotal / count;
                    }
                    _commandcomplete = true;
                }
            }
            catch
            {
                // Replaces any earlier response, so callers see this error through
                // CommandResponse.
                _response = new Utilities.Response("Fatal error while executing command!", true);
                _commandcomplete = true;
                runWolfRun1.Kill();
            }
        }

        /// <summary>Counted up in timer; forces completion when no readings arrive.</summary>
        private int _loopbuster = 0;

        #endregion

        #region Events

        private void timerGo_Tick(object sender, EventArgs e)
        {
            // One shot: disabling before starting the thread makes sure only one command thread is
            // created.
            timerGo.Enabled = false;
            timerClose.Enabled = true;
            _commandthread = new Thread(new ThreadStart(CommandThread));
            _commandthread.Priority = ThreadPriority.Normal;
            // A background thread does not keep the process alive if the dialog closes while
            // averaging.
            _commandthread.IsBackground = true;
            _commandthread.Start();//get the thread going.
        }

        private void timerClose_Tick_1(object sender, EventArgs e)
        {
            timerClose.Enabled = false;

            if (_commandcomplete)
            {
                timerCountdown.Enabled = false;
                runWolfRun1.Kill();
                // Setting DialogResult closes the modal dialog and returns OK even when the
                // command failed, so callers must check CommandResponse.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                _loopbuster++;
                // With a 250 ms re-check interval, 40 checks without a counted reading is about
                // ten seconds of no progress before completion is forced.
                if (_loopbuster > 40)
                {
                    _commandcomplete = true;//this gets things going again if things wrong.
                }
                // After the first check the dialog polls for completion every 250 ms.
                timerClose.Interval = 250;
                timerClose.Enabled = true;
            }
        }


        /// <summary>
        /// Sets the text for holding in place until probe positioned.
        /// </summary>
        public string PositionProbeText
        {
            set { _posprobetext = value; }
        }

        /// <summary>
        /// Countdown timer. Updates text shown during averaging.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerCountdown_Tick(object sender, EventArgs e)
        {
            // The text is rebuilt only when the command thread flags a change, which saves
            // redrawing on every 100 ms tick.
            if (_changed)
            {
                _changed = false;
                
                if ((_averagesecs > 0) && (_countdown > 0))
                {
                    if (_holding)
                    {
                        multiPlatformTextDisplay1.Text = _info + "\r\n" + _posprobetext + "\r\nHold " + _lastestvalue;//constantly update it.
                       
                    }
                    else
                    {
                        multiPlatformTextDisplay1.Text = _info + "\r\n" + _countdown.ToString() + " seconds remain.\r\n" + _lastestvalue;//constantly update it.
                       
                    }
                }
                else
                {
                    // Reached when no averaging seconds are set or the countdown has run out; no
                    // separator is put between the info and the value here.
                    multiPlatformTextDisplay1.Text = _info + _lastestvalue;//constantly update it.
                }
            }

            // Checked on every tick, not only on change, so the final message replaces the last
            // reading once the countdown reaches zero.
            if (_countdown == 0)
            {
                multiPlatformTextDisplay1.Text = "Complete.";
                timerCountdown.Enabled = false;
            }

        }

        #endregion


    }
}
