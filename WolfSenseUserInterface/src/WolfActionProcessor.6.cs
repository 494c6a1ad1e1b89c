/*
 * Handles service-password entry, licensing checks, workflow command dispatch, the measurement
 * flows they lead to, auto-process events and the buffering of background probe readings.
 * WorkFlowCommands matches a verb to one of the Do methods, gating some behind a licence check or
 * a password prompt. The HoodCal and DuctCal flows share one sequence: add-on splash, optional
 * template load, a GenericExperimentWizard that fills a shared ExperimentData, a measurement
 * dialog that can send the user back to setup, then Process and an ExperimentResults dialog. The
 * ventilation flows use a similar wizard, Process and results sequence. A background loop stores
 * each raw read under _readlock into a "full" or "quick" slot, and GetReadingThreadData takes them
 * out, preferring the full one.
 */
using System;
using System.Collections;
using System.IO;
using com.PrineRex.Utilities;
using System.Windows.Forms;
using com.PrineRex.Analysis;
using System.Data;
using System.Threading;
using com.PrineRex.Shared.Location;


using com.PrineRex.Shared.Sensors;

// ReSharper disable CheckNamespace


namespace com.PrineRex.WolfSenseUserInterface
{
  public partial class WolfActionProcessor 
  {
      #region Check Credentials


      /// <summary>
      /// Prompts for a masked numeric password, then tests it against several special passwords in
      /// a fixed order before the ordinary service password, and the first match decides the
      /// outcome. It returns true for the development, exit-to-OS, debug-logging and service
      /// passwords, for DevTest answered OK and for the radio-disable password answered Yes. A
      /// DevTest or radio prompt that is declined falls through to the later checks, so it ends at
      /// the service-password test. The modal flag only chooses between ShowModalWolfDialog and a
      /// plain ShowDialog.
      /// </summary>
      public bool CheckServicePassword(bool modal)
      {

          TextPrompt tp;
          tp = new TextPrompt("Password", "Enter service password to access Admin functions.","","",-1,100,UniversalInputPanel.KeyboardType.Numeric);
          tp.Password = true;

          DialogResult answer = DialogResult.Abort;
          if (modal)
          {
              answer = ShowModalWolfDialog(tp);
          }
          else
          {
              answer = tp.ShowDialog();
          }
        
          // Retry and Cancel both reject the prompt without looking at the typed value.
          if (answer == DialogResult.Retry)
          {
              return false;
          }

          if (answer == DialogResult.Cancel)
          {
              return false;
          }

          // The development password opens the BumpTest dialog through DoDevelopment and grants
          // access once it closes.
          if (WolfPassword.CheckDevelopmentPassword(tp.Value))
          {
              DoDevelopment();
              return true;
          }
         
 
          if (WolfPassword.CheckExitToOSPassword(tp.Value))
          {
              // The probe stop request is sent before the user confirms, so a Cancel at the next
              // prompt returns false after the probes have already been asked to stop.
              Parameters p = new Parameters();
              p.Add("verb", "stop");
              WolfCoreProcessor.SafeFunctionCall("Probe", "shutdownprobes", p);

              DialogResult showos = WolfMessageBox.DisplayMessage(_mainform, "You will exit to the OS. Follow instructions from Tech Support.", "OS", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.CancelOK);
              if (showos == DialogResult.Cancel) return false;

              // AutoRestart is written as false under the "OS" key and the user keys are flushed
              // before the application closes, so the setting is stored by the time the process
              // ends.
              WolfRegistry restartreg = new WolfRegistry("OS");
              restartreg.WriteRegistryItem("AutoRestart", false);

              FlushRegistry.FlushUserRegistryKeys();

              System.Threading.Thread.Sleep(1000);

              CloseApplication();
              return true;
          }


          //Silent password.  Just open up IE version. Nov 2014
          if (WolfPassword.CheckIEPassword(tp.Value))
          {
              // Looks for the browser executable under \Windows and falls back to a second file
              // name. Every path through this branch returns false, so this password never grants
              // Admin access.
              System.IO.FileInfo windowsdir = new System.IO.FileInfo(@"\Windows\iexplore.exe");
              if (windowsdir.Exists == false)
              {//Panasonic Windows CE PC Version...
                 windowsdir = new System.IO.FileInfo(@"\Windows\iesample.exe");
              }
              if (windowsdir.Exists)
              {
                  // Blocks until the started process exits, and only then returns to the caller.
                  System.Diagnostics.Process p = System.Diagnostics.Process.Start(windowsdir.FullName, "http://portal.example/Target.aspx");
                  p.WaitForExit();
                  return false;
              }
              else
              {
                 return false;
              }
          }

          //Set debug logging.  If the user interface cant Launch, you can set this with the password and restart.
          if (WolfPassword.CheckDebugLoggingPassword(tp.Value))
          {
              // Writes DebugLogging = 1 under the "Debug" key and flushes it before closing the
              // main form, so the value is stored before the form goes away.
              WolfRegistry debugreg = new WolfRegistry("Debug");
              debugreg.WriteRegistryItem("DebugLogging", 1);
              FlushRegistry.FlushUserRegistryKeys();
              WolfMessageBox.DisplayMessage(_mainform, "The system is set to DEBUG LOG and will now RESTART.", "DEBUG", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
              _mainform.Close();
              return true;
          }


          if (WolfPassword.CheckDevTestPassword(tp.Value))
          {
              // Answering OK grants access with no other action. Any other answer falls through to
              // the checks below.
              DialogResult proceed = WolfMessageBox.DisplayMessage(_mainform, "Proceed with DevTest?", "DEBUG", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.CancelOK);
              if (proceed == DialogResult.OK)
              {
                  return true;
              }
          }

          if (WolfPassword.CheckKillRadioPassword(tp.Value))
          {
              DialogResult proceed = WolfMessageBox.DisplayMessage(_mainform, "Permanentaly disable radio (WiFi/BT) and Camera?", "Disable", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.YesNo);
              if (proceed == DialogResult.Yes)
              {
                  // Sets the NRD flag under "Hardware" and the MIL value under SOFTWARE\1GWSS.
                  // CreateKey runs first so that the key exists before the value is written. The
                  // unit is then rebooted through System_PowerDown.
                  WolfRegistry debugreg = new WolfRegistry("Hardware");
                  debugreg.WriteRegistryItem("NRD", true);  //No Radio Devices.


                  RegistryRelated.CreateKey("SOFTWARE\\1GWSS");
                  RegistryRelated.WriteRegistryItem(@"SOFTWARE\1GWSS", "MIL", 99);  //Main is not Radio Enabled. NRD is obsolete...

                  WolfMessageBox.DisplayMessage(MainForm, "In order to proceed you must POWER down the unit.", "Power Down", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);

                  System_PowerDown(WolfActionProcessor.PowerDownModes.Reboot, true);
                  return true;
              }
          }

          // Only the ordinary service password is left, and a mismatch shows its message on the
          // status bar.
          if (!WolfPassword.CheckServicePassword(tp.Value))
          {
              _wolfbar.SetErrorMessage("Invalid service password.");
              return false;
          }

          return true;
      }

        /// <summary>
        /// Checks the device serial number against the requested module. On failure it shows the
        /// licence message itself, so callers only turn the false result into a status code.
        /// </summary>
        public bool CheckLicensing(ExperimentTypes module)
        {
            WolfApplicationInfo wai = new WolfApplicationInfo();
            bool islicensed = wai.CheckSerialNumber(wai.SerialNum, module);

            if (islicensed == false)
            {
                _wolfbar.SetErrorMessage("You are not licensed to use this software.");
            }
            return islicensed;
        }
        #endregion

        #region Commands



        /// <summary>
        /// Strickly deals with Workflow related items. 11/07/2014
        /// </summary>
        private FunctionStatus WorkFlowCommands(string verb, string param, string param2)
        {


            // The tile lock and the power-saver suspension stay in force for the whole dispatch.
            // The finally block releases both on every return and also after an exception.
            TileLock();
            PowerSavingModeLock.SuspendPowerSaverMode = true;

            try
            {
                // Verbs are matched exactly, one after another, and the first match returns. A
                // verb that matches nothing gives UnknownCommand.
                if (verb.CompareTo("ductcal") == 0)
                {
                    return DoDuctCal();
                }
                if (verb.CompareTo("leed") == 0)
                {
                    return DoLEED();
                }
                if (verb.CompareTo("well") == 0)
                {
                    return DoWELL();
                }
                if (verb.CompareTo("jobsurvey") == 0)
                {
                    return JobSurvey();
                }
                if (verb.CompareTo("hoodcal") == 0)
                {
                    return DoHoodCal();
                }
                if (verb.CompareTo("ventcalar") == 0)
                {
                    // The three ventcal variants each need their own licence type. When
                    // CheckLicensing has already shown its message, the result is
                    // DisplayGenericError.
                    if (CheckLicensing(com.PrineRex.Utilities.ExperimentTypes.Advanced) == false)
                    {
                        return FunctionStatus.DisplayGenericError;
                    }
                     return DoVentCalAR();
                }
                if (verb.CompareTo("ventcaleq") == 0)
                {
                    if (CheckLicensing(com.PrineRex.Utilities.ExperimentTypes.Equilibrium) == false)
                    {
                        return FunctionStatus.DisplayGenericError;
                    }
                    return DoVentCalEQ();
                }
               if (verb.CompareTo("ventcaltd") == 0)
               {
                   if (CheckLicensing(com.PrineRex.Utilities.ExperimentTypes.Decay) == false)
                   {
                       return FunctionStatus.DisplayGenericError;
                   }
                    return DoVentCalTD();
               }
               if (verb.CompareTo("ventcal") == 0)
               {
                   // The bare "ventcal" verb only shows the Advanced add-on splash and returns OK
                   // whatever the user chose.
                   AddOnSplash aos = new AddOnSplash(this, ExperimentTypes.Advanced);
                   aos.ShowDialog();
                   return FunctionStatus.OK;
               }

               if (verb.CompareTo("select") == 0)
               {
                   // Both "select" and "set" change the stored workflow, so both are behind a
                   // password prompt.
                   if (!PromptAndCheckPassword(true, false, false)) //Added 2015-03-13
                   { 
                       return FunctionStatus.ErrorDisplayed;
                   }


                   Workflow_Select fs = new Workflow_Select(_errorlog);

                   DialogResult r = ShowModalWolfDialog(fs);
                   // A Retry result from the selection dialog is reported as ModalDialogLock, not
                   // OK.
                   if (r == DialogResult.Retry)   // A high priority auto process is here...
                   {
                       return FunctionStatus.ModalDialogLock;
                   }


                   return FunctionStatus.OK;
               }

               if (verb.CompareTo("set") == 0)
               {
                   if (!PromptAndCheckPassword(true, false, false)) //Added 2015-03-13
                   {
                       return FunctionStatus.ErrorDisplayed;
                   }

                   // The full path stored under WorkFlow\Selected is what the "start" verb reads
                   // back.
                   string path1 = WorkFlowManager.MakeFullPath(param);
                       
                   WolfRegistry regselected = new WolfRegistry("WorkFlow");
                   regselected.WriteRegistryItem("Selected", path1);
                   return FunctionStatus.OK;
               }


               if(verb.CompareTo("start") == 0)
               {
                   string msg = "";
                   // The probe check is skipped when param contains "skipprobecheck" in any letter
                   // case, which DoLEED and DoWELL rely on. A null param throws here, and the
                   // catch below turns that into DisplayGenericError.
                   if (param.ToLower().IndexOf("skipprobecheck") < 0)
                   {
                       if (!_loggercontrol.CheckProbeStatus(true, true, out msg))
                       {
                           return FunctionStatus.ErrorDisplayed;
                       }
                   }

                   WorkFlow w = new WorkFlow(this, _wolfsettings, _errorlog);
                   string path = (string)new WolfRegistry("WorkFlow").GetRegistryItem("Selected", "");
                   // An empty stored selection, which is also the default, stops the start with a
                   // status-bar error before any workflow runs.
                   if (path.Length <= 0)
                   {
                       _wolfbar.SetErrorMessage("No program is selected.");
                       PowerSavingModeLock.SuspendPowerSaverMode = false;
                       return FunctionStatus.ErrorDisplayed;
                   }

                   WorkFlowProgram prog = new WorkFlowProgram(path, _errorlog);                
                   w.Program = prog;
                   // RunWorkFlow returning true maps to OK, and false maps to DisplayGenericError.
                   bool C = w.RunWorkFlow();
                   if (C)
                   {
                       return FunctionStatus.OK;
                   }
                   else
                   {
                       return FunctionStatus.DisplayGenericError;
                   }
               }

               return FunctionStatus.UnknownCommand;
            }
            catch (Exception)
            {
            }
            finally
            {
                TileUnLock();
                PowerSavingModeLock.SuspendPowerSaverMode = false;
            }

            // Only reached when an exception was swallowed above, because every branch inside the
            // try returns.
            return FunctionStatus.DisplayGenericError;
        }



        /// <summary>
        /// Backs up logged data through a feedback dialog when BackupManager allows it. When it
        /// does not, the method returns OK without doing anything. An error response or any
        /// exception gives DisplayGenericError.
        /// </summary>
        private FunctionStatus DoBackup()
        {
            try
            {
                BackupManager backupmgr = new BackupManager(_wolfsettings, _errorlog);

                if (backupmgr.OkToBackup)
                {
                    // The free space is measured on the drive that holds the backup path and
                    // passed to the manager before the dialog starts.
                    backupmgr.MemoryMBOnBackupDevice = GetFreeMemory(backupmgr.BackupPath);
                    ExecuteCommandWithFeedback ecwf = new ExecuteCommandWithFeedback("Backing up logged data.", "Backup");
                    ecwf.Backup = backupmgr;                                              
                    ecwf.CommandType = ExecuteCommandWithFeedback.CommandTypes.DoBackup;
                    ecwf.AudioQ = VoiceOver.VoiceOverTypes.Mute;
                    ecwf.ShowDialog();

                    if (ecwf.CommandResponse.IsError)
                    {
                        return FunctionStatus.DisplayGenericError;
                    }
                }
                
                return FunctionStatus.OK;


            }
            catch
            {

            }

            return FunctionStatus.DisplayGenericError;
        }

        /// <summary>
        /// Returns the free space available to the current user, in bytes, on the drive that holds
        /// testloc. For example, C:\Data\Backup resolves to the root C:\ and gives that drive's
        /// free space.
        /// </summary>
        private long GetFreeMemory(string testloc)
        {
            DriveInfo di = new DriveInfo(System.IO.Path.GetPathRoot(testloc));
            return di.AvailableFreeSpace;                     
        }

        #region HoodCal

        /// <summary>
        /// Runs a hood calibration: splash, template choice, setup wizard, grid measurement, then
        /// analysis and results. Cancel on the splash gives ErrorDisplayed, and Cancel or No in the
        /// wizard, or Cancel in the measurement, gives UserAbort.
        /// </summary>
        private FunctionStatus DoHoodCal()
        {

            AddOnSplash aos = new AddOnSplash(this, ExperimentTypes.Hood);
            DialogResult r = aos.ShowDialog();
            if (r == DialogResult.Cancel)
            {
                return FunctionStatus.ErrorDisplayed;
            }

            WolfPaths defs = new WolfPaths();

            HoodCal hoodcalanalysis = new HoodCal();
            // Templates are files with the HOOD- prefix. When there are none, or the user declines
            // to pick one, hood_descript is cleared and no template values are loaded.
            string[] defaults = LoadPreviousExperiment.LoadPreviousExperimentFiles("HOOD-");


            if (defaults != null && defaults.Length > 0)
            {
                LoadPreviousExperiment lpe = new LoadPreviousExperiment("HOOD-", "Select a HoodCal template.");


                DialogResult dr_lpe = lpe.ShowDialog();
                if (DialogResult.OK == dr_lpe)
                {
                    SaveExperimentRegistry.LoadExperimentRegistryFrom(lpe.SelectedPath);
                }
                else
                {
                    ExperimentRegistry.WriteItem("hood_descript", ""); //Force the profile save/name window.
                }
            }
            else
            {
                ExperimentRegistry.WriteItem("hood_descript", ""); //Force the profile save/name window.
            }


            // The default is unit code 6. The unit code of the last air-velocity sensor in the
            // list replaces it when it is one of the two that HoodCal computes cfm from (47, 6);
            // if the probe query fails or throws, the default stays.
            int LastVelocityUnitPreference = 6;  //Ft/min
            try
            {
                Response r2 = WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null);
                if (r2.IsOK)
                {
                    // The probe list is decoded here, and the loop reads UnitCodes with the same
                    // index as SensorNums.
                    ProbeChannelsDecode pcd = new ProbeChannelsDecode(r2.StructuredData, true);
                    int[] sensorNums = pcd.SensorNums;
                    for (int i = 0; i < sensorNums.Length; i++)
                    {
                        int asensornum = sensorNums[i];
                        int unitcode = pcd.UnitCodes[i];

                        if (Sensors.IsAirVelocity(asensornum) && (unitcode == UnitsLib.UTCFPM || unitcode == UnitsLib.UTFPM))
                        {
                            LastVelocityUnitPreference = unitcode;
                        }
            
                    }
                }
            }

            catch
            {
            }



            // This one ExperimentData is shared by the analysis, the wizard, the measurement and
            // the results dialog, so each later step sees what the earlier steps filled in.
            ExperimentData data = new ExperimentData();

            HoodCalMeasure hoodcalwizard = null;

            hoodcalanalysis.Data = data; 

            DialogResult dialogresult = DialogResult.None;
            // Loops while the measurement step returns Retry. A grid that cannot be set up also
            // counts as Retry, so the user goes back to the setup wizard, not out of the flow.
            do
            {

                GenericExperimentWizard wizard = new GenericExperimentWizard(hoodcalanalysis, this);
                wizard.ImperialAirVelocityUnits = LastVelocityUnitPreference;


                DialogResult dr = wizard.ShowDialog();


                if (DialogResult.Cancel == dr ||
                    DialogResult.No == dr)
                {
                    return FunctionStatus.UserAbort;
                }

                ArrayList edits = new ArrayList();
 
                // The description is trimmed and made safe for a file name. When it is not empty,
                // the listed setup keys are saved as HOOD- plus the description plus .inf, for
                // example HOOD-Lab3.inf, in the experiment definition folder. An empty description
                // saves nothing.
                string descript = data.SetupData.GetString("hood_descript", ref edits);
                descript = FileRelated.MakeSafeName(descript.Trim());

                if (descript.Length > 0)
                {
                    string[] savethese1 = new[]  {"units", "width", "height", "mingridsize", 
                             "maxgridsize", "minfacevelocity","maxfacevelocity", "averagefor", 
                             "hood_descript", "percenttolerance" };

                    SaveExperimentRegistry.SaveExperimentRegistryTo(defs.ExperimentDefinitionFolder + "HOOD-" + descript + ".inf", savethese1);
                }
                
                hoodcalwizard = new HoodCalMeasure(this);
                hoodcalwizard.ImperialAirVelocityUnits = LastVelocityUnitPreference;
                if (hoodcalwizard.SetUpHoodCalGrid(hoodcalanalysis) == false)
                {
                    dialogresult = DialogResult.Retry;
                }
                else
                {
                    dialogresult = hoodcalwizard.ShowDialog();
                }
            } while (dialogresult == DialogResult.Retry);

            // Only Cancel aborts here. Any other result that ends the loop goes on to processing.
            if (dialogresult == DialogResult.Cancel)
            {
                return FunctionStatus.UserAbort;
            }

            // Process runs before the results dialog, which attaches and shows what it produced in
            // the shared data. The status-bar notes are refreshed afterwards.
            hoodcalanalysis.Process();

            ExperimentResults results = new ExperimentResults(data, WolfSettings, _errorlog);
            results.AttachResults();    
            results.ShowDialog();
            _wolfbar.RefreshNotes();

            return FunctionStatus.OK;
        }

        /// <summary>
        /// Public pass-through so other components can ask the status bar to reload its notes.
        /// </summary>
        public void RefreshNotes()
        {
            _wolfbar.RefreshNotes();
        }

      #endregion

        #region LEED

        /// <summary>
        /// Starts the stored "LEED" workflow and then re-enables the probe channels that were
        /// enabled beforehand. The channel list is read before the workflow starts.
        /// </summary>
        private FunctionStatus DoLEED()
        {
            if (PlatformCapabilities.ExternalProbesAllowed == false)
            {
                return FunctionStatus.UnknownCommand;
            }

        
            int[] probeids = null;
            int[] probechannels = null;
            bool[] enabled = null;

            Response r = WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null);
            if (r.IsOK)
            {
                ProbeChannelsDecode pcd = new ProbeChannelsDecode(r.StructuredData, true);
                if (pcd.ProbeNames.Length > 0)
                {
                    probeids = pcd.Ids;
                    probechannels = pcd.Channels;
                    enabled = pcd.Enabled;
                }
            }

            // Channels are re-enabled when the start fails or when the logger is not running after
            // a successful start. Only a successful start that leaves the logger running skips
            // this step. A failed start still returns DisplayGenericError.
            bool checkprobeconnected = true;
            FunctionStatus retval = FunctionStatus.DisplayGenericError;

            // Execute goes back through the command dispatcher. "set" stores the program path and
            // "start" skips the probe check through its parameter.
            Execute("workflow", "set", "LEED", "");
            if (Execute("workflow", "start", "skipprobecheck", ""))
            {
                if (!_loggercontrol.IsLoggerRunning())
                {
                    checkprobeconnected = true;
                }
                else
                {
                    checkprobeconnected = false;
                }

                retval = FunctionStatus.OK;

            }
            else
            {
                retval = FunctionStatus.DisplayGenericError;
            }

            if (checkprobeconnected)
            {

                if (probeids != null)
                {
                    for (int i = 0; i < probeids.Length; i++)
                    {
                        // Reads enabled and probechannels by the same index as probeids, since all
                        // three come from one ProbeChannelsDecode.
                        if (enabled[i])
                        {
                            string v = "EnableChannel";
                            Parameters p = new Parameters();
                            p.Add("channel", probechannels[i]);
                            p.Add("probeid", probeids[i]);
                            WolfCoreProcessor.SafeFunctionCallAndUpdateStatus("Probe", v, p);
                        }
                    }
                }
            }
            return retval;
        }
        #endregion

        #region WELL

        /// <summary>
        /// Does the same steps as DoLEED, but selects and starts the "WELL" workflow.
        /// </summary>
        private FunctionStatus DoWELL()
        {
            if (PlatformCapabilities.ExternalProbesAllowed == false)
            {
                return FunctionStatus.UnknownCommand;
            }


            int[] probeids = null;
            int[] probechannels = null;
            bool[] enabled = null;

            Response r = WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null);
            if (r.IsOK)
            {
                ProbeChannelsDecode pcd = new ProbeChannelsDecode(r.StructuredData, true);
                if (pcd.ProbeNames.Length > 0)
                {
                    probeids = pcd.Ids;
                    probechannels = pcd.Channels;
                    enabled = pcd.Enabled;
                }
            }

            // Same rule as in DoLEED: channels are re-enabled unless the start succeeds and leaves
            // the logger running.
            bool checkprobeconnected = true;
            FunctionStatus retval = FunctionStatus.DisplayGenericError;

            Execute("workflow", "set", "WELL", "");
            if (Execute("workflow", "start", "skipprobecheck", ""))
            {
                if (!_loggercontrol.IsLoggerRunning())
                {
                    checkprobeconnected = true;
                }
                else
                {
                    checkprobeconnected = false;
                }

                retval = FunctionStatus.OK;

            }
            else
            {
                retval = FunctionStatus.DisplayGenericError;
            }

            if (checkprobeconnected)
            {

                if (probeids != null)
                {
                    for (int i = 0; i < probeids.Length; i++)
                    {
                        if (enabled[i])
                        {
                            string v = "EnableChannel";
                            Parameters p = new Parameters();
                            p.Add("channel", probechannels[i]);
                            p.Add("probeid", probeids[i]);
                            WolfCoreProcessor.SafeFunctionCallAndUpdateStatus("Probe", v, p);
                        }
                    }
                }
            }
            return retval;
        }
        #endregion


        #region DuctCal

        /// <summary>
        /// Runs a duct calibration with the same splash, template, wizard, measurement and results
        /// sequence as DoHoodCal, using DUCT- templates and duct_descript. It skips the
        /// air-velocity unit lookup and sets up the grid with SetUpDuctCalGrid.
        /// </summary>
        private FunctionStatus DoDuctCal()
        {

            AddOnSplash aos = new AddOnSplash(this, ExperimentTypes.Duct);
            DialogResult r = aos.ShowDialog();
            if (r == DialogResult.Cancel)
            {
                return FunctionStatus.ErrorDisplayed;
            }

            WolfPaths defs = new WolfPaths();
         


            DuctCal ductanalysis = new DuctCal();
            string[] defaults = LoadPreviousExperiment.LoadPreviousExperimentFiles("DUCT-");
            if (defaults != null && defaults.Length > 0)
            {
                LoadPreviousExperiment lpe = new LoadPreviousExperiment("DUCT-", "Select a DuctCal template.");
                DialogResult dr_lpe = lpe.ShowDialog();
                if (DialogResult.OK == dr_lpe)
                {
                    SaveExperimentRegistry.LoadExperimentRegistryFrom(lpe.SelectedPath);
                }
                else
                {
                    // Clearing duct_descript when no template is chosen means a name has to be
                    // entered again before a template file is saved.
                    ExperimentRegistry.WriteItem("duct_descript", ""); //Force the profile save/name window.
                }
            }
            else
            {
                ExperimentRegistry.WriteItem("duct_descript", ""); //Force the profile save/name window.
            }




            ExperimentData data = new ExperimentData();


   
            ductanalysis.Data = data; 

            DialogResult dialogresult = DialogResult.None;
            do
            {
                GenericExperimentWizard data_wiz = new GenericExperimentWizard(ductanalysis, this);
                DialogResult dr = data_wiz.ShowDialog();


                if (DialogResult.Cancel == dr ||
                    DialogResult.No == dr)
                {
                    return FunctionStatus.UserAbort;
                }

                ArrayList edits = new ArrayList();
 
                string descript = data.SetupData.GetString("duct_descript", ref edits);
                descript = FileRelated.MakeSafeName(descript.Trim());

                if (descript.Length > 0)
                {
                    // Only these setup keys are written to the DUCT- template file. Values not
                    // listed here are not restored when the template is loaded.
                    string[] savethese = new[]  {"duct_shape", "ductcal_method", "ductsize1", "ductsize2", 
                                                 "duct_avgfor", "numdiams", "duct_descript" };

                    SaveExperimentRegistry.SaveExperimentRegistryTo(defs.ExperimentDefinitionFolder + "DUCT-" + descript + ".inf", savethese);
                }

                HoodCalMeasure ductcalwizard = new HoodCalMeasure(this);
                
                

                // A grid that cannot be set up is treated as Retry, so the setup wizard opens
                // again.
                if (ductcalwizard.SetUpDuctCalGrid(ductanalysis) == false)
                {
                    dialogresult = DialogResult.Retry;
                }
                else
                {
                    dialogresult = ductcalwizard.ShowDialog();
                }
            } while (dialogresult == DialogResult.Retry);

            if (dialogresult == DialogResult.Cancel)
            {
                return FunctionStatus.UserAbort;
            }

            ductanalysis.Process();


            ExperimentResults results = new ExperimentResults(data, WolfSettings, _errorlog);
            results.AttachResults();    
            results.ShowDialog();
            _wolfbar.RefreshNotes();

            return FunctionStatus.OK;
        }


        /// <summary>
        /// Opens the BumpTest dialog modally and always reports OK, whatever the dialog returned.
        /// </summary>
        private FunctionStatus DoDevelopment()
        {

            BumpTest bt = new BumpTest(this);
            bt.ShowDialog();

            return FunctionStatus.OK;

        }


        #endregion
        #region Ventilation Analysis


        /// <summary>
        /// Runs the Advanced ventilation analysis with no probe or logger check and no measurement
        /// dialog. The wizard's data goes straight to Process and the results dialog.
        /// </summary>
        private FunctionStatus DoVentCalAR()
        {

            VentCal_AR vcwizard = new VentCal_AR();
            ExperimentData data = new ExperimentData();


            vcwizard.Data = data;

            GenericExperimentWizard wizard = new GenericExperimentWizard(vcwizard, this);
            DialogResult dr = wizard.ShowDialog();


            if (DialogResult.Cancel == dr ||
                DialogResult.No == dr)
            {
                return FunctionStatus.UserAbort;
            }

            vcwizard.Process();

            ExperimentResults results = new ExperimentResults(data, WolfSettings, _errorlog);
            results.AttachResults();    
            results.ShowDialog();
            _wolfbar.RefreshNotes();

            return FunctionStatus.OK;
        }


        /// <summary>
        /// Needs a connected probe and an idle logger, and reports each failure on the status bar.
        /// The probes are locked before the wizard opens, so the lock request has already been sent
        /// on every later abort. Processing only happens when the VentCalAction measurement dialog
        /// returns OK.
        /// </summary>
        private FunctionStatus DoVentCalEQ()
        {

            if (!IsProbeConnected())
            {
                _wolfbar.SetErrorMessage("Probe required for analysis.");
                return FunctionStatus.ErrorDisplayed;
            }

            if (_loggercontrol.IsLoggerRunning())
            {
                _wolfbar.SetErrorMessage("Can not perform analysis while logging.");
                return FunctionStatus.ErrorDisplayed;
            }

            Execute("probe", "lockprobes", null, null);

            VentCal_EQ vcwizard = new VentCal_EQ(); 

            ExperimentData data = new ExperimentData();


            vcwizard.Data = data;

            GenericExperimentWizard wizard = new GenericExperimentWizard(vcwizard, this);
            DialogResult dr = wizard.ShowDialog();
  
            if (DialogResult.Cancel == dr ||
                DialogResult.No == dr)
            {
                return FunctionStatus.UserAbort;
            }

            VentCalAction action = new VentCalAction(vcwizard, this);
            if (action.ShowDialog() == DialogResult.OK)
            {
     
                vcwizard.Process();

                ExperimentResults results = new ExperimentResults(data, WolfSettings, _errorlog);
                results.AttachResults();    
                results.ShowDialog();
                _wolfbar.RefreshNotes();

                return FunctionStatus.OK;
            }
            else
            {
                return FunctionStatus.UserAbort;
            }
        }

        /// <summary>
        /// Needs an idle logger but, unlike DoVentCalEQ, does not check for a connected probe.
        /// After the measurement dialog returns OK, the logged data is read into a table and passed
        /// to the analysis as LocationData before Process.
        /// </summary>
        private FunctionStatus DoVentCalTD()
        {


            if (_loggercontrol.IsLoggerRunning())
            {
                _wolfbar.SetErrorMessage("Can not perform analysis while logging.");
                return FunctionStatus.ErrorDisplayed;
            }

            Execute("probe", "lockprobes", null, null);


            VentCal_TD vcwizard = new VentCal_TD(); 
            ExperimentData data = new ExperimentData();


            vcwizard.Data = data;

            GenericExperimentWizard wizard = new GenericExperimentWizard(vcwizard, this);
            DialogResult dr = wizard.ShowDialog();


            if (DialogResult.Cancel == dr ||
                DialogResult.No == dr)
            {
                return FunctionStatus.UserAbort;
            }


            VentCalAction action = new VentCalAction(vcwizard, this);
            if (action.ShowDialog() == DialogResult.OK)
            {
                // An empty LoggedData after an OK is reported as a collection error, not as a user
                // abort.
                if (action.LoggedData.Length > 0)
                {
                    
  
                    string co2column = "";

        
                    DataTable dt = new Location().SafeReadSingleDataTable(action.LoggedData);

                    // In probe simulation the CO2 column is overwritten with a falling series: row
                    // 0 gets 3000, row 1 gets 2950, row 10 gets 2500, so every row is 50 lower
                    // than the one before. The column is the first one whose lower-cased name
                    // starts with "co2" or "carbon dioxide", found on the first row and then kept.
                    if (ProbeSimulation && dt != null)
                    {  //Replace CO2 data with fake.
                        int numrows = dt.Rows.Count;
                        System.Collections.ArrayList al = new System.Collections.ArrayList();
                        double co2 = 3000.0;
                        for (int i = 0; i < numrows; i++)
                        {
                            DataRow current = dt.Rows[i];
                            DataRow n = dt.NewRow();
                            for (int j = 0; j < dt.Columns.Count; j++)
                            {
                                if (co2column.Length == 0)
                                {
                                    if (dt.Columns[j].ColumnName.ToLower().IndexOf("co2") == 0)
                                    {
                                        co2column = dt.Columns[j].ColumnName;
                                    }
                                    if (dt.Columns[j].ColumnName.ToLower().IndexOf("carbon dioxide") == 0)
                                    {
                                        co2column = dt.Columns[j].ColumnName;
                                    }
                                }
                                n[j] = current[j];
                            }
                            n[co2column] = co2;
                            co2 = co2 - 50.0;
                            al.Add(n);
                        }

                        // The new rows are built as detached rows from NewRow, so the original
                        // rows are cleared and the copies are added back in the same order.
                        dt.Rows.Clear();
                        for (int i = 0; i < al.Count; i++)
                        {
                            DataRow n = (DataRow)al[i];
                            dt.Rows.Add(n);
                        }
                    }

                    // A table that could not be read skips simulation because of the dt != null
                    // guard and is reported here as a collection error.
                    if (dt == null)
                    {
                        _wolfbar.SetStatus("There was an error collecting the data.", WolfSenseStatusBar.StatusModes.Error, true);
                        return FunctionStatus.ErrorDisplayed;
                    }

                   
                    vcwizard.LocationData = dt;

                    vcwizard.Process();

                    ExperimentResults results = new ExperimentResults(data, WolfSettings, _errorlog);
                    results.AttachResults();
                    results.ShowDialog();
                    _wolfbar.RefreshNotes();

                    return FunctionStatus.OK;
                   
                }
                else
                {
                    _wolfbar.SetStatus("There was an error collecting the data.", WolfSenseStatusBar.StatusModes.Error, true);
                    return FunctionStatus.ErrorDisplayed;
                }
            
            }
            else
            {
                return FunctionStatus.UserAbort;
            }

           
        }

        #endregion

        #region JobSurvey

        /// <summary>
        /// Shows the home survey again and again. Each OK takes a snapshot log with "feedbackonly",
        /// and a successful snapshot reopens the survey. Any other dialog result or snapshot status
        /// ends the loop, and the method always returns OK.
        /// </summary>
        private FunctionStatus JobSurvey()
        {

            bool requeryquestions = false;
            do
            {
                requeryquestions = false;


                HomeSurvey ws = new HomeSurvey(this);
                DialogResult r = ws.ShowDialog();
                if (r == DialogResult.OK)
                {
                    FunctionStatus snapresult = LoggerCommands("snapshotlog", "feedbackonly", "");
                    if (snapresult == FunctionStatus.OK)
                    {
                        requeryquestions = true;
                    }
                }
            } while (requeryquestions);


            return FunctionStatus.OK;
        }
        #endregion

        #endregion

        #region AutoProcess
        /// <summary>
        /// Number of auto-process commands still pending in the current AutoProcesses list.
        /// </summary>
        public int NumAutoProcessCommands
        {
            get
            {
                return _autoprocesses.AutoProcessList.NumPendingCommands();
            }
        }


        /// <summary>
        /// Writes the given list first and then rebuilds the AutoProcesses instance with savelist
        /// false.
        /// </summary>
        public void OverrideAutoProcessList(ArrayList al)
        {
            _autoprocesses.AutoProcessList.SaveFile(al);
            RestartAutoProcesses(false);
        }

        /// <summary>
        /// Handles one auto-process event. A command with a CommandID above zero runs whatever the
        /// probe status says. Otherwise the probe check must pass, or the reason is logged and
        /// nothing runs. On success the command is marked Executed, logged by friendly name with
        /// date and time, and the list is saved. When InvokeExecute returns false the command stays
        /// unexecuted. Exceptions are logged and appended to wolfsense_auto_process.txt under the
        /// log folder root.
        /// </summary>
        void _autoprocesses_AutoProcess(object sender, AutoProcessArgs arg)
        {
            bool output = false;
            string errormsg = "";
            string debug_filename = new WolfPaths().LogFolderRoot + "wolfsense_auto_process.txt";
            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "AutoProcess Started");
            try
            {
               
                output = _loggercontrol.CheckProbeStatus(false, true, out errormsg);
                if (arg.apc.CommandID > 0)
                {
                    output = true; 
                }
                if (output)
                {
                    bool processorexec = false;
                    if (arg.apc.CommandID > 0)
                    {
                        string comm = arg.apc.Command.ToLower();
                        // Reboot, powerdown and forceapplicationexit are marked Executed and saved
                        // before they run, so the list records them as done even if execution
                        // never returns.
                        if (comm.CompareTo("reboot") == 0 ||
                            comm.CompareTo("powerdown") == 0 ||
                            comm.CompareTo("forceapplicationexit") == 0)
                        {
                            string r = arg.apc.FriendlyName + " at " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, r);
                            arg.apc.Executed = true;
                            _autoprocesses.AutoProcessList.Save();
                        }
                    }
                 

                    if (arg.apc.CommandID > 0)
                    {
                        // Commands with an ID of zero or less are passed on with ID 0.
                        processorexec = InvokeExecute(arg.apc.Command, arg.apc.CommandID);
                    }
                    else
                    {
                        processorexec = InvokeExecute(arg.apc.Command, 0);
                    }
                    if (processorexec)
                    {
                        arg.apc.Executed = true;
                        if (arg.apc.FriendlyName.Length > 0)
                        {
                            string r = arg.apc.FriendlyName + " at " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, r);
                        }
                        _wolfbar.SetStatus("Auto run command executed.", WolfSenseStatusBar.StatusModes.Info, true);

                        _autoprocesses.AutoProcessList.Save();
                    }

                }
                else
                {
                    string errMessage = "Unable to execute: " + arg.apc.FriendlyName + " because : " + errormsg;
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, errMessage);
                }
            }
            catch (System.Exception e)
            {
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Exception, "Auto run error", e);
                string debug_msg = "Auto run exception: " + e.Message;
                FileRelated.WriteTextFile(debug_filename, debug_msg, true);
            }

        }


        /// <summary>
        /// Shuts down any current AutoProcesses instance and creates a new one. The handler has to
        /// be subscribed again on the new instance, or its events would reach nothing.
        /// </summary>
        private void RestartAutoProcesses(bool savelist)
        {
            if (_autoprocesses != null)
            {
               _autoprocesses.ShutDownProcesses(savelist);   //Will be recreated...
            }
            _autoprocesses = new AutoProcesses(_errorlog);
            _autoprocesses.AutoProcess += new AutoProcessHandler(_autoprocesses_AutoProcess);
        }

      
        #endregion

        #region readingthread

        /// <summary>
        /// Sorts a raw read by whether it contains type="full". A full read fills both the one-shot
        /// slot and the most-recent slot, and any other read replaces the quick slot. Each write
        /// overwrites a value that was not yet taken.
        /// </summary>
        private void SetReadingThreadData(string x)
        {
            lock(_readlock)
            { 
                if (x.IndexOf("type=\"full\"") >= 0)
                {
                    _readingthreaddata_full = x;
                    _readingthreaddata_full_recent = x;
                }
                else
                {
                    _readingthreaddata_quick = x;
                }
            }
        }
        /// <summary>
        /// Unlike GetReadingThreadData, this does not clear the value, so it keeps returning the
        /// last full read.
        /// </summary>
        public string GetReadingThreadData_MostRecentFull()
        {
            return _readingthreaddata_full_recent;
        }
        /// <summary>
        /// Takes one buffered read and clears its slot. A full read wins, and a quick read stored
        /// meanwhile stays for the next call. For example, after quick A and then full B, the calls
        /// return B, then A, then null.
        /// </summary>
        public string GetReadingThreadData()
        {
            string r = null;
            lock(_readlock)
            {
                if (_readingthreaddata_full != null)
                {
                    r = _readingthreaddata_full;
                    _readingthreaddata_full = null; //Reset. 
                }
                else
                {
                    r = _readingthreaddata_quick;
                    _readingthreaddata_quick = null;
                }
            }
            return r;
        }

        /// <summary>
        /// Reads on every pass even when readings are inactive. An inactive read is discarded and
        /// adds a second sleep, so with a timing of 500 ms reads come about every 1000 ms. The
        /// do-while runs at least once, and any exception ends the loop without a report.
        /// </summary>
        protected void ReadingsThread()
        {
            try
            {
                do
                {
                    string outstr = WolfCoreProcessor.SafeRead();
                    if (_readingsthreadactive)
                    {
                        SetReadingThreadData(outstr);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(_readingtiming); 
                    }
                    System.Threading.Thread.Sleep(_readingtiming); 

                } while (_readingsthreadrunning);
               
            }
            catch (System.Exception)
            {
            }
        }


     /// <summary>
     /// Sleep interval of the reading loop in milliseconds. A new value takes effect on the loop's
     /// next sleep.
     /// </summary>
     public int ReadingThreadTiming
     {
         get { return _readingtiming; }
         set {
             _readingtiming = value; }
     }

     /// <summary>
     /// Puts the reading interval back to the _readingtiming_normal value.
     /// </summary>
     public void SetNormalReadingTiming()
     {
         _readingtiming = _readingtiming_normal;
     }

     #endregion

    }
}
