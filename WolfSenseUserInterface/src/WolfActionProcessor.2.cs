/*
 * Dispatches text commands, each a verb with up to two string parameters, for three groups: the
 * remote live-service commands, statistics averaging and system functions. Each dispatcher matches
 * the verb exactly. It shows dialogs through ShowModalWolfDialog, reads and writes registry
 * sections through WolfRegistry, and calls the core through SafeFunctionCall. It returns a
 * FunctionStatus that the caller uses to decide what, if anything, to show. A Retry result from a
 * modal dialog becomes ModalDialogLock, and an unmatched verb becomes UnknownCommand. The shared
 * state is the logger settings, the wolf bar used for error text, the main form as message owner
 * and the interface lock flag.
 */
using com.PrineRex.Utilities;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class WolfActionProcessor
    {
        public event ProbeSimulationStarted ProbeSimulationStarted;
        /// <summary>
        /// Starts as null, so the null check before raising it is the only thing between a missing
        /// subscriber and the call.
        /// </summary>
        public event WifiStatusChangedHandler WifiStatusChanged = null;

        /// <summary>
        /// Only diagnostics uses commandID, to address its reply, and only createsitelocation and
        /// starttrendlog read param1 and param2. status starts as UnknownCommand, which an
        /// unmatched verb returns at the end.
        /// </summary>
        private FunctionStatus PrineRexLiveCommands(int commandID, string verb, string param1, string param2) 
        {
            FunctionStatus status = FunctionStatus.UnknownCommand;

            if (verb.CompareTo("prinerexliveinterface") == 0)
            {
                // The Hardware section's wificardinstalled flag, default false, decides whether
                // the dialog is offered. Without it a warning box is shown, and the warning counts
                // as the displayed error.
                if (!new WolfRegistry("Hardware").GetRegistryBool("wificardinstalled", false))
                {
                    WolfMessageBox.DisplayMessage(_mainform, "Wi-Fi hardware was not detected on your system. Please contact PrineRex sales for information about updating your device to work with PrineRexLive.", "Wi-Fi not available", WolfMessageBox.MessageType.Warning, WolfMessageBox.MessageButtons.OK);
                    return FunctionStatus.ErrorDisplayed;
                }

                // When CheckRadioPower returns false, the verb ends quietly with OK and no dialog.
                if (!CheckRadioPower())
                    return FunctionStatus.OK;

                PrineRexLive dialog = new PrineRexLive();
                dialog.WolfActionProcessor = this;
                System.Windows.Forms.DialogResult result = ShowModalWolfDialog(dialog);
                // Abort means the dialog changed a setting that needs a restart, so RebootRequired
                // is called with a message about the change.
                if (result == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                else if (result == DialogResult.Cancel)
                {
                    return FunctionStatus.UserAbort;
                }
                else if (result == DialogResult.Abort)
                {
                    return RebootRequired("Changes to PrineRex Live Region. ");
                }

                if (WifiStatusChanged != null)
                {
                    WifiStatusChanged(this, new EventArgs());
                }
                status = FunctionStatus.OK;
            }
            else if (verb.CompareTo("locationtag") == 0)
            {
                // The tag dialog works on the shared settings; only Retry changes the outcome, and
                // every other result gives OK.
                LocationTags dialog = new LocationTags(_wolfsettings);
                System.Windows.Forms.DialogResult result = ShowModalWolfDialog(dialog);
                if (result == System.Windows.Forms.DialogResult.Retry)
                    return FunctionStatus.ModalDialogLock;
                status = FunctionStatus.OK;
            }
            else if (verb.CompareTo("createsitelocation") == 0)
            {
                string name;
                // A param1 of "relative", in any case, puts the root site path in front of param2;
                // any other value takes param2 as a full path. For example, "relative" with
                // "Home\Kitchen.loc" becomes RootSitePath + "Home\Kitchen.loc".
                if (param1.ToLower().CompareTo("relative") == 0)
                    name = _wolfsettings.LoggerSettings.RootSitePath + param2;
                else
                    name = param2;
                bool result = false;
                // A name containing ".loc" after its first character makes an empty location;
                // anything else makes a site, including a name with ".loc" at index 0.
                if (name.ToLower().IndexOf(".loc") > 0)
                    result = LocationManager.CreateEmptyLocation(name);
                else
                    result = LocationManager.CreateSite(name);
                // Listeners are told to refresh, with null arguments, whether or not the create
                // succeeded.
                if (UpdateLocations != null)
                    UpdateLocations(this, null);
                if(result)
                    status = FunctionStatus.OK;
                else
                    status = FunctionStatus.ErrorDisplayed;
            }
            else if (verb.CompareTo("starttrendlog") == 0)
            {
                string seconds = "";
                char average = ' ';
                // param1 mixes the interval digits with an averaging letter. "60A" gives 60
                // seconds with averaging, and "15s" gives 15 seconds without. All digits are
                // joined, so "1a5" reads as 15, and the last letter wins. With no digits,
                // int.Parse throws.
                foreach (char ch in param1)
                {
                    if (System.Char.IsDigit(ch))
                        seconds += ch.ToString();
                    if (System.Char.IsLetter(ch))
                        average = ch;
                }

                int secs = int.Parse(seconds);
                // Unlike createsitelocation, this always takes param2 relative to the root site
                // path.
                String name = _wolfsettings.LoggerSettings.RootSitePath + param2;
                bool currentappendmode = _wolfsettings.LoggerSettings.AutoAppendTrendLog;
                // Auto-append is forced on for this start only. The previous value is put back on
                // both the refused path and the started path.
                _wolfsettings.LoggerSettings.AutoAppendTrendLog = true;
                _wolfsettings.LoggerSettings.LogAverageTrend = (average == 'A' || average == 'a');
                _wolfsettings.LoggerSettings.LogIntervalTrend_Secs = secs;
                _wolfsettings.LoggerSettings.LocationName = name;
                // The location's directory is created before the start check, so it exists even
                // when the log is refused.
                DirectoryRelated.CreateDirectory(DirectoryRelated.GetPath(name));
                string error;
                if (!_loggercontrol.CanStartLogger(false, out error, StartLogMode.Trend))
                {
                    _wolfsettings.LoggerSettings.AutoAppendTrendLog = currentappendmode;
                    _wolfbar.SetErrorMessage(error);
                    return FunctionStatus.ErrorDisplayed;
                }
                // Starts with the interval, averaging choice and location just written to the
                // logger settings.
                Logger_StartTrendLog(ActionType.Execute);
                _wolfsettings.LoggerSettings.AutoAppendTrendLog = currentappendmode;
                return FunctionStatus.OK;
            }
            else if (verb.CompareTo("diagnostics") == 0)
            {
                // These are the same four sections that emailsupport collects, here framed in tags
                // for a remote reply.
                string diagnostics = CollectSystemInfo();
                string probes = ProbeInfo();
                string battery;
                battery = string.Format("{0} Percent {1} Type {2} Voltage {3}", Battery.BatteryStateDescription, Battery.BatteryPercent.ToString(), Battery.BatteryChemistryABBR, Battery.BatteryVoltage.ToString());
                string logger = GetLoggerStatus();
                // The four parts go in as they are, without XML escaping, between fixed tags, with
                // the current time in the when attribute.
                string data = String.Format("<diagnostics when='{0}'><system>{1}</system><probes>{2}</probes><battery>{3}</battery><logger>{4}</logger></diagnostics>",
                    StringRelated.FormatDateTime(System.DateTime.Now),
                    diagnostics,
                    probes,
                    battery,
                    logger);

                // The reply is prefixed with "OK!" and sent against commandID, and the calibration
                // file is refreshed afterwards. The status returned tells the caller that a reply
                // has already been sent.
                OutboundCommmandResult(commandID, "OK!" + data);
                PostVELMELIXCalInfo();
                return FunctionStatus.PrineRexLiveCommandRespondedTo;
            }
            return status;
        }

        /// <summary>
        /// Rewrites cal.rdg in the folder named by the Application registry item, which defaults to
        /// a folder under My Documents. The old file is deleted first, so when the summary call
        /// fails no file is left. Every exception is swallowed, so callers never see an error from
        /// this method.
        /// </summary>
        public void PostVELMELIXCalInfo()
        {
            try
            {
                string postpath = (string)(new WolfRegistry("Application").GetRegistryItem("VELMELIXSync", "\\My Documents\\VELMELIXSync\\"));
                postpath += "cal.rdg";
                try
                {
                    // A failed delete is ignored, and the write below is still attempted.
                    if (File.Exists(postpath))
                        File.Delete(postpath);
                }
                catch { }

                Response result = WolfCoreProcessor.SafeFunctionCall("Calibration", "GetCalibrationSummary", null);
                if (result.IsOK)
                {
                    // For example, <CAL when = "…">summary</CAL>, written as Unicode.
                    string perlformatted = "<CAL when = \"" + com.PrineRex.Utilities.StringRelated.FormatDateTime(System.DateTime.Now) + "\">" + result.StructuredDataText + "</CAL>";
                    FileRelated.WriteTextFile(postpath, perlformatted, false, System.Text.Encoding.Unicode);
                }
            }
            catch { }
        }

        /// <summary>
        /// Each statistics verb maps to one core call, and a failed call shows the generic error.
        /// param2 is not read.
        /// </summary>
        private FunctionStatus StatisticsCommands(string verb, string param, string param2)
        {
            if (verb.CompareTo("clear") == 0)
            {
                Response result;
                result = _wolfcoreprocessor.SafeFunctionCall("Statistics", "ResetAverages", null);
                if(result.IsOK)
                    return FunctionStatus.OK;
                else
                    return FunctionStatus.DisplayGenericError;
            }
            else if (verb.CompareTo("startauto") == 0)
            {
                Response result;
                result = _wolfcoreprocessor.SafeFunctionCall("Statistics", "StartAutoAverages", null);
                if (result.IsOK)
                    return FunctionStatus.OK;
                else
                    return FunctionStatus.DisplayGenericError;
            }
            else if (verb.CompareTo("stopauto") == 0)
            {
                Response result;
                result = _wolfcoreprocessor.SafeFunctionCall("Statistics", "StopAutoAverages", null);
                if (result.IsOK)
                    return FunctionStatus.OK;
                else
                    return FunctionStatus.DisplayGenericError;
            }
            else if (verb.CompareTo("setaverageinterval") == 0)
            {
                // A missing or non-numeric interval becomes 1 without any message before
                // SetAutoAverageTime is called.
                int interval = 1;
                try { interval = int.Parse(param); }
                catch { }
                Parameters param3 = new Parameters();
                param3.Add("interval", interval);
                Response result;
                result = _wolfcoreprocessor.SafeFunctionCall("Statistics", "SetAutoAverageTime", param3);
                if (result.IsOK)
                    return FunctionStatus.OK;
                else
                    return FunctionStatus.DisplayGenericError;
            }
            return FunctionStatus.UnknownCommand;
        }

        /// <summary>
        /// The order of checks matters. Unlock and tile board come first, then the three power
        /// verbs, then the lock check, then everything else. A locked interface therefore still
        /// accepts unlock, tile board, power down, standby and reboot.
        /// </summary>
        private FunctionStatus SystemCommands(string verb, string param, string param2)
        {
            if (verb.CompareTo("unlockinterface") == 0)
            {
                return UnlockInterface();
            }
            else if (verb.CompareTo("toggletileboard") == 0)
            {
                ToggleTileBoard();
                return FunctionStatus.OK;
            }
            else
            {
                // True only when param is "execute" in any case; only the three power verbs read
                // it.
                bool execute = false;
                if (param != null && param.ToLower().CompareTo("execute") == 0)
                    execute = true;
                if (verb.CompareTo("powerdown") == 0)
                {
                    return System_PowerDown(PowerDownModes.DeepSleep, execute);
                }
                else if (verb.CompareTo("standby") == 0)
                {
                    return System_PowerDown(PowerDownModes.StandBy, execute);
                }
                else if (verb.CompareTo("reboot") == 0)
                {
                    return System_PowerDown(PowerDownModes.Reboot, execute);
                }
                else if (_interfacelocked)
                {
                    return FunctionStatus.InterfaceLocked;
                }
                else if (verb.CompareTo("applicationclose") == 0)
                {
                    _mainform.Close();
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("applicationexit") == 0)
                {
                    // Both exit verbs clear the OS AutoRestart flag, the opposite of settheme,
                    // which sets it before closing.
                    WolfRegistry reg = new WolfRegistry("OS");
                    reg.WriteRegistryItem("AutoRestart", false);
                    return System_ApplicationExit(false);
                }
                else if (verb.CompareTo("forceapplicationexit") == 0)
                {
                    // A forced exit first restores the user's backlight level and stops power
                    // save, then aborts any open modal dialog. If closing that dialog fails, the
                    // failure is logged and the exit goes on.
                    HardwareLayerFunctions.SetBacklight(HardwareLayerFunctions.UserSelectedBacklightLevel);
                    CheckAndStopPowerSave(false);
                    if (_activemodaldialog != null)
                    {
                        try
                        {
                            _activemodaldialog.DialogResult = DialogResult.Abort;
                            _activemodaldialog.Close();
                        }
                        catch (Exception ex)
                        {
                            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Exception, "Can't kill MODAL!", ex);
                        }
                    }
                    WolfRegistry reg = new WolfRegistry("OS");
                    reg.WriteRegistryItem("AutoRestart", false);
                    return System_ApplicationExit(true);
                }
                else if (verb.CompareTo("development") == 0)
                {
                    return DoDevelopment();
                }
                else if (verb.CompareTo("liveupdate") == 0)
                {
                    _wolfbar.SetErrorMessage("Depreciated function. Contact PrineRex for updates.");
                    return FunctionStatus.ErrorDisplayed;
                }
                else if (verb.CompareTo("emaildata") == 0)
                {
                    // Email is refused while the logger runs or when radios are not allowed on the
                    // platform. Each refusal puts its reason on the wolf bar.
                    if (LoggerControl.IsLoggerRunning())
                    {
                        _wolfbar.SetErrorMessage("Can not email readings while logging.");
                        return FunctionStatus.ErrorDisplayed;
                    }
                    if (!PlatformCapabilities.RadioAllowed)
                    {
                        _wolfbar.SetErrorMessage("Wi-Fi Disabled.");
                        return FunctionStatus.ErrorDisplayed;
                    }
                    // The email app is launched with empty arguments; a failed launch shows the
                    // generic error.
                    if (LaunchExternalApp.Launch(LaunchExternalApp.ExternalAppType.Email, "", true, false, _errorlog))
                        return FunctionStatus.OK;
                    else
                        return FunctionStatus.DisplayGenericError;
                }
                else if (verb.CompareTo("pendingemail") == 0)
                {
					// With no pending jobs, only an info box is shown.
					int jobs = MailManager.PendingJobCount();
					if (jobs == 0)
                    {
						WolfMessageBox.DisplayMessage(_mainform, "There are no email messages pending.", "WolfMail", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
						return FunctionStatus.OK;
					}
					// Built-in Wi-Fi counts as enabled the same as RadioOn. This only chooses the
					// wording when there is no connection.
					bool radioenabled = WiFiBlueToothCard.WiFiSetting == WiFiBlueToothCard.WiFiCardState.RadioOn || WiFiBlueToothCard.WiFiSetting == WiFiBlueToothCard.WiFiCardState.BuiltIn;
					bool connected = WiFiBlueToothCard.IsWiFiConnected();
					// For example, 3 jobs while connected give "There are 3 messages pending in
					// the outbound queue. You are currently connected to Wi-Fi, would you like to
					// send these messages now?"
					string request = "There is 1 message";
					if (jobs > 1)
						request = "There are " + jobs.ToString() + " messages";
					request += " pending in the outbound queue. ";
					if (connected)
                    {
						request += "You are currently connected to Wi-Fi, would you like to send these messages now?";
					}
					else
                    {
						if (radioenabled)
							request += "You are not connected to Wi-Fi.";
						else
							request += "Wi-Fi is disabled.";
						request += " Click the mail icon again to send messages when you have Wi-Fi connectivity.";
					}
					DialogResult result = DialogResult.Cancel;
					// Only the connected case asks Yes or No; the other case shows an OK box. The
					// messages are sent, by launching the email app with "send", only when the
					// result is Yes.
					if (connected)
						result = WolfMessageBox.DisplayMessage(_mainform, request, "WolfMail", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
					else
						result = WolfMessageBox.DisplayMessage(_mainform, request, "WolfMail", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
					if (result == DialogResult.Yes)
                    {
						if (LaunchExternalApp.Launch(LaunchExternalApp.ExternalAppType.Email, "send", true, false, _errorlog))
							return FunctionStatus.OK;
						else
							return FunctionStatus.DisplayGenericError;
					}
					else
						return FunctionStatus.OK;
				}
                else if (verb.CompareTo("emailsupport") == 0)
                {
                    // The support report joins system info, battery, probes, logger status and the
                    // calibration report, with blank lines between them. It is written to
                    // SupportInfo.txt in the SUPPORT temp folder, which is then attached through
                    // the support email app.
                    string data = "";
                    string diagnostics = CollectSystemInfo();
                    string probes = ProbeInfo();
                    string battery;
                    battery = String.Format("{0} Percent {1} Type {2} Voltage {3}",
                        Battery.BatteryStateDescription,
                        Battery.BatteryPercent.ToString(),
                        Battery.BatteryChemistryABBR,
                        Battery.BatteryVoltage.ToString());
                    string logger = GetLoggerStatus();
                    string calibrationdata = "";
                    // Any failure while building the calibration report puts "Cal Info Error" in
                    // its place, so the rest of the report is still written.
                    try
                    {
                        Response result = WolfCoreProcessor.SafeFunctionCall("Calibration", "GetCalibrationSummary", null);
                        if (result.IsOK)
                        {
                            CalibrationDecode cal = new CalibrationDecode(result.StructuredDataText);
                            CalibrationInfo info = new CalibrationInfo(cal, -1);
                            calibrationdata = info.ExportFullCalibrationReport(false);
                        }
                    }
                    catch
                    {
                        calibrationdata = "Cal Info Error";
                    }

                    data = diagnostics + "\r\n\r\n" + battery + "\r\n\r\n" + probes + "\r\n\r\n" + logger + "\r\n\r\n" + calibrationdata;
                    string filestore = DirectoryRelated.GetTempFolder(false, "SUPPORT") + "SupportInfo.txt";
                    // Any earlier report file is deleted before the new one is written.
                    FileInfo info2 = new FileInfo(filestore);
                    if (info2.Exists)
                        info2.Delete();

                    FileRelated.WriteTextFile(filestore, data, false);
                    if (LaunchExternalApp.Launch(LaunchExternalApp.ExternalAppType.SupportEmail, "", true, false, _errorlog))
                        return FunctionStatus.OK;
                    else
                        return FunctionStatus.DisplayGenericError;
                }
                else if (verb.CompareTo("exportdata") == 0)
                {
                    if (LoggerControl.IsLoggerRunning())
                    {
                        _wolfbar.SetErrorMessage("Can not export readings while logging.");
                        return FunctionStatus.ErrorDisplayed;
                    }
                    // Export is refused while logging. The dialog's result is not read, so even a
                    // Retry returns OK.
                    ExportData exportdialog = new ExportData();
                    exportdialog.ErrorLog = _errorlog;
                    ShowModalWolfDialog(exportdialog);
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("audioqueues") == 0)
                {
                    VoiceOver.VoiceOverMode current = VoiceOver.RegistrySetting();
                    // The combo index is the stored mode's integer value minus one, clamped to
                    // 0..4 so that it always names one of the five entries. A negative result
                    // changes nothing. Otherwise the chosen mode is applied with the current
                    // language and confirmed by a cue.
                    int ix = (int)current - 1;
                    if (ix < 0)
                        ix = 0;
                    if (ix > 4)
                        ix = 4;
                    int result = WolfMessageBox.DisplayGenericCombo(_mainform, "Please select Audio Cue operation:", WolfMessageBox.GenericCaptions.Selection, new string[] { "Do not give Audio Cues", "Give Voice Cues", "Voice Cues/ Switch to Tones for Trend Log", "Voice Cues/ Start of Trend Log Only", "Tonal Cues" }, ix);
                    if (result >= 0)
                    {
                        if (result == 0)
                            current = VoiceOver.VoiceOverMode.Mute;
                        if (result == 1)
                            current = VoiceOver.VoiceOverMode.Human;
                        if (result == 2)
                            current = VoiceOver.VoiceOverMode.HumanThenTones;
                        if (result == 3)
                            current = VoiceOver.VoiceOverMode.HumanThanSilent;
                        if (result == 4)
                            current = VoiceOver.VoiceOverMode.Sounds;
                        VoiceOver.SetupVoiceOver(current, GlobalResources.Resource.SelectedLanguage, this);
                        VoiceOver.Play(VoiceOver.VoiceOverTypes.Confirmed, false);
                    }
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("systemvolume") == 0)
                {
                    // The volume dialog is offered only on Windows CE; elsewhere the generic error
                    // is shown.
                    if (WolfSensePlatform.IsWinCE() == false)
                        return FunctionStatus.DisplayGenericError;
                    VolumeControl dialog = new VolumeControl(this);
                    System.Windows.Forms.DialogResult result = ShowModalWolfDialog(dialog);
                    if (result == DialogResult.Retry)
                        return FunctionStatus.ModalDialogLock;
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("settheme") == 0)
                {
                    SelectTheme dialog = new SelectTheme(this);
                    System.Windows.Forms.DialogResult result = ShowModalWolfDialog(dialog);
                    if (result == DialogResult.Retry)
                        return FunctionStatus.ModalDialogLock;
                    // Yes from the theme dialog sets the OS AutoRestart flag and closes the main
                    // form.
                    if (result == DialogResult.Yes)
                    {
                        WolfRegistry reg = new WolfRegistry("OS");
                        reg.WriteRegistryItem("AutoRestart", true);
                        _mainform.Close();
                    }
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("setlanguage") == 0)
                {
                    SetLanguage dialog = new SetLanguage(this);
                    System.Windows.Forms.DialogResult result = ShowModalWolfDialog(dialog);
                    if (result == DialogResult.Retry)
                        return FunctionStatus.ModalDialogLock;
                    // Resources are reloaded for any result except Retry. The menu is rebuilt with
                    // a null name and the wolf bar reinitialised only when something listens to
                    // ActivateMenu.
                    GlobalResources.Resource.ReInit();
                    if (ActivateMenu != null)
                    {
                        ActivateMenu(this, new ActivateMenuArgs(null));
                        _wolfbar.Init(true);
                    }
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("keyboard") == 0)
                {
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("about") == 0)
                {
                    // Each of these verbs hands off to a method that returns its own status.
                    return System_About();
                }
                else if (verb.CompareTo("batteryinfo") == 0)
                {
                    return System_BatteryInfo();
                }
                else if (verb.CompareTo("fancontrol") == 0)
                {
                    FanControl dialog = new FanControl(this);
                    ShowModalWolfDialog(dialog);
                    return FunctionStatus.OK;            
                }
                else if (verb.CompareTo("batterycritical") == 0)
                {
                    return System_Battery_Critical();
                }
                else if (verb.CompareTo("memorycritical") == 0)
                {
                    return System_Memory_Critical();
                }
                else if (verb.CompareTo("nandcritical") == 0)
                {
                    return System_NAND_Critical();
                }
                else if (verb.CompareTo("boarddiagnostics") == 0)
                {
                    return System_BoardDiagnostics();
                }
                else if (verb.CompareTo("servicemenu") == 0)
                {
                    return System_ServiceMenu();
                }
                else if (verb.CompareTo("setupmenu") == 0)
                {
                    // Without an ActivateMenu listener nothing is stored and the generic error is
                    // shown. With one, the menu named by param is activated and saved, encrypted,
                    // as the UI Configuration item.
                    if (ActivateMenu != null)
                    {
                        ActivateMenu(this, new ActivateMenuArgs(param));
                        WolfRegistry reg = new WolfRegistry("UI");
                        reg.WriteEncryptedRegistryItem("Configuration", param);
                        _wolfbar.Init(true);

                        return FunctionStatus.OK;
                    }
                    else
                    {
                        return FunctionStatus.DisplayGenericError;
                    }
                }
                else if (verb.CompareTo("modeadmin") == 0)
                {
                    return ModeAdmin();
                }
                else if (verb.CompareTo("eegg") == 0)
                {
                    EasterEgg dialog = new EasterEgg();
                    System.Windows.Forms.DialogResult result = ShowModalWolfDialog(dialog);
                    if (result == DialogResult.Retry)
                        return FunctionStatus.ModalDialogLock;
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("lockinterface") == 0)
                {
                    // A param of "execute", in any case, passes false to LockInterface; any other
                    // param, including null, passes true.
                    if (param != null && param.ToLower().CompareTo("execute") == 0)
                        return LockInterface(false);
                    else
                        return LockInterface(true);
                }
                else if (verb.CompareTo("viewtime") == 0)
                {
                    SystemTime dialog = new SystemTime(this);
                    System.Windows.Forms.DialogResult result = ShowModalWolfDialog(dialog);
                    if (result == DialogResult.Retry)
                        return FunctionStatus.ModalDialogLock;
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("viewerrorlog") == 0)
                {
                    try
                    {
                        string data = FileRelated.ReadTextFromFile(DirectoryRelated.MakeTempFile("WolfSenseErrorLog.txt"));
                        // A missing or empty log shows a placeholder text. The viewer closes
                        // itself after the standard auto-kill time, and any exception ends with
                        // the generic error.
                        if (data == null || data.Length == 0)
                            data = "No errors have been logged.";
                        TextDisplay dialog = new TextDisplay("System Error Log", data);
                        dialog.SetAutoKillinMS = TextDisplay.STANDARDAUTOKILL_MS;
                        System.Windows.Forms.DialogResult result = ShowModalWolfDialog(dialog);
                        if (result == DialogResult.Retry)
                            return FunctionStatus.ModalDialogLock;
                        return FunctionStatus.OK;

                    }
                    catch
                    {
                    }
                    return FunctionStatus.DisplayGenericError;
                }
                else if (verb.CompareTo("resetlicensing") == 0)
                {
                    try
                    {
                        
                            // Nothing is deleted unless the user answers Yes.
                            if (DialogResult.Yes != WolfMessageBox.DisplayMessage(_mainform,
                                "Are you sure you would like to remove the current license code associated with this software?",
                                "Reset License",
                                WolfMessageBox.MessageType.Question,
                                WolfMessageBox.MessageButtons.YesNo))
                                return FunctionStatus.UserAbort;

                            string settingsfilename = new WolfPaths().SettingsFolder + "appconfig.sxm";
                            if (File.Exists(settingsfilename))
                            {
                                FileInfo info = new FileInfo(settingsfilename);
                                // Attributes are reset to Normal first so that a read-only file
                                // can still be deleted. The restart message follows even when no
                                // file existed.
                                info.Attributes = FileAttributes.Normal;
                                info.Delete();
                            }

                        

                        return RebootRequired("Your license information has been reset.");
                    }
                    catch
                    {
                        return FunctionStatus.DisplayGenericError;
                    }
                }
                else if (verb.CompareTo("setlowpowermode") == 0)
                {
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("poweroptions") == 0)
                {
                }
                else if (verb.CompareTo("radiopower") == 0)
                {
                    return RadioPower();
                }
                else if (verb.CompareTo("togglewifi") == 0)
                {
                    // When CheckRadioPower returns false, both Wi-Fi verbs end with OK and do
                    // nothing more.
                    if (!CheckRadioPower())
                        return FunctionStatus.OK;
                    WiFiBlueToothCard.WiFiCardState setting = WiFiBlueToothCard.WiFiSetting;
                    // Only RadioOn and RadioOff are swapped. Any other state, such as BuiltIn, is
                    // left alone, and nothing is forced or written.
                    if (setting == WiFiBlueToothCard.WiFiCardState.RadioOn)
                        setting = WiFiBlueToothCard.WiFiCardState.RadioOff;
                    else if (setting == WiFiBlueToothCard.WiFiCardState.RadioOff)
                        setting = WiFiBlueToothCard.WiFiCardState.RadioOn;
                    if (setting == WiFiBlueToothCard.WiFiCardState.RadioOn || setting == WiFiBlueToothCard.WiFiCardState.RadioOff)
                    {
                        // The card is switched, the setting is stored, and the user registry keys
                        // are flushed.
                        WiFiBlueToothCard.ForceWiFiCardState(setting);
                        WiFiBlueToothCard.WiFiSetting = setting;
                        FlushRegistry.FlushUserRegistryKeys();
                    }
                    return FunctionStatus.OK;
                }
                else if (verb.CompareTo("configwifi") == 0)
                {
                    if (!CheckRadioPower())
                        return FunctionStatus.OK;
                    if (LaunchExternalApp.Launch(LaunchExternalApp.ExternalAppType.WiFiConfig, "", true, false, _errorlog))
                        return FunctionStatus.OK;
                    else
                        return FunctionStatus.DisplayGenericError;
                }
                else if (verb.CompareTo("getdocuments") == 0)
                {
					// Only Cancel stops the browser from opening; getvideohelp follows the same
					// pattern with its own key.
					if (WolfMessageBox.TryToDisplayMessage(_mainform, "Manuals and other documents are available on our on-line customer self-serve portal. A browser window will now be opened.", WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.CancelOK, "SHCUSTPORTAL") == DialogResult.Cancel) {
						return FunctionStatus.UserAbort;
					}
					ProgramControl.ShellOpen("https://sensorvendor.example/customer-selfserve/");
					return FunctionStatus.OK;
                }
                else if (verb.CompareTo("getvideohelp") == 0)
                {
					if (WolfMessageBox.TryToDisplayMessage(_mainform, "Help Videos are available on our website. A browser window will now be opened.", WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.CancelOK, "SHVIDEOHELP") == DialogResult.Cancel) {
						return FunctionStatus.UserAbort;
					}
					ProgramControl.ShellOpen("https://sensorvendor.example/help-videos/");
					return FunctionStatus.OK;
                }
                else if (verb.CompareTo("changepassword") == 0)
                {
                    // The current password is asked for only when it differs from the value
                    // compared here. A failed prompt ends with the generic error before anything
                    // changes.
                    if(WolfPassword.Password.CompareTo("1234") != 0)
                    {
                        if (PromptAndCheckPassword(true, true, true) == false)
                            return FunctionStatus.DisplayGenericError;
                    }
                    if (ChangeSystemPassword())
                        return FunctionStatus.OK;
                    else
                        return FunctionStatus.DisplayGenericError;
                }
                else if (verb.CompareTo("oem") == 0)
                {
                    WolfMessageBox.DisplayMessage(_mainform, "OEM Functionality not available in this edition.", "OEM", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                    return FunctionStatus.ErrorDisplayed;
                }
                else if (verb.CompareTo("oemmenu") == 0)
                {
                    // OK opens a folder browser. Choosing a folder and then an interval writes the
                    // sync path, the enabled flag and the interval to the live-service registry
                    // key, then asks for a restart. Cancelling the browser instead offers to clear
                    // the path and stop syncing.
                    if (System.Windows.Forms.DialogResult.OK == WolfMessageBox.DisplayMessage(_mainform, "Set OEM Live Reading folder.\r\n\r\nIn the following dialog box, select a folder to receive the OEM live reading files.", "OEM", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.CancelOK))
                    {
                        FolderBrowserDialog dlg = new FolderBrowserDialog();
                        dlg.ShowNewFolderButton = true;
                        dlg.RootFolder = System.Environment.SpecialFolder.MyComputer;
                        dlg.Description = "Select folder for OEM live readings.";
                        if (dlg.ShowDialog(_mainform) == DialogResult.OK)
                        {
                            string folder = dlg.SelectedPath;
                            int minutes = 60;
                            string[] timers = new string[] { "15 Seconds", "30 Seconds", "60 Seconds" };
                            // The combo opens on index 2. Index 0 gives 15, index 1 gives 30 and
                            // index 2 keeps 60 as the stored LiveSyncInterval.
                            int timer = WolfMessageBox.DisplayGenericCombo(_mainform, "Select OEM Live Reading update frequency.", WolfMessageBox.GenericCaptions.Selection, timers, 2);
                            if (timer < 0)
                                return FunctionStatus.UserAbort;
                            minutes = 60;
                            if (timer == 0)
                                minutes = 15;
                            if (timer == 1)
                                minutes = 30;
                            // The chosen folder is created before it is recorded.
                            DirectoryRelated.CreateDirectory(folder);
                            RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfSense20XX\\PrineRexLive", "OEMSyncPath", folder);
                            RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfSense20XX\\PrineRexLive", "LiveSyncEnabled", 1);
                            RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfSense20XX\\PrineRexLive", "LiveSyncInterval", minutes);

                            return RebootRequired("Folder and interval settings updated.");
                        }
                        else
                        {
                            // Clearing writes an empty path and LiveSyncEnabled 0, and leaves the
                            // stored interval as it was.
                            if (System.Windows.Forms.DialogResult.Yes == WolfMessageBox.DisplayMessage(_mainform, "Would you like to remove the OEM folder and stop updating?", "OEM", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                            {
                                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfSense20XX\\PrineRexLive", "OEMSyncPath", "");
                                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfSense20XX\\PrineRexLive", "LiveSyncEnabled", 0);
                                return RebootRequired("OEM Live Readings Cancelled.");
                            }
                            else
                                return FunctionStatus.UserAbort;
                        }
                    }
                    else
                        return FunctionStatus.UserAbort;
                }
                else
                {
                    return FunctionStatus.UnknownCommand;
                }
            }
            // Reached only through the poweroptions branch, which does nothing and so reports the
            // verb as unknown.
            return FunctionStatus.UnknownCommand;
        }
    }
}
