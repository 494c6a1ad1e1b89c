/*
 * Routes text commands of the form system.verb.param1.param2 to per-subsystem handlers and reports
 * each outcome on the status bar and, for numbered external commands, in a response file. Commands
 * arrive from the UI, hardware button events and scheduled auto processes; InvokeExecute marshals
 * them onto the main form's thread before Execute parses and dispatches them. The class also
 * tracks a single active modal dialog, a tile lock and power-save mode, and TileOK combines the
 * first two to decide whether the tile board may be toggled. The logger section covers trend and
 * snapshot logging, location setup, auto-run scheduling and a tag-checked logger recovery that
 * reschedules itself a limited number of times.
 */
using System;
using System.Collections;
#pragma warning disable 3021
using System.Windows.Forms;
#pragma warning restore 3021
using System.Diagnostics;
using System.Text;
using System.Xml.Serialization;
using System.Timers;
using System.Threading;



using com.PrineRex.Utilities;


namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class WolfActionProcessor
    {
        //parametrs and object indirections
        protected WolfBar _wolfbar;
        /// <summary>
        /// Shared collaborators handed in by the constructor; the class keeps references and never
        /// creates these itself.
        /// </summary>
        protected WolfErrorLog _errorlog;
        protected WolfSettings _wolfsettings;
        protected WindowPanelControl _windowcontrol;

        protected WolfLoggerControl _loggercontrol;
        protected WolfCoreProcessor _wolfcoreprocessor;

        /// <summary>
        /// Created eagerly with the instance, unlike the Battery object, which is created on first
        /// access.
        /// </summary>
        private HardwareLayerFunctions _hardwarelayer = new HardwareLayerFunctions();
        public HardwareLayerFunctions HardwareLayer { get { return _hardwarelayer; } }

        protected bool _debuglogging;
        protected bool _probesimulation;

        protected Battery _battery;

        protected Form _mainform;
        protected WolfSenseMainWindow _wolfsensemainwindow;

        private bool _dsiilogbuttonenabled;

        protected AutoProcesses _autoprocesses;
        /// <summary>
        /// Decremented before each bad-tag reschedule in DoLoggerRecovery, so a starting value of
        /// 10 allows ten reschedules before recovery gives up.
        /// </summary>
        private int _loggerRecoveryRetry = 10;  //only retry X number of times to start the logger

        //throttle for getting reading threads
        private int _readingtiming_disco = 1000;
        /// <summary>
        /// _readingtiming starts out equal to the normal value; the disco value is the slower of
        /// the two throttles.
        /// </summary>
        private int _readingtiming_normal = 500;
        private int _readingtiming = 500;
        /// <summary>
        /// Lock object for the readings thread data, kept separate from the UI-thread state below.
        /// </summary>
        private object _readlock = new object();

        //power saving
        private Form _activemodaldialog;
        /// <summary>
        /// Non-modal dialog created by StartPowerSaveMode; _inpowersave tells CheckAndStopPowerSave
        /// whether it still needs stopping.
        /// </summary>
        private PowerSavingMode _powersavedialog;
        private bool _inpowersave;
        /// <summary>
        /// While set, TileOK reports false, so the aux button cannot toggle the tile board during
        /// power save.
        /// </summary>
        private bool _tilelock;

        private Platform _platform;

        //app is locked
        private bool _interfacelocked;
        private bool _displaylocked;

        private System.Threading.Thread _readingsthread;
        private bool _readingsthreadrunning;
        private bool _readingsthreadactive;


        public bool ProbeSimulation { get { return _probesimulation; } }

        public WolfSettings WolfSettings { get { return _wolfsettings; } }
        public WolfErrorLog ErrorLogger { get { return _errorlog; } set { this._errorlog = value; } }

        public bool DebugLogging { get { return _debuglogging; } set { _debuglogging = value; } }

        public Form MainForm { get { return _mainform; } }

        public bool DSIILogButtonEnabled { get { return _dsiilogbuttonenabled; } set { _dsiilogbuttonenabled = value; } }

        /// <summary>
        /// Ends power save only when the flag is set and the dialog exists; close is passed through
        /// to StopPowerSave before the dialog is closed, and the aux button handler passes false.
        /// </summary>
        protected void CheckAndStopPowerSave(bool close)
        {
            if (_inpowersave)
            {
                if (_powersavedialog != null)
                {
                    _powersavedialog.StopPowerSave(close);
                    _powersavedialog.Close();
                }
            }
        }

        /// <summary>
        /// Closing the main form is the normal shutdown path; Application.Exit is only a fallback
        /// when that Close throws.
        /// </summary>
        protected void CloseApplication()
        {
            try
            {
                if (_mainform != null)
                    _mainform.Close();
            }
            catch (Exception e)
            {
                // The error log may be null here, so the fatal entry is skipped rather than
                // letting a second exception escape the catch.
                if (_errorlog != null)
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Fatal, "Close App Error", e);
                Application.Exit();
            }
        }

        /// <summary>
        /// Lazily created on first access and then reused, with this processor passed to its
        /// constructor.
        /// </summary>
        public Battery Battery { get { if (_battery == null) { _battery = new Battery(this); } return _battery; } }

        /// <summary>
        /// Order matters: tiles are locked first so the aux button cannot open them, the optional
        /// backup and registry flush run next, and only then are updates suspended and the
        /// power-save dialog shown non-modally.
        /// </summary>
        public void StartPowerSaveMode(bool dobackup)
        {
            TileLock();
            if (dobackup)
            {
                DoBackup();
                FlushRegistry.FlushALLRegistryKeys();
            }
            // Window and status updates are not resumed by EndPowerSaveMode; ResumeWindowsUpdates
            // and ResumeStatusUpdates must be called to turn them back on.
            SuspendWindowsUpdates();       //This thread should never be updated windows
            SuspendStatusUpdates();     // This thread should always have updating status turned off
            _powersavedialog = new PowerSavingMode(this);
            _powersavedialog.Show();
            _inpowersave = true;

        }

        /// <summary>
        /// Only clears the power-save flag and the tile lock; the dialog itself is stopped and
        /// closed by CheckAndStopPowerSave.
        /// </summary>
        public void EndPowerSaveMode()
        {
            _inpowersave = false;
            TileUnLock();
        }

        /// <summary>
        /// Allows one modal dialog at a time owned by the main form; a second request, or an
        /// exception while showing, returns Retry, which callers translate into
        /// FunctionStatus.ModalDialogLock.
        /// </summary>
        private DialogResult ShowModalWolfDialog(Form f)
        {
            try
            {
                // Recording the form before ShowDialog makes TileOK false for as long as the
                // dialog is open, and clearing it afterwards reopens the slot.
                if (_activemodaldialog == null)
                {
                    _activemodaldialog = f;
                    DialogResult result = f.ShowDialog(_mainform);
                    _activemodaldialog = null;
                    return result;
                }
            }
            catch
            {
                // The slot is cleared on failure as well, so a failed dialog does not block every
                // later modal dialog.
                _activemodaldialog = null;
                return DialogResult.Retry;
            }
            // Reached only when another dialog already holds the slot; the collision is logged
            // with the rejected form's caption.
            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Modal DialogBox Collision showing " + f.Text);
            return DialogResult.Retry;
        }

        /// <summary>
        /// Asks the user to exit now; answering Yes closes the main form, and the method returns OK
        /// whatever the answer is.
        /// </summary>
        protected FunctionStatus RebootRequired(string preamble)
        {
            if (WolfMessageBox.DisplayMessage(_mainform, preamble + " You must EXIT the software and RESTART. Would you like to EXIT now?", "Updated", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo) == DialogResult.Yes)
            {
                _mainform.Close();
                return FunctionStatus.OK;
            }
            return FunctionStatus.OK; ;
        }

        public WolfCoreProcessor WolfCoreProcessor { get { return _wolfcoreprocessor; } }

        public Platform DevicePlatform { get { return _platform; } set { _platform = value; } }

        /// <summary>
        /// All references are stored before RestartAutoProcesses runs, because the auto processes
        /// may issue commands through this instance.
        /// </summary>
        public WolfActionProcessor(WolfSenseMainWindow wsmw, Form mainform, WolfCoreProcessor wolfcoreprocessor, WolfLoggerControl logcontrol, WolfBar wolfbar, WolfSettings wolfsettings, WindowPanelControl windowcontrol, WolfErrorLog errorlog)
        {
            _wolfsensemainwindow = wsmw;
            _mainform = mainform;
            _loggercontrol = logcontrol;
            _wolfbar = wolfbar;
            _errorlog = errorlog;
            _wolfsettings = wolfsettings;
            _windowcontrol = windowcontrol;
            _wolfcoreprocessor = wolfcoreprocessor;

            RestartAutoProcesses(false);
        }



        /// <summary>
        /// On broadcast message code 9 the backlight is put back to the user's chosen level before
        /// a forced exit is queued through the system command path.
        /// </summary>
        private void _hardwarelayer_BroadcastMessageReceived(object sender, BroadcastMessageArgs arg)
        {
            if (arg.Message == 9)
            {
                HardwareLayerFunctions.SetBacklight(HardwareLayerFunctions.UserSelectedBacklightLevel);
                InvokeExecute("system", "forceapplicationexit", null, null);
            }
        }

        /// <summary>
        /// The tile lock is a plain flag with no counter, so one TileUnLock releases any number of
        /// earlier TileLock calls.
        /// </summary>
        private void TileLock() { _tilelock = true; }
        private void TileUnLock() { _tilelock = false; }
        private bool TileOK()
        {
            return (_activemodaldialog == null) && (!_tilelock);
        }

        /// <summary>
        /// Hardware aux button: wakes the device from power save and then toggles the tile board if
        /// no modal dialog or tile lock is in the way.
        /// </summary>
        private void _hardwarelayer_AuxButtonPressed(object sender, EventArgs arg)
        {
            // While the interface is locked the button is ignored entirely, including the
            // power-save wake-up.
            if (_interfacelocked) { return; }     //prevent this from working during unlock message
            CheckAndStopPowerSave(false);
            if (TileOK())
            {
                InvokeExecute("system", "toggletileboard", null, null);
            } 
            else 
            {
                if (_errorlog != null)
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Not OK to show Tiles");
            }
        }

        private void ToggleTileBoard()
        {
        }

        public string CurrentWindow { get { return _windowcontrol.CurrentWindow; } }

        public WolfLoggerControl LoggerControl { get { return _loggercontrol; } }

        public WolfBar WolfBar { get { return _wolfbar; } }

        /// <summary>
        /// Guards against a null main window so these calls can be made before or without the main
        /// window being attached.
        /// </summary>
        public void SuspendStatusUpdates()
        {
            if (_wolfsensemainwindow != null)
                _wolfsensemainwindow.StatusUpdates = false;
        }

        public void ResumeStatusUpdates()
        {
            if (_wolfsensemainwindow != null)
                _wolfsensemainwindow.StatusUpdates = true;
        }

        public void SuspendWindowsUpdates()
        {
            if (_windowcontrol != null)
                _windowcontrol.SuspendWindowUpdates();
        }

        public void ResumeWindowsUpdates()
        {
            if (_windowcontrol != null)
                _windowcontrol.ResumeWindowUpdates();
        }

        // handle the control character way of stuffing info into the pc
        public bool InvokeExecute(string command) { _mainform.Invoke(new InvokeActionDelegate(Execute), new object[] { command }); return true; }
        /// <summary>
        /// Each InvokeExecute overload runs Execute synchronously on the main form's UI thread
        /// through Control.Invoke and returns true regardless of what Execute returned.
        /// </summary>
        public bool InvokeExecute(string system, string verb, string param1, string param2) { _mainform.Invoke(new InvokeActionDelegateParams(Execute), new object[] { system, verb, param1, param2 }); return true; }
        public bool InvokeExecute(string command, int commandID) { _mainform.Invoke(new InvokeActionDelegateCommandID(Execute), new object[] { command, commandID }); return true; }
        /// <summary>
        /// Builds an ActionCommand and runs its Command string, so this overload goes through the
        /// same parsing as a raw command string.
        /// </summary>
        public bool Execute(string system, string verb, string param1 = null, string param2 = null) { ActionCommand ac = new ActionCommand(system, verb, param1, param2); return Execute(ac.Command); }
        /// <summary>
        /// An ID of -1 means no external caller: the interface lock applies and no response file is
        /// written.
        /// </summary>
        public bool Execute(string commandstring) { return Execute(commandstring, -1); }
        /// <summary>
        /// Splits the command on dots, dispatches on the lowercased system name, then maps the
        /// FunctionStatus to status-bar output and, for IDs above zero, to a response file; returns
        /// true only for OK or a live command that already responded.
        /// </summary>
        public bool Execute(string commandstring, int commandID)
        {
            FunctionStatus functionstatus = FunctionStatus.UnknownCommand;

            // A non-negative ID marks an externally numbered command, which is allowed through
            // even when the interface is locked.
            bool hascommandid = commandID >= 0;

            string system = "";
            string verb = "";
            string param1 = "";
            string param2 = "";

            try
            {
                char[] delimiters = { '.' };
                // Example: "logger.setlocation.relative.Site1.loc" gives system "logger", verb
                // "setlocation", param1 "relative" and param2 "Site1.loc".
                string[] parts = commandstring.Split(delimiters);
                if (parts.Length >= 1)
                    system = parts[0].ToLower();
                if (parts.Length >= 2)
                    verb = parts[1].ToLower();
                if (parts.Length >= 3)
                    param1 = parts[2].ToLower();
                // param2 keeps its original case, unlike the first three parts, so paths and names
                // pass through unchanged.
                if (parts.Length >= 4)
                    param2 = parts[3];
                // A fifth part is rejoined to param2 with a dot so a file extension survives the
                // split; any parts after the fifth are dropped.
                if (parts.Length >= 5)
                    param2 = param2 + "." + parts[4];

                // ID 0 passes this lock check but gets no response file, because every response
                // below requires an ID above zero.
                if (!_interfacelocked || hascommandid)
                {
                    // The checks are independent ifs; since system holds a single value at most
                    // one matches, and an unmatched name leaves UnknownCommand.
                    if (system.CompareTo("probe") == 0) { functionstatus = ProbeCommands(verb, param1, param2); }
                    if (system.CompareTo("logger") == 0) { functionstatus = LoggerCommands(verb, param1, param2); }
                    if (system.CompareTo("window") == 0) { functionstatus = WindowCommands(verb, param1, param2); }
                    if (system.CompareTo("workflow") == 0) { functionstatus = WorkFlowCommands(verb, param1, param2); }
                    if (system.CompareTo("statistics") == 0) { functionstatus = StatisticsCommands(verb, param1, param2); }
                    if (system.CompareTo("note") == 0) { functionstatus = NoteCommands(verb, param1, param2); }
                    if (system.CompareTo("calibration") == 0) { functionstatus = CalibrationCommands(verb, param1, param2); }
                    if (system.CompareTo("prinerexlive") == 0) { functionstatus = PrineRexLiveCommands(commandID, verb, param1, param2); }
                }
                else
                {
                    functionstatus = FunctionStatus.InterfaceLocked;
                }

                // System commands run outside the lock check, so they work while the interface is
                // locked and replace the InterfaceLocked status with their own result.
                if (system.CompareTo("system") == 0) { functionstatus = SystemCommands(verb, param1, param2); }

                // The idle timer is reset after every command that does not throw, including
                // rejected or unknown ones.
                if (ResetIdleTimer != null)
                    ResetIdleTimer(this, null);
            }
            catch (Exception e)
            {
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Execute Command: " + commandstring, e);
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, e.StackTrace);
                _wolfbar.SetErrorMessage(GlobalResources.Resource.Lookup("FATALERROR", "Fatal error while executing command!"));
                // Exceptions from any handler end up here; a numbered caller receives the
                // exception message in its response file.
                if (commandID > 0)
                    OutboundCommmandResult(commandID, "Fatal Error: " + e.Message);
                return false;
            }

            // Each failure status below sets the status bar and returns false; only the generic
            // error appends the verb, e.g. " (setinterval)".
            if (functionstatus == FunctionStatus.DisplayGenericError)
            {
                String message = GlobalResources.Resource.Lookup("GENERIC_ERROR", "An error has occurred while executing the command!");
                message += " (" + verb + ")";
                _wolfbar.SetStatus(message, WolfSenseStatusBar.StatusModes.Error, true);
                if (commandID > 0)
                    OutboundCommmandResult(commandID, message);
                return false;
            }
            if (functionstatus == FunctionStatus.UnknownCommand)
            {
                _wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.UnknownCommand, WolfSenseStatusBar.StatusModes.Error, true);
                if (commandID > 0)
                    OutboundCommmandResult(commandID, "Unknown Command");
                return false;
            }

            if (functionstatus == FunctionStatus.UserAbort)
            {
                _wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.UserAbort, WolfSenseStatusBar.StatusModes.Error, true);
                if (commandID > 0)
                    OutboundCommmandResult(commandID, "Aborted");
                return false;
            }

            if (functionstatus == FunctionStatus.ModalDialogLock)
            {
                _wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.UnknownCommand, WolfSenseStatusBar.StatusModes.Error, true);
                if (commandID > 0)
                    OutboundCommmandResult(commandID, "Modal Error");
                return false;
            }

            // No response file is written for a locked interface, though a non-negative ID would
            // have bypassed the lock in the first place.
            if (functionstatus == FunctionStatus.InterfaceLocked)
            {
                _wolfbar.SetStatus("User interface is locked.", WolfSenseStatusBar.StatusModes.Error, true);
                return false;
            }

            // The handler already showed its own error, so a numbered caller receives the status
            // bar's last error text instead of a fixed message.
            if (functionstatus == FunctionStatus.ErrorDisplayed)
            {
                if (commandID > 0)
                {
                    String message = _wolfbar.GetLastErrorMessage();
                    OutboundCommmandResult(commandID, message);
                }
            }
            if (functionstatus == FunctionStatus.OK)
            {
                if (commandID > 0)
                    OutboundCommmandResult(commandID, "OK!");
            }

            // Live commands that already responded (e.g. through their own dialogs)
            // get a dedicated return code and count as handled.
            if (functionstatus == FunctionStatus.PrineRexLiveCommandRespondedTo)
            { return true; }
            // ErrorDisplayed falls through to here and yields false after its response has been
            // written.
            return (functionstatus == FunctionStatus.OK);
        }

        /// <summary>
        /// Writes the result as Unicode text to a file named from the ID padded to five digits,
        /// e.g. ID 42 gives "00042.rsp"; write failures are ignored.
        /// </summary>
        protected void OutboundCommmandResult(int commandID, String result)
        {
            try
            {
                FileRelated.WriteTextFile(VELMELIXSyncPolice.CommandFolder + commandID.ToString("00000") + ".rsp", result, false, Encoding.Unicode);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Joins the probe info fields of the most recent full reading with colons, e.g. "A" and
        /// "B" give "A:B"; any failure yields null.
        /// </summary>
        private String CreateTagFromRecentReadings()
        {
            try
            {
                ProbeReadingsDecode decode = new ProbeReadingsDecode(GetReadingThreadData_MostRecentFull(), true);
                String stringtag = "";
                foreach (string info in decode.ProbeInfo)
                {
                    if (stringtag.Length > 0)
                        stringtag += ":";
                    stringtag += info;
                }
                return stringtag;
            }
            catch { }
            return null;
        }
        
        /// <summary>
        /// Restarts trend logging only when the probes now attached produce the same tag that was
        /// saved in the registry; otherwise it schedules another attempt.
        /// </summary>
        private void DoLoggerRecovery()
        {
            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Fatal, "Start LoggerRecovery");
            Boolean goodtag = false;
            String livetag = CreateTagFromRecentReadings();
            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Live Tag = " + livetag);
            // Reads the tag saved under the Logger registry key, defaulting to an empty string
            // when none is stored.
            String expectedtag = (String)(new WolfRegistry("Logger")).GetRegistryItem("LoggerTag", "");
            // A null live tag never matches, so a failed reading decode counts as a bad tag and is
            // retried.
            if (livetag != null && livetag.CompareTo(expectedtag) == 0) { goodtag = true; }
            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Registry Tag = " + expectedtag);
            // If the tag matches but the trend log fails to start, no retry is scheduled; only a
            // bad tag reschedules.
            if (goodtag)
            {
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Fatal, "Tags OK, trying to restart log....");
                // As Auto Run's Logger.StartTrendLog.NoUI: no dialog, appending to the saved location.
                if (Logger_StartTrendLog(ActionType.FeedbackOnly) == FunctionStatus.OK)
                {
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Fatal, "Logger Recovery - Log started OK");
                }
            }
            if (!goodtag)
            {
                // Pre-decrement: with the counter at 10 the first bad tag leaves 9 and
                // reschedules, and the eleventh bad tag drops it to -1 and stops.
                if (--_loggerRecoveryRetry >= 0)
                {
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Fatal, "Bad tag, reschedule log recovery...");
                    System.Collections.ArrayList setoflists = new System.Collections.ArrayList();
                    // Schedules a single logrecovery command two minutes from now, which returns
                    // to this method through LoggerCommands.
                    AutoProcessCommand command = new AutoProcessCommand(
                        System.DateTime.Now + new TimeSpan(0, 2, 0),
                        "logrecovery",
                        "Recovery Logger"
                    );
                    setoflists.Add(command);
                    // Replaces the auto process list with just this recovery entry.
                    OverrideAutoProcessList(setoflists);
                }
                else
                {
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Fatal, "Exceeded bad tag count, quitting....");
                }
            }
        }

        /// <summary>
        /// Reading snapshots produced by the readings thread; the most recent full one is what the
        /// recovery tag is built from.
        /// </summary>
        String _readingthreaddata_quick;
        String _readingthreaddata_full;
        String _readingthreaddata_full_recent;

        #region Logger Commands
        /// <summary>
        /// Handles logger.* commands; param1 usually selects how much UI the action shows, while
        /// some verbs reuse param1 and param2 as their own arguments.
        /// </summary>
        private FunctionStatus LoggerCommands(String verb, String param1, String param2)
        {
            ActionType a = ActionType.Unknown;

            // param1 arrives lowercased from Execute; an unrecognised non-empty value leaves
            // ActionType.Unknown for the handler to deal with.
            if (param1.CompareTo("showui") == 0) { a = ActionType.ShowUI; }
            if (param1.CompareTo("checkandexecute") == 0) { a = ActionType.CheckAndExecute; }
            if (param1.CompareTo("execute") == 0) { a = ActionType.Execute; }
            if (param1.CompareTo("feedbackonly") == 0) { a = ActionType.FeedbackOnly; }
            // No param1 at all defaults to showing the UI.
            if (param1.Length == 0) { a = ActionType.ShowUI; }

            if (verb.CompareTo("logrecovery") == 0) { DoLoggerRecovery(); return FunctionStatus.OK; }
            if (verb.CompareTo("starttrendlog") == 0) { return Logger_StartTrendLog(a); }
            if (verb.CompareTo("loggerinfo") == 0) { return Logger_LoggerInfo(); }
            // Maps the configured snapshot key to an accelerator: ButtonBPT removes it, Enter and
            // Control-Left register Return, Space and Control-Space register Space.
            if (verb.CompareTo("setsnapshotkey") == 0)
            {
                if (_wolfsettings.LoggerSettings.SnapShotKey == WolfLoggerSettings.SnapShotLogKey.ButtonBPT)
                { _wolfsensemainwindow.RemoveSnapShotAccelerator(); }
                else
                {
                    AcceleratorKey key = null;
                    // A key value that matches none of these cases leaves key null, and that null
                    // is what gets registered.
                    if (_wolfsettings.LoggerSettings.SnapShotKey == WolfLoggerSettings.SnapShotLogKey.ControlLeftArrow || _wolfsettings.LoggerSettings.SnapShotKey == WolfLoggerSettings.SnapShotLogKey.EnterButton)
                    { key = new AcceleratorKey(Keys.Return); }
                    if (_wolfsettings.LoggerSettings.SnapShotKey == WolfLoggerSettings.SnapShotLogKey.ControlSpace || _wolfsettings.LoggerSettings.SnapShotKey == WolfLoggerSettings.SnapShotLogKey.SpaceBar)
                    { key = new AcceleratorKey(Keys.Space); }
                    // The bar icons are refreshed afterwards so they reflect the new snapshot key.
                    _wolfsensemainwindow.RegisterSnapShotAccelerator(key);
                }
                if (_wolfbar != null)
                    _wolfbar.UpdateIcons();
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("snapshotlogkeypress") == 0) { return Logger_SnapShotLog(ActionType.ShowUI); }
            if (verb.CompareTo("snapshotlog") == 0) { return Logger_SnapShotLog(a); }
            if (verb.CompareTo("startlog") == 0) { return Logger_StartLog(); }
            if (verb.CompareTo("loguseraverage") == 0) { return Logger_LogUserAverages(a); }
            if (verb.CompareTo("stoplog") == 0) { return Logger_StopLog(); }
            if (verb.CompareTo("setlocation") == 0)
            {
                // Relative locations are appended directly to RootSitePath, so any separator has
                // to come from one of the two strings.
                if (param1.ToLower().CompareTo("relative") == 0)
                {
                    _wolfsettings.LoggerSettings.LocationName = _wolfsettings.LoggerSettings.RootSitePath + param2;
                }
                else
                {
                    _wolfsettings.LoggerSettings.LocationName = param2;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("setaverage") == 0)
            {
                bool useAverage = false;
                try
                {
                    // param1 is already lowercase here, and bool.Parse accepts "true" or "false"
                    // without regard to case; anything else becomes a generic error.
                    useAverage = bool.Parse(param1);
                }
                catch
                {
                    return FunctionStatus.DisplayGenericError;
                }
                _wolfsettings.LoggerSettings.LogAverageTrend = useAverage;
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("setinterval") == 0)
            {
                int interval = 30;
                try
                {
                    // A non-numeric interval returns a generic error before the setting is
                    // touched, so the default of 30 is never stored.
                    interval = int.Parse(param1);
                }
                catch
                {
                    return FunctionStatus.DisplayGenericError;
                }
                _wolfsettings.LoggerSettings.LogIntervalTrend_Secs = interval;
                return FunctionStatus.OK;
            }
            // Options are refused while the logger runs; a Yes from the dialog sets the registry
            // AutoRestart flag and closes the main form.
            if (verb.CompareTo("options") == 0)
            {
                if (!_loggercontrol.IsLoggerRunning())
                {
                    DialogResult r;
                    using (LogOptions w = new LogOptions(_wolfsettings, this))
                    {
                        r = ShowModalWolfDialog(w);
                    }

                    if (r == DialogResult.Retry)
                        return FunctionStatus.ModalDialogLock;

                    if (r == DialogResult.Yes)
                    {
                        (new WolfRegistry("OS")).WriteRegistryItem("AutoRestart", true);
                        _mainform.Close();
                    }
                }
                else
                {
                    WolfMessageBox.DisplayMessage(_mainform, "Changing options is not permitted while logger is running.", "Logger Running", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.OK);
                    return FunctionStatus.ErrorDisplayed;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("getstatus") == 0)
            {
                LoggerStatus(); 
                return FunctionStatus.OK;
            }
            // Editing the auto-run schedule is also refused while logging; after OK the auto
            // processes are restarted so the new schedule takes effect.
            if (verb.CompareTo("autostart") == 0)
            {
                if (!_loggercontrol.IsLoggerRunning())
                {
                    AutoStartStop w = new AutoStartStop(_autoprocesses, _errorlog, _wolfsettings);
                    DialogResult r = ShowModalWolfDialog(w);
                    if (r == DialogResult.Retry)
                        return FunctionStatus.ModalDialogLock;
                    if (r == DialogResult.OK)
                    {
                        RestartAutoProcesses(false);
                    }
                }
                else
                {
                    WolfMessageBox.DisplayMessage(_mainform, "Setting up Auto Run is not permitted while logger is running.", "Logger Running", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.OK);
                    return FunctionStatus.ErrorDisplayed;
                }
                return FunctionStatus.OK;
            }

            // The backup toggle is only offered when the backup path is valid; the message always
            // shows the state after toggling.
            if (verb.CompareTo("togglebackup") == 0)
            {
                BackupManager bm = new BackupManager(_wolfsettings, _errorlog);
                if (bm.BackupPathValid)
                {
                    bm.BackupEnabled = !bm.BackupEnabled;
                    String bms = "Enabled";
                    if (!bm.BackupEnabled) { bms = "Disabled"; }
                    WolfMessageBox.DisplayMessage(this.MainForm, "Backup is now " + bms, "Backup", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                }
                else
                {
                    WolfMessageBox.DisplayMessage(this.MainForm, "Backup is not available on this system.", "Backup", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                }
                return FunctionStatus.OK;
            }

            if (verb.CompareTo("createsitelocation") == 0)
            {
                string fullpath;
                if (param1.ToLower().CompareTo("relative") == 0)
                {
                    fullpath = _wolfsettings.LoggerSettings.RootSitePath + param2;
                }
                else
                {
                    fullpath = param2;
                }

                Boolean status = false;
                // A path containing ".loc" after its first character creates an empty location
                // file; anything else, including a path starting with ".loc", creates a site.
                if (fullpath.ToLower().IndexOf(".loc") > 0)
                {
                    status = LocationManager.CreateEmptyLocation(fullpath);
                }
                else
                {
                    status = LocationManager.CreateSite(fullpath);
                }
                // Listeners are told to refresh their location lists even when creation failed.
                if (UpdateLocations != null)
                    UpdateLocations(this, null);
                if (status)
                { return FunctionStatus.OK; }
                return FunctionStatus.ErrorDisplayed;
            }
            // param1 is the target log length in seconds and param2 is passed to the dialog;
            // Cancel means the user aborted and Abort means the logger stopped on an error.
            if (verb.CompareTo("waitwhilelogging") == 0)
            {
                WaitWhileLogging w = new WaitWhileLogging(this, WaitWhileLogging.OpMode.StartLog, param2);
                w.TargetLength_secs = param1;
                DialogResult r = ShowModalWolfDialog(w);
                if (r == DialogResult.Retry)
                    return FunctionStatus.ModalDialogLock;
                if (r == DialogResult.Cancel)
                    return FunctionStatus.UserAbort;
                if (r == DialogResult.Abort)
                {
                    _wolfbar.SetErrorMessage("The logger has stopped due to an error.");
                    return FunctionStatus.ErrorDisplayed;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("displaycurrentreadings") == 0)
            {
                WaitWhileLogging w = new WaitWhileLogging(this, WaitWhileLogging.OpMode.DisplayReadingsOnly, param2);
                DialogResult r = ShowModalWolfDialog(w);
                if (r == DialogResult.Retry)
                    return FunctionStatus.ModalDialogLock;
                if (r == DialogResult.Cancel)
                    return FunctionStatus.UserAbort;
                return FunctionStatus.OK;
            }

            // Help text for the feature is shown first, when any exists, and then the recovery
            // dialog is opened.
            if (verb.CompareTo("alwayslog") == 0)
            {
                String message = Help.Get("WolfSafe");
                if (message != null)
                    WolfMessageBox.TryToDisplayMessage(this.MainForm, message, WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK, "WOLFSAFE");
                AlwaysLogRecovery w = new AlwaysLogRecovery(this);            
                DialogResult r = ShowModalWolfDialog(w);
                if (r == DialogResult.Retry)
                    return FunctionStatus.ModalDialogLock;
                if (r == DialogResult.Cancel)
                    return FunctionStatus.UserAbort;
                
                return FunctionStatus.OK;
            }

            // Probe button press: param1 must contain "aux", e.g. "aux-12", and the part after the
            // dash becomes the probe ID for the feedback command.
            if (verb.CompareTo("actionfromprobe") == 0)
            {
                if (param1.ToUpper().IndexOf("AUX") >= 0)
                {
                    Parameters p = null;
                    string[] parts = param1.Split('-');
                    if (parts.Length >= 2)
                    {
                        string field = parts[1];

                        // Feedback parameters are only built when a probe ID is present; without
                        // one the press still logs but sends no feedback.
                        p = new Parameters();
                        p.Add("mode", "4");
                        p.Add("data", "2");
                        p.Add("count", "40");
                        p.Add("command", "SENDFEEDBACK");
                        p.Add("probeid", field);
                    }

                    FunctionStatus logresult = FunctionStatus.DisplayGenericError;
                    // Beeps on every aux press before deciding what to log, including when nothing
                    // is logged.
                    VoiceOver.Beep();

                    // While the logger runs the press becomes a trigger note on the current
                    // location; otherwise a DSII snapshot is taken only when that button is
                    // enabled, and if neither applies the press is accepted without logging.
                    if (_loggercontrol.IsLoggerRunning())
                    { 
                        
                        NotesEditor ne = new NotesEditor(_loggercontrol.CurrentSettings.LocationName, Notes.NoteType.Trigger, _errorlog);
                        ne.AutoAddEvent(System.DateTime.Now, "User Pressed Button");
                        logresult = FunctionStatus.OK;
                    }
                    else if (this._dsiilogbuttonenabled)
                    {
                        //do the DSII User Log
                        logresult = LoggerCommands("snapshotlog", "feedbackonly", "");
                    }
                    else
                    { return FunctionStatus.OK; }

                    // Feedback is sent to the probe only after the press was logged successfully
                    // and a probe ID was parsed.
                    if (logresult == FunctionStatus.OK)
                    {
                        if (p != null) { _wolfcoreprocessor.SafeFunctionCall("Probe", "DSIICommand", p); }
                    }
                    return logresult;
                }
                return FunctionStatus.UnknownCommand;
            }

            return FunctionStatus.UnknownCommand;
        }
        #endregion

        bool CheckRadioPower()
        {
            return true;
        }

        FunctionStatus RadioPower()
        {
            return FunctionStatus.UnknownCommand;
        }
    }
}
