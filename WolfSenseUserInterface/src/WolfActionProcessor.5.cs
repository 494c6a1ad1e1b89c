/*
 * Runs the logger, interface-lock and passcode commands of the action processor. Trend, snapshot
 * and user-average logging use their ActionType to decide whether to run checks first, show a
 * setup dialog, or encode a Logger command and send it to the core, either directly or through a
 * feedback dialog. They then update the status bar, events and registry from the Response. A trend
 * start sets the registry LogRecovery flag to 1 only after success, and stopping clears it to 0
 * before the stop command is sent. Status and info screens turn the core's replies and the log
 * file into self-closing text dialogs. Locking and unlocking set _interfacelocked and
 * _displaylocked, raise InterfaceLocked and ActivateMenu, and record the state under the UI
 * registry key, with passcode prompts guarding lock and admin mode.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;


using com.PrineRex.Utilities;
using com.PrineRex.Shared.Location;


namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// WolfActionProcessor class.
    /// Main class that communicates to user interface and progresses actions.
    /// </summary>
    public partial class WolfActionProcessor
    {
        #region (private) Modes of Operation

        #region Logger_StartTrendLog()

        /// <summary>
        /// Procedure to start a trend log
        /// </summary>
        /// <returns></returns>
        private FunctionStatus Logger_StartTrendLog(ActionType loggeraction)
        {
            // Execute only opens the StartLogger dialog in trend mode and maps its result: Retry
            // is passed on as ModalDialogLock, OK as OK and anything else as ErrorDisplayed. The
            // command code below is never reached on this path.
            if (loggeraction == ActionType.Execute)
            {
                if (!CheckOnAutoProcess()) {
                    return FunctionStatus.UserAbort;
                }
                 StartLogger sl = new StartLogger(_wolfsettings, _loggercontrol, StartLogMode.Trend);
                sl.WolfActionProcessor = this;            
                DialogResult dr = ShowModalWolfDialog(sl);
                if(dr == DialogResult.Retry)
                    return FunctionStatus.ModalDialogLock;
                if (dr == DialogResult.OK)
                    return FunctionStatus.OK;
                return FunctionStatus.ErrorDisplayed;
            }
            else if (loggeraction == ActionType.CheckAndExecute)
            {
                // CheckAndExecute must pass the logger-state check and the interval check before
                // falling through to the command. Any other action type skips both and sends the
                // command directly.
                String status = "";
                if (!_loggercontrol.CanStartLogger(true, out status, StartLogMode.Trend))
                {
                    _wolfbar.SetStatus(status, WolfSenseStatusBar.StatusModes.Error, true);
                    return FunctionStatus.ErrorDisplayed;
                }
                if (!CheckLoggerInterval()) {
                    return FunctionStatus.UserAbort;
                }
            }

            // Parameters for Logger.StartTimedLog are the interval in seconds, the target location
            // and whether readings are averaged, all taken from the current logger settings.
            Parameters P = new Parameters();
            P.Add("interval", _wolfsettings.LoggerSettings.LogIntervalTrend_Secs);
            P.Add("location", _wolfsettings.LoggerSettings.LocationName);
            P.Add("average",  _wolfsettings.LoggerSettings.LogAverageTrend);

            String corecommand = Function.Encode("Logger", "StartTimedLog", P);
            WolfSenseResources resources = new WolfSenseResources(WolfSenseResources.ResourceSystem.UI);

            String average = "";
            if (_wolfsettings.LoggerSettings.LogAverageTrend)
                average = ", averaged";

            String m = "Starting Trend Log to '" +
                 StringRelated.SensibleLocationName(_wolfsettings.LoggerSettings.LocationName) + "' ";
            // Example: a LogIntervalTrend_Secs of 90 builds a TimeSpan of 1 min 30 s, which
            // FormatEvenSpan renders for the "every" part of the message. ", averaged" is appended
            // only when trend averaging is on.
            TimeSpan t = new TimeSpan(0, 0, _wolfsettings.LoggerSettings.LogIntervalTrend_Secs);
            ExecuteCommandWithFeedback c = new ExecuteCommandWithFeedback(
                m + " every " + StringRelated.FormatEvenSpan(t)
                + average, "Start");
            // The feedback dialog sends WolfCoreCommand itself and exposes the reply as
            // CommandResponse, which is read after ShowDialog returns. The audio cue is attached
            // only in HumanThenTones voice-over mode.
            c.CloseTiming = 3000;
            c.WolfActionProcessor = this;
            c.WolfCoreCommand = corecommand;
            if (VoiceOver.RegistrySetting() == VoiceOver.VoiceOverMode.HumanThenTones)
                c.AudioQ = VoiceOver.VoiceOverTypes.LogInProgress;
            c.ShowDialog();

            #region Stamp Calibration
            // Calibration is stamped and the recent-readings tag saved whether or not the start
            // succeeded. A null tag is written as an empty string, so a LoggerTag left from an
            // earlier log is always overwritten.
            _loggercontrol.StampCal();
            #endregion

            #region Stamp Last Tag (from Recent Readings)
            WolfRegistry wr = new WolfRegistry("Logger");
            String tag = CreateTagFromRecentReadings();
            if (tag == null)
                wr.WriteRegistryItem("LoggerTag", "");
            else
                wr.WriteRegistryItem("LoggerTag", tag);
            #endregion

            #region Prepare GUI UI
            Response r = c.CommandResponse;
            // On success the UI moves into logging state. Subscribers get the log state and
            // location, fan mode is set on, the Live window is shown, the status bar shows the
            // condensed location, and UpdateLocations listeners are notified.
            if (r.IsOK) {
                SignalLogStateChanged(true, _wolfsettings.LoggerSettings.LocationName);
                WolfPackFan.SetCurrentFanMode(true);
                SwitchToLiveWindow();
                String g = GlobalResources.Resource.Lookup("LOGGING", "Logging to '") +
                StringRelated.CondensedLocationName(
                _wolfsettings.LoggerSettings.LocationName) + "'";
                _wolfbar.SetStatus(g, WolfSenseStatusBar.StatusModes.Logging, false);
                if (UpdateLocations != null) {
                    UpdateLocations.Invoke(this, null);
                }

                // The VELMELIX sync object is started, pointed back at this processor, and given
                // the Logging status with the current battery state.
                VELMELIXSyncPolice gsp = new VELMELIXSyncPolice(_errorlog);
                gsp.StartVELMELIX();
                gsp.SetWolfCoreVELMELIX(this);
                gsp.UpdateStatus(VELMELIXSyncPolice.VELMELIXStatus.Logging,
                    this.Battery.BatteryState);

                // LogRecovery=1 marks a trend log in progress, and Logger_StopLog resets it to 0.
                // The flush writes it out at once rather than leaving it pending.
                wr = new WolfRegistry("Logger");
                wr.WriteRegistryItem("LogRecovery", 1);
                FlushRegistry.FlushUserRegistryKeys();
                return FunctionStatus.OK;
            }
            _wolfbar.SetErrorMessage(r.ErrorMessage);
            #endregion

            return FunctionStatus.ErrorDisplayed;
        }

        /// <summary>
        /// Returns true when no Auto Run log is pending. If one is pending, continuing requires the
        /// user to clear the whole auto-process list and restart auto processes. Answering No
        /// returns false, so the caller aborts with UserAbort.
        /// </summary>
        private bool CheckOnAutoProcess() {
            if (_autoprocesses.AutoProcessList.IsLogPending()) {
                DialogResult r = WolfMessageBox.DisplayMessage(_mainform,
                    "An Auto Run Log is scheduled. Would you like to cancel the scheduled AutoRun log and continue " +
                    "with the Trend Log?", WolfMessageBox.GenericCaptions.Confirm,
                    WolfMessageBox.MessageType.Question,
                    WolfMessageBox.MessageButtons.YesNo);

                if (r == DialogResult.Yes) {
                    _autoprocesses.AutoProcessList.ClearFile();
                    RestartAutoProcesses(false);
                    return true;
                }
                else
                    return false;
            }
            return true;
        }

		/// <summary>
		/// Decides whether a trend log may start at the current interval. Intervals above 30 s pass
		/// with no further checks. Otherwise the probes are queried, and a channel id of 10 or 12
		/// raises the recommended minimum from 5 to 30 s. Example: 10 s with such a channel
		/// prompts, 10 s without one does not, and 2 s with averaging is refused.
		/// </summary>
		private bool CheckLoggerInterval() {
			try {
				int current_interval = _wolfsettings.LoggerSettings.LogIntervalTrend_Secs;
				if (current_interval > 30)
					return true;

				bool contains_external_probes = false;
				// If this query fails, the flag stays false and the 5 s minimum applies.
				Response res = WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null);
				if (res.IsOK) {
					ProbeChannelsDecode channels = new ProbeChannelsDecode(res.StructuredData, true);
					if (channels.ProbeNames.Length > 0) {
						foreach (int id in channels.Ids) {
							if (id == 12)
								contains_external_probes = true;
							if (id == 10)
								contains_external_probes = true;
						}
					}
				}

				int recommended_interval = 5;
				String probetype = "";
				if (contains_external_probes) {
					recommended_interval = 30;
					probetype = " (including External Probes)";
				}


				String message = "Your selected logging interval exceeds the system recommendation for the current parameter configuration" +
					probetype + ". ";
				message += "Please reset the logging interval to " + recommended_interval.ToString() +
					" seconds.";
				message += "  You may choose to continue, however the system may produce data " +
					"gaps longer than the selected interval. Would you like to continue?";

				// Only intervals below the recommendation prompt, so 30 s against the 30 s minimum
				// passes silently. The message is keyed LOGINTSHORT; both Yes and Ignore continue,
				// and any other answer aborts.
				if (current_interval < recommended_interval) {
					DialogResult res2 = WolfMessageBox.TryToDisplayMessage(_mainform, message, WolfMessageBox.GenericCaptions.Confirm,
						WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo,"LOGINTSHORT");
					if ((res2 != DialogResult.Ignore)&&(res2 != DialogResult.Yes))
						return false;
				}

				// Averaging at 2 s or less is refused outright with an error box and no option to
				// continue; the user must change Log Options first.
				if (_wolfsettings.LoggerSettings.LogAverageTrend && (current_interval <= 2)) {
					message = "Trend Logging averaging is not allowed for logging intervals less than 2 seconds. Please " +
						"disable averaging under Log Options to continue.";
						WolfMessageBox.DisplayMessage(_mainform, message, WolfMessageBox.GenericCaptions.Error,
							WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
					return false;
				}
			}
			catch {
			}
			// Reached after the checks pass, and also when any exception is thrown in them, so an
			// error lets the log start.
			return true;
		}

        #endregion

        #region Logger_StartLog()

        /// <summary>
        /// Opens the general StartLogger dialog in NotSet mode with SaveSettings on. Unlike the
        /// trend start, any result other than OK or Retry counts as a user abort rather than an
        /// error.
        /// </summary>
        private FunctionStatus Logger_StartLog()
        {
            if (!CheckOnAutoProcess())
            {
                return FunctionStatus.UserAbort;
            }
            StartLogger sl = new StartLogger(_wolfsettings, _loggercontrol, StartLogMode.NotSet);
            sl.SaveSettings = true;
            sl.WolfActionProcessor = this;
            DialogResult r = ShowModalWolfDialog(sl);
            if (r == DialogResult.Retry)
                return FunctionStatus.ModalDialogLock;
            if (r != DialogResult.OK)
                return FunctionStatus.UserAbort;
            return FunctionStatus.OK;
        }
        #endregion

        #region public void SwitchToLiveWindow()
        /// <summary>
        /// Does nothing when no window control is attached; otherwise shows the Live window and
        /// refreshes the status bar icons.
        /// </summary>
        public void SwitchToLiveWindow()
        {
            if (_windowcontrol != null)
            {
                _windowcontrol.SwitchToWindow("Live");
                _wolfbar.UpdateIcons();
            }
        }
        #endregion

        #region Logger_SnapShotLog()
        /// <summary>
        /// Procedure to start Snapshot log
        /// </summary>
        /// <param name="loggeraction"></param>
        /// <returns></returns>
        private FunctionStatus Logger_SnapShotLog(ActionType loggeraction)
        {
            // Always true, so every successful snapshot raises UpdateLocations.
            bool signal_for_locations = true;

            // Execute and FeedbackOnly report the SnapShot status and hand the whole job to the
            // SnapShotLog dialog. No maps to ErrorDisplayed, Retry to ModalDialogLock, OK to OK
            // and anything else to UserAbort. Nothing below runs for these types.
            if ((loggeraction == ActionType.Execute)||
                (loggeraction == ActionType.FeedbackOnly))
            {
                VELMELIXSyncPolice gsp = new VELMELIXSyncPolice(_errorlog);
                gsp.StartVELMELIX();
                gsp.SetWolfCoreVELMELIX(this);
                gsp.UpdateStatus(VELMELIXSyncPolice.VELMELIXStatus.SnapShot,
                    this.Battery.BatteryState);

                #region Start Snapshot GUI
                SnapShotLog sp = new SnapShotLog(this, _wolfsettings);
                DialogResult r = ShowModalWolfDialog(sp);
                if (r== DialogResult.Retry)
                    return FunctionStatus.ModalDialogLock;
                if (r == DialogResult.OK)
                    return FunctionStatus.OK;
                if (r == DialogResult.No)
                    return FunctionStatus.ErrorDisplayed;
                return FunctionStatus.UserAbort;
                #endregion
            }
            else if (loggeraction == ActionType.CheckAndExecute)
            {
                // Take action on _loggercontrol
                String status = "";
                // Same check as the trend path but in Snapshot mode; action types other than
                // CheckAndExecute skip it.
                if (!_loggercontrol.CanStartLogger(true, out status, StartLogMode.Snapshot))
                {
                    _wolfbar.SetStatus(status, WolfSenseStatusBar.StatusModes.Error, true);
                    return FunctionStatus.ErrorDisplayed;
                }
            }

            #region Stamp Calibration
            _loggercontrol.StampCal();
            #endregion

            Parameters R = new Parameters();
            R.Add("location", _wolfsettings.LoggerSettings.LocationName);
            // Averaging is requested whenever AverageSnapShot_Secs is positive, e.g. 0 sends false
            // and 10 sends true. The seconds value itself is not sent.
            R.Add("average",(_wolfsettings.LoggerSettings.AverageSnapShot_Secs>0));

            String corecommand = Function.Encode("Logger", "SnapShotLog", R);
            // Unlike the trend start, the command goes straight through the core processor with no
            // feedback dialog, and LogRecovery is not touched.
            Response replyfrom = _wolfcoreprocessor.SafeFunctionCall(corecommand);

            if (replyfrom.IsOK)
            {
                String m = GlobalResources.Resource.Lookup("SNAPSHOT", "Snap Shot log to '")+StringRelated.CondensedLocationName(_wolfsettings.LoggerSettings.LocationName) + "'";

                VoiceOver.Play(VoiceOver.VoiceOverTypes.DataCaptured, false);
                _wolfbar.SetStatus(m, WolfSenseStatusBar.StatusModes.Logging, true);

                if (signal_for_locations)
                {
                    // We've changed the location name in the system.
                    if (UpdateLocations != null)
                        UpdateLocations.Invoke(this, null);
                }
                return FunctionStatus.OK;
            }

            _wolfbar.SetErrorMessage(replyfrom.ErrorMessage);
            return FunctionStatus.ErrorDisplayed;
        }
        #endregion

        #region Logger_LogUserAverages()
        /// <summary>
        /// Procedure to start Log User Averages
        /// </summary>
        /// <param name="loggeraction"></param>
        /// <returns></returns>
        private FunctionStatus Logger_LogUserAverages(ActionType loggeraction)
        {
            // Execute has no dialog for this mode and returns UnknownCommand. CheckAndExecute
            // checks the logger using the Trend start mode, and other types go straight to the
            // command, which always asks for averaging.
            if (loggeraction == ActionType.Execute)
                return FunctionStatus.UnknownCommand;

            if (loggeraction == ActionType.CheckAndExecute)
            {
                String status = "";
                if (!_loggercontrol.CanStartLogger(true, out status, StartLogMode.Trend))
                {
                    _wolfbar.SetStatus(status, WolfSenseStatusBar.StatusModes.Error, true);
                    return FunctionStatus.ErrorDisplayed;
                }
            }

            Parameters R = new Parameters();
            R.Add("location", _wolfsettings.LoggerSettings.LocationName);
            R.Add("average", true);

            String corecommand = Function.Encode("Logger", "LogUserAverages", R);
            Response replyfrom = _wolfcoreprocessor.SafeFunctionCall(corecommand);

            if (replyfrom.IsOK)
            {
                String m = "Log Current Averages to '" + StringRelated.CondensedLocationName(_wolfsettings.LoggerSettings.LocationName) + "'";
                _wolfbar.SetStatus(m , WolfSenseStatusBar.StatusModes.Logging, true);
                // After success, a TimeDelay wait dialog with a 5 s timeout shows the message
                // before the method returns OK.
                WaitForEvent w = new WaitForEvent(this, WaitForEvent.WaitEvent.TimeDelay);
                w.CustomMessage = m + "\r\n\r\nPlease Wait...";
                w.TimeOutSecs = 5;
                w.ShowDialog();
                return FunctionStatus.OK;
            }
            _wolfbar.SetErrorMessage(replyfrom.ErrorMessage);
            return FunctionStatus.ErrorDisplayed;
        }
        #endregion

        /// <summary>
        /// True only when the stop and the follow-up backup both succeed, because on success
        /// Logger_StopLog returns DoBackup's status.
        /// </summary>
        public bool StopLog() {
            return Logger_StopLog() == FunctionStatus.OK;
        }
        #region Logger_StopLog()

        /// <summary>
        /// Procedure to stop logging.
        /// </summary>
        /// <returns></returns>
        private FunctionStatus Logger_StopLog()
        {
            // Session Closed
            WolfRegistry wr = new WolfRegistry("Logger");
            // The recovery flag is cleared and flushed before the stop command is sent, so it
            // stays 0 even if the stop fails.
            wr.WriteRegistryItem("LogRecovery", 0);
            FlushRegistry.FlushUserRegistryKeys();

            String corecommand = Function.Encode("Logger", "StopLog");
            WolfSenseResources resources = new WolfSenseResources(WolfSenseResources.ResourceSystem.UI);

            ExecuteCommandWithFeedback c = new ExecuteCommandWithFeedback(
                "Stopping Logger" , "Stop");
            c.WolfActionProcessor = this;
            c.WolfCoreCommand = corecommand;
            c.AudioQ = VoiceOver.VoiceOverTypes.LogStopped;
            c.ShowDialog();
            Response r = c.CommandResponse;
            // On success fan mode is set off, a log state change is signalled with an empty
            // location, and DoBackup's result becomes the result. A failed stop shows the reply's
            // error message and skips the backup.
            if (r.IsOK) {
                _wolfbar.UpdateIcons();
                WolfPackFan.SetCurrentFanMode(false);
                SignalLogStateChanged(false, "");
                _wolfbar.SetStatus(
                    WolfSenseStatusBar.GenericStatusMessages.LoggerStopped,
                    WolfSenseStatusBar.StatusModes.Info, true);
                return DoBackup();
            }
            else
                _wolfbar.SetErrorMessage(r.ErrorMessage);
            return FunctionStatus.ErrorDisplayed;
        }
        #endregion

        #region IsProbeConnected()

        /// <summary>
        /// This function returns boolean based on whether it detects a probe.
        /// </summary>
        /// <returns></returns>
        public bool IsProbeConnected()
        {
            // A probe counts as connected when the reply's first child node has any children.
            // Failed replies and exceptions, such as a missing child node, leave false. A false
            // result also puts the no-probe error on the status bar.
            bool yes = false;
            try
            {
                Response r = _wolfcoreprocessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null);
                if (r.IsOK)
                    if (r.StructuredData.ChildNodes[0].ChildNodes.Count > 0)
                        yes = true;
            }
            catch { }

            if (!yes)
                _wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.ErrorNoProbeAttached,
                    WolfSenseStatusBar.StatusModes.Error, true);

            return yes;
        }
        #endregion

        #region IsAnyProbeSimulated()
        /// <summary>
        /// Returns true if any Probe is simulated.
        /// </summary>
        /// <returns></returns>
        private bool IsAnyProbeSimulated() {
            // Returns the decoded AnyProbeSimulated flag; a failed reply or any exception yields
            // false.
            try {
                String got = Function.Encode("Probe", "GetStatus", null);
                Response r = _wolfcoreprocessor.SafeFunctionCall(got);

                if (r.IsOK) {
                    ProbeStatusDecode dc = new ProbeStatusDecode(r.StructuredData);
                    return dc.AnyProbeSimulated;
                }
            }
            catch { }

            return false;
        }
        #endregion


        #region Logger_LoggerInfo()

        /// <summary>
        /// Shows a summary of the current location file. A missing or empty file returns
        /// DisplayGenericError before any dialog opens. RowsFound and Columns stay -1, and gap
        /// stays zero, whenever they cannot be read.
        /// </summary>
        private FunctionStatus Logger_LoggerInfo() {
            #region Create the text display
            String filename = WolfSettings.LoggerSettings.LocationName;
            DateTime StartTime;
            DateTime EndTime = DateTime.MinValue;
            TimeSpan gap = new TimeSpan(0L);
            TimeSpan span;


            int RowsFound = -1;
            int Columns = -1;

            if (!File.Exists(filename))
                return FunctionStatus.DisplayGenericError ;
            
            if (FileRelated.IsEmptyFile(filename))
                return FunctionStatus.DisplayGenericError;

            try {
                Location loc = new Location();
                // Files under 10000 rows are read whole to get the counts and the time span.
                // Larger files only give the row and column counts kept by Location after the
                // peek, leaving gap zero and EndTime at MinValue. Example: a start of 10:00 and an
                // end of 10:30 gives a 30 min gap; if the start is not before the end, gap stays
                // zero.
                if (loc.PeekNumRows(filename) < 10000) {
                    DataTable dt = loc.SafeReadSingleDataTable(filename);
                    if (dt != null) {
                        Columns = dt.Columns.Count;
                        RowsFound = dt.Rows.Count;
                        DataRelated.TableDateAndSpan(dt, out StartTime, out EndTime, out span);
                        if (StartTime < EndTime) {
                            gap = EndTime - StartTime;
                        }
                    }
                }
                else {
                    Columns = loc.NumColumns;
                    RowsFound = loc.NumRows;
                }
            }
            catch { }
            System.Text.StringBuilder sb =
                LoggerInfo.BuildDisplayScreen(filename,
                    RowsFound, Columns, gap, EndTime);

            // An empty or whitespace-only build result gets the fallback text, so the dialog never
            // opens blank.
            if (sb.ToString().Trim().Length == 0)
                sb.Append("No logger info is available. This information is not generated for SnapShot Logs.");

            // The dialog closes itself after STANDARDAUTOKILL_MS and is disposed by the using
            // block.
            using (TextDisplay T = new TextDisplay("Logger Info", sb.ToString()))
            {
                T.SetAutoKillinMS = TextDisplay.STANDARDAUTOKILL_MS; // 1 min
                T.ShowDialog();
            }
            #endregion
            return FunctionStatus.OK;
        }

        #endregion

        #region LoggerStatus()

        /// <summary>
        /// Shows the GetLoggerStatus text in a self-closing modal dialog. Retry becomes
        /// ModalDialogLock, and any exception becomes DisplayGenericError.
        /// </summary>
        private FunctionStatus LoggerStatus()
        {
            try
            {
                String sb = GetLoggerStatus();
                DialogResult result;
                using (TextDisplay T = new TextDisplay("Logger Info", sb))
                {
                    T.SetAutoKillinMS = TextDisplay.STANDARDAUTOKILL_MS; // 1 min
                    result = this.ShowModalWolfDialog(T);
                }
                if (result == DialogResult.Retry)
                    return FunctionStatus.ModalDialogLock;
                return FunctionStatus.OK;
            }
            catch { }
            return FunctionStatus.DisplayGenericError;
        }

        /// <summary>
        /// Builds a multi-line report from Logger.GetStatus: the status (with the last log state
        /// appended after a comma when present), the last log, the readable location and the
        /// average mode. Memory lines, the logger control's fatal error, the local system time and
        /// the auto-process report follow. A failed GetStatus or any exception returns the literal
        /// "Error".
        /// </summary>
        private String GetLoggerStatus()
        {
            String holder = "";
            try
            {
                String corecommand = Function.Encode("Logger", "GetStatus");
                Response replyfrom = _wolfcoreprocessor.SafeFunctionCall(corecommand);
                if (replyfrom.IsOK)
                {
                    // T carries the configured location for the GetFreeMemory command sent below.
                    Parameters T = new Parameters();
                    T.Add("location", _wolfsettings.LoggerSettings.LocationName);

                    String workinglocation = replyfrom.GetData("location");
                    if (workinglocation.Length > 0)
                        workinglocation = StringRelated.SensibleLocationName(workinglocation);

                    String lstatus = replyfrom.GetData("status");
                    String lstate = replyfrom.GetData("lastlogstate");
                    if (lstate.Length > 0)
                        lstatus += ", " + lstate;
                    holder =  holder + "Status: " + lstatus;
                    holder += "\r\n";
                    holder = holder + "Last Log: " + replyfrom.GetData("lastlog");
                    holder += "\r\n";
                    holder = holder + "Location: " + workinglocation;
                    holder += "\r\n";
                    holder = holder + "Average Mode: " + replyfrom.GetData("average");
                    holder += "\r\n";

                    // Get Free memory
                    corecommand = Function.Encode("Logger", "GetFreeMemory", T);
                    replyfrom = _wolfcoreprocessor.SafeFunctionCall(corecommand);
                    String units = "MB";
                    // The three memory lines appear only when GetFreeMemory succeeds, and each
                    // value falls back to "Unknown" on its own failure.
                    if (replyfrom.IsOK)
                    {
                        String mem = "Unknown";
                        
                        try {
                            // Log memory comes from the local GetFreeMemory in bytes divided by
                            // 1048576, e.g. 5242880 bytes gives 5. The "n0" format adds group
                            // separators and no decimals.
                            long mbfree = GetFreeMemory(_wolfsettings.LoggerSettings.LocationName) / (1024 * 1024);
                            mem = mbfree.ToString("n0");
                        }
                        catch { }

                        holder = holder + "Log Memory Available = " + mem + " " + units;
                        holder += "\r\n";

                        mem = "Unknown";
                        try
                        {
                            // ramfree is shown as parsed, under a KB label, with no conversion. A
                            // missing or non-numeric value throws, and the line keeps "Unknown".
                            long bytesfreemem = long.Parse(replyfrom.GetData("ramfree"));
                            mem = bytesfreemem.ToString("n0");
                        }
                        catch { }
                        holder = holder + "RAM Available = " + mem + " KB";
                        holder += "\r\n";

                        mem = "Unknown";
                        try
                        {
                            mem = long.Parse(replyfrom.GetData("memorypercentinuse")).ToString("n0");
                        }
                        catch { }
                        holder = holder + "Memory utilization = " + mem + " %";
                        holder += "\r\n";
                    }
                    // A "Last Error" line is added only when the logger control reports a
                    // non-empty fatal error.
                    String lasterror = _loggercontrol.FatalError;
                    if (lasterror.Length > 0)
                    {
                        holder += "Last Error: ";
                        holder += lasterror;
                        holder += "\r\n";
                    }

                    holder += "System Time: ";
                    holder = holder + System.DateTime.Now.ToLongDateString() + " " + System.DateTime.Now.ToLongTimeString();
                    holder += "\r\n";

                    holder += _autoprocesses.AutoProcessList.AutoProcessReport();
                    holder += "\r\n";
                    return holder;
                }
            }
            catch { }
            return "Error";
        }
        #endregion
        #endregion
        #region (private) Utility Functions

        #region LockInterface
        /// <summary>
        /// Carries "lock" when locking and null when unlocking.
        /// </summary>
        public event ActivateMenuHandler ActivateMenu;
        /// <summary>
        /// Raised with true on lock and false on unlock.
        /// </summary>
        public event InterfaceLockedHandler InterfaceLocked;
        public event WolfWindowMessageHandler WolfWindowMessageSent;

        /// <summary>
        /// True only while locked with the display option chosen; unlocking clears it.
        /// </summary>
        public bool DisplayLocked
        {
            get { return _displaylocked; }
        }

        /// <summary>
        /// With giveui true, the user must pass the passcode (and set one if it is unset), confirm,
        /// and pick an option, which is saved as lockdisplay. With giveui false, the saved
        /// lockdisplay choice is applied with no prompts. Both paths then set the lock fields,
        /// raise the events and store locked=1.
        /// </summary>
        protected FunctionStatus LockInterface(bool giveui)
        {
            WolfRegistry wr = new WolfRegistry("UI");
            Boolean lockdisplay = wr.GetRegistryBool("lockdisplay",false);

            if (giveui)
            {
                if (!PromptAndCheckPassword(true, false,true))
                {
                    return FunctionStatus.ErrorDisplayed;
                }

                DialogResult dr = WolfMessageBox.DisplayMessage(_mainform,
                    "Locking the display will prevent users from accessing any " +
                    "functions on the system. Auto-run commands and commands from PrineRexLive will still " +
                    "execute. Are you sure you would like to continue?",
                    "Lock Display", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
                if (dr != DialogResult.Yes)
                    return FunctionStatus.UserAbort;

                // Preselects the option matching the saved preference: index 0 locks the interface
                // only, index 1 the interface and display.
                int defaultselection = 0;
                if (lockdisplay == true)
                    defaultselection = 1;


                int selection = WolfMessageBox.DisplayGenericCombo(
                    _mainform,
                    "Select interface lock option:",
                    WolfMessageBox.GenericCaptions.Selection,
                    new String[]{"Lock Interface Only","Lock Interface and Display"},
                        defaultselection);
                // A cancelled combo returns a negative index and aborts before anything is locked
                // or saved.
                if (selection < 0)
                    return FunctionStatus.UserAbort;
                lockdisplay = selection == 1;

                wr.WriteRegistryItem("lockdisplay", lockdisplay);
            }
            _interfacelocked = true;
            _displaylocked = lockdisplay;
            
            if (InterfaceLocked != null)
                InterfaceLocked.Invoke(this, new InterfaceLockedArgs(true));

            if (ActivateMenu != null)
                ActivateMenu.Invoke(this, new ActivateMenuArgs("lock"));

            wr.WriteRegistryItem("locked", 1);
            FlushRegistry.FlushUserRegistryKeys();
            return FunctionStatus.OK;
        }
        #endregion
        
        #region ModeAdmin()
        /// <summary>
        /// Requires the passcode without forcing one to be set, shows the CWI help text if any,
        /// then lets the user activate a mode or install a new one.
        /// </summary>
        protected FunctionStatus ModeAdmin()
        {
            #region Check Password
            if (!PromptAndCheckPassword(true, false, false))
            {
                return FunctionStatus.ErrorDisplayed;
            }
            #endregion
            #region Tell User about CWI
            String msg = Help.Get("CWI");
            if (msg != null) {
                WolfMessageBox.TryToDisplayMessage(_mainform, msg, WolfMessageBox.GenericCaptions.Info,
                    WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK,"CWI");
            }
            #endregion

            #region Gather List
            String[] l = WolfConfig.ListOfModes("<Load New Mode>");
            String selected = WolfConfig.SelectedMode();
            int d = 0;
            // The current mode is preselected. With no match index 0 is used, and with duplicates
            // the last match wins.
            for (int i = 0; i < l.Length; i++)
            {
                if (l[i].CompareTo(selected) == 0)
                    d = i;
            }
            #endregion

            int v = WolfMessageBox.DisplayGenericCombo(_mainform,
                        "Please select Custom Wolf Interface to activate.",
                        WolfMessageBox.GenericCaptions.Selection, l, d);
            // Cancelling the selection returns DisplayGenericError, not UserAbort.
            if (v < 0)
                return FunctionStatus.DisplayGenericError;
            // The last entry is treated as the install option. A successful install returns OK
            // without activating anything, and the user must reselect from the menu.
            if (v == l.Length-1)
            {
                // Install Mode
                try
                {
                    OpenFileDialog fod = new OpenFileDialog();
                    fod.Filter = "CWI (*.sxm)|*.sxm" ;
                    fod.FilterIndex = 0;
                    WolfPaths wp = new WolfPaths();               
                    fod.InitialDirectory = wp.MyDocsFolder;

                    if (fod.ShowDialog() == DialogResult.OK)
                    {
                        // Install Mode
                        if (!WolfConfig.InstallModeFile(fod.FileName))
                            return FunctionStatus.DisplayGenericError;
                        WolfMessageBox.DisplayMessage(_mainform,"Successfully installed Custom Wolf Interface, please select Custom Wolf Interface from the menu again to select the new interface.",
                            "Success",WolfMessageBox.MessageType.Info,WolfMessageBox.MessageButtons.OK);

                        return FunctionStatus.OK;
                    }
                    else
                        return FunctionStatus.UserAbort;
                }
                catch {
                    return FunctionStatus.DisplayGenericError;
                }
            }
            // Else execute menu
            String name = l[v];
            // Activation goes through Execute with system/setupmenu, and registry keys are flushed
            // only when it succeeds.
            if (!Execute("system","setupmenu",name,null))
                return FunctionStatus.DisplayGenericError;            
            else
                FlushRegistry.FlushUserRegistryKeys();
            return FunctionStatus.OK;
        }
        #endregion

        #region UnlockInterface
        /// <summary>
        /// Unlocks with a typed passcode checked directly by WolfPassword, so the unset-passcode
        /// shortcut in PromptAndCheckPassword does not apply. On success both lock fields are
        /// cleared, the events are raised with false and null, locked=0 is stored and full probe
        /// readings are requested. Any exception returns DisplayGenericError.
        /// </summary>
        protected FunctionStatus UnlockInterface()
        {
            try
            {
                TextPrompt tp = new TextPrompt("Unlock Display", "Enter Passcode", 
                    "", "", -1, 100, UniversalInputPanel.KeyboardType.Text );
                tp.Password = true;
                DialogResult res = ShowModalWolfDialog(tp);
                if (res == DialogResult.Retry)
                    return FunctionStatus.ModalDialogLock;
                if (res == DialogResult.Cancel)
                    return FunctionStatus.UserAbort;
                
                if (WolfPassword.CheckPassword(tp.Value))
                {
                    _displaylocked = false;
                    _interfacelocked = false;
                    if (InterfaceLocked != null)
                        InterfaceLocked.Invoke(this, new InterfaceLockedArgs(false));

                    if (ActivateMenu != null)
                        ActivateMenu.Invoke(this, new ActivateMenuArgs(null));

                    WolfRegistry wr = new WolfRegistry("UI");
                    wr.WriteRegistryItem("locked", 0);
                    FlushRegistry.FlushUserRegistryKeys();
                    _wolfcoreprocessor.SafeFunctionCall("Probe", "RequestFullReadings");
                    return FunctionStatus.OK;
                }
                else
                {
                    _wolfbar.SetErrorMessage("Invalid passcode.");
                    return FunctionStatus.ErrorDisplayed;
                }
            }
            catch { }
            return FunctionStatus.DisplayGenericError;
        }
        #endregion

		#region ChangePassword

		/// <summary>
		/// Asks for a new passcode twice. The entries must match exactly before trimming; the
		/// trimmed value needs at least 4 characters and must parse as an int. Example: "12a4"
		/// fails the parse, " 123 " trims to 3 characters and fails the length check, and more than
		/// 10 digits overflow int and are rejected. Retry or Cancel on either prompt returns false
		/// with nothing changed.
		/// </summary>
		protected bool ChangeSystemPassword()
		{
            TextPrompt tp = new TextPrompt("Passcode", "Please set a system passcode.", "",
                "", -1, 25, UniversalInputPanel.KeyboardType.Text);
            tp.Password = true;
            DialogResult res = ShowModalWolfDialog(tp);
            if (res == DialogResult.Retry)
                return false;
            if (res == DialogResult.Cancel)
                return false;
            String pass1 = tp.Value;

            TextPrompt tp2 = new TextPrompt("Passcode", "Re-enter the system passcode.", "",
                "", -1, 25, UniversalInputPanel.KeyboardType.Text);
            tp2.Password = true;
            res = ShowModalWolfDialog(tp2);
            if (res == DialogResult.Retry)
                return false;
            if (res == DialogResult.Cancel)
                return false;
            String pass2 = tp2.Value;

		    if (pass1.CompareTo(pass2)!=0)
		    {
                WolfMessageBox.DisplayMessage(_mainform, "Passcodes do not match!","Error",
                    WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		        return false;
		    }
            String pass = pass1.Trim();
            if (pass.Length < 4)
            {
                WolfMessageBox.DisplayMessage(_mainform, "Passcodes must be a minimum of 4 numbers!", "Error",
                    WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                return false;
            }
            try
            {
                int.Parse(pass);
            }
            catch
            {
                WolfMessageBox.DisplayMessage(_mainform, "That is not a valid passcode. Please use 4-8 digits.", "Error",
                    WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                return false;
            }

            // The first entry is stored as typed; the trimmed copy was used only for the checks.
            WolfPassword.Password = tp.Value;
            return true;
		}

		/// <summary>
		/// A stored passcode equal to 1234 is treated as unset, as the message says. Without
		/// forcesetpassword the call then returns true at once; with it, the user must set a new
		/// one and then enter it below. modal picks ShowModalWolfDialog over a plain ShowDialog.
		/// Retry, Cancel or a wrong entry return false, the last also with a status-bar error.
		/// </summary>
		public bool PromptAndCheckPassword(bool modal , bool changing, bool forcesetpassword)
		{
            if (WolfPassword.Password.CompareTo("1234")==0)
            {
                if (forcesetpassword)
                {
                    WolfMessageBox.DisplayMessage(_mainform, "The system passcode has not been set. Please set a numeric passcode to continue.", "Passcode",
                        WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                    if (!this.ChangeSystemPassword())
                        return false;
                }
                else
                    return true;
            }
            
            String msg = "Please enter the system passcode to continue.";
            if (changing)
                msg = "Please enter the CURRENT system passcode.";

            TextPrompt tp = new TextPrompt("Passcode", msg, "",
                "", -1, 100, UniversalInputPanel.KeyboardType.Numeric);
            tp.Password = true;
            // Both branches assign res, so this initial value is never tested.
            DialogResult res = DialogResult.Abort;
            if (modal)
                res = ShowModalWolfDialog(tp);
            else
                res = tp.ShowDialog();

            if (res == DialogResult.Retry)
                return false;
            if (res == DialogResult.Cancel)
                return false;

		    if (!WolfPassword.CheckPassword(tp.Value))
		    {
		        _wolfbar.SetErrorMessage("Invalid passcode.");
		        return false;
		    }
		    return true;
		}

		#endregion
		
		#endregion
	}
}
