/*
 * Carries out the system commands for exiting, powering down and handling critical battery, memory
 * and storage states, and builds the system, probe and smart sensor info screens. The exit and
 * power-down paths share a broad sequence: confirm with the user if the logger is running, stop
 * the logger, save settings and flush the registry, set fan and radio state, then close, power off
 * or reboot. The critical handlers suspend power saving while a CriticalShutdown dialog is up, and
 * a Retry or Ignore result returns early with nothing shut down. The info screens gather text from
 * core replies fetched through SafeFunctionCall and show it in an auto-closing TextDisplay.
 * SignalLogStateChanged raises LoggerStateChanged and then updates the current logger settings,
 * the sync status and the location tree.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using com.PrineRex.Utilities;
using com.PrineRex.Analysis;



namespace com.PrineRex.WolfSenseUserInterface
{
	public partial class WolfActionProcessor
	{

        #region "System Functions"

        /// <summary>
        /// When forceexit is false and the logger is running, the user must answer Yes, or
        /// UserAbort is returned before anything is shut down. When forceexit is true the prompt is
        /// skipped, and Application.Exit is called after CloseApplication.
        /// </summary>
        private FunctionStatus System_ApplicationExit(bool forceexit)
        {
            if (_loggercontrol.IsLoggerRunning())
            {
                if (!forceexit && DialogResult.Yes != WolfMessageBox.DisplayMessage(_mainform, "The Logger is running, are you sure you want to exit WolfSense?", "Logger Running", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                    return FunctionStatus.UserAbort;

                // The logger is stopped in both the prompted and the forced case, before probes,
                // settings, processes and core threads are shut down below.
                Logger_StopLog();
            }

            // The probe shutdown verb defaults to "stop"; the Probe registry flag autopowerdown,
            // read as false when absent, switches it to "powerdown".
            string uiverb = "stop";
            WolfRegistry probe = new WolfRegistry("Probe");
            bool autogunits = probe.GetRegistryBool("autopowerdown", false);
            if (autogunits) uiverb = "powerdown";
            Parameters p = new Parameters();
            p.Add("verb", uiverb);
            WolfCoreProcessor.SafeFunctionCall("Probe", "shutdownprobes", p);

            // Settings are saved to the default registry backup file only when a settings object
            // exists.
            if (_wolfsettings != null)
                _wolfsettings.Save(_wolfsettings.DefaultRegistryBackupFile);

            _autoprocesses.ShutDownProcesses(true);

            _wolfsensemainwindow.OnShutDown();

            //save off current fan mode so we leave it the way we found it
            WolfPackFan.SetCurrentFanMode(false);

            // The radio is forced off only on these platforms; VELMELIX2 is in this list but not in the
            // power-down list.
            if (WolfSensePlatform.Platform == Platform.WolfPack || WolfSensePlatform.Platform == Platform.WolfScan || WolfSensePlatform.Platform == Platform.DR301 || WolfSensePlatform.Platform == Platform.ZEN3 || WolfSensePlatform.Platform == Platform.VELMELIX2 || WolfSensePlatform.Platform == Platform.KMD)
                WiFiBlueToothCard.ForceWiFiCardState(WiFiBlueToothCard.WiFiCardState.RadioOff);

            // Writes 0 to the OS PID registry item; this comes before FlushALLRegistryKeys so the
            // flush includes it.
            WolfRegistry os = new WolfRegistry("OS");
            os.WriteRegistryItem("PID", 0);

            // Any pending upload is flushed before the ShuttingDown status is posted together with
            // the current battery state.
            VELMELIXSyncPolice velmelix = new VELMELIXSyncPolice(_errorlog);
            velmelix.FlushVELMELIX();                          // see if there is a pending upload
            velmelix.UpdateStatus(VELMELIXSyncPolice.VELMELIXStatus.ShuttingDown, Battery.BatteryState);

            FlushRegistry.FlushALLRegistryKeys();

            // Core threads are stopped after the probe shutdown call and the registry flush, which
            // both come earlier in this sequence.
            _wolfcoreprocessor.StopWolfCoreThreads();

            if (_errorlog != null)
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Normal, "Application EXIT! Force=" + forceexit.ToString());

            // CloseApplication runs on every path past the logger prompt; Application.Exit follows
            // only when the exit is forced.
            CloseApplication();

            if (forceexit)
                Application.Exit();

            return FunctionStatus.OK;
        }
        
        /// <summary>
        /// Returns UnknownCommand on the two PC platforms before any other step. skipui bypasses
        /// both the unlock password and the logger prompt, so with skipui true a running logger is
        /// stopped without asking.
        /// </summary>
        private FunctionStatus System_PowerDown(PowerDownModes mode, bool skipui)
        {
            if (_platform == Platform.WolfSensePC || _platform == Platform.OrionPC)
                return FunctionStatus.UnknownCommand;

            //does the instrument need to be unlocked
            if (_platform == Platform.WolfScan || _platform == Platform.WolfPack)
            {
                // Only WolfScan and WolfPack check the interface lock; a failed or cancelled
                // password returns InterfaceLocked.
                if (!skipui && _interfacelocked && !PromptAndCheckPassword(true, false, false))
                    return FunctionStatus.InterfaceLocked;
            }

            if (_loggercontrol.IsLoggerRunning())
            {
                if (!skipui && DialogResult.Yes!=WolfMessageBox.DisplayMessage(_mainform, "The Logger is running, are you sure you want to power-down?", "Logger Running", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                    return FunctionStatus.UserAbort;

                Logger_StopLog();


            }

            // In this path the registry is flushed before the settings save and the fan and radio
            // steps, which is the reverse of the exit path's order.
            FlushRegistry.FlushALLRegistryKeys();

            if (_wolfsettings != null)
                _wolfsettings.Save(_wolfsettings.DefaultRegistryBackupFile);

            //save off current fan mode so we leave it the way we found it
            WolfPackFan.SetCurrentFanMode(false);

            // Same radio-off platform list as the exit path, without VELMELIX2.
            if (WolfSensePlatform.Platform == Platform.WolfPack || WolfSensePlatform.Platform == Platform.WolfScan || WolfSensePlatform.Platform == Platform.DR301 || WolfSensePlatform.Platform == Platform.ZEN3 || WolfSensePlatform.Platform == Platform.KMD)
                WiFiBlueToothCard.ForceWiFiCardState(WiFiBlueToothCard.WiFiCardState.RadioOff);

            // The three mode checks are separate if statements; a mode that matches none of them
            // still returns OK after the saves above, with no power change made.
            if (mode == PowerDownModes.DeepSleep)
            {
                HardwareLayerFunctions.PowerOffBoard(true);
            }
            if (mode == PowerDownModes.StandBy)
            {
                HardwareLayerFunctions.PowerStandBy();
            }
            if (mode == PowerDownModes.Reboot)
            {
                // AutoRestart is written and the user keys flushed before Reboot is called, then
                // Application.Exit is requested.
                WolfRegistry oss = new WolfRegistry("OS");
                oss.WriteRegistryItem("AutoRestart", true);
                FlushRegistry.FlushUserRegistryKeys();
                HardwareLayerFunctions.Reboot();
                Application.Exit();
            }

            return FunctionStatus.OK;
        }
        
        private FunctionStatus System_BoardDiagnostics()
        {
            return FunctionStatus.OK;
        }
        
        /// <summary>
        /// A failed service password returns ErrorDisplayed. The dialog result picks the next step:
        /// Retry gives ModalDialogLock, Yes runs System_BoardDiagnostics, No opens the error log
        /// through Execute, and any other result returns OK.
        /// </summary>
        private FunctionStatus System_ServiceMenu()
        {
            if (!CheckServicePassword(true))
                return FunctionStatus.ErrorDisplayed;

            ServiceMenu sm = new ServiceMenu(this);
            DialogResult dr = ShowModalWolfDialog(sm);
            if (dr == DialogResult.Retry)
                return FunctionStatus.ModalDialogLock;

            if (dr == DialogResult.Yes)
                return System_BoardDiagnostics();

            if (dr == DialogResult.No)
                Execute("system", "viewerrorlog", null, null);

            return FunctionStatus.OK;
        }
        
        #endregion
        
        
        #region "System Functions"
        
        /// <summary>
        /// SuspendPowerSaverMode is set only while the dialog is open and cleared before the result
        /// is checked, so a Retry or Ignore result leaves power saving unsuspended. On any platform
        /// but WolfSensePC the event is logged, the board is powered off and the application
        /// closed; on WolfSensePC only the processes and main window are shut down before OK is
        /// returned.
        /// </summary>
        private FunctionStatus System_Battery_Critical()
        {
            CheckAndStopPowerSave(true);

            PowerSavingModeLock.SuspendPowerSaverMode = true;

            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Warning, "Posting Critical Shutdown for Battery Level!");
            
            // Logger state is read once before the dialog; that same value decides whether the
            // logger is stopped after it.
            bool logging = _loggercontrol.IsLoggerRunning();
            //send custom shutdown notice with Logging flag
            CriticalShutdown shutdown = new CriticalShutdown(CriticalShutdown.CriticalShutdownType.Battery, logging, this);
            DialogResult dr = ShowModalWolfDialog(shutdown);

            PowerSavingModeLock.SuspendPowerSaverMode = false;

            if (dr == DialogResult.Retry)
                return FunctionStatus.ModalDialogLock;

            if (dr == DialogResult.Ignore)
                return FunctionStatus.UserAbort;

            if (logging)
            {
                // The error text is sent to the logger through SetError before Logger_StopLog is
                // called.
                Parameters p = new Parameters();
                p.Add("error", "Logger stopped due to critical system battery.");
                string x = Function.Encode("Logger", "SetError", p);
                _wolfcoreprocessor.SafeFunctionCall(x);
                Logger_StopLog();
            }

            _autoprocesses.ShutDownProcesses(true);
            
            _wolfsensemainwindow.OnShutDown();
            if (WolfSensePlatform.Platform != Platform.WolfSensePC)
            {
                SystemEvent.LogSystemEvent(SystemEvent.SystemEventTypes.BatteryCritical);
                HardwareLayerFunctions.PowerOffBoard(true);
                CloseApplication();
            }
            
            return FunctionStatus.OK;
        }
        
        /// <summary>
        /// Unlike the battery path, a running log is stopped and LogRecovery is set to 1 in the
        /// Logger registry key and flushed. Non-PC platforms set AutoRestart and reboot rather than
        /// powering off, and CloseApplication runs on every platform, WolfSensePC included.
        /// </summary>
        private FunctionStatus System_Memory_Critical()
        {
            CheckAndStopPowerSave(true);

            PowerSavingModeLock.SuspendPowerSaverMode = true;
            
            bool logging = _loggercontrol.IsLoggerRunning();
            //send custom shutdown notice with Logging flag
            CriticalShutdown shutdown = new CriticalShutdown(CriticalShutdown.CriticalShutdownType.Memory, logging, this);
            DialogResult dr = ShowModalWolfDialog(shutdown);

            PowerSavingModeLock.SuspendPowerSaverMode = false;
            
            if (dr == DialogResult.Retry)
                return FunctionStatus.ModalDialogLock;
            
            if (dr == DialogResult.Ignore)
                return FunctionStatus.UserAbort;

            if (logging)
            {
                Logger_StopLog();
                WolfRegistry loggerOptionFlags = new WolfRegistry("Logger");
                loggerOptionFlags.WriteRegistryItem("LogRecovery", 1);
                FlushRegistry.FlushUserRegistryKeys();
            }
            

            _autoprocesses.ShutDownProcesses(true);
            
            _wolfsensemainwindow.OnShutDown();
            if (WolfSensePlatform.Platform != Platform.WolfSensePC)
            {
                SystemEvent.LogSystemEvent(SystemEvent.SystemEventTypes.MemoryCritical);
                WolfRegistry os = new WolfRegistry("OS");
                os.WriteRegistryItem("AutoRestart", true);
                FlushRegistry.FlushUserRegistryKeys();
                HardwareLayerFunctions.Reboot();
                // Pauses for 1000 ms after Reboot is requested, before CloseApplication runs.
                System.Threading.Thread.Sleep(1000);
            }
            CloseApplication();
            
            return FunctionStatus.OK;
        }
        
        /// <summary>
        /// Handles log recovery the same way as the memory path, but powers off the board on every
        /// platform, with no platform check and no system event logged.
        /// </summary>
        private FunctionStatus System_NAND_Critical()
        {
            CheckAndStopPowerSave(true);

            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Warning, "Posting Critical Shutdown for NAND Level!");

            PowerSavingModeLock.SuspendPowerSaverMode = true;

            bool logging = _loggercontrol.IsLoggerRunning();
            CriticalShutdown shutdown = new CriticalShutdown(CriticalShutdown.CriticalShutdownType.NAND, logging, this);
            DialogResult dr = ShowModalWolfDialog(shutdown);

            PowerSavingModeLock.SuspendPowerSaverMode = false;

            if (dr == DialogResult.Retry)
                return FunctionStatus.ModalDialogLock;

            if (dr == DialogResult.Ignore)
                return FunctionStatus.UserAbort;

            if (logging)
            {
                Logger_StopLog();
                WolfRegistry loggerOptionFlags = new WolfRegistry("Logger");
                loggerOptionFlags.WriteRegistryItem("LogRecovery", 1);
                FlushRegistry.FlushUserRegistryKeys();
            }


            _autoprocesses.ShutDownProcesses(true);

            _wolfsensemainwindow.OnShutDown();
            
            HardwareLayerFunctions.PowerOffBoard(true);

            CloseApplication();

            return FunctionStatus.OK;
        }
        
        private FunctionStatus System_About()
        {
            // The title comes from the string resource SYSTEMINFO, with "System Info" as the
            // fallback.
            StringResource sr = GlobalResources.Resource;

            string info = CollectSystemInfo();
            TextDisplay td = new TextDisplay(sr.Lookup("SYSTEMINFO", "System Info"), info);
            td.SetAutoKillinMS = TextDisplay.STANDARDAUTOKILL_MS;
            DialogResult dr = ShowModalWolfDialog(td);

            //User clicked while dialog was displayed
            if (dr == DialogResult.Retry)
                return FunctionStatus.ModalDialogLock;

            return FunctionStatus.OK;
        }
        
        /// <summary>
        /// Starts with the generic error text, which is replaced by an empty string only when the
        /// GetVersion reply is OK. A non-OK reply therefore returns the error text, and any
        /// exception returns an empty string. Each appended line ends with CRLF.
        /// </summary>
        private string CollectSystemInfo()
        {
            WolfApplicationInfo wai = new WolfApplicationInfo();
            StringResource sr = GlobalResources.Resource;
            string rtn = sr.Lookup("GENERIC_ERROR", "Error querying system status.");
            HardwareConfig conf = new HardwareConfig();
            try
            {
                string x = Function.Encode("System", "GetVersion", null);
                Response r = _wolfcoreprocessor.SafeFunctionCall(x);

                if (r.IsOK == true)
                {
                    rtn = "";

                    OEMManager om = new OEMManager();

                    // The OEM version and contact block comes first, followed by a blank line.
                    if(om.IsOEM)
                    {
                        rtn += om.VersionInfo;
                        rtn += "\r\n";
                        rtn += om.ContactInfo;
                        rtn += "\r\n";
                        rtn += "\r\n";
                    }
                    
                    // Suffix by platform: VELMELIX2 gives Z3, KMD gives BE or BE-DLO, DR301 gives
                    // PRO, and any other platform gives none.
                    string suffix = "";
                    if(WolfSensePlatform.Platform == Platform.VELMELIX2)
                    {
                        suffix = "Z3";
                    }
                    if(WolfSensePlatform.Platform == Platform.KMD)
                    {
                        suffix = "BE";
                        // The DLO item from the Tiles registry key is cast to string and searched
                        // in lower case, so the match ignores case. Example: "x-DLO" gives index
                        // 2, so the suffix becomes BE-DLO.
                        string x2 = (string)new WolfRegistry("Tiles").GetRegistryItem("DLO", "");
                        if (x2.ToLower().IndexOf("dlo") > 0)                    
                            suffix = "BE-DLO";
                    }
                    if (WolfSensePlatform.Platform == Platform.DR301)
                    {
                        suffix = "PRO";
                    }

                    rtn += wai.AppName + suffix + " Version = 2026.11\r\n";
                    rtn += "WolfOS Version= " + r.GetData("VERSION");
                    rtn += "\r\n";
                    rtn += "Command Set Version = " + r.GetData("COMMSETVERSION");
                    rtn += "\r\n";
                    rtn += "Probe Library = " + r.GetData("ProbeLibrary");
                    rtn += "\r\n";
                    rtn += "Device = " + WolfSensePlatform.PlatformName;
					rtn += "\r\n";
                    rtn += "Software Serial # = " + wai.SerialNum;
					rtn += "\r\n";
                    rtn += "System Name = ";
                    rtn += System.Environment.MachineName;
                    rtn += "\r\n";
                    rtn += "OS Version = ";
                    // Prints major.minor followed by the platform id, for example "5.0 (WinCE)".
                    rtn += System.Environment.OSVersion.Version.Major.ToString() + "." + System.Environment.OSVersion.Version.Minor.ToString() + " (" + System.Environment.OSVersion.Platform.ToString() + ")";
                    rtn += "\r\n";

					// The sync version line is added only when radio is allowed and the stored
					// value is non-empty.
					if(PlatformCapabilities.RadioAllowed)
					{
						WolfRegistry velmelix = new WolfRegistry("PrineRexLive");
						string gwlsyncversion = (string)velmelix.GetRegistryItem("gwlsyncversion", "");
						if (gwlsyncversion.Length > 0)
						{
							rtn += "PrineRexLive Sync= " + gwlsyncversion;
							rtn += "\r\n";
						}
					}

                    if (PlatformCapabilities.SensorTipsAllowed)
                    {
                        SensorTipsManager stm = new SensorTipsManager();
                        rtn += "Sensor Tips = " + SensorTipsManager.GetVersion();
                        rtn += "\r\n";
                    }

					if(_debuglogging)
					{
						rtn += "**Debug Logging Enabled**";
						rtn += "\r\n";
					}

                    // Free memory is queried for the logger's configured location.
                    Parameters parms = new Parameters();
                    parms.Add("location", _wolfsettings.LoggerSettings.LocationName);
                    x = Function.Encode("Logger", "GetFreeMemory", parms);
                    r = _wolfcoreprocessor.SafeFunctionCall(x);
                    if(r.IsOK)
                    {
                        string fm = "";
                        try
                        {
                            // Bytes are converted to whole megabytes. Example: 52428800 / 1048576
                            // = 50, formatted as "50 MB"; a parse failure is swallowed and the
                            // text stays empty.
                            long l = long.Parse(r.GetData("memoryfree"));
                            fm = (l /  (1024 * 1024)).ToString("n0") + " MB";
                        }
                        catch { }
                    }

					// The Backup Enabled or Disabled line is always added; the path line follows
					// only when backup is enabled.
					BackupManager backupmanager = new BackupManager(_wolfsettings, _errorlog);

					string backup = "Disabled";
					if(backupmanager.BackupEnabled)
					{
						backup = "Enabled";
					}

					rtn += "Backup " + backup;
					rtn += "\r\n";

                    if (backupmanager.BackupEnabled)
                    {
                        rtn += "Backup Path = " + backupmanager.BackupPath;
                        rtn += "\r\n";
                    }

					rtn += wai.Notification;
					rtn += "\r\n";
                }

                return rtn;
            }
            catch
            { }

            return "";
        }

        /// <summary>
        /// A No result from the battery dialog starts the batterycritical command through Execute.
        /// Any exception gives DisplayGenericError.
        /// </summary>
        private FunctionStatus System_BatteryInfo()
        {
            try
            {
                BatteryStatus bs = new BatteryStatus(this);
                DialogResult dr = ShowModalWolfDialog(bs);

                //User clicked while dialog was displayed
                if (dr == DialogResult.Retry)
                    return FunctionStatus.ModalDialogLock;

                //stop everything and shutdown.
                if (DialogResult.No == dr)
                    Execute("system", "batterycritical", null, null);

                return FunctionStatus.OK;
            }
            catch
            { }

            return FunctionStatus.DisplayGenericError;
        }

        #endregion



        #region "Probe User Prompt Functions"


        /// <summary>
        /// Requires a connected probe, otherwise an error is shown on the status bar. Only an OK
        /// dialog result returns OK; any other result returns DisplayGenericError.
        /// </summary>
        private FunctionStatus Probe_UserReadings()
        {
            //first see if we have a probe before allowing the user to add a reading.
            if (!IsProbeConnected())
            {
                _wolfbar.SetErrorMessage("At least one probe is needed to add user readings.");
                return FunctionStatus.ErrorDisplayed;
            }

            UserReadings ur = new UserReadings(this);
			DialogResult dr = ShowModalWolfDialog(ur);
            if (dr == DialogResult.OK)
                return FunctionStatus.OK;

            return FunctionStatus.DisplayGenericError;
        }



		/// <summary>
		/// When auto-invoked, the dialog appears only if the status reply is OK, reports at least
		/// one probe that is not all-ready, and some smart sensor has WarmUpRequired above 30. A
		/// non-OK reply also skips it. Manual calls skip the check and pass a null psd. Yes shows
		/// sensor power status, and No sends bypassstabilization.
		/// </summary>
		private FunctionStatus ShowDSIIStabilizationInfo(bool autoinvoked)
		{
            if (!Stabilization.OKtoShow())
                return FunctionStatus.OK;

			ProbeStatusDecode psd = null;

            if(autoinvoked)
			{
				//check if probes have been off long enough to stabilize

				bool warmupneeded = false;
				//query the core to verify that warmup time has already been satisfied
				string x = Function.Encode("Probe", "GetStatus", null);
				Response r = WolfCoreProcessor.SafeFunctionCall(x);
				if (r.IsOK)
				{
					psd = new ProbeStatusDecode(r.StructuredData);
					int numports = psd.Probes.Length;
					if (numports == 0)
						return FunctionStatus.OK;

					if (psd.AllProbesReady)
						return FunctionStatus.OK;

					// The outer loop ends once warmupneeded is set, and break leaves the inner
					// foreach. Example: values 10 and 45 set the flag at 45, while exactly 30 does
					// not set it.
					for (int i = 0; i < numports && !warmupneeded; i++)
					{
						DSIIDecode dsii = psd.DSIIDecode[i];
						if (dsii == null)
							continue;
						if (dsii.Serials.Length == 0)
							continue;

						foreach (long serial in dsii.Serials)
						{
							if (dsii.WarmUpRequired(serial) > 30)
							{
								warmupneeded = true;
								break;
							}
						}
					}
				}
				if (!warmupneeded)
					return FunctionStatus.OK;

			}

			Stabilization sd = new Stabilization(this, autoinvoked, psd);
			DialogResult dr = ShowModalWolfDialog(sd);
			//User clicked while dialog was displayed
			if (dr == DialogResult.Retry)
				return FunctionStatus.ModalDialogLock;

			if (dr == DialogResult.Yes)
				return Probe_DisplayDSIISensorPowerStatus();

			if (dr == DialogResult.No)
				return ProbeCommands("bypassstabilization", "", "");

			return FunctionStatus.OK;
		}




		/// <summary>
		/// Polls probe status up to three times until the text is non-empty. For each port with a
		/// decoder, it writes the probe name and serial, the decoder info and one line per sensor.
		/// The result is an empty string when nothing is found after three tries.
		/// </summary>
		private string DSIISmartSensorDetails()
		{
			string rs = "";

			for (int j = 0; j < 3; j++)
			{

				string x = Function.Encode("Probe", "GetStatus", null);
				Response r = WolfCoreProcessor.SafeFunctionCall(x);
				if (r.IsOK)
				{
					ProbeStatusDecode psd = new ProbeStatusDecode(r.StructuredData);
					if (r.IsOK)
					{
						int numports = psd.Probes.Length;
						for (int i = 0; i < numports; i++)
						{

							DSIIDecode dsii = psd.DSIIDecode[i];
							if (dsii == null)
								continue;

							rs += psd.Probes[i].name + " (" + psd.Probes[i].serial.ToString() + ")\r\n";
							rs += dsii.Info;
							rs += "\r\n";
							foreach (long serial in dsii.Serials)
							{
								string sl = dsii.SensorLine(serial);
								// Both CO2_RATIO and CO2_THERMISTOR are shown as CO2 Aux.
								sl = sl.Replace("CO2_RATIO", "CO2 Aux");
								sl = sl.Replace("CO2_THERMISTOR", "CO2 Aux");
								rs += sl;
								rs += "\r\n";
							}
							// Separators go only between ports. Example: with three ports, the
							// dashed line follows indexes 0 and 1 but not 2.
							if (numports > 1 && i != numports - 1)
							{
								rs += "-------------------------------------------------\r\n";
							}
						}
					}
				}

				if (rs.Length > 0)
					return rs;

				// Waits 5 * 20 = 100 ms before the next attempt; the wait also follows a non-OK
				// reply.
				System.Threading.Thread.Sleep(5 * 20);
			}

			return rs;
		}




		/// <summary>
		/// Returns an empty string when the probe status reply is not OK. Otherwise it adds the
		/// probe info, calibration notices, COM ports, the internal probe note and, when probes
		/// exist, the clamping and barometric states.
		/// </summary>
		private string ProbeInfo()
		{
			string rtn = "";

			string x = Function.Encode("Probe", "GetStatus", null);
			Response response = WolfCoreProcessor.SafeFunctionCall(x);
			if (response.IsOK == true)
			{
				//display friendly Probe Info
				ProbeStatusDecode ps = new ProbeStatusDecode(response.StructuredData);
				PortStatusDecode port = new PortStatusDecode(response.StructuredData);
				rtn = ps.AllInfo;

				//Calibration Reminders...
				response = WolfCoreProcessor.SafeFunctionCall("Calibration", "GetCalibrationReminders", null);
				if (response.IsOK)
				{
					CalibrationReminderDecode crd = new CalibrationReminderDecode(response.StructuredData);


					// With debug logging on, the reminder XML and the active calibration for probe
					// ids 9 and 11 are written to files in the root; each calibration file is
					// written with the structured text first and then with OuterXml, passing true.
					if (_debuglogging)
					{
						FileRelated.WriteTextFile("\\CalRemindDump.xml", response.StructuredData.OuterXml, false);
						Parameters p = new Parameters();
						p.Add("probeid", 9);
						response = WolfCoreProcessor.SafeFunctionCall("Probe", "GetActiveCal", p);
						if (response.IsOK)
						{
							FileRelated.WriteTextFile("\\CalDataDump09.xml", response.StructuredDataText, false);
							FileRelated.WriteTextFile("\\CalDataDump09.xml", response.StructuredData.OuterXml, true);
						}
						p = new Parameters();
						p.Add("probeid", 11);
						response = WolfCoreProcessor.SafeFunctionCall("Probe", "GetActiveCal", p);
						if (response.IsOK)
						{
							FileRelated.WriteTextFile("\\CalDataDump11.xml", response.StructuredDataText, false);
							FileRelated.WriteTextFile("\\CalDataDump11.xml", response.StructuredData.OuterXml, true);
						}
					}

					// The factory-required notice takes precedence over the 45-day notice; the
					// user calibration notice is checked on its own.
					if (crd.FactoryWarningCount > 0)
					{
						rtn += "** Factory Calibration Required. See Calibration Reminders for more information.\r\n\r\n";
					}
					else if (crd.Within45Days)
					{
						rtn += "** Factory Calibration will be required soon. See Calibration Reminders for more information.\r\n\r\n";
					}

					if (crd.UserCalWarningCount > 0)
					{
						rtn += "** User Calibration Recommended. See Calibration Reminders for more information.\r\n\r\n";
					}

				}


				if (port.AllInfo.Length == 0)
				{
					rtn += "\r\nNo COM-ports were found on system.";
				}
				else
				{
					rtn += "\r\nCOM-ports found on system:";
					rtn += "\r\n";
					rtn += port.AllInfo;
				}

                HardwareConfig hc = new HardwareConfig();
                // The internal probe line appears only when the hardware config reports AV101.
                if (hc.AV101)
                    rtn += "\r\nInternal Probe Enabled\r\n";

				if(ps.NumProbes > 0)
				{
                    WolfRegistry reg = new WolfRegistry("Probe");
                    bool zeroclampbypass = reg.GetRegistryBool("bypasszeroclamping", false);
                    // The defaults differ: the LOD bypass reads as true when absent, so its line
                    // appears only when the registry sets it false, while the zero clamp line
                    // needs its bypass explicitly set true.
                    bool lodclampv2bypass = reg.GetRegistryBool("bypasslodclampingv2", true);
					rtn += "\r\n";

                    if (lodclampv2bypass == false)
                    {
                        rtn += "\r\nLOD Clamping Active\r\n";
                    }
                    if (zeroclampbypass == true)
                    {
                        rtn += "\r\nZero Clamping Disabled\r\n";
                    }
				
				
					if(_wolfsettings.ProbeSettings.BarometricCompensationEnabled)
					{
						rtn += "\r\nBarometric Compensation is ENABLED.\r\n";
					}
					else
					{
						rtn += "\r\nBarometric Compensation is DISABLED.\r\n";
				
					}
				}
			}
			return rtn;
		}




		/// <summary>
		/// ProbeInfo is retried once when it returns empty, and fixed text is used if the retry is
		/// also empty.
		/// </summary>
		private FunctionStatus Probe_GetStatus()
		{
			StringResource sr = GlobalResources.Resource;

			try
			{
				string info = ProbeInfo();
				if (info == null || info.Length == 0)
					info = ProbeInfo();

				if(info == null || info.Length == 0)
					info = "Unable to read status from probe.";

				TextDisplay td = new TextDisplay(sr.Lookup("PROBEINFO", "Probe Info"), info);
                td.SetAutoKillinMS = TextDisplay.STANDARDAUTOKILL_MS;
				DialogResult dr = ShowModalWolfDialog(td);

				//User clicked while dialog was displayed
				if (dr == DialogResult.Retry)
					return FunctionStatus.ModalDialogLock;

				return FunctionStatus.OK;
			}
			catch
			{ }

			return FunctionStatus.DisplayGenericError;
		}



		private FunctionStatus Probe_DisplayDSIISensorPowerStatus()
		{

			try
			{
				// Empty sensor details are replaced by a fixed message saying that no smart
				// sensors are connected.
				string info = DSIISmartSensorDetails();
				if (info.Length == 0)
				{
                    info = "There are currently no Smart Sensors connected to your system. Smart Sensors are available in the DirectSense II probe. If you would like information on Smart Sensors and the DirectSense II probe please contact PrineRex Sales salesteam@vendor.example";
				}

				TextDisplay td = new TextDisplay("Sensor Info", info);
				td.SetAutoKillinMS = TextDisplay.STANDARDAUTOKILL_MS;
				DialogResult dr = ShowModalWolfDialog(td);

				//User clicked while dialog was displayed
				if (dr == DialogResult.Retry)
					return FunctionStatus.ModalDialogLock;

				return FunctionStatus.OK;
			}
			catch
			{ }

			return FunctionStatus.DisplayGenericError;
		}



		#endregion


        public event UpdateLocationsEventHandler UpdateLocations;


		public event LoggerStateChangedEventHandler LoggerStateChanged;


		/// <summary>
		/// Raises LoggerStateChanged before updating state. On start it sets the current logger
		/// settings, posts Logging status and then rebuilds the tree for logging. On stop it clears
		/// the settings, rebuilds the standard tree and then posts Idle status.
		/// </summary>
		public void SignalLogStateChanged(bool islogging, string name)
		{
			if (LoggerStateChanged != null)
				LoggerStateChanged(this, new LoggerStateChangedEventArgs(islogging, name));

			if (islogging)
			{
				LoggerControl.CurrentSettings = _wolfsettings.LoggerSettings;
				VELMELIXSyncPolice.DoUpdateStatus(VELMELIXSyncPolice.VELMELIXStatus.Logging, Battery.BatteryState);
				LocationManager.ForceMasterLocationTreeRebuild(LocationManager.RebuildMasterLocationTreeType.Logging);
			}
			else
			{
				LoggerControl.CurrentSettings = null;
			}

			if (!islogging)
			{
				LocationManager.ForceMasterLocationTreeRebuild(LocationManager.RebuildMasterLocationTreeType.Standard);
				VELMELIXSyncPolice.DoUpdateStatus(VELMELIXSyncPolice.VELMELIXStatus.Idle, Battery.BatteryState);
			}
		}

        public event ResetIdleTimerHandler ResetIdleTimer;
    }
}
