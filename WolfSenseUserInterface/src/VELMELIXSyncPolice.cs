using System;
using System.IO;
using System.Text;
using System.Threading;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface {
    /// <summary>
    /// Verifies that user has VELMELIXSync enabled on his device.  Verifies that the
    /// VELMELIXSync application is running.  The user gets 5 minutes.  If VELMELIXSync is not
    /// running in that time it is terminated.  If VELMELIXSync is not enabled in the device
    /// it is terminated.
    /// This is important because a ZENO may have left it enabled on a user's device.
    /// </summary>
    internal class VELMELIXSyncPolice {
        public enum VELMELIXStatus {
            Unknown = 1,
            Idle,
            Logging,
            SnapShot,
            ShuttingDown,
            Error,
        }

        #region Access Points
        public const string VELMELIXWindowName = "PrineRexLive";
        public const string VELMELIXExeName = "VELMELIXSyncPC.exe";
        public bool _SyncNeeded;
        private WolfErrorLog _log;
        private Thread _commandthread;
        private bool _instart = false;

        /// <summary>
        /// Is something in the registry telling VELMELIX to do some stuff.
        /// </summary>
        public static bool VELMELIX_Sync_Enabled {
            get {
                WolfRegistry hwreg = new WolfRegistry("Hardware");
                WolfRegistry gwlreg = new WolfRegistry(VELMELIXWindowName);
                return (hwreg.GetRegistryBool("wificardinstalled", false) && 
                        gwlreg.GetRegistryBool("systemenabled", false));
            }
        }

        /// <summary>
        /// Is something in the registry telling Wolfsense Sensor which is currently running to do Any of the Syncing devices.
        /// </summary>
        public static bool Any_Sync_Enabled {
            get {
                WolfRegistry hwreg = new WolfRegistry("Hardware");
                WolfRegistry gwlreg = new WolfRegistry(VELMELIXWindowName);
                WolfRegistry jsonreg = new WolfRegistry("JSON");
                WolfRegistry tsreg = new WolfRegistry("ThingSpeak");
                return (hwreg.GetRegistryBool("wificardinstalled", false) &&
                        (gwlreg.GetRegistryBool("systemenabled", false) ||
                         jsonreg.GetRegistryBool("systemenabled", false) ||
                         tsreg.GetRegistryBool("systemenabled", false)
                         ));
            }
        }

        public VELMELIXSyncPolice(WolfErrorLog log) {
            _log = log;
            // Captured once here; StartVELMELIX and CheckSyncStaleness read this cached value, so
            // registry changes made later only reach them through SmartStartVELMELIX's own registry
            // checks.
            _SyncNeeded = Any_Sync_Enabled;

            WolfRegistry gwlreg = new WolfRegistry(VELMELIXWindowName);
            // Moves a legacy "gwlsystemenabled" flag to "systemenabled" and deletes the old entry,
            // so the migration runs at most once per registry.
            if (gwlreg.GetRegistryBool("gwlsystemenabled", false)) {
                gwlreg.WriteRegistryItem("systemenabled", true);
                gwlreg.DeleteEntry("gwlsystemenabled");
            }
        }

        /// <summary>
        /// Has VELMELIX Sync started (not polite).
        /// </summary>
        public bool IsVELMELIXRunning() {
            return ProgramControl.CanFindWindow(VELMELIXWindowName);
        }

        public void SetWolfCoreVELMELIX(WolfActionProcessor ap) {
            Parameters ps = new Parameters();
            ps.Add("enable", _SyncNeeded);
            ap.WolfCoreProcessor.SafeFunctionCall("Logger", "EnablePrineRexLive", ps);
        }

        public static DateTime LastAnySync {
            get {
                return new WolfRegistry(VELMELIXWindowName).ReadRegistryDate("LastSync", DateTime.Now);
            }
        }

        /// <summary>
        /// Stops VELMELIXSync if the LAST SYNC HAPPENED GREATER THAN 5 MINUTES (or so).
        /// </summary>
        public void CheckSyncStaleness() {
            if (!_SyncNeeded) {
                return;
            }

            if (!IsVELMELIXRunning()) {
                return;
            }

            if (WiFiBlueToothCard.WiFiSetting != 
                WiFiBlueToothCard.WiFiCardState.BuiltIn &&
                WiFiBlueToothCard.WiFiSetting != 
                WiFiBlueToothCard.WiFiCardState.RadioOn) {
                return;
            }

            DateTime lastsync = LastAnySync;
            TimeSpan stale = TimeSpan.Zero;
            // A LastSync of MinValue (written after every kill below) leaves stale at zero, so a
            // fresh start is not killed again until a real sync date is written.
            if (lastsync != DateTime.MinValue) {
                stale = DateTime.Now - lastsync;
            }

            if (_log != null) {
                _log.Log(WolfErrorLog.ErrorMessageLevel.Info, "Check to see when last Sync happened.");
            }

            WolfRegistry gwlreg = new WolfRegistry(VELMELIXWindowName);
            // ForceKill is cleared before the kill, so one request causes one kill. Example:
            // LastSync 6 minutes ago gives TotalMinutes 6 > 5 and a kill; 5 minutes exactly does
            // not.
            if (gwlreg.GetRegistryBool("ForceKill", false) || stale.TotalMinutes > 5) {
                gwlreg.WriteRegistryItem("ForceKill", false);
                if (_log != null) {
                    _log.Log(WolfErrorLog.ErrorMessageLevel.Info, "Kill PrineRexLive -- Sync is Stale.");
                }
                WiFiBlueToothCard.SetCurrentWiFiCardState();

                //Shut it down.
                gwlreg.WriteRegistryDate("LastSync", DateTime.MinValue);
                // The polite stop (Enabled=false) goes first; the background thread then kills by
                // PID in case the program ignores it.
                KillVELMELIX();
                _commandthread = new Thread(KillVELMELIXThread);
                _commandthread.Priority = ThreadPriority.BelowNormal;
                _commandthread.IsBackground = true;
                _commandthread.Start();

            }
        }

        protected void KillVELMELIXThread() {
            try {
                int maxtime = 20;
                bool running = IsVELMELIXRunning();
                // PID is the value StartVELMELIX wrote; with none recorded there is nothing safe to
                // kill.
                int pid = (int)new WolfRegistry(VELMELIXWindowName).GetRegistryItem("PID", 0);
                if (pid == 0) {
                    return;
                }
                // Pre-decrement from 20 gives at most 19 attempts about one second apart, stopping
                // early once the window is gone.
                while (--maxtime > 0 && running) {
                    ProgramControl.KillProcessByID(pid);
                    Thread.Sleep(1000);
                    running = IsVELMELIXRunning();
                }
            }
            catch { }
        }


        #endregion

        /// <summary>
        /// Scanner starts this every second and it does a full analysis and
        /// therefore needs to return pretty quick and do some stuff.
        /// </summary>
        public void CheckSomeStuff() {
            // Runs every second from the scanner, so both calls must return quickly; the blocking
            // kill loop is on its own thread.
            SmartStartVELMELIX();
            CheckSyncStaleness();
        }

        /// <summary>
        /// Only if the device is enabled to sync.  This has nothing to do with the
        /// general settings of the logger.
        /// </summary>
        public void SmartStartVELMELIX() {
            WolfRegistry gwlreg = new WolfRegistry(VELMELIXWindowName);
            if (Any_Sync_Enabled) {
                // With the VELMELIX system itself enabled, the start also needs both "VELMELIX_REG" and
                // "gwlliveandremote"; if only the other sync systems are enabled, it starts
                // unconditionally.
                if (VELMELIX_Sync_Enabled) {
                    if (!gwlreg.GetRegistryBool("VELMELIX_REG", false)) {
                        return;
                    }

                    if (gwlreg.GetRegistryBool("gwlliveandremote", false)) {
                        StartVELMELIX();
                    }
                }
                else {
                    StartVELMELIX();
                }
            }
        }

        public bool StartVELMELIX() {
            try {
                if (!_SyncNeeded) {
                    return true;
                }

                if (_log != null) {
                    _log.Log(WolfErrorLog.ErrorMessageLevel.Info, "VELMELIX: Start VELMELIX");
                }
                if (IsVELMELIXRunning()) {
                    if (_log != null) {
                        _log.Log(WolfErrorLog.ErrorMessageLevel.Info, "VELMELIX: Already Running.");
                    }
                    return true;
                }
                // Guards against a second launch during the one-second pause below, before the new
                // window can be found.
                if (_instart) {
                    return true;
                }

                WolfPaths wolfpaths = new WolfPaths();
                // See if PrineRexLive exist.
                if (!File.Exists(wolfpaths.ApplicationFolder + VELMELIXExeName)) {
                    if (_log != null) {
                        _log.Log(WolfErrorLog.ErrorMessageLevel.Exception, "PrineRexLive does not exist.");
                    }
                    return false;
                }

                WolfRegistry gwlreg = new WolfRegistry(VELMELIXWindowName);
                // Enabled is set true before launch because KillVELMELIX stops the program by writing
                // false to this same value.
                gwlreg.WriteRegistryItem("Enabled", true);

                _instart = true;
                //Start with normal priority
                System.Diagnostics.Process velmelix = new System.Diagnostics.Process();
                // A process start takes this system's separator.
                velmelix.StartInfo.WorkingDirectory = wolfpaths.ApplicationFolder.Replace('\\', Path.DirectorySeparatorChar);
                velmelix.StartInfo.FileName = (wolfpaths.ApplicationFolder + VELMELIXExeName).Replace('\\', Path.DirectorySeparatorChar);
                velmelix.Start();
                // Saved so KillVELMELIXThread can force-kill this exact process.
                gwlreg.WriteRegistryItem("PID", velmelix.Id);
                if (_log != null) {
                    _log.Log(WolfErrorLog.ErrorMessageLevel.Info, "VELMELIX: Started");
                }
                // Gives the new process time to create its window so the next IsVELMELIXRunning check
                // sees it.
                Thread.Sleep(1000);
                _instart = false;
                return true;
            }
            catch (Exception e) {
                if (_log != null) {
                    _log.Log(WolfErrorLog.ErrorMessageLevel.Exception, "Unable to start PrineRexLive", e);
                }
            }
            // Reached only after an exception, so _instart is reset and the next tick can retry.
            _instart = false;
            return false;
        }

        /// <summary>
        /// PrineRexLive application will be told to shutdown politely.
        /// </summary>
        public bool KillVELMELIX() {
            if (_log != null) {
                _log.Log(WolfErrorLog.ErrorMessageLevel.Info, "VELMELIX: Stop VELMELIX");
            }

            WolfRegistry gwlreg = new WolfRegistry(VELMELIXWindowName);
            gwlreg.WriteRegistryItem("Enabled", false);
            return true;
        }

        public bool FlushVELMELIX() {
            if (_log != null) {
                _log.Log(WolfErrorLog.ErrorMessageLevel.Info, "VELMELIX: Flush VELMELIX");
            }

            WolfRegistry gwlreg = new WolfRegistry(VELMELIXWindowName);
            gwlreg.WriteRegistryItem("flush", true);
            return true;
        }

        /// <summary>
        /// Static copy of the status writes in UpdateStatus, for callers without an instance; it
        /// leaves LoggerPolice untouched.
        /// </summary>
        public static void DoUpdateStatus(VELMELIXStatus status, Battery.BatteryStates battery) {
            int istatus = (int)status;
            WolfRegistry preg = new WolfRegistry(VELMELIXWindowName);
            preg.WriteRegistryItem("gwlloggerstatus", istatus);
            preg.WriteRegistryItem("gwlloggerbattery", (int)battery);
        }

        /// <summary>
        /// Called every second-ish.  This is called from the scanner
        /// so it's got to be quick and eventually return. 
        /// </summary>
        public void UpdateStatus(VELMELIXStatus status, Battery.BatteryStates battery) {

            int istatus = (int)status;
            WolfRegistry preg = new WolfRegistry(VELMELIXWindowName);
            preg.WriteRegistryItem("gwlloggerstatus", istatus);
            preg.WriteRegistryItem("gwlloggerbattery", (int)battery);

            WolfRegistry loggerpolice = new WolfRegistry("LoggerPolice");
            WolfRegistry loggerreg = new WolfRegistry("Logger");
            // Read every call but copied to LoggerPolice only while logging; otherwise those
            // values are cleared to empty and zero.
            string locationname = (string)loggerreg.GetRegistryItem("LocationName", "");
            int trendinterval = (int)loggerreg.GetRegistryItem("IntervalTrend", 0);
            if (status == VELMELIXStatus.Logging) {
                loggerpolice.WriteRegistryItem("IsLogging", true);
                loggerpolice.WriteRegistryItem("LocationName", locationname);
                loggerpolice.WriteRegistryItem("TrendInterval", trendinterval);
            }
            else {
                loggerpolice.WriteRegistryItem("IsLogging", false);
                loggerpolice.WriteRegistryItem("LocationName", "");
                loggerpolice.WriteRegistryItem("TrendInterval", 0);
            }
        }

        public static string SyncFolder {
            get {
                // Both folders come from the registry, defaulting under C:\velmelix; the path already
                // ends in a backslash.
                return (string)new WolfRegistry("Application").GetRegistryItem("VELMELIXSync", @"C:\velmelix\sync\");
            }
        }

        public static string CommandFolder {
            get {
                return (string)new WolfRegistry("Application").GetRegistryItem("VELMELIXCommand", @"C:\velmelix\command\");
            }
        }

        public static int PendingFiles() {
            try {
                // A missing or unreadable folder counts as zero pending files rather than an
                // error.
                return Directory.GetFiles(SyncFolder, "*.lxx").Length;
            }
            catch { }
            return 0;
        }

        public string GetAndDeletePendingCommand(out int commandid) {
            commandid = -1;
            try {
                string[] commandfiles = Directory.GetFiles(CommandFolder, "*.cmd");
                if (commandfiles == null) {
                    return null;
                }
                // Sorted by numeric file name, so the command taken is the first in that order,
                // and its name is the command id.
                Array.Sort(commandfiles, new SortNumericNames(true));
                if (commandfiles.Length > 0 ) {
                    string commandpath = commandfiles[0];
                    // A name that is not an integer throws, the catch returns null, and that file
                    // is left in place to fail again on the next call.
                    commandid = int.Parse(Path.GetFileNameWithoutExtension(commandpath));
                    String command = FileRelated.ReadTextFromFile(commandpath, Encoding.Unicode);
                    // Attributes are reset to Normal so a read-only command file can still be
                    // deleted.
                    FileInfo file = new FileInfo(commandpath) {
                        Attributes = FileAttributes.Normal
                    };
                    // The file is deleted only after its text is read, so each command is handed
                    // out once.
                    file.Delete(); // we want to be sure we read this file before it gets deleted.

                    return command;
                }
            }
            catch { }

            return null;
        }
    }
}
