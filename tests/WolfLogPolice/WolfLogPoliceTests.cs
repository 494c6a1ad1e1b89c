/*
 * Drives the WolfLogPolice tray watchdog's Form1 directly. Registry values under Root and Watch
 * set up each case, and the private timer handlers are raised by reflection instead of waiting for
 * the timers to fire. The text appended to the watchdog's log file in the user's Personal folder
 * shows what it decided. Companion programs are marker programs placed by TestSupport, whose run
 * leaves a ".ran" file, and EndedProcessId supplies the PID of a process that is no longer
 * running. Every test except the disabled case starts the form through StartPolice, so the
 * watchdog is switched on.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.WolfLogPolice
{
    public class WolfLogPoliceTests
    {
        private const string Root = "SOFTWARE\\PrineRex\\WolfSense20XX\\";
        /// <summary>
        /// Watch holds the last reading time as separate day, month, year, hour and minute values,
        /// which the staleness test writes one by one.
        /// </summary>
        private const string Watch = "SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME";
        private static readonly string LogFile =
            Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\WolfSenseLogPoliceLog.txt";

        private static string LogText()
        {
            // A missing log file reads as empty, so the first test to run still gets a starting
            // length of zero.
            return File.Exists(LogFile) ? File.ReadAllText(LogFile) : "";
        }

        /// <summary>The log lines the watchdog wrote while action ran.</summary>
        private static string LoggedBy(Action action)
        {
            // Only the text appended while action runs is returned: the length is taken first and
            // the tail beyond it is cut off afterwards, which holds only as long as the log is
            // just appended to.
            int before = LogText().Length;
            action();
            return LogText().Substring(before);
        }

        private static global::WolfLogPolice.Form1 StartPolice()
        {
            // The watchdog reads the OS WolfPolice value when it is constructed, so the value must
            // be written before new Form1.
            RegistryRelated.WriteRegistryItem(Root + "OS", "WolfPolice", 1);
            return new global::WolfLogPolice.Form1();
        }

        [Fact]
        public void StartsAndLogsItsVersion()
        {
            string logged = LoggedBy(() => StartPolice().Dispose());
            Assert.Contains("Warn: @", logged);
            Assert.Contains("(LOGPOLICE) System Started 1.03", logged);
        }

        [Fact]
        public void DisabledForTheUserItSaysGoodbyeAndWatchesNothing()
        {
            // With WolfPolice set to 0, the constructor logs its goodbye and leaves both the
            // logger timer and the BLE timer off.
            RegistryRelated.WriteRegistryItem(Root + "OS", "WolfPolice", 0);
            global::WolfLogPolice.Form1 form = null;
            string logged = LoggedBy(() => form = new global::WolfLogPolice.Form1());
            Assert.Contains("WolfPolice NOT ENABLED. Goodbye.", logged);
            Assert.False(Field<Timer>(form, "timerCheckLogger").Enabled);
            Assert.False(Field<Timer>(form, "timerCheckBLE").Enabled);
            // The tray program ends: its form closes as soon as it loads.
            form.Show();
            // Pumping messages for 500 ms lets the load handler run and close the form before
            // IsDisposed is checked.
            Pump(500);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void AnEndedWolfSenseIsStartedAgain()
        {
            string app = NewFolder();
            PlaceMarkerProgram(app + "WolfSense.exe");
            // The PID of an ended process makes the logger check find WolfSense not running, and
            // the program is then started from ApplicationPath.
            RegistryRelated.WriteRegistryItem(Root + "OS", "PID", EndedProcessId());
            RegistryRelated.WriteRegistryItem(Root + "Application", "ApplicationPath", app);
            // LastTipsLoad is reset to 0 so that the check below can see the watchdog write the
            // current time, as an OLE Automation date, when it restarts WolfSense.
            RegistryRelated.WriteRegistryItem(Root + "UI", "LastTipsLoad", 0.0);

            using (var form = StartPolice())
            {
                string logged = LoggedBy(() => Raise(form, "timerCheckLogger_Tick"));
                Assert.Contains("WolfSense.exe is NOT running.", logged);
                Assert.Contains("WolfSense.exe started.", logged);
                Assert.True(File.Exists(app + "WolfSense.exe.ran"));
                double tips = (double)RegistryRelated.GetRegistryItem(Root + "UI", "LastTipsLoad", 0.0);
                Assert.True(DateTime.Now - DateTime.FromOADate(tips) < TimeSpan.FromMinutes(1));
                // After a restart, the logger check is expected to run every 60000 ms, which is
                // one minute.
                Assert.Equal(60000, Field<Timer>(form, "timerCheckLogger").Interval);
            }
        }

        [Fact]
        public void AWolfSenseWithAStaleWatchTimeIsEndedOnTheThirdCheck()
        {
            // The process stays alive for 60 seconds and never updates the watch time, which is
            // what the watchdog sees from a hung WolfSense.
            Process hung = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            try
            {
                RegistryRelated.WriteRegistryItem(Root + "OS", "PID", hung.Id);
                // The watch time is set 11 minutes in the past, so it counts as stale for the
                // checks below.
                DateTime old = DateTime.Now.AddMinutes(-11);
                foreach (var part in new[] { ("day", old.Day), ("month", old.Month), ("year", old.Year), ("hour", old.Hour), ("minute", old.Minute) })
                {
                    RegistryRelated.WriteRegistryItem(Watch, part.Item1, part.Item2);
                }

                using (var form = StartPolice())
                {
                    // The first two checks with a stale time must leave the process running; only
                    // the third logs the problem and ends it.
                    Raise(form, "timerCheckLogger_Tick");
                    Raise(form, "timerCheckLogger_Tick");
                    Assert.False(hung.HasExited);
                    string logged = LoggedBy(() => Raise(form, "timerCheckLogger_Tick"));
                    Assert.Contains("WolfSense readings are NOT responding.", logged);
                    Assert.True(hung.WaitForExit(5000));
                    // After ending the process, the watchdog moves the watch minute about 15
                    // minutes ahead. For example, at 10:50 the expected minute is 5, and
                    // MinuteComparer also accepts 4 or 6.
                    int minute = (int)RegistryRelated.GetRegistryItem(Watch, "minute", -1);
                    Assert.Equal(DateTime.Now.AddMinutes(15).Minute, minute, new MinuteComparer());
                }
            }
            finally
            {
                if (!hung.HasExited) hung.Kill();
            }
        }

        /// <summary>Minutes that may differ by one, since the clock can turn between two reads.</summary>
        private class MinuteComparer : System.Collections.Generic.IEqualityComparer<int>
        {
            /// <summary>
            /// The comparison wraps around the hour, since (a - b + 60) % 60 is the forward
            /// distance: for a=59 and b=0, one direction gives 59 and the other gives 1, so the two
            /// count as equal. GetHashCode returns 0 so that every pair is decided by Equals.
            /// </summary>
            public bool Equals(int a, int b) { return (a - b + 60) % 60 <= 1 || (b - a + 60) % 60 <= 1; }
            public int GetHashCode(int a) { return 0; }
        }

        [Fact]
        public void AnEndedBleServerIsStartedAgainWhenBleIsEnabled()
        {
            string app = NewFolder();
            PlaceMarkerProgram(app + "BLEServer10/WolfSenseBLEServer.exe");
            // BLE must be enabled and BLEPID must name an ended process; the server is then
            // expected in BLEServer10 under ApplicationPath.
            RegistryRelated.WriteRegistryItem(Root + "Probe", "BLE_ENABLED", 1);
            RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\BLE", "BLEPID", EndedProcessId());
            RegistryRelated.WriteRegistryItem(Root + "Application", "ApplicationPath", app);

            using (var form = StartPolice())
            {
                string logged = LoggedBy(() => Raise(form, "timerCheckBLE_Tick"));
                Assert.Contains("BLEServer is NOT running.", logged);
                Assert.Contains("BLE Server started.", logged);
                Assert.True(File.Exists(app + "BLEServer10/WolfSenseBLEServer.exe.ran"));
            }
        }

        [Fact]
        public void TheBleWatchStopsForGoodWhenBleIsOff()
        {
            RegistryRelated.WriteRegistryItem(Root + "Probe", "BLE_ENABLED", 0);
            using (var form = StartPolice())
            {
                Raise(form, "timerCheckBLE_Tick");
                // With BLE_ENABLED set to 0, a single tick switches the BLE timer off, so no later
                // check runs.
                Assert.False(Field<Timer>(form, "timerCheckBLE").Enabled);
            }
        }

        [Fact]
        public void StatusOpensTheStatusWindowWithTheLongStatus()
        {
            using (var form = StartPolice())
            {
                Raise(form, "statusToolStripMenuItem_Click");
                // The click must open exactly one StatusForm; Single throws if there are none or
                // several. The form is closed afterwards so it cannot affect later tests.
                var status = Application.OpenForms.OfType<global::WolfLogPolice.StatusForm>().Single();
                Assert.Equal("Logger Monitor System is initializing....", Field<Label>(status, "labelStatus").Text);
                status.Close();
            }
        }
    }
}
