using com.PrineRex.Utilities;
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class WolfSenseMainWindow
    {
        /// <summary> The form for the toolbar controls. </summary>
        protected WolfBar _wolfbar;

        /// <summary> Handles processing requests initiated by the user. </summary>
        protected WolfActionProcessor _wolfactions;

        /// <summary> Handles interfacing with the service application. </summary>
        protected WolfCoreProcessor _wolfcoreprocessor;

        /// <summary> Handles storage of current user settings. </summary>
        protected WolfSettings _wolfsettings;

        /// <summary> Handles interface control of icons that flash or change on the interface. </summary>
        protected WolfSenseStatus _wolfstatus;

        /// <summary> Responsible for logging errors that may occur with the interface. </summary>
        protected WolfErrorLog _errorlog;

        /// <summary> The logger control across the different devices. </summary>
        protected WolfLoggerControl _loggercontrol;

        /// <summary> References the english language text resources. </summary>
        protected WolfSenseResources _resources;

        /// <summary> References the english language text resources. </summary>
        protected WolfSenseResources _errorresources;

        /// <summary> Controls visibility of window panels. </summary>
        protected WindowPanelControl _windowcontrol;

        /// <summary> References the window that is the MSC main display. </summary>
        protected WolfSenseReadingDisplay _readings;

        /// <summary> References the window that is the MSC locations form. </summary>
        protected WolfSenseLocations _locations;

        /// <summary> References the window that is the MSC minimum and maximum display. </summary>
        protected WolfSenseMinMaxAvg _minmaxavg;

        /// <summary> References the single document tab view form on the main window. </summary>
        protected WolfSenseDocumentsTab _documents;

        /// <summary> References the single notes tab view form on the main window. </summary>
        protected WolfSenseNotesTab _notes;

        /// <summary> The tab tab view form for the main window. </summary>
        protected WolfReviewData _reviewdata;

        /// <summary> Form used for the Info tab control on the main window interface. </summary>
        protected WolfSenseSensorTipsTab _tips;

        /// <summary> Reference to the live graph window. </summary>
        protected LiveGraph _livegraph;

        /// <summary> Reference to the features and apps window. </summary>
        protected FeaturesTab _apps;

        #region accelerator keys
        AcceleratorKey _savesnapshotaccelkey;
        public void RegisterSnapShotAccelerator (AcceleratorKey key)
        {
            try
            {
                // Before a new snapshot key is registered, the old one is removed from the table,
                // so only one key ever maps to SnapShotLogKey.
                if (_savesnapshotaccelkey != null)
                    if (_acceleratorHash.Contains (_savesnapshotaccelkey))
                        _acceleratorHash.Remove (_savesnapshotaccelkey);
                _savesnapshotaccelkey = key;
                // Hashtable.Add throws if the key is already present, for example when it collides
                // with a fixed accelerator from InitAccelerators. The empty catch swallows that,
                // and _savesnapshotaccelkey still points at the rejected key.
                _acceleratorHash.Add (key, WolfAccelerators.SnapShotLogKey);
            }
            catch (Exception)
            {
            }
        }

        public void RemoveSnapShotAccelerator ()
        {
            // Removing the key leaves _savesnapshotaccelkey set. A later
            // RegisterSnapShotAccelerator then checks that stale key first, which is harmless
            // because it is no longer in the table.
            if (_savesnapshotaccelkey != null)
                if (_acceleratorHash.Contains (_savesnapshotaccelkey))
                    _acceleratorHash.Remove (_savesnapshotaccelkey);
        }

        /// <summary>
        /// Hashtable.Add throws on a duplicate key, so if this runs twice, or if a snapshot key
        /// already holds one of these combinations, construction fails. Ctrl+X and Alt+X both map
        /// to SimulateProbe.
        /// </summary>
        private void InitAccelerators ()
        {
            _acceleratorHash.Add (new AcceleratorKey (Keys.Alt | Keys.X), WolfAccelerators.SimulateProbe);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.Shift | Keys.X), WolfAccelerators.HideSimulation);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.S), WolfAccelerators.ServiceMenu);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.X), WolfAccelerators.SimulateProbe);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.B), WolfAccelerators.BypassStabilization);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.K), WolfAccelerators.ToggleBackup);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.P), WolfAccelerators.PitotConstant);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.O), WolfAccelerators.OEMProps);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.V), WolfAccelerators.AdvancedProbeMenu);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.E), WolfAccelerators.EnviroVariables);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.U), WolfAccelerators.UserReadings);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.D), WolfAccelerators.Development);
            _acceleratorHash.Add (new AcceleratorKey (Keys.Control | Keys.L), WolfAccelerators.ResetLicensing);
        }

        /// <summary>
        /// Lookups depend on AcceleratorKey equality and hashing: TryAccelerator builds a new
        /// instance for each key press and expects it to match the instance stored here.
        /// </summary>
        Hashtable _acceleratorHash = new Hashtable ();
        public Hashtable AcceleratorTable { get { return _acceleratorHash; } }
        #endregion

        /// <summary> The input panel. </summary> 
        protected UniversalInputPanel _inputPanel;

        /// <summary> The status thread runs in the background to keep visitual components updated. </summary>
        Thread _statusthread;

        /// <summary> Setting used by the status thread to continue running. </summary>
        bool _statusthreadrunning;

        /// <summary> Thread used for auto starting the software. </summary>
        Thread _autostartthread;

        /// <summary> Flag identifying that the status thread is enabled and updating. </summary>
        bool _statusenabled = true;

        /// <summary> Time used to aid in updating periodic status - every 10 seconds. </summary>
        DateTime _threadelapsed = DateTime.Now;

        /// <summary>
        ///  Constructor to define all visual controls needed to manage primary window interface.
        /// </summary>
        /// <param name="mainform"> Container form for the entire interface. </param>
        /// <param name="platform"> The scaling platform used on the interface. </param>
        /// <param name="panelWindows"> The container panel for the main form. </param>
        /// <param name="panelWolfBar"> The container panel for the toolbar icons. </param>
        public WolfSenseMainWindow (Form mainform, Platform platform, Panel panelWindows, Panel panelWolfBar)
        {
            Color active = new ThemeManager ().SolidBackground;
            Color white = Color.White;

            WolfPaths wpaths = new WolfPaths();    // only in core for platform logging
            _wolfsettings = new WolfSettings ();
            WolfApplicationInfo appinfo = new WolfApplicationInfo();

            /// Update the text on the window border to the new software version.
            mainform.Text = appinfo.AppName;

            /// Set the correct display colors.
            panelWindows.BackColor = active;
            panelWolfBar.BackColor = active;
            mainform.BackColor = active;

            /// Depending on platform type, set the correct screen text size.
            if (WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.NOTEBOOK)
            {
                FontManager.GetSpecializedFont (9, FontStyle.Regular);

                /// Special Code For Notebook Because of ugly rectangle around obscuring information on notebook
                panelWindows.BorderStyle = BorderStyle.None;
            }
            else if (WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.TABLET)
            {
                FontManager.GetSpecializedFont (8, FontStyle.Regular);
            }
            else if (WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.HANDHELD)
            {
                FontManager.GetSpecializedFont (10, FontStyle.Regular);

                if (FontManager.CurrentAndersFontSize == FontManager.AndersFontSize.XLarge)
                {
                    FontManager.GetSpecializedFont (12, FontStyle.Regular);
                }
            }
            if (platform == Platform.WOLFPACK)
            {
                FontManager.GetSpecializedFont (8, FontStyle.Regular);
            }

            /// Update the core system platform.
            WolfSensePlatform.Platform = platform;

            /// Set the color of the form to the zero condition.
            mainform.BackColor = active;

            /// Create the error logger, and delete older entries.
            WolfRegistry wsreg = new WolfRegistry ("Debug");
            // The registry value is cast straight to int, so a non-integer DebugLogging value
            // throws here and stops construction. Any positive value turns on verbose logging.
            bool debuglog = ((int)wsreg.GetRegistryItem ("DebugLogging", 0) > 0);
            // disclaimer only for 2024.39 software and after
            WolfRegistry wadisreg = new WolfRegistry ("AlarmSettings");
            // The Disclaimer value is written unconditionally on every startup.
            wadisreg.WriteRegistryItem ("Disclaimer", 1);

            if (debuglog)
            {
                _errorlog = new WolfErrorLog (WolfErrorLog.LogMessageLevel.VERBOSE, wpaths.ErrorLoggerFile, "WolfSense");
            }
            else
            {
                _errorlog = new WolfErrorLog (WolfErrorLog.LogMessageLevel.INFO_ONLY, wpaths.ErrorLoggerFile, "WolfSense");
            }
            // CleanUp runs right after the logger is created, so older entries are trimmed before
            // this session's messages are written.
            _errorlog.CleanUp ();

            /// This is mainly for debugging purposes and/or locating support issues with new platforms.
            Rectangle rect = Screen.PrimaryScreen.WorkingArea;
            _errorlog.Log (WolfErrorLog.ErrorMessageLevel.OKAY, "Software Init");
            _errorlog.Log (WolfErrorLog.ErrorMessageLevel.OKAY, "Screen Size = " + rect.Width.ToString () + " x " + rect.Height.ToString ());
            _errorlog.Log (WolfErrorLog.ErrorMessageLevel.VERBOSE, "Software Version 2026.11");
            _errorlog.Log (WolfErrorLog.ErrorMessageLevel.OKAY, "Windows Panel " + panelWindows.Width.ToString () + " by " + panelWindows.Height.ToString ());
            _errorlog.Log (WolfErrorLog.ErrorMessageLevel.OKAY, "WolfBar Panel " + panelWolfBar.Width.ToString () + " by " + panelWolfBar.Height.ToString ());

            try
            {
                // The marker file name takes the version with dots replaced by dashes, so
                // "2026.11" becomes "2026-11.txt". It is written only if it does not exist, so the
                // install timestamp records the first launch of this version.
                string currentversion = "2026.11".Replace ('.', '-');
                String currentChangesFile = wpaths.ErrorLogFolder + currentversion + ".txt";
                if (System.IO.File.Exists (currentChangesFile) == false)
                {
                    String info = "2026.11 installed on (UTC) " + StringRelated.FormatDateTime(DateTime.UtcNow);
                    FileRelated.WriteTextFile (currentChangesFile, info, false, Encoding.Unicode);
                }

            }
            catch (Exception)
            {
            }
            // When InitFromDeviceType returns true the user is asked to restart, but construction
            // still carries on with the current settings.
            if (PlatformCapabilities.InitFromDeviceType (WolfSensePlatform.Platform))
            {
                WolfMessageBox.DisplayMessage (mainform, "Device Mode has changed. Please exit software and restart.", WolfMessageBox.GenericCaptions.Info,
                                               WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
            }

            /// Create the components the user sees on the interface.

            /// The panel control for the primary window.
            _windowcontrol =  new WindowPanelControl();

            /// The tool bar buttons on the left hand side.
            _wolfbar = new WolfBar();
            _wolfbar.ErrorLogger = _errorlog;
            _wolfbar.BackColor = active;
            _wolfbar.ControlBackgroundColor = active;
            panelWolfBar.BackColor = active;

            /// The core function processor for comm and other tasks.
            _wolfcoreprocessor = new WolfCoreProcessor (_wolfbar, _errorlog);
            // The logger control and action processor both need the core processor, and
            // WolfSenseStatus needs the actions object, so this order is required.
            _loggercontrol = new WolfLoggerControl (mainform, _wolfsettings, _wolfcoreprocessor);

            /// The function processor for the interface controls.
            _wolfactions = new WolfActionProcessor (this, mainform, _wolfcoreprocessor, _loggercontrol,
                                                   _wolfbar, _wolfsettings, _windowcontrol, _errorlog);

            /// Adjust the size and location of the controls added to the tool bar panel.
            _wolfbar.Init (false);
            // WolfActionProcessor is assigned to the bar twice, here and again after the events
            // are wired; the second assignment sets the same instance.
            _wolfbar.WolfActionProcessor = _wolfactions;
            _wolfbar.ContainerPanel = panelWolfBar;
            _wolfbar.Settings = _wolfsettings;
            panelWolfBar.Controls.Add (_wolfbar);
            _loggercontrol.WolfActionProcessor = _wolfactions;

            /// Associate common events.
            _wolfactions.InterfaceLocked += _wolfbar.InterfaceLocked;
            _wolfactions.DevicePlatform = platform;
            _wolfbar.WolfActionProcessor = _wolfactions;

            /// THE STATUS CONTROLS PORTION NEEDS TO HAPPEN BEFORE ANY WINDOWS ARE CREATED. HOWEVER THE ACTIONS OBJECT NEEDS TO BE CREATED
            _wolfstatus = new WolfSenseStatus (this, _wolfactions, _wolfbar, _errorlog);

            _resources = new WolfSenseResources (WolfSenseResources.ResourceSystem.NORMAL);
            _errorresources = new WolfSenseResources (WolfSenseResources.ResourceSystem.ERROR);

            /// The main display window, containing graph, level, surface temp, dew temp, etc.
            /// Must be created first because it contains the compass device needed by config.
            /// Must be added first because it has the background image we want.

            WolfConfig config = new WolfConfig ();
            panelWindows.BackColor = active;

            /// Create the windows extended off of WolfSenseAbstract, which will receive their background image from
            /// the configuration utility. You must have a minimum of 1 window to produce visual content on the interface.
            string button = null;
            // TabOrder decides which tabs exist and in what order they are added. A name not
            // listed leaves its field null, which is why later handlers test each field for null.
            string[] tabs = config.TabOrder();
            if (tabs != null)
            {
                for (int i = 0; i < tabs.Length; i++)
                {
                    string tab = tabs[i];
                    button = "Live";
                    // Names are compared case-insensitively, so "live" and "LIVE" both match. A
                    // name repeated in TabOrder would create the tab twice.
                    if (tab.ToLower ().CompareTo (button.ToLower ()) == 0)
                    {
                        _readings = new WolfSenseReadingDisplay ();
                        _readings.Settings = _wolfsettings;
                        _readings.WolfBar = _wolfbar;
                        _readings.ErrorLogger = _errorlog;
                        _readings.ContainerPanel = panelWindows;
                        _readings.ControlBackgroundColor = active;
                        _readings.DevicePlatform = platform;
                        _readings.WolfActionProcessor = _wolfactions;
                        _readings.LoggerControl = _loggercontrol;
                        _readings.Active = false;
                        _readings.ProbeStateChanged += ReadingsView_ProbeStateChanged;
                        panelWindows.Controls.Add (_readings);
                        _readings.Dock = DockStyle.Fill;
                        _windowcontrol.AddWindow (button, _readings);
                    }
                    button = "Graph";
                    if (tab.ToLower ().CompareTo (button.ToLower ()) == 0)
                    {
                        _livegraph = new LiveGraph ();
                        _livegraph.WolfBar = _wolfbar;
                        panelWindows.Controls.Add (_livegraph);
                        _livegraph.ContainerPanel = panelWindows;
                        _livegraph.ControlBackgroundColor = white;
                        _livegraph.DevicePlatform = platform;
                        _livegraph.ErrorLogger = _errorlog;
                        _livegraph.WolfActionProcessor = _wolfactions;
                        _livegraph.Active = false;
                        _livegraph.MainWindowForm = mainform;
                        _livegraph.Settings = _wolfsettings;
                        _livegraph.Dock = DockStyle.Fill;
                        _windowcontrol.AddWindow (button, _livegraph);
                    }
                    button = "MinMaxAvg";
                    if (tab.ToLower ().CompareTo (button.ToLower ()) == 0)
                    {
                        _minmaxavg = new WolfSenseMinMaxAvg ();
                        _minmaxavg.WolfBar = _wolfbar;
                        _minmaxavg.ControlBackgroundColor = white;
                        _minmaxavg.ContainerPanel = panelWindows;
                        _minmaxavg.DevicePlatform = platform;
                        _minmaxavg.ErrorLogger = _errorlog;
                        _minmaxavg.WolfActionProcessor = _wolfactions;
                        _minmaxavg.Active = false;
                        panelWindows.Controls.Add (_minmaxavg);
                        _minmaxavg.Dock = DockStyle.Fill;
                        _windowcontrol.AddWindow (button, _minmaxavg);
                    }
                    button = "Review";
                    if (tab.ToLower ().CompareTo (button.ToLower ()) == 0)
                    {
                        _reviewdata = new WolfReviewData ();
                        _reviewdata.WolfBar = _wolfbar;
                        _reviewdata.ControlBackgroundColor = white;
                        _reviewdata.ContainerPanel = panelWindows;
                        _reviewdata.DevicePlatform = platform;
                        _reviewdata.ErrorLogger = _errorlog;
                        _reviewdata.WolfActionProcessor = _wolfactions;
                        _reviewdata.Settings = _wolfsettings;
                        _reviewdata.Active = false;
                        panelWindows.Controls.Add (_reviewdata);
                        _reviewdata.Dock = DockStyle.Fill;
                        _windowcontrol.AddWindow (button, _reviewdata);
                    }
                    button = "Locations";
                    if (tab.ToLower ().CompareTo (button.ToLower ()) == 0)
                    {
                        _locations = new WolfSenseLocations (_wolfsettings);
                        _locations.WolfBar = _wolfbar;
                        _locations.ControlMode = WolfSenseLocations.ControlsMode.Full;
                        _locations.ContainerPanel = panelWindows;
                        _locations.WolfActionProcessor = _wolfactions;
                        _locations.DevicePlatform = platform;
                        _locations.ErrorLogger = _errorlog;
                        _locations.ControlBackgroundColor = mainform.BackColor;
                        _locations.TreeBackgroundColor = Color.White;
                        _locations.Active = false;
                        panelWindows.Controls.Add (_locations);
                        _locations.Dock = DockStyle.Fill;
                        _windowcontrol.AddWindow (button, _locations);
                    }
                    button = "Documents";
                    if (tab.ToLower ().CompareTo (button.ToLower ()) == 0)
                    {
                        _documents = new WolfSenseDocumentsTab ();
                        _documents.WolfBar = _wolfbar;
                        _documents.ContainerPanel = panelWindows;
                        _documents.DevicePlatform = platform;
                        _documents.ErrorLogger = _errorlog;
                        _documents.WolfActionProcessor = _wolfactions;
                        _documents.ControlBackgroundColor = white;
                        _documents.Active = false;
                        panelWindows.Controls.Add (_documents);
                        _documents.Dock = DockStyle.Fill;
                        _windowcontrol.AddWindow (button, _documents);
                    }
                    button = "Notes";
                    if (tab.ToLower ().CompareTo (button.ToLower ()) == 0)
                    {
                        _notes = new WolfSenseNotesTab ();
                        _notes.WolfBar = _wolfbar;
                        _notes.Settings = _wolfsettings;
                        _notes.ControlBackgroundColor = white;
                        _notes.ContainerPanel = panelWindows;
                        _notes.DevicePlatform = platform;
                        _notes.ErrorLogger = _errorlog;
                        _notes.WolfActionProcessor = _wolfactions;
                        _notes.Active = false;
                        panelWindows.Controls.Add (_notes);
                        // set here due to dock problems
                        _notes.Dock = DockStyle.Fill;
                        _windowcontrol.AddWindow (button, _notes);
                    }
                    button = "Tips";
                    if (tab.ToLower ().CompareTo (button.ToLower ()) == 0)
                    {
                        _tips = new WolfSenseSensorTipsTab ();
                        _tips.ContainerPanel = panelWindows;
                        _tips.ControlBackgroundColor = white;
                        _tips.WolfBar = _wolfbar;
                        _tips.DevicePlatform = platform;
                        _tips.ErrorLogger = _errorlog;
                        _tips.WolfActionProcessor = _wolfactions;
                        _tips.Active = false;
                        panelWindows.Controls.Add (_tips);
                        _tips.Dock = DockStyle.Fill;
                        _windowcontrol.AddWindow (button, _tips);
                    }
                    button = "Apps";
                    if (tab.ToLower ().CompareTo (button.ToLower ()) == 0)
                    {
                        _apps = new FeaturesTab ();
                        _apps.ContainerPanel = panelWindows;
                        _apps.ControlBackgroundColor = white;
                        _apps.WolfBar = _wolfbar;
                        _apps.DevicePlatform = platform;
                        _apps.ErrorLogger = _errorlog;
                        _apps.WolfActionProcessor = _wolfactions;
                        _apps.Active = false;
                        panelWindows.Controls.Add (_apps);
                        _apps.Dock = DockStyle.Fill;
                        _windowcontrol.AddWindow (button, _apps);
                    }
                }
            }
            else
            {
                // Application.Exit does not stop this constructor, so the code below still runs
                // with no tabs and with null tab fields.
                MessageBox.Show ("Fatal Error: Missing or corrupt config file.", "Fatal", 
                                 MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                Application.Exit ();
            }
            _wolfactions.LoggerStateChanged += _wolfactions_LoggerStateChanged;
            // SwitchToWindow asks for "Live" even when the config did not list it.
            _windowcontrol.SwitchToWindow ("Live");

            /// Initialize debug logging if it is enabled - default is disabled.
            if (debuglog)
            {
                _wolfcoreprocessor.SafeFunctionCall ("global", "setdebuglog", (Parameters)null);
                _wolfactions.DebugLogging = true;
            }

            WolfPackFan.SetCurrentFanMode (false);
            WiFiBlueToothCard.SetCurrentWiFiCardState ();

            /// Set the desired mode of safety checking. In all cases, this should really be set on probe connections or QCChecks.
            /// However, in order to not have any of the complex and UI related bypass logic inside of the service, we have decided
            /// all UI bypass handling shall be setup through a single function call. In this case, instead of setting the primary
            /// bypass flag, we set the EnableProbeChecks which is exactly the same, but in a more direct manner.
            Parameters param1 = new Parameters ();
            // The core flag means the opposite of the setting: probe checks are enabled when
            // bypass is false.
            param1.Add ("enable", ! _wolfsettings.LoggerSettings.BypassProbeSafetyCheck);
            WolfCoreProcessor wcoreproc = _wolfactions.WolfCoreProcessor;
            Response response = wcoreproc.SafeFunctionCall ("Logger", "EnableProbeChecks", param1);
            if (response.IsError)
            {
                _errorlog.Log (WolfErrorLog.ErrorMessageLevel.ERROR, "Unable to set ByPassProbeSafetyCheck");
            }

            VELMELIXSyncPolice gwlsync = new VELMELIXSyncPolice (_errorlog);
            gwlsync.SetWolfCoreVELMELIX (_wolfactions);
            gwlsync.UpdateStatus (VELMELIXSyncPolice.VELMELIXStatus.Idle, Battery.BatteryStates.Unknown);

            /// Write such information as the device platform to the registry so the service can use it in
            /// communications and software updates, etc.
            param1 = new Parameters ();
            param1.Add ("key", "Platform");
            param1.Add ("item", "DeviceType");
            param1.Add ("type", "string");
            param1.Add ("value", WolfSensePlatform.PlatformName);
            response = wcoreproc.SafeFunctionCall ("System", "SetRegistryValue", param1);
            if (response.IsError)
            {
                _errorlog.Log (WolfErrorLog.ErrorMessageLevel.ERROR, "Unable to set Device Platform: " + response.ErrorMessage);
            }
            param1 = new Parameters ();
            param1.Add ("key", "Platform");
            param1.Add ("item", "Brand");
            param1.Add ("type", "string");
            param1.Add ("value", WolfSensePlatform.Brand.ToString());
            response = wcoreproc.SafeFunctionCall ("System", "SetRegistryValue", param1);
            if (response.IsError)
            {
                _errorlog.Log (WolfErrorLog.ErrorMessageLevel.ERROR, "Unable to set Device Platform: " + response.ErrorMessage);
            }

            InitAccelerators ();

            // get the core communication version number the version must be AT LEAST 2.0.0

            bool goodComms = false;
            try
            {
                string command = Function.Encode ("System", "GetVersion", null);
                Response resp = _wolfcoreprocessor.SafeFunctionCall (command);

                // Communication is judged good only if the call succeeds and COMMSETVERSION parses
                // to at least 2.0. Any exception or error response counts as an older command set
                // and only raises a warning.
                if ( resp.IsOK && Parser.WolfCoreDouble(resp.GetData ("COMMSETVERSION")) >= 2.0 ) { goodComms = true; }
            }
            catch
            {
                // ignore because this is checking version - bad response is 100% sure version of comms less than 2
            }
            if (! goodComms)
            {
                WolfMessageBox.DisplayMessage (mainform, "WARNING: Command Set mismatch. You may need to re-install your software. You may continue to use the program but please alert PrineRex Technical Support.", WolfMessageBox.GenericCaptions.Info, 
                                               WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
            }

            /// Start the monitor thread for getting status information. We keep it LOW, so that
            /// the UI is first initialized and displayed before it gets going.
            _statusthreadrunning = true;
            // The status thread is a background thread, so it never keeps the process alive after
            // the forms close. BelowNormal priority lets the UI finish initializing before polling
            // competes with it.
            _statusthread = new Thread (StatusThread);
            _statusthread.Priority = ThreadPriority.BelowNormal;
            _statusthread.IsBackground = true;
            _statusthread.Start ();
            _wolfstatus.CalibrationWarningOccurred += _wolfstatus_CalibrationWarningOccurred;

            _wolfactions.ProbeSimulationStarted += _wolfactions_ProbeSimulationStarted;

            // this should be done first so to ensure that the thing runs whether there is an exception or not later
            try
            {
                // autorun setup needs to be same as wolfsense - right now will only support one command to run

                config.ReadAutoRunConfig ();

                // have to be running for this - no coordination with global probe status

                if (config.AutoRunCommand.Length > 0)
                {
                    _autostartthread = new Thread (AutoStartThread);
                    _autostartthread.Priority = ThreadPriority.BelowNormal;
                    _autostartthread.IsBackground = true;
                    _autostartthread.Start ();
                }
            }
            catch
            {
            }

            /// WolfPack devices shall write certain live information into the registry, which is monitored by the WolfSmart application
            /// service.
            WolfRegistry wreg = new WolfRegistry ("PrineRexLive");
            string devicenum = appinfo.SerialNum;
            // Only the first 7 characters are kept, so a serial like "ABCDEFGHI" is stored as
            // "ABCDEFG". A shorter serial is written unchanged.
            if (devicenum.Length >= 7) { devicenum = devicenum.Substring (0, 7); }
            wreg.WriteRegistryItem ("deviceid", devicenum);

            /// Write the unit serial number (for a Windows PC) or IMEI (for a WolfPack) to the Logger.
            Parameters param2 = new Parameters();
            param2.Add ("data", appinfo.SerialNum);
            // get device name here

            String defname = (string)new WolfRegistry ("Logger").GetRegistryItem ("devicename", "");
            // An empty registered device name falls back to the application's device name.
            if (defname.Length == 0) { defname = appinfo.DeviceName;  }
            param2.Add ("value", defname);
            _wolfactions.WolfCoreProcessor.SafeFunctionCall ("System", "SetUnitSerialNumber", param2);

            param2 = new Parameters();
            param2.Add ("data", "2026.11");
            _wolfactions.WolfCoreProcessor.SafeFunctionCall ("System", "SetWolfSenseVersion", param2);

            // send the sorted snapshot keys to the core before the restart/crash

            _wolfactions.Execute ("logger", "setsnapshotkey");

            // this is controlled by user - not tied to other user information managed by user environment
            WolfRegistry dsiireg = new WolfRegistry ("DSII");
            _wolfactions.DSIILogButtonEnabled = dsiireg.GetRegistryBool ("logbuttonenabled", false);

            UserEnvironmentData ued = new UserEnvironmentData ();
            // The environment values are pushed before the probe rescan further down, so they are
            // already in place when the rescan applies them.
            UserEnvironmentValues.DoUpdate (_wolfactions, ued);  // before probe rescan - so it will be set when setenv # happens

            // tell core about environment barometric compensation
            param2 = new Parameters ();
            // this one setting barometriccompensation AND sending DSII the probe constant
            param2.Add ("enable", _wolfsettings.ProbeSettings.BarometricCompensationEnabled);
            _wolfactions.WolfCoreProcessor.SafeFunctionCall ("Probe", "EnableBarometricCompensation", param2);

            // was the software installed with a demo serial number?
            if (appinfo.SerialNum.IndexOf ("12345") >= 0)
            {
                WolfMessageBox.DisplayMessage (mainform, "The serial number associated with your unit is a demo serial number. Please contact PrineRex support for instructions on changing your serial number.", WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
            }
            if (debuglog)
            {
                string warn = "Debug Logging is Enabled --- Click OK below to continue in DEBUG mode or click CANCEL to cancel DEBUG on subsequent program startups.";
                String debuglogloc = "C:\\WolfSenseDEBUGLogs\\";
                warn += " Logs stored in " + debuglogloc;

                // test here that debuglogloc exist - if not, then create it first.

                try
                {
                    // A failure to create the debug folder is ignored, and the prompt below still
                    // names it.
                    if (!Directory.Exists (debuglogloc))
                        Directory.CreateDirectory (debuglogloc);
                }
                catch
                {
                }
                if (WolfMessageBox.DisplayMessage (mainform, warn, WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, 
                                                   WolfMessageBox.MessageButtons.CancelOK) == DialogResult.Cancel)
                {
                    _wolfactions.DebugLogging = false;
                    wsreg.WriteRegistryItem ("DebugLogging", 0);
                    // Cancel turns debug off for later startups and replaces this object's error
                    // log with an INFO_ONLY logger. Components already handed the verbose logger
                    // keep using it.
                    _errorlog = new WolfErrorLog (WolfErrorLog.LogMessageLevel.INFO_ONLY, wpaths.ErrorLoggerFile, "WolfSense");
                }
            }

            // wifi card support for WOLFPACK

            if (WolfSensePlatform.Platform == Platform.WOLFPACK || WolfSensePlatform.Platform == Platform.WOLFPACKLE)
            {
                WolfRegistry wolfhardreg = new WolfRegistry ("Hardware");
                wolfhardreg.WriteRegistryItem ("wificardinstalled", true);

                WiFiBlueToothCard.WiFiSetting = WiFiBlueToothCard.WiFiCardState.BuiltIn;
                WiFiBlueToothCard.SetCurrentWiFiCardState ();
            }

            if (WolfSensePlatform.Platform == Platform.WOLFPACK2|| WolfSensePlatform.Platform == Platform.WINDOWSPC)
            {
                WolfRegistry wolfhardreg = new WolfRegistry ("Hardware");
                wolfhardreg.WriteRegistryItem ("wificardinstalled", true);
                WiFiBlueToothCard.SetCurrentWiFiCardState ();
                WiFiBlueToothCard.SetCurrentBlueToothCardState ();
                WiFiBlueToothCard.SetCurrentRadioState ();
            }

            // PRINEREX LIVE 

            if (WolfSensePlatform.Platform == Platform.OFFICEPC)
            {
                WolfRegistry wolfhardreg = new WolfRegistry ("Hardware");
                wolfhardreg.WriteRegistryItem ("wificardinstalled", PlatformCapabilities.RadioAllowed);
                WiFiBlueToothCard.BlueToothSetting = WiFiBlueToothCard.BlueToothCardState.NotInstalled;
                WiFiBlueToothCard.WiFiSetting = WiFiBlueToothCard.WiFiCardState.NotInstalled;
                WiFiBlueToothCard.SetCurrentWiFiCardState ();
                WiFiBlueToothCard.SetCurrentBlueToothCardState ();
                WiFiBlueToothCard.SetCurrentRadioState ();
            }

            // MOBILE DEVICE
            if (WolfSensePlatform.Platform == Platform.WOLFREMOTE)
            {
                WolfRegistry wolfhardreg = new WolfRegistry ("Hardware");
                wolfhardreg.WriteRegistryItem ("wificardinstalled", PlatformCapabilities.RadioAllowed);
                WiFiBlueToothCard.BlueToothSetting = WiFiBlueToothCard.BlueToothCardState.NotInstalled;
                WiFiBlueToothCard.WiFiSetting = WiFiBlueToothCard.WiFiCardState.NotInstalled;
                WiFiBlueToothCard.SetCurrentWiFiCardState ();
                WiFiBlueToothCard.SetCurrentBlueToothCardState ();
                WiFiBlueToothCard.SetCurrentRadioState ();
            }

            // NRD - NON RADIO DEVICE WOLFSENSE SUPPORT FOR MILITARY FOR 2020.139 version BUILDS

            WolfRegistry hardreg = new WolfRegistry ("Hardware");
            bool radioallowed = false;
            // Either the NRD flag or a positive MIL value switches radios off. A MIL value also
            // persists NRD, so it stays set even if MIL is later removed.
            if (hardreg.GetRegistryBool ("NRD", false))
            {
                radioallowed = true;
            }
            if ((int)RegistryRelated.GetRegistryItem ("SOFTWARE\\1GWSS", "MIL", 0) > 0)
            {
                radioallowed = true;
                hardreg.WriteRegistryItem ("NRD", radioallowed);
            }

            if (radioallowed)
            {
                WolfRegistry wolfhardreg = new WolfRegistry ("Hardware");
                // wificardinstalled is written from RadioAllowed before RadioAllowed is cleared
                // below, so it keeps the earlier value.
                wolfhardreg.WriteRegistryItem ("wificardinstalled", PlatformCapabilities.RadioAllowed);
                WiFiBlueToothCard.BlueToothSetting = WiFiBlueToothCard.BlueToothCardState.NotInstalled;
                WiFiBlueToothCard.WiFiSetting = WiFiBlueToothCard.WiFiCardState.NotInstalled;
                WiFiBlueToothCard.SetCurrentWiFiCardState ();
                WiFiBlueToothCard.SetCurrentBlueToothCardState ();
                WiFiBlueToothCard.SetCurrentRadioState ();

                WolfRegistry wolfreg = new WolfRegistry ("PrineRexLive");
                wolfreg.WriteRegistryItem ("systemenabled", false);
                wolfreg.WriteRegistryItem ("gwlliveandremote", false);
                PlatformCapabilities.RadioAllowed = false;
                PlatformCapabilities.CameraAllowed = false;
            }

            VoiceOver.AutoSetVoiceOver (_wolfactions);

            // WOLFSAFE 
            if (PlatformCapabilities.WolfSafeAllowed)
            {
                WolfPaths paths = new WolfPaths ();
                DirectoryRelated.CreateDirectory (paths.WolfSafeFolder ());
                String writepath =  paths.WolfSafeFolder() + "wolfsafe.xml";
                param2 = new Parameters ();
                param2.Add ("location", writepath);
                _wolfactions.WolfCoreProcessor.SafeFunctionCall ("Logger", "SetAlwaysLogPath", param2);
            }

            // recovery support for new system

            WolfRegistry logreg = new WolfRegistry ("Logger");
            int logrestart = (int)logreg.GetRegistryItem ("LogRestart", 0);
            bool logrestartflag = (logrestart > 0);
            int logrecovery = (int)logreg.GetRegistryItem ("LogRecovery", 0);
            // Either a nonzero LogRestart or a nonzero LogRecovery schedules recovery. The
            // auto-dismiss notice below appears only for LogRestart.
            if (logrestart > 0 || logrecovery > 0)
            {
                _errorlog.Log (WolfErrorLog.ErrorMessageLevel.ERROR, "Scheduling to re-start the WolfSense Logger after system crash.");
                ArrayList autoproclist = new ArrayList();
                // Crash recovery does not restart logging at once. It queues a single
                // "logger.logrecovery" command three minutes after now, for example 10:00 becomes
                // 10:03, which gives the core and probe time to come up first.
                AutoProcessCommand apc = new AutoProcessCommand (System.DateTime.Now + new TimeSpan(0, 3, 0), "logger.logrecovery", "Recovery Logger");
                autoproclist.Add (apc);
                // This replaces whatever auto process list would otherwise continue, so the
                // recovery command is the only pending item.
                _wolfactions.OverrideAutoProcessList (autoproclist);   // overrides default continuation
                // LogRecovery is cleared as soon as the recovery is scheduled, so it triggers
                // once. LogRestart is only read here, so a nonzero LogRestart schedules recovery
                // again on every startup.
                logreg.WriteRegistryItem ("LogRecovery", 0);

                if (logrestartflag)
                {
                    AutoDismissMessageBox msgbox = new AutoDismissMessageBox ("Auto Start", "The system is set to automatically continue logging to the last selected location file. To stop this action, select LOG / AUTO RUN and select CANCEL PENDING LOGS.", 30);
                    msgbox.SHOWMODE = true;
                    msgbox.Show();
                }
            }

            // this write will ensure that auto restart works after a power failure and no shut down
            WolfRegistry osreg = new WolfRegistry ("OS");
            // AutoRestart is written as true on every startup, whatever its earlier value was.
            osreg.WriteRegistryItem ("AutoRestart", true);

            // read the bypass and send this flag to the C++ core -- only works for IF 2022.89 release and beyond

            WolfRegistry probereg = new WolfRegistry ("Probe");
            bool bypasszero = probereg.GetRegistryBool ("bypasszeroclamping", false);
            // LOD clamping bypass defaults to true, so SetBypassClamping is sent unless the
            // registry explicitly turns it off.
            bool bypasslod = probereg.GetRegistryBool ("bypasslodclampingv2", true);

            if (bypasslod || bypasszero)
            {
                param2 = new Parameters ();
                param2.Add ("zero", bypasszero);
                param2.Add ("lod", bypasslod);
                _wolfactions.WolfCoreProcessor.SafeFunctionCall ("Probe", "SetBypassClamping", param2);
            }

            bool syncrtc = probereg.GetRegistryBool ("syncrtc", false);
            DSIIControl.SetRTCSettings (_wolfactions, syncrtc);


            // call rescan here to force probe night/day operation to be in line with software  

            _wolfactions.Execute ("probe", "rescan", "execute", false.ToString ());

            com.PrineRex.Shared.ReleaseNotes.ReleaseNotes.TryReleaseNotes ();

            // show welcome tip for first time users

            if ( WolfSensePlatform.Platform != Platform.WOLFPACKLE &&  PlatformCapabilities.WelcomeTipsAllowed && Welcome.ShowWelcome())
            {
                _wolfactions.Execute ("window", "showwelcome");
            }

        }

        /// <summary_status>
        /// Defines processing to be used when the system changes wifi connecions.
        /// </summary_status>
        private void _wolfactions_WifiStatusChanged (object sender , EventArgs e)
        {
            if (_readings != null)
            {
                _readings.UpdateWifiStatus ();
            }
        }

        /// <summary_status>
        /// Defines processing to be used when an SECTOR calibrations are needed.
        /// </summary_status>
        private void _wolfstatus_CalibrationWarningOccurred (object sender, CalibrationWarningArgs arg)
        {
            // perform calibration warning update for VELMELIX and WS Windows instances

            if (_readings != null)
            {
                _readings.TurnOnCalibrationWarningIcon (arg);
            }
        }

        /// <summary_status>
        /// Defines the processing to be used when a new logger session is started.
        /// </summary_status>
        private void _wolfactions_LoggerStateChanged (object sender, LoggerStateChangedEventArgs e)
        {
            // A new logger session clears the live graph, but only when a Graph tab exists.
            if (_livegraph != null)
            {
                _livegraph.ClearAndRestart ();
            }
        }

        private void _wolfactions_ProbeSimulationStarted (object sender, EventArgs e)
        {
            /// Show the simulation text/graphics on the main MSC window.
            if (_wolfstatus != null)
                _wolfstatus.SetSimulationKiller ();
            if (_readings != null)
                _readings.SetSimulation ();
        }

        /// <summary_status>
        /// Defines the processing to be used after a probe state change. (Don't call these updates too quickly or
        /// you risk the chance that the interface will blink periodically in the same second.)
        /// </summary_status>
        protected void ReadingsView_ProbeStateChanged (object sender, ProbeStateChangedArgs e)
        {
            // Any of these views may be null when its tab is not in the configuration.
            if (_wolfstatus != null)
                _wolfstatus.ProbeStatusChanged (e.fullxml);
            if (_tips != null)
                _tips.ProbeStatusChanged (e.fullxml);
            if (_livegraph != null)
                _livegraph.Refresh ();
        }

        /// <summary_status>
        /// Execution processing. Note: example command has the format "Probe.SimulateProbe".
        /// </summary_status>
        public bool Execute (string command)
        {
            // A null or empty command is logged and rejected before it reaches the action
            // processor.
            if (command == null)
            {
                _errorlog.Log (WolfErrorLog.ErrorMessageLevel.ERROR, "Null command sent to WSMainWindow:Execute");

                return false;
            }
            else if (command.Length == 0)
            {
                _errorlog.Log (WolfErrorLog.ErrorMessageLevel.ERROR, "Blank command sent to WSMainWindow:Execute");

                return false;
            }
            if (_wolfactions != null)
            {
                return _wolfactions.Execute (command);
            }
            return false;
        }

        public void AfterResize (Panel windowPanel, Panel windowWolfBar)
        {
            // _readings is null when the Live tab was not
            // configured.
            if (_readings != null)
                _readings.ContainerPanel = windowPanel;
            _wolfbar.ContainerPanel = windowWolfBar;
            if (_locations != null)
                _locations.ContainerPanel = windowPanel;
            if (_notes != null)
                _notes.ContainerPanel = windowPanel;
            if (_minmaxavg != null)
                _minmaxavg.ContainerPanel = windowPanel;
            if (_livegraph != null)
                _livegraph.ContainerPanel = windowPanel;
            if (_notes != null)
                _notes.ContainerPanel = windowPanel;
            if (_documents != null)
                _documents.ContainerPanel = windowPanel;
            if (_reviewdata != null)
                _reviewdata.ContainerPanel = windowPanel;
            if (_tips != null)
                _tips.ContainerPanel = windowPanel;
            if (_apps != null)
                _apps.ContainerPanel = windowPanel;
        }

        /// <summary_status>
        /// Called in order to cleanup when the unit exits or shuts down.
        /// </summary_status>
        public void OnShutDown ()
        {
            // This only signals the status thread to stop. The thread finishes its current sleep
            // and ends on its own, and nothing here waits for it.
            _statusthreadrunning = false;
        }

        public bool TryAccelerator (Keys keyData)
        {
            // keyData carries the modifier bits too, so Ctrl+Shift+X and Ctrl+X are different keys
            // and reach different entries.
            AcceleratorKey akey = new AcceleratorKey (keyData);
            if (AcceleratorTable.ContainsKey (akey))
            {
                WolfAccelerators wa = (WolfAccelerators)AcceleratorTable[akey];
                ExecuteAccelerator (wa);

                return true;
            }
            else
            {
                return false;
            }
        }

        public UniversalInputPanel InputPanel
        {
            get { return _inputPanel; }
            set { _inputPanel = value; }
        }

        /// <summary>
        /// The handler is invoked once right away with null args, so it starts from an initial
        /// state.
        /// </summary>
        public void SetMenuEvent (ActivateMenuHandler amh)
        {
            _wolfactions.ActivateMenu += amh;
            amh.Invoke (this, new ActivateMenuArgs (null));
        }

        /// <summary>
        /// Each accelerator value matches at most one branch, and a value with no branch does
        /// nothing.
        /// </summary>
        public void ExecuteAccelerator (WolfAccelerators accel)
        {
            if (accel == WolfAccelerators.SimulateProbe)
            {
                _wolfactions.Execute ("probe", "simulateprobe");
            }
            if (accel == WolfAccelerators.ServiceMenu)
            {
                _wolfactions.Execute ("system", "servicemenu");
            }
            if (accel == WolfAccelerators.UserReadings)
            {
                _wolfactions.Execute ("probe", "userreadings");
            }
            if (accel == WolfAccelerators.ToggleBackup)
            {
                _wolfactions.Execute ("logger", "togglebackup");
            }
            if (accel == WolfAccelerators.PitotConstant)
            {
                _wolfactions.Execute ("probe", "pitotconstant");
            }
            if (accel == WolfAccelerators.AdvancedProbeMenu)
            {
                _wolfactions.Execute ("probe", "advancedprobemenu");
            }
            if (accel == WolfAccelerators.HideSimulation)
            {
                _wolfactions.Execute ("probe", "hidesimulation");
            }
            if (accel == WolfAccelerators.EnviroVariables)
            {
                _wolfactions.Execute ("probe", "envirovars");
            }
            if (accel == WolfAccelerators.Development)
            {
                _wolfactions.Execute ("system", "development");
            }
            if (accel == WolfAccelerators.BypassStabilization)
            {
                _wolfactions.Execute ("probe", "bypassstabilization");
            }
            if (accel == WolfAccelerators.ResetLicensing)
            {
                _wolfactions.Execute ("system", "resetlicensing");
            }
            if (accel == WolfAccelerators.OEMProps)
            {
                _wolfactions.Execute ("system", "oemmenu");
            }
            if (accel == WolfAccelerators.SnapShotLogKey)
            {
                _wolfactions.Execute ("logger", "snapshotlogkeypress");
            }


        }

        public bool StatusUpdates
        {
            get { return _statusenabled; }
            set { _statusenabled = value; }
        }

        public event UpdateWolfStatusHandler UpdateWolfSenseStatus;

        /// <summary_status>
        /// Thread responsible for polling the system for status information.
        /// </summary_status>
        private void StatusThread ()
        {
            // A do/while runs the body at least once, so one check happens even if
            // _statusthreadrunning is already false when the thread starts.
            do
            {
                /// Update the interface with the state of the WolfSense system every 10 seconds. In addition to this,
                /// it is important to perform a single update every time the connection state changes.
                if ((DateTime.Now - _threadelapsed).TotalSeconds > 10)
                {
                    if (_statusenabled)
                    {
                        if (UpdateWolfSenseStatus != null)
                        {
                            UpdateWolfSenseStatus (this , null);
                        }
                    }
                    _threadelapsed = DateTime.Now;
                }
                // The loop condition is tested only after this sleep, so after OnShutDown clears
                // _statusthreadrunning the thread can still run up to one more pass, up to 800 ms
                // plus any handler in progress. UpdateWolfSenseStatus is raised on this background
                // thread, not on the UI thread.
                Thread.Sleep (800);
            } while (_statusthreadrunning);
        }

        // only allowed to run one time per software instantiation
        private void AutoStartThread ()
        {
            WolfConfig cfg = new WolfConfig();
            // The 500 ms delay gives the core a moment to start or recover. The config is read
            // again here, so changes made after construction are picked up.
            Thread.Sleep (500); // let core start/recover before continuing

            cfg.ReadAutoRunConfig();  // brand new from 2024.134 wolfsensecloud
            string execcommand = cfg.AutoRunCommand;   // just run one command

            // Only the single configured command runs, and only once, because this thread is
            // started at most once, from the constructor.
            if (execcommand.Length > 0)
            {
                _wolfactions.InvokeExecute (execcommand);
            }
        }

    }
}
