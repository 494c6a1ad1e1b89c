using System;
using System.Text;
using com.PrineRex.Utilities;


namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Gathers the checks run before a log starts, along with the calibration stamping done around
    /// a log. Most checks share one shape: they take a flag saying whether to show dialogs, return
    /// false to block the log, and hand back a reason in errormessage. CanStartLogger chains these
    /// checks in a fixed order and stops at the first failure. Answers come from the core processor
    /// through SafeFunctionCall, from the shared settings object and from modal dialogs owned by
    /// the main form.
    /// </summary>
    public class WolfLoggerControl
    {
        private Utilities.WolfSettings _wolfsettings;
        private WolfCoreProcessor _wolfcoreprocessor;
        private System.Windows.Forms.Form _mainform;
        /// <summary>
        /// The constructor does not set this; it arrives later through the WolfActionProcessor
        /// property. CheckSystemBattery treats a null value as a pass. ReadFM801Registry and the
        /// ExpertLog dialog in CheckLocationExists use it directly, so it must be assigned before
        /// they run.
        /// </summary>
        private WolfActionProcessor _actionprocessor;
        private WolfSenseResources _errorresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.Error);
        private WolfSenseResources _generalresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.General);

        /// <summary>
        /// Keeps references to the form, settings and core processor. The settings object is
        /// shared, so changes made here are seen by every other holder of it. Examples are the new
        /// location written by IsLocationValid and LastAppendedLocationName set by
        /// CheckLocationExists.
        /// </summary>
        public WolfLoggerControl(System.Windows.Forms.Form mainform, com.PrineRex.Utilities.WolfSettings settings, WolfCoreProcessor processor)
        {
            _mainform = mainform;
            _wolfsettings = settings;
            _wolfcoreprocessor = processor;
        }
        /// <summary>
        /// Write-only. The field comment above lists what depends on this value being set.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _actionprocessor = value;
            }
        }
        /// <summary>
        /// Treats the clock as valid only when it reads at or after a fixed cutoff parsed with
        /// Parser.AutoDate, so an earlier time means the clock was never set. When the message box
        /// is requested, it shows the same text that is returned in errormessage.
        /// </summary>
        public bool CheckSystemTime(bool messagebox, out string errormessage)
        {
            errormessage = "";

            DateTime nowtime = DateTime.Now;
            DateTime cutofftime = Parser.AutoDate("January 1, 2020 12:00PM");
            if (nowtime >= cutofftime) { return true;}
            else
            { 
                errormessage = "The system clock is invalid. Please set the time by using the View Menu and selecting System Time";
                if (messagebox){ShowMessage(errormessage);}
                return false;
            }
        }

        /// <summary>
        /// Decides whether logging may write into an existing location file without asking. It
        /// returns true at once when the file is missing or empty. Otherwise it tries, in order,
        /// the snapshot shortcuts, the remembered appended name and trend auto-append, and only
        /// then falls back to the overwrite prompt. All name comparisons are case-insensitive
        /// through ToLower.
        /// </summary>
        public bool CheckLocationExists(bool prompt, StartLogMode logmode, out string errormessage)
        {
            errormessage = "";

            string locname = DirectoryRelated.GetLocationName(_wolfsettings.LoggerSettings.LocationName);
            string locpath = DirectoryRelated.GetPath(_wolfsettings.LoggerSettings.LocationName);

            // Only an existing file needs a decision; a location that does not exist yet is
            // accepted straight away.
            if (System.IO.File.Exists(_wolfsettings.LoggerSettings.LocationName) == true)
            {
                if (FileRelated.IsEmptyFile(_wolfsettings.LoggerSettings.LocationName) == true)
                {
                    // its an empty log file, don't worry about.
                    return true;
                }
                else
                {
                    // In the snapshot shortcut, IsLoggerRunning is evaluated first and may refresh
                    // _locationloggingto. The comparison therefore uses the path from the latest
                    // status query, and && keeps it from running when the logger is not reported
                    // as logging.
                    if (logmode == StartLogMode.Snapshot)
                    {
                        // this is a snapshot log, so let's see if we can logic our way out of this
                        if (IsLoggerRunning() == true && _wolfsettings.LoggerSettings.LocationName.ToLower().CompareTo(_locationloggingto.ToLower()) == 0)
                        {
                            // Ok, we trust that the logger won't blow away the existing data it is logging to
                            return true;
                        }

                        // AlwaysAppendSnapShot lets snapshots add to any existing file, whether or
                        // not the logger is running.
                        if (_wolfsettings.LoggerSettings.AlwaysAppendSnapShot)
                        {
                            return true;
                        }
                    }

                    // LastAppendedLocationName is set at the end of this method once the user
                    // has passed the overwrite prompt, so later logs to the same file (snapshots,
                    // or the trend log the timed log starts after asking) skip the prompt.
                    if (_wolfsettings.LoggerSettings.LastAppendedLocationName.Length > 0)
                    {
                        if (_wolfsettings.LoggerSettings.LastAppendedLocationName.ToLower().CompareTo(_wolfsettings.LoggerSettings.LocationName.ToLower()) == 0)
                        {
                            return true;
                        }
                    }

                    // Deal with the possibility that this is a Trend Log such that the
                    // log is in progress and they want to append on to the existing log.
                    if (logmode == StartLogMode.Trend && _wolfsettings.LoggerSettings.AutoAppendTrendLog)
                    {
                        return true;
                    }


                    // OK, its a file and it has data...
                    errormessage = _errorresources.GetString("FILEEXISTS", "Location file already exists.");
                    // When prompting is off, an existing file with data blocks the log and the
                    // FILEEXISTS text is returned as the reason.
                    if (prompt == false) { return false; }
                    // The message is cleared before the dialog. A dialog answer that ends in a
                    // true result then leaves errormessage empty.
                    errormessage = "";
                    OverwriteLocation locationquery = new OverwriteLocation(_wolfsettings.LoggerSettings.LocationName);
                    System.Windows.Forms.DialogResult result = locationquery.ShowDialog();
                    // Yes means overwrite, and the ExpertLog description dialog must then end with
                    // OK or the log is aborted. Cancel returns the reason the OverwriteLocation
                    // dialog stored. Any other result, such as No, falls through and is treated as
                    // permission to use the file.
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        // ok, we've been instructed to overwrite the location
                        // prompt for for description information
                        ExpertLog logger = new ExpertLog(_actionprocessor, false);
                        if (System.Windows.Forms.DialogResult.OK != logger.ShowDialog())
                        {
                            errormessage = Utilities.GlobalResources.Resource.Lookup("USERABORTED", "User aborted.");
                            return false;
                        }
                    }
                    else if (result == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // show why not using the given reason
                        errormessage = locationquery.ErrorMessage;
                        return false;
                    }
                    // This line is reached after Yes followed by OK, or after any answer other
                    // than Cancel. Recording the name here lets later calls for the same file
                    // return at the earlier LastAppendedLocationName match without a second
                    // prompt.
                    _wolfsettings.LoggerSettings.LastAppendedLocationName = _wolfsettings.LoggerSettings.LocationName;
                }
            }
            return true;
        }
        //************************************************************************************************
        // Does folder exist? Is file safe? Is file OK?
        //************************************************************************************************
        public bool CheckLocationIntegrity(bool messagebox, out string errormessage)
        {
            // Asks the core to check the location through the logger's "CheckLocation" function,
            // passing LocationName. A failure is explained to the user as changed units or sensor
            // selections. With dialogs off, a failure returns false with an empty errormessage.
            // With dialogs on, the user must confirm twice to proceed: Yes to the question, then
            // anything but Cancel in the confirm dialog. Proceeding returns true without this
            // method touching the file itself.
            errormessage = "";
            Parameters p = new Parameters();
            p.Add("Location", _wolfsettings.LoggerSettings.LocationName);
            string cmdstr = Function.Encode("Logger", "CheckLocation", p);
            Response response = _wolfcoreprocessor.SafeFunctionCall(cmdstr);
            if (response.IsOK) { return true; }
            else
            {
                if (messagebox)
                {
                    string message = "The Units or selected sensors have changed since the last time data was logged to this location. You must either correct the units and selections or OVERWRITE this file.\r\n\r\nWould you like to OVERWRITE the file?";
                    if(System.Windows.Forms.DialogResult.Yes != WolfMessageBox.DisplayMessage(_mainform, message, "Units Changed", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                    {
                        errormessage = _errorresources.GetString("UNITSENSORCHANGE1", "Units/sensors changed since last log.");
                        return false;
                    }
                    else
                    {
                        // ok, we've been instructed to overwrite the location
                        // prompt for for description information
                        OverwriteLocation locationquery = new OverwriteLocation(_wolfsettings.LoggerSettings.LocationName);
                        // SetForConfirmOverwrite puts the OverwriteLocation dialog into its
                        // confirm form, and only Cancel there counts as refusal.
                        locationquery.SetForConfirmOverwrite();
                        if (locationquery.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            // show why not using the given reason
                            errormessage = locationquery.ErrorMessage;
                            return false;
                        }
                        return true;

                    }
                  
                }
                else
                {
                    return false;
                }
            }
        }

        //************************************************************************************************
        // Does folder exist? Is file safe to use as location?
        //************************************************************************************************
        public bool IsLocationValid(bool messagebox, out string errormessage)
        {

            // The checks run in order and the first failure wins: empty name, unsafe characters, a
            // recycle-bin style name, a folder that cannot be created, and finally the ".loc"
            // test. The folder check calls CreateDirectory, so a passing call leaves the
            // location's folder in place.
            errormessage = "";

            string locname = DirectoryRelated.GetLocationName(_wolfsettings.LoggerSettings.LocationName);
            string locpath = DirectoryRelated.GetPath(_wolfsettings.LoggerSettings.LocationName);
            // An empty location name fails before any file system work is done.
            if (locname.Length <= 0)
            {
                errormessage = "Location name is not set!";
                if (messagebox) { ShowMessage(errormessage); }
                return false;
            }
            else if (FileRelated.IsSafeName(locname) == false)
            {
                errormessage = _errorresources.GetString("INVALIDLOCCHARS", "Invalid characters in location name.");
                if (messagebox) { ShowMessage(errormessage); }
                return false;
            }
            else if ((locname.IndexOf('$') >= 0) && (locname.ToLower().IndexOf("recycle") >= 0))
            {
                // A name holding both a '$' and the word "recycle", matched in any case, is
                // rejected. Instead of only failing, the method also moves the shared settings to
                // a fresh location in a WolfSense folder under the user's Personal folder. It
                // still returns false, so the caller must run the checks again to use the new
                // location.
                errormessage = "The location name is not valid.";
                if (messagebox) { ShowMessage(errormessage); }
                string newrootfolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\WolfSense\\";
                _wolfsettings.LoggerSettings.RootSitePath = newrootfolder;
                // The new root folder is also assigned through a MemoryManager built on the same
                // settings, so both hold the same root.
                Utilities.MemoryManager mm = new MemoryManager(_wolfsettings);
                mm.RootSiteFolder = newrootfolder;

                // The new file name is "Log " plus the formatted current time, with every ':'
                // replaced by '-' because Windows file names cannot contain colons. The full path
                // is RootSitePath, then the name, then ".loc".
                string newname = "Log " + StringRelated.FormatDateTime(System.DateTime.Now);
                newname = newname.Replace(":", "-");
                string newlocationname = _wolfsettings.LoggerSettings.RootSitePath + newname + ".loc";
                _wolfsettings.LoggerSettings.LocationName = newlocationname;
                // LocationSelectionInfo.Path receives the same path, so both settings point at the
                // new location.
                _wolfsettings.LocationSelectionInfo.Path = newlocationname;
                return false;
            }
            else if (DirectoryRelated.CreateDirectory(locpath) == false)
            {
                errormessage = _errorresources.GetString("CANTCREATELOCPATH", "Unable to create location path.");
                if (messagebox) { ShowMessage(errormessage); }
                return false;
            }
            else if (_wolfsettings.LoggerSettings.LocationName.ToLower().IndexOf(".loc") > 0)
            {
                // This branch is reached only when ".loc" occurs after the first character of the
                // full path, and IndexOf matches it anywhere. For example, C:\a.loc gives index 4
                // and passes. A path without ".loc" falls to the else branch and fails with an
                // empty errormessage.
                return true;
            }
            else { return false; }

        }

        //************************************************
        // made this public to all direct querying by reports.cs system for Report and Report Preview buttons
        // changed to to only cache the result for 3 seconds and query the logger with a throttle after the cached value
        // invalidates.
        //************************************************
        private bool _loggerstatus_cached = false;
        /// <summary>
        /// Holds the time of the last real status query. Starting at MinValue makes the first call
        /// always query the core.
        /// </summary>
        private DateTime _loggerstatuscachetimer = DateTime.MinValue;
        /// <summary>
        /// Holds the location from the last query that reported "logging". A successful query with
        /// any other status clears it; a failed query leaves it as it was.
        /// </summary>
        private string _locationloggingto = "";

        public bool IsLoggerRunning()
        {
            // Calls within 3 seconds of the last real query return the cached answer. For example,
            // a query at t=0 answers calls at t=1 and t=2.9 from the cache, and a call at t=3.2
            // queries again. The timer is reset before the query, so a failed query also caches
            // false for 3 seconds.
            TimeSpan delta = DateTime.Now - _loggerstatuscachetimer;
            if (delta.TotalSeconds < 3) { return _loggerstatus_cached; }

            _loggerstatuscachetimer = DateTime.Now;
            Response response = _wolfcoreprocessor.SafeFunctionCall("Logger", "GetStatus");
            if (response.IsOK == true)
            {
                // Only the status text "logging", in any case, counts as running.
                if (response.GetData("status").ToLower().CompareTo("logging") == 0)
                {
                    _locationloggingto = response.GetData("location");
                    _loggerstatus_cached = true;
                    return true;
                }
                _locationloggingto = "";
            }
            _loggerstatus_cached = false;
            return false;
        }
        /// <summary>
        /// Once a status is decoded, the checks run in order: no probes, no selected channels, low
        /// probe battery, stabilization, then expired sensors. The first three block the log. A
        /// true result can still leave an INFO or WARNING text in errormessage.
        /// </summary>
        public bool CheckProbeStatus(bool messagebox, bool requirestabilization, out string errormessage)
        {
            errormessage = "";

            // Only a failed status query moves on to the next pass, since any decoded status
            // returns within that pass. After three failed queries, the STATUSUNDETERMINED text is
            // returned.
            for (int notconnectedcount = 0; notconnectedcount < 3; notconnectedcount++)
            {
                // first let's make sure there are probes attached.
                string result = Function.Encode("Probe", "GetStatus");
                Response response = _wolfcoreprocessor.SafeFunctionCall(result);
                if (response.IsOK == true)
                {

                    ProbeStatusDecode pstatus = new ProbeStatusDecode(response.StructuredData);
                    if (pstatus.NumProbes == 0)
                    {
                        errormessage = Utilities.GlobalResources.Resource.Lookup(Utilities.International.GenericMessage.NoProbesConnected);
                        if (messagebox) { ShowMessage(errormessage); }
                        return false;
                    }
                    else if (pstatus.NumSelectedChannels == 0)
                    {
                        errormessage = "No parameters selected for attached probes.";
                        if (messagebox) { ShowMessage(errormessage); }
                        return false;
                    }
                    else if (pstatus.AllProbesBatteryOK == false)
                    {
                        errormessage = "Insufficient probe battery power to start log.";
                        if (messagebox) { ShowMessage(errormessage); }
                        return false;
                    }

                    // Unstabilized probes block the log only when stabilization is required, which
                    // CanStartLogger asks for in snapshot mode. Otherwise the INFO text stays in
                    // errormessage while the method goes on toward true.
                    if (pstatus.AllProbesReady == false)
                    {
                        if (requirestabilization == true)
                        {
                            errormessage = Utilities.GlobalResources.Resource.Lookup(Utilities.International.GenericMessage.ProbesNotStabilized);
                            if (messagebox) { ShowMessage(errormessage); }
                            return false;
                        }
                        else
                        {
                            errormessage = "INFO: Not all probes are stabilized. Logging will commence when all probes are stabilized.";
                            // With dialogs on, LogBypassStab decides. Cancel stops the log. Abort
                            // sends BypassStabilization with probeid -1 and clears the INFO text.
                            // Any other result proceeds with the INFO text left in place.
                            if (messagebox == true)
                            {
                                LogBypassStab bypassquery = new LogBypassStab();
                                System.Windows.Forms.DialogResult result3 = bypassquery.ShowDialog();
                                if (result3 == System.Windows.Forms.DialogResult.Cancel) { return false; }
                                else if (result3 == System.Windows.Forms.DialogResult.Abort)
                                {
                                    Parameters p = new Parameters();
                                    p.Add("probeid", "-1");
                                    response = _wolfcoreprocessor.SafeFunctionCall("Probe", "BypassStabilization", p);
                                    
                                    errormessage = "";
                                }
                            }
                        }
                    }

                    // Expired sensors only warn and never block. Each probe with an expired sensor
                    // overwrites errormessage, so only the last such probe's warning is returned,
                    // though with dialogs on every warning is shown.
                    if (pstatus.DSIIDecode != null)
                    {
                        for (int n1 = 0; n1 < pstatus.DSIIDecode.Length; n1++)
                        {
                            DSIIDecode decode = pstatus.DSIIDecode[n1];
                            if (decode != null)
                            {
                                if (decode.HasAnyExpiredSensors == true)
                                {
                                    errormessage = "WARNING: One or more of the sensors in probe " + decode.ProbeSerial + " has expired. It is recommended that you replace the sensor before starting a log.";
                                    if (messagebox == true) { ShowWarning(errormessage); }
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            
            // Could not determine probe status.
            errormessage = _errorresources.GetString("STATUSUNDETERMINED", "Could not determine probe status.");
            if (messagebox) { ShowMessage(errormessage); }
            return false;

            }

            /// <summary>
            /// Refreshes the action processor's Battery and then reads its state. A Low or Critical
            /// state blocks the log only when the user answers No in the dialog. With dialogs off
            /// the battery never blocks, and a null action processor passes at once.
            /// </summary>
            public bool CheckSystemBattery(bool messagebox, out string errormessage)
            {
                errormessage = "";
                if (_actionprocessor == null) { return true; }
                _actionprocessor.Battery.Refresh();

                // Let's work with what's in the battery system because we're checking
                // at a higher rate to create graphics.
                if ((_actionprocessor.Battery.BatteryState == Battery.BatteryStates.Low) ||(_actionprocessor.Battery.BatteryState == Battery.BatteryStates.Critical))
                {
                    if (messagebox)
                    {
                        if (System.Windows.Forms.DialogResult.No == WolfMessageBox.DisplayMessage(_mainform, "Warning: System battery is low. Continue with log?", "Battery Low", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                        {
                            errormessage = "System battery power too low to start log.";
                            return false;
                        }
                    }
                }
                return true;
            }
            //---------------------------------------------
            public bool CheckFreeMemory(bool messagebox, out string errormessage)
            {
                // Leaves the free memory test to the core's logger "TestFreeMemory" function for
                // the current location. Any response that is not OK is reported as insufficient
                // memory.
                errormessage = "";
                Parameters p = new Parameters();
                p.Add("Location", _wolfsettings.LoggerSettings.LocationName);
                string cmdstr = Function.Encode("Logger", "TestFreeMemory", p);
                Response response = _wolfcoreprocessor.SafeFunctionCall(cmdstr);
                if (response.IsOK) { return true; }
                else
                {
                    errormessage = "Insufficient memory to start logger.";
                    if (messagebox) { ShowMessage(errormessage); }
                    return false;
                }
            }

            //---------------------------------------------
            public bool CheckCalibration(bool messagebox, out string errormessage)
            {
                // Returns true whenever reminders are off, the reminder query fails, or there are
                // neither factory nor user warnings. User calibration warnings alone never block.
                // Only factory warnings, with the FactoryOverOnLog reminder enabled, set
                // preventlog.
                errormessage = "";
                if (!CalibrationReminders.CanRemind()) { return true; }
                CalibrationReminderDecode reminders = null;
                Response response = _wolfcoreprocessor.SafeFunctionCall("Calibration", "GetCalibrationReminders");
                if (response.IsOK) { reminders = new CalibrationReminderDecode(response.StructuredData); }
                else { return true; }

                bool preventpreloguser = CalibrationReminders.CalibrationReminderEnabled(CalibrationReminders.CalReminderType.FactoryOverOnLog);
                errormessage = "";
                bool preventlog = false;

                if ((reminders.FactoryWarningCount == 0) && (reminders.UserCalWarningCount == 0)) { return true; }

                // The single & evaluates both boolean sides, and for bools gives the same result
                // as &&.
                if (reminders.FactoryWarningCount > 0 & preventpreloguser)
                {
                    preventlog = true;
                    errormessage = "WARNING: Factory Calibration is out of date.";
                }


                // Even with preventlog set, only the reminders dialog can stop the log, and only
                // through Cancel; OK or any other result returns true. With dialogs off, the
                // method returns true with the factory warning still in errormessage.
                if (preventlog & messagebox)
                {
                    CalibrationReminders reminder = new CalibrationReminders(_wolfcoreprocessor, CalibrationReminders.CalReminderMode.PreLogWarnings, errormessage, reminders);
                    System.Windows.Forms.DialogResult result = reminder.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK && !CalibrationReminders.CanRemind())
                    {
                        return true;
                    }
                    else if (result == System.Windows.Forms.DialogResult.Cancel) return false;
                }

                return true;
            }



            //---------------------------------------------
            public bool CanStartLogger(bool messagebox, out string errormessage, StartLogMode logmode)
            {
                // Runs the checks in a fixed order and stops at the first false. Each out call
                // replaces errormessage, so the returned text comes from the last check that ran.
                // Location validity goes first because IsLocationValid may replace LocationName,
                // which later checks pass to the core. Trend logs are refused while the logger
                // reports running, and only snapshots require stabilization.
                errormessage = "";
                if (!IsLocationValid(messagebox, out errormessage)) return false;



                bool requirestabilization = logmode == StartLogMode.Snapshot;
                if (logmode == StartLogMode.Trend)
                {
                    if (IsLoggerRunning())
                    {
                        errormessage = _errorresources.GetString("ALREADYRUNNING", "Logger is already running.");
                        if (messagebox) { ShowMessage(errormessage); }
                        return false;
                    }
                }

                if (!CheckSystemTime(messagebox, out errormessage)) return false;
                if (!CheckSystemBattery(messagebox, out errormessage)) return false;
                if (!CheckCalibration(messagebox, out errormessage)) return false;
                if (!CheckProbeStatus(messagebox, requirestabilization, out errormessage)) return false;
                if (!CheckFreeMemory(messagebox, out errormessage)) return false;
                // CheckLocationExists comes after the probe, memory and calibration checks, so its
                // overwrite prompts appear only once those have passed. CheckLocationIntegrity
                // then runs against the file the user settled on.
                if (!CheckLocationExists(messagebox, logmode, out errormessage)) return false;
                if (!CheckLocationIntegrity(messagebox, out errormessage)) return false;

                // The FM-801 warnings are built only when SearchHCHOProbes equals 6 and a
                // connected probe reports the FM-801 sensor number.
                if (_wolfsettings.ProbeSettings.SearchHCHOProbes == 6)
                {
                    if (HasFM801())
                    {
                        //
                        // Entering this block indicates that the FM-801 Real Time Clock (RTC) has a difference in time from the controller device that exceeds
                        // prescribed limits. If outside limits, it will prompt the user that logging the FM-801 is not recommended unless corrected.

                        try
                        {
                            // Each registry read returns null when the core call fails, and
                            // unboxing null to int then throws. The empty catch below swallows
                            // that and any parse error of the date, so a failed read skips the
                            // FM-801 warnings and the method still returns true.
                            int fm801unittimeoffset = (int)ReadFM801Registry("UnitTimeOffset", "int");
                            int fm801battery = (int)ReadFM801Registry("Battery", "int");
                            int fm801cell = (int)ReadFM801Registry("Cell", "int");
                            int fm801memory = (int)ReadFM801Registry("MemoryAvailable", "int");
                            int fm801laststatus = (int)ReadFM801Registry("LastStatus", "int");
                            int fm801numrecs = (int)ReadFM801Registry("NumRecs", "int");
                            string fm801lastupdatestr = (string)ReadFM801Registry("LastUpdate", "string");
                            // LastUpdate is read by position: the first two characters give the
                            // month, the next two the day, and everything from index 4 on the
                            // year. For example, an eight-digit string supplies the month from
                            // digits 1–2, the day from 3–4 and the year from 5–8.
                            DateTime fm801lastupdate = new DateTime(int.Parse(fm801lastupdatestr.Substring(4)), int.Parse(fm801lastupdatestr.Substring(0, 2)), int.Parse(fm801lastupdatestr.Substring(2, 2)));
                            TimeSpan delta = DateTime.Now - fm801lastupdate;
                            // Warnings are built only from status updated within the last day.
                            // Older data is ignored and the log proceeds.
                            if (delta.TotalDays < 1)
                            {
                                string warningmessage = "";
                                // is the cell battery out?
                                if (fm801cell != 0) { warningmessage = warningmessage + "FM-801 cell battery is missing or low. "; }
                                // Each limit that is hit appends its own sentence, so several
                                // problems are shown together in one combined message. Status
                                // values at or above 9998 get the saturation text instead of the
                                // general hardware text.
                                if (fm801laststatus >= 9000) 
                                {
                                    if (fm801laststatus >= 9998) { warningmessage = warningmessage + "The sensor in the FM-801 is saturated. "; }
                                    else { warningmessage = warningmessage + "There is a general hardware error with the FM-801. "; }
                                }
                                if (fm801numrecs > 1000) { warningmessage = warningmessage + "The FM-801 memory is 50% full, you may want to delete records before starting a trend log."; }
                                // is the memory OK?
                                if (fm801memory != 0) { warningmessage = warningmessage + "The FM-801 memory is full or not functioning properly. Please call tech support. "; }
                                // Is the unit time beyond broad check-in of time?
                                if (Math.Abs(fm801unittimeoffset) > 5600) { warningmessage = warningmessage + "The FM-801 and " + WolfSensePlatform.PlatformName + " clocks are too far out of sync. Please update the time using the VIEW / SYSTEM TIME menu and/or adjust the internal clock on the FM-801."; }
                                // Trim drops the trailing space left by the appended sentences, so
                                // a length of zero means no warnings. With dialogs off, FM-801
                                // warnings never block.
                                warningmessage = warningmessage.Trim();
                                if (warningmessage.Length > 0) 
                                {
                                    if (messagebox)
                                    {
                                        if (System.Windows.Forms.DialogResult.Yes != WolfMessageBox.DisplayMessage(_mainform, warningmessage + " Would you like to continue with the log?", "FM-801 Warnings", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                    }
                }






                return true;
            }

            /// <summary>
            /// Shows a modal error box on the main form with the ErrorHasOccurred voice-over.
            /// ShowWarning below does the same with the Warning type and voice-over.
            /// </summary>
            protected void ShowMessage(string errormessage)
            {
                WolfMessageBox.DisplayMessage
                    (
                    _mainform,
                    errormessage,
                    "Error",
                    WolfMessageBox.MessageType.Error,
                    WolfMessageBox.MessageButtons.OK,
                    VoiceOver.VoiceOverTypes.ErrorHasOccurred
                    );
            }

            protected void ShowWarning(string message)
            {
                WolfMessageBox.DisplayMessage
                        (
                        _mainform,
                        message,
                        "Warning",
                        WolfMessageBox.MessageType.Warning,
                        WolfMessageBox.MessageButtons.OK,
                        VoiceOver.VoiceOverTypes.Warning
                        );
            }

            public string FatalError
            {
                get { return _lastfatalerror; }
                set { _lastfatalerror = value; }
            }

            string _lastfatalerror = "";
            /// <summary>
            /// Chooses whether StampCal deletes an existing .clx file before saving (Overwrite) or
            /// consolidates into it (Append).
            /// </summary>
            public enum StampCalMode
            {
                Append = 0,
                Overwrite = 1
            } 

            /// <summary>
            /// Selects the label that StampCal(StampCalType) passes on: "Pre-Log", "Post-Log", or
            /// null for Normal.
            /// </summary>
            public enum StampCalType
            {
                Normal = 0,
                PreLog = 1,
                PostLog = 2
            } 
            /// <summary>
            /// Stamps calibration for the given path, appending to any existing stamp without a
            /// label.
            /// </summary>
            public void StampCal(string locationpath)
            {
                StampCal(locationpath, StampCalMode.Append, null);
            }
            /// <summary>
            /// Uses the current LocationName and appends with the label chosen from the type.
            /// </summary>
            public void StampCal(StampCalType type)
            {
                string label = null;
                if (type == StampCalType.PostLog){ label = "Post-Log"; }
                if (type == StampCalType.PreLog) { label = "Pre-Log"; }
                StampCal(_wolfsettings.LoggerSettings.LocationName, StampCalMode.Append, label);
            }
            public void StampCal()
            {
                StampCal(_wolfsettings.LoggerSettings.LocationName, StampCalMode.Append,null);
            }
            /// <summary>
            /// Writes the core's calibration summary into a file named from the location path
            /// through RemoveExt plus ".clx". If the summary query fails, nothing is written. The
            /// file is kept read-only between stamps. Its attributes are therefore set back to
            /// Normal before it is deleted or consolidated, and set to ReadOnly again after Save.
            /// </summary>
            public void StampCal(string locationpath, StampCalMode mode, string label)
            {
                // Calibration recording.
                string stampname = DirectoryRelated.RemoveExt(locationpath) + ".clx";
                Response response = _wolfcoreprocessor.SafeFunctionCall("Calibration", "GetCalibrationSummary");
                if (response.IsOK)
                {
                    CalibrationInfo calinfo = new CalibrationInfo(new CalibrationDecode(response.StructuredDataText), -1);
                    if (System.IO.File.Exists(stampname))
                    {
                        System.IO.FileInfo fileinfo = new System.IO.FileInfo(stampname);
                        fileinfo.Attributes = System.IO.FileAttributes.Normal;
                        if (mode == StampCalMode.Overwrite)
                        {
                            // In Overwrite mode a failed delete is ignored, and Save still runs
                            // against the existing path.
                            try { System.IO.File.Delete(stampname); }
                            catch { }
                        }
                        else
                        {
                            // In Append mode the new summary is consolidated with the existing
                            // file under the given label before Save writes it.
                            calinfo.ConsolidateWith(stampname, label);
                        }
                    }
                    calinfo.Save(stampname);
                    System.IO.FileInfo fileinfo2 = new System.IO.FileInfo(stampname);
                    fileinfo2.Attributes = System.IO.FileAttributes.ReadOnly;
                }
            }
            
            
            /// <summary>
            /// The setter stores a new WolfLoggerSettings constructed from the value rather than
            /// the value itself, and null clears it. The getter returns that stored instance.
            /// </summary>
            public WolfLoggerSettings CurrentSettings
            {
                set
                {
                    if (value == null)
                    {
                        _savedloggersettings = null;
                    }
                    else 
                    { 
                        _savedloggersettings = new WolfLoggerSettings(value);
                    }
                }
                get { return _savedloggersettings; }
            }

            private WolfLoggerSettings _savedloggersettings = null;

            /// <summary>
            /// Queries all possible readings and returns true if any sensor number equals 0xab,
            /// which the code marks as the FM-801. A failed query, or a result with no probe names,
            /// gives false.
            /// </summary>
            protected bool HasFM801()
            {
                Response response = _wolfcoreprocessor.SafeFunctionCall("Probe", "GetAllPossibleReadings");
                if (response.IsOK)
                {
                    ProbeChannelsDecode pcd = new ProbeChannelsDecode(response.StructuredData, true);
                    if (pcd.ProbeNames.Length == 0) { return false; }

                    // get other readings
                    int[] probeids = pcd.Ids;
                    int[] channels = pcd.Channels;

                    int[] sensornums = pcd.SensorNums;
                    bool foundit = false;
                    for (int n1 = 0; n1 < sensornums.Length; n1++)
                    {
                        if (sensornums[n1] == 0xab) // FM-801
                        {
                            foundit = true;
                        }
                    }
                    return foundit;
                }
                else { return false; }
            }

            //----------------------------------------------------------------------------------
            // returns the string or int value on success, null on failure
            protected object ReadFM801Registry(string keyname, string type)
            {
                // Reads one item under the Probe\FM-801-Status key through the core's System
                // "GetRegistryValue" function. The type argument decides the result by substring.
                // A type containing "string" returns the raw text. One containing "int" returns
                // the parsed number, or -1 when parsing fails. Any other type, or a failed call,
                // returns null. The call goes through the action processor's core processor, so
                // that property must be set first.
                Parameters p = new Parameters();
                p.Add("key", "Probe\\FM-801-Status");
                p.Add("item", keyname);
                p.Add("type", type);
                Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("System", "GetRegistryValue", p);
                if (response.IsOK == true)
                {
                    string temp = response.GetData("value");
                    if (type.ToLower().IndexOf("string") >= 0) { return temp; }
                    else if (type.ToLower().IndexOf("int") >= 0)
                    {
                        int result = -1;
                        try
                        {
                            result = int.Parse(temp);
                        }
                        catch { result = -1; }
                        return result;
                    }
                }
                return null;
            }
        }
    }
