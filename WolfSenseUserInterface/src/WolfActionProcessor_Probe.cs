/*
 * Routes probe command verbs from the user interface to dialogs, registry settings and calls into
 * the core processor, and reports each outcome as a FunctionStatus. The verb is compared
 * case-sensitively against a chain of if blocks, and a verb that no block handles ends with
 * UnknownCommand. Most dialogs open through ShowModalWolfDialog, and every block that checks its
 * result maps Retry to ModalDialogLock. Hardware work is sent to SafeFunctionCall as a module
 * name, a function name and Parameters, and the returned Response decides success. The
 * _probesimulation flag is shared state: simulateprobe sets it and removeall clears it. Some verbs
 * run other verbs through Execute, such as findprobesinfo running lockprobes and selectdevices
 * running rescan.
 */
using System;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;
using static com.PrineRex.Utilities.International;
using System.Threading;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class WolfActionProcessor
    {
        /// <summary>
        /// verb selects the command, and param and param2 carry verb-specific text such as a probe
        /// id, a channel, a comma-separated list or a Boolean; many verbs ignore them.
        /// </summary>
        private FunctionStatus ProbeCommands(string verb, string param, string param2)
        {
            if (verb.CompareTo("options") == 0)
            {
                // The latest full reading set is decoded here only to learn whether a DSII probe
                // is attached, which the options dialog receives as its last argument.
                ProbeReadingsDecode readingdecode = new ProbeReadingsDecode(GetReadingThreadData_MostRecentFull(), true);
                DialogResult result;
                // The using block disposes the dialog before its result is acted on, so the reboot
                // request below runs after the dialog is gone.
                using (ProbeOptions probeoptions = new ProbeOptions(this, _wolfsettings, ProbeOptions.Mode.All, readingdecode.DSIIProbeAttached))
                {
                    result = ShowModalWolfDialog(probeoptions);
                }

                // Retry from ShowModalWolfDialog becomes ModalDialogLock; the same mapping recurs
                // in most blocks below.
                if (result == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                //ok=new options
                if (result == DialogResult.OK)
                {
                    return FunctionStatus.OK; 
                }
                //else wolfwifi change, means BT removal and reboot.
                else if (result == DialogResult.Yes)
                {
                    // Yes means the Bluetooth search setting changed, and the status from
                    // RebootRequired is returned so the caller sees that a restart is needed.
                    return RebootRequired("Bluetooth search changed.");
                }
            }
            if (verb.CompareTo("probepoweroptions") == 0)
            {
                DialogResult result;
                // Opens the same dialog limited to probe power settings, and passes false for the
                // DSII flag because no readings are decoded in this block.
                using (ProbeOptions probeoptions = new ProbeOptions(this, _wolfsettings, ProbeOptions.Mode.ProbePowerOnly, false))
                {
                    result = ShowModalWolfDialog(probeoptions);
                }
                if (result == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                //ok=new options
                if (result == DialogResult.OK)
                {
                    return FunctionStatus.OK;
                }
                //else wolfwifi change, means BT removal and reboot.
                else if (result == DialogResult.Yes)
                {
                    return RebootRequired("Bluetooth search changed.");
                }
            }
            if (verb.CompareTo("waitforreadyprobes") == 0)
            {
                // Waits in a modal dialog until a probe is ready; any result other than Retry and
                // OK, such as a cancel, counts as UserAbort.
                WaitForEvent dialog = new WaitForEvent(this, WaitForEvent.WaitEvent.ReadyProbe); 
                DialogResult result = ShowModalWolfDialog(dialog);

                if (result == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                if (result == DialogResult.OK)
                {
                    return FunctionStatus.OK; 
                }
                return FunctionStatus.UserAbort;
            }
            if (verb.CompareTo("simulateprobe") == 0)
            {
                // Simulated probes cannot be added while the logger is running.
                if (LoggerControl.IsLoggerRunning())
                {
                    _wolfbar.SetErrorMessage("Can not add simulated readings while logging.");
                    return FunctionStatus.ErrorDisplayed;
                }
                // Real and simulated probes may be mixed only on AdvancedSense or WolfPack, or
                // when a simulated probe is already present. For example, a real probe on a
                // StandardSense with no simulation running stops the command here.
                if (IsProbeConnected() && !WolfSensePlatform.IsAdvancedSense() && !WolfSensePlatform.IsWolfPack() && !IsAnyProbeSimulated())
                {
                    _wolfbar.SetErrorMessage("Can not mix real and simulated readings.");
                    return FunctionStatus.ErrorDisplayed;
                }
                SimulateProbe spdb = new SimulateProbe(this);
                if (ShowModalWolfDialog(spdb)== DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                // Subscribers to ProbeSimulationStarted are notified, and _probesimulation is set,
                // only when the dialog added at least one probe. Closing the dialog with zero
                // probes added leaves both unchanged and still returns OK.
                if (spdb.AddedProbeCount > 0)
                {
                    if (ProbeSimulationStarted != null)
                    {
                        ProbeSimulationStarted(this, null);
                    }
                    _probesimulation = true;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("viewreadings") == 0)
            {                
                // With no connected probe there is nothing to view. This block sets no message
                // before it returns ErrorDisplayed.
                if (!IsProbeConnected())
                {
                    return FunctionStatus.ErrorDisplayed;
                }
                if (LoggerControl.IsLoggerRunning())
                {
                    _wolfbar.SetErrorMessage("Can not enable/disable readings while logging.");
                    return FunctionStatus.ErrorDisplayed;
                }
                ViewReadingsDialog vrdialog = new ViewReadingsDialog(this);                
                if (ShowModalWolfDialog(vrdialog) == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }
            //param is probe,channel,unit
            if (verb.CompareTo("forcechangeunits") == 0)
            {
                if (!IsProbeConnected())
                {
                    return FunctionStatus.ErrorDisplayed;
                }
                if (LoggerControl.IsLoggerRunning())
                {
                    _wolfbar.SetErrorMessage(Resource.Lookup("CANTCHANGEUNITS", "Can not change units while logging."));
                    return FunctionStatus.ErrorDisplayed;
                }
                // param is a comma-separated probe,channel,unit triple. For example, "2,A,3" gives
                // probeid "2", channel "A" and unit "3". Fewer than three fields gives a generic
                // error, and any fields after the third are ignored.
                string[] probeparam = param.Split(',');
                if (probeparam.Length < 3)
                {
                    return FunctionStatus.DisplayGenericError;
                }
                Parameters p = new Parameters();
                p.Add("probeid", probeparam [0]);
                p.Add("channel", probeparam [1]);
                p.Add("unit", probeparam[2]);
               
                // The core processor performs the unit change itself, and any error response
                // becomes a generic error.
                if (_wolfcoreprocessor.SafeFunctionCall("Probe", "ChangeUnit", p).IsError)
                {
                    return FunctionStatus.DisplayGenericError;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("changeunits") == 0)
            {
                if (!IsProbeConnected())
                {
                    return FunctionStatus.ErrorDisplayed;
                }
                if (LoggerControl.IsLoggerRunning())
                {
                    _wolfbar.SetErrorMessage(Resource.Lookup("CANTCHANGEUNITS", "Can not change units while logging."));
                    return FunctionStatus.ErrorDisplayed;
                }
                //check for alarms and warn
                bool alarmsexist = false;
                // If the alarm report call fails, alarmsexist stays false and the units dialog
                // opens without the warning.
                Response r = this.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAlarmReport", null);
                if (r.IsOK)
                {
                    AlarmReportDecode ard = new AlarmReportDecode(r.StructuredDataText);
                    alarmsexist = ard.NumAlarmsSet > 0;
                }
                if (alarmsexist)
                {
                    // Changing units resets alarm averages, so only an explicit Yes continues; No
                    // aborts before the dialog opens.
                    if (DialogResult.Yes != WolfMessageBox.DisplayMessage(_mainform, "Changing units will reset any alarm averages. Continue?", "Warning", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.YesNo))
                    {
                        return FunctionStatus.UserAbort;
                    }
                }

                ChangeUnit cudialog = new ChangeUnit(this);

                if (ShowModalWolfDialog(cudialog) == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("lockprobes") == 0)
            {
                if (_wolfcoreprocessor.SafeFunctionCall("Probe", "LockProbes", null).IsOK)
                {
                    return FunctionStatus.OK;
                }
                return FunctionStatus.DisplayGenericError;
            }
            if (verb.CompareTo("findprobesinfo") == 0)
            {
                string message = "WolfSense is searching for probes on all available COM ports. Would you like to STOP searching for probes?";
                // A Yes stops the search: lockprobes runs through Execute and then a full reading
                // set is requested from the core. A No leaves the search running and still returns
                // OK.
                if (DialogResult.Yes == WolfMessageBox.DisplayMessage(_mainform, message, "Find Probes", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                {
                    Execute("probe", "lockprobes", null, null);
                    _wolfcoreprocessor.SafeFunctionCall("Probe", "RequestFullReadings", null);
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("bypassstabilization") == 0)
            {
                Parameters p = new Parameters();
                //probeid always -1 for wolfsense
                p.Add("probeid", "-1");
                if (_wolfcoreprocessor.SafeFunctionCall("Probe", "BypassStabilization", p).IsOK)
                {
                    return FunctionStatus.OK;
                }
                return FunctionStatus.DisplayGenericError;
            }
            if (verb.CompareTo("volumeflowcalc") == 0)
            {
                // This dialog opens with plain ShowDialog rather than ShowModalWolfDialog, so it
                // has no ModalDialogLock path, its result is not read, and the block always
                // returns OK.
                SimpleVolumeFlowCalc dialog = new SimpleVolumeFlowCalc(this);
                dialog.ShowDialog();
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("addvolumeflow") == 0)
            {
                AddVolumeFlow dialog = new AddVolumeFlow(this);

                DialogResult result = ShowModalWolfDialog(dialog);
                if (result == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                // The view switches to the live window only after a confirmed OK.
                if (result == DialogResult.OK)
                {
                    SwitchToLiveWindow();
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("userreadings")==0)
            {
                return Probe_UserReadings();
            }
            if (verb.CompareTo("getstatus") == 0)
            {
                return Probe_GetStatus();
            }
            if (verb.CompareTo("showsensortip") == 0)
            {               
                
                // param is the probe id as integer text and param2 is the channel name, and both
                // are passed to the sensor tips dialog.
                int probeid = int.Parse(param);
                string channel = param2;
                SensorTipsDisplay stdialog = new SensorTipsDisplay(probeid, channel, _errorlog);
                DialogResult result = ShowModalWolfDialog(stdialog);
                if (result == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                // A Yes from the tips dialog opens the TVOC list next. That call's status is not
                // returned; this block returns OK.
                if (result == DialogResult.Yes)
                {
                    ShowTVOCList();
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("setupports") == 0)
            {
                // Port setup reads the hardware configuration and adds ports in auto-detect or
                // manual mode. It then sends the probe powering mode and adds any extra HCHO
                // ports.
                HardwareConfig hwc = new HardwareConfig();
                if (hwc.Mode == HardwareConfig.PortMode.AutoDetect)
                {
                    Parameters p = new Parameters();

                    string driverlist = hwc.SerialPortDrivers;
                    //add in bluetooth ports if required
                    WolfRegistry wr = new WolfRegistry("Probe");
                    // When the registry enables Bluetooth probe searching, ",bluetooth" is
                    // appended unless the text "blue" occurs after the first character. For
                    // example, a driver list of "serialA" becomes "serialA,bluetooth".
                    if (wr.GetRegistryBool("lookforBTprobes", false))
                    {
                        if (driverlist.IndexOf("blue") <= 0)
                        {//not found already, add to list
                            driverlist += ",bluetooth";
                        }
                    }

                    p.Add("data", driverlist);
                    p.Add("portshare", hwc.PortSharing);
                    Response r = _wolfcoreprocessor.SafeFunctionCall("Probe", "AutoAddPorts", p);
                    // An auto-add error is only shown on the status bar. The code still logs the
                    // returned port data and may add the single port below.
                    if (r.IsError)
                    {
                        _wolfbar.SetStatus(r.ErrorMessage, WolfSenseStatusBar.StatusModes.Info, true);
                    }
                    string details = r.GetData("portdata");
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Log, "Auto Add Port Data=" + details);
                    // A positive AddSinglePort adds one more port by number on top of the
                    // auto-detected ones, with externals allowed. Its response is not checked.
                    if (hwc.AddSinglePort > 0)
                    {
                        p = new Parameters();
                        p.Add("port", hwc.AddSinglePort);
                        p.Add("noexternals", false); //always on ready
                        p.Add("type", 4); //type does not matter for -extport, always on ready
                        r = _wolfcoreprocessor.SafeFunctionCall("Probe", "AddPort", p);
                    }
                }
                if (hwc.Mode == HardwareConfig.PortMode.Manual)
                {
                    
                    // In manual mode each configured port is added in list order with its own
                    // Parameters, and the responses are not checked.
                    int[] list = hwc.PortList;
                    for (int i = 0; i < list.Length; i++)
                    {
                        Parameters p = new Parameters();
                        p.Add("port", list[i]);
                        //set the No Externals flag anytime a wolfsense platform and No Externals is selected
                        bool noExternal = false;
                        // On the five listed platforms, noexternals is true for a port that the
                        // hardware config does not mark as external. On any other platform it
                        // stays false.
                        if (_platform == Platform.WolfSenseAdvancedSense ||
                            _platform == Platform.WolfSenseFT4 ||
                            _platform == Platform.WolfPack )
                        {
                            noExternal = !hwc.IsAnExteralPort(list[i]);
                        }
                        if (_platform == Platform.WolfSenseStandardSense ||
                            _platform == Platform.WolfSensePro)
                        {
                            noExternal = !hwc.IsAnExteralPort(list[i]);
                        }
                        p.Add("noexternals", noExternal);
                        Response r = _wolfcoreprocessor.SafeFunctionCall("Probe", "AddPort", p);
                    }
                }
                int MODE_SMART = 1;
                // The powering mode comes from the Probe registry item ProbePowering, defaulting
                // to 1, and is sent as EnableProbePowering. The response is not checked.
                int x = (int)(new WolfRegistry("Probe").GetRegistryItem("ProbePowering", MODE_SMART));
                Parameters pp = new Parameters();
                pp.Add("mode", x);
                Response rr = _wolfcoreprocessor.SafeFunctionCall("Probe", "EnableProbePowering", pp);

                // These two settings drive the extra probe steps below, which run only when at
                // least one of them is above zero and the platform allows external probes.
                int particleCountType = _wolfsettings.ProbeSettings.SearchExternalProbes;
                int hchoCountType = _wolfsettings.ProbeSettings.SearchHCHOProbes;
                //turn on probe, will be excluded if WolfWiFi or ISGP3
                if (particleCountType > 0 || hchoCountType > 0)
                {
                    if (PlatformCapabilities.ExternalProbesAllowed)
                    {
                        if (hchoCountType > 0)
                        {
                            // On FT4, an HCHO count type above zero adds port 5 with externals
                            // allowed.
                            if (WolfSensePlatform.IsFT4())
                            {
                                Parameters p = new Parameters();
                                p.Add("port", 5);
                                p.Add("noexternals", false);
                                Response r = _wolfcoreprocessor.SafeFunctionCall("Probe", "AddPort", p);
                            }
                        }

                        if (hchoCountType > 0)
                        {
                            // On the platform that IsAnders reports, an HCHO count type above zero
                            // adds port 6 instead, again with externals allowed.
                            if (WolfSensePlatform.IsAnders())
                            {
                                Parameters p = new Parameters();
                                p.Add("port", 6);
                                p.Add("noexternals", false);
                                Response r = _wolfcoreprocessor.SafeFunctionCall("Probe", "AddPort", p);
                            }
                        }                        
                        Parameters p1 = new Parameters();
                        p1.Add("particlecountertype", particleCountType);
                        p1.Add("hchometertype", hchoCountType);
                    }
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("selectdevices") == 0)
            {
                SelectMeters dialog = new SelectMeters(this);

                DialogResult result = ShowModalWolfDialog(dialog);
                if (result == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }

                if (DialogResult.OK == result)
                {
                    // A confirmed device selection offers a rescan. Yes runs the rescan verb with
                    // "Add" through Execute before OK is returned.
                    DialogResult rescanresult = WolfMessageBox.DisplayMessage(MainForm, "You will need to RESCAN PROBES if you have made changes. Rescan now?", WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
                    if (DialogResult.Yes == rescanresult)
                    {
                        Execute("probe", "rescan", "Add", null);
                    }
                    return FunctionStatus.OK;
                }
                // Any result other than Retry or OK, such as a cancel, returns
                // DisplayGenericError.
                return FunctionStatus.DisplayGenericError;
            }
            if (verb.CompareTo("showtvoclist") == 0)
            {
                return ShowTVOCList();
            }
            if (verb.CompareTo("removeall") == 0)
            {
                // The simulation flag is cleared before the core drops all probes. The core's
                // response is not checked, and OK is always returned.
                _probesimulation = false;                
                _wolfcoreprocessor.SafeFunctionCall("Probe", "ClearAllProbes", null);
                return FunctionStatus.OK;
            }
            //param1 is "execute" if no user interface is required
            if (verb.CompareTo("rescan") == 0)
            {
                // param picks the rescan mode. "execute" skips the whole confirmation and logger
                // block. "add" turns off both prompts, but a running log is still stopped. "clear"
                // also shuts the probes down before discovery. Any other text keeps both prompts.
                bool execute = param.CompareTo("execute") == 0;
                bool add = param.CompareTo("add") == 0;
                bool clear = param.CompareTo("clear") == 0;
                bool alltrue = true;
                bool userwarnings = true;
                if (execute)
                {
                    userwarnings = false;
                }
                if (add)
                {
                    userwarnings = false;
                }

                if (!execute)
                {
                    if (IsProbeConnected())
                    {
                        if (userwarnings && DialogResult.Yes != WolfMessageBox.DisplayMessage(_mainform, "Rescanning probes will temporarily reset and remove all probes. Are you sure you want to continue?", WolfMessageBox.GenericCaptions.Confirm, WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                        {
                            // A No answer ends the command before anything is reset.
                            return FunctionStatus.UserAbort;
                        }
                    }
                    // Rescanning resets the probes, so a running log is stopped here. With
                    // warnings off, the log is stopped without asking.
                    if (_loggercontrol.IsLoggerRunning())
                    {
                        if (userwarnings && DialogResult.Yes != WolfMessageBox.DisplayMessage(_mainform, "Rescanning probes will STOP logging. Are you sure you want to continue?", WolfMessageBox.GenericCaptions.Confirm, WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                        {
                            alltrue = false;
                            return FunctionStatus.UserAbort;
                        }
                        if (alltrue)
                        {
                            WolfCoreProcessor.SafeFunctionCall("Logger", "StopLog", null);
                            // StopLog is followed by a 3-second wait so the stop can take effect
                            // before the UI is told that logging ended.
                            Thread.Sleep(3000);
                            SignalLogStateChanged(false, "");
                        }
                    }
                }
                if (clear)
                {
                    // In clear mode the probes are shut down first. A failure ends the rescan with
                    // a generic error, and success is followed by a 2-second wait before
                    // discovery.
                    if ( !(WolfCoreProcessor.SafeFunctionCall("Probe", "shutdownprobes", null)).IsOK)
                    {
                        return FunctionStatus.DisplayGenericError;
                    }
                    Thread.Sleep(2000);
                }

                // When BLE is enabled in the registry, the current probe count from GetStatus
                // decides a BLE registry setting before discovery starts.
                if (((int)(RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\BLE", "Enabled", 0))) > 0)
                {
                    string target = Function.Encode("Probe", "GetStatus", null);
                    Response r2 = _wolfcoreprocessor.SafeFunctionCall(target);
                    if (r2.IsOK)
                    {
                        ProbeStatusDecode psd = new ProbeStatusDecode(r2.StructuredData);
                        // With zero probes, BLE is turned off and the UI waits 10 × 500 ms = 5 s
                        // while DoEvents keeps handling window messages. With probes present,
                        // ForceSearch is set to 1 instead.
                        if (psd.NumProbes == 0)
                        {
                            RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\BLE", "Enabled", 0);
                            for (int i = 0; i < 10; i++)
                            {
                                Thread.Sleep(500);
                                Application.DoEvents();
                            }
                           
                        }
                        else
                        {
                            RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\BLE", "ForceSearch", 1);
                        }
                    }
                   
                }
                // Discovery runs in every mode that gets this far, including execute.
                Discovery dialog = new Discovery(this);
                if (ShowModalWolfDialog(dialog) == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }
            //probe environment command
            if (verb.CompareTo("userenvironmentvalues") == 0)
            {
                UserEnvironmentValues dialog = new UserEnvironmentValues(this);
                if (ShowModalWolfDialog(dialog)==DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("getalarmreport") == 0)
            {
                AlarmInfo dialog = new AlarmInfo(this);
                if (ShowModalWolfDialog(dialog) == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("alarmoptions") == 0)
            {
                AlarmOptions dialog = new AlarmOptions(this);
                if (ShowModalWolfDialog(dialog) == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }
            //param is probe id, param 2 is channel
            if (verb.CompareTo("setalarm") == 0)
            {
                try
                {
                    Parameters p = new Parameters();
                    // param is the probe id and param2 the channel, passed through as text for
                    // GetChannelInfo.
                    p.Add("probeid", param);
                    p.Add("channel", param2);
                    Response r = _wolfcoreprocessor.SafeFunctionCall("Probe", "GetChannelInfo", p);
                    if (r.IsOK)
                    {
                        // GetChannelInfo returns sensor and unit as numeric text, and int.Parse
                        // turns them into the codes AddAlarm takes. A parse exception is caught
                        // below and ends as DisplayGenericError, as does a non-OK response.
                        string sensor = r.GetData("sensor");
                        string unit = r.GetData("unit");
                        int s = int.Parse(sensor);
                        int u = int.Parse(unit);
                        AddAlarm dialog = new AddAlarm(this, s, u);
                        if (ShowModalWolfDialog(dialog) == DialogResult.Retry)
                        {
                            return FunctionStatus.ModalDialogLock;
                        }
                        return FunctionStatus.OK;
                    }
                }
                catch { }
                return FunctionStatus.DisplayGenericError;
            }
            if (verb.CompareTo("programalarm") == 0)
            {
                try
                {
                    ProbeReadingsDecode prd = new ProbeReadingsDecode(GetReadingThreadData_MostRecentFull(), true);
                    // No decoded sensors means there is nothing to choose from, so a no-data
                    // message is shown and no alarm dialog opens.
                    if (prd.Sensors == null || prd.Sensors.Length == 0)
                    {
                        _wolfbar.SetErrorMessage(Resource.Lookup(GenericMessage.NoData));
                        return FunctionStatus.ErrorDisplayed;
                    }


                    // Sensors, Units, ProbeIDs and Channels are read with the same index, so the
                    // chosen entry maps straight to its probe and channel. For example, picking
                    // the second option uses ProbeIDs[1] and Channels[1].
                    string[] options = new string[prd.Sensors.Length];
                    for (int i = 0; i < prd.Sensors.Length; i++)
                    {
                        options[i] = prd.Sensors[i] +" " + prd.Units[i];
                    }
                    int choice = WolfMessageBox.DisplayGenericCombo(this.MainForm, "Select Parameter:", WolfMessageBox.GenericCaptions.Selection, options, 0);
                    // A negative choice from the combo box is treated as a cancel.
                    if (choice < 0)
                    {
                        return FunctionStatus. UserAbort;
                    }
                    Parameters p = new Parameters();
                    p.Add("probeid", prd.ProbeIDs[choice]);
                    p.Add("channel", prd.Channels[choice]);
                    Response r = _wolfcoreprocessor.SafeFunctionCall("Probe", "GetChannelInfo", p);
                    if (r.IsOK)
                    {
                        string sensor = r.GetData("sensor");
                        string unit = r.GetData("unit");
                        int s = int.Parse(sensor);
                        int u = int.Parse(unit);
                        AddAlarm dialog = new AddAlarm(this, s, u);
                        if (ShowModalWolfDialog(dialog) == DialogResult.Retry)
                        {
                            return FunctionStatus.ModalDialogLock;
                        }
                        return FunctionStatus.OK;
                    }
                }
                catch { }
                return FunctionStatus.DisplayGenericError;
            }
            if (verb.CompareTo("hidesimulation") == 0)
            {
                // Each call flips the stored UI registry value hidesimulation and tells the user
                // the new state.
                WolfRegistry wr = new WolfRegistry("UI");
                bool hide = wr.GetRegistryBool("hidesimulation", false);
                hide = !hide;
                wr.WriteRegistryItem("hidesimulation", hide);
                string message;
                if (hide)
                {
                    message = "Simulation label will NOT be displayed.";
                }
                else
                {
                    message = "Simulation label will be displayed.";
                }
                message += " Changes will take effect after next simulated probe is attached.";
                WolfMessageBox.DisplayMessage(_mainform, message, "Simulation", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("pitotconstant") == 0)
            {
                // The air speed constant is offered only on AdvancedSense and WolfPack. Other
                // platforms treat the verb as unknown.
                if (WolfSensePlatform.IsAdvancedSense() || com.PrineRex.Utilities.WolfSensePlatform.IsWolfPack())
                {
                    try
                    {
                        // The registry stores the constant multiplied by 100 as an integer,
                        // defaulting to 1310, so the prompt shows 13.1.
                        double avc = (int)RegistryRelated.GetRegistryItem("Software\\PrineRex\\WolfCore\\Probe\\Internal\\Settings", "AVC", 1310);
                        avc /= 100;
                        TextPrompt tp = new TextPrompt("Constant", "Enter the Air Speed Constant value (Currently = " + avc.ToString() + ") or enter 0 to restore default.", avc.ToString(), "Please enter a value.", -1, 18, UniversalInputPanel.KeyboardType.Numeric);
                        DialogResult result = ShowModalWolfDialog(tp);
                        // In this block an Abort result, not Retry, is mapped to ModalDialogLock,
                        // and Cancel becomes UserAbort.
                        if (result == DialogResult.Abort)
                        {
                           return FunctionStatus.ModalDialogLock;
                        }
                        if (result == DialogResult.Cancel)
                        {
                            return FunctionStatus.UserAbort;
                        }
                        // A positive entry is multiplied by 100 and truncated. For example, 12.5
                        // stores 1250 and 12.345 stores 1234. Zero or a negative number restores
                        // 1310. Any exception in this block returns a generic error.
                        double valid = Parser.AutoSenseDouble(tp.Value);
                        if (valid>0)
                        {
                           valid *= 100;
                        }
                        else
                        {
                            valid = 1310;
                        }
                        int iavc = (int)valid;
                        RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCore\\Probe\\Internal\\Settings", "AVC", iavc);
                        // The new value is flushed to persistent user registry storage before
                        // RebootRequired reports that a restart is needed.
                        FlushRegistry.FlushUserRegistryKeys();
                        return RebootRequired("The Air Speed Constant value has been updated.");
                    }
                    catch
                    {
                        return FunctionStatus.DisplayGenericError;
                    }
                }
                else
                {
                    return FunctionStatus.UnknownCommand;
                }
            }
            if (verb.CompareTo("envirovars") == 0)
            {
                string content = "";
                // The core returns temperature, humidity and pressure as text, and they are shown
                // unchanged with the units C, %RH and mbar.
                Response r = _wolfcoreprocessor.SafeFunctionCall("Probe", "GetEnviroVars", null);
                if (r.IsOK)
                {
                    string temp = r.GetData("temp");
                    string rh = r.GetData("rh");
                    string ambientpressure = r.GetData("baro");
                    
                    content = "Current environmental values used in compensations are as follows: \r\n";
                    content += "Temperature = " + temp + " C\r\n";
                    content += "Relative Humidity = " + rh + " %RH\r\n";
                    content += "Barometric = " + ambientpressure + " mbar\r\n";

                    // The compensation state shown here comes from local settings, not from the
                    // core's response.
                    if (_wolfsettings.ProbeSettings.BarometricCompensationEnabled)
                    {
                        content += "\r\nBarometric Compensation is ENABLED.\r\n";
                    }
                    else
                    {
                        content += "\r\nBarometric Compensation is DISABLED.\r\n";
                    }
                }
                else
                {
                    content = "Unable to display current environmental values.";
                }
                TextDisplay t = new TextDisplay("Environment Values", content);
                // The text window closes by itself after the standard auto-close time.
                t.SetAutoKillinMS = TextDisplay.STANDARDAUTOKILL_MS;
                if (ShowModalWolfDialog(t) == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("setleedconfig") == 0)
            {
                // LEED setup needs external probes, so platforms without them treat the verb as
                // unknown. The same gate applies to setwellconfig below.
                if (!PlatformCapabilities.ExternalProbesAllowed)
                {
                    return FunctionStatus.UnknownCommand;
                }
                if (_loggercontrol.IsLoggerRunning())
                {
                    WolfMessageBox.DisplayMessage(_mainform, "Logger is already running!", "Logger Running", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                    return FunctionStatus.ErrorDisplayed;
                }
                bool t = false;
                bool p = false;
                try
                {
                    // param is parsed into p and param2 into t. Text that is not a Boolean leaves
                    // that value false.
                    p = bool.Parse(param);
                }
                catch { }
                try
                {
                    t = bool.Parse(param2);
                }
                catch { }
                return SetUpLEED(p, t);
            }
            if (verb.CompareTo("setwellconfig") == 0)
            {
                if (!PlatformCapabilities.ExternalProbesAllowed)
                {
                    return FunctionStatus.UnknownCommand;
                }
                if (_loggercontrol.IsLoggerRunning())
                {
                    WolfMessageBox.DisplayMessage(_mainform, "Logger is already running!", "Logger Running", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                    return FunctionStatus.ErrorDisplayed;
                }
                bool t = false;
                bool p = false;
                try
                {
                    // Here param goes to t and param2 to p, the reverse of the pairing in
                    // setleedconfig. Unparsable text again leaves false.
                    t = bool.Parse(param);
                }
                catch { }
                try
                {
                    p = bool.Parse(param2);
                }
                catch { }
                return SetUpWELL(t, p);
            }
            if (verb.CompareTo("advancedprobemenu")==0)
            {
                AdvancedProbeOptions apo = new AdvancedProbeOptions(this);
                DialogResult result = ShowModalWolfDialog(apo);
                if (result == DialogResult.Retry)
                {
                    return FunctionStatus.ModalDialogLock;
                }
                //else wolfwifi change, means BT removal and reboot.
                else if (result == DialogResult.Yes)
                {
                    // Yes from the advanced options means the Bluetooth search setting changed,
                    // which calls for a restart.
                    return RebootRequired("Bluetooth search changed.");
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("smartsensordetails") == 0)
            {
                return Probe_DisplayDSIISensorPowerStatus();
            }
            if (verb.CompareTo("dsiireport") == 0)
            {
                bool values = false;
                // A null or empty param means values are not included. Otherwise param is parsed
                // as a Boolean.
                if (param!=null && param.Length>0)
                {
                    values = bool.Parse(param);
                }
                return this.ShowDSIIStabilizationInfo(values);
            }
            // Reached by a verb that matches no block above.
            return FunctionStatus.UnknownCommand;
        }
    }
}
