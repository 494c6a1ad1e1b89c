/*
 * Drives the logger's option dialogs and its recovery as a user would, on real temporary location
 * files and registry values. NewLocation builds a location file with one column and one row, which
 * the tests use as an existing log. WithUser lets a Windows Forms timer click through modal
 * dialogs while ShowDialog blocks the test. Registry values written here (auto-name mode,
 * removable media, backup, LogRecovery) outlive a test, so each test resets what it changes in a
 * finally block or at its end. The crash-recovery test runs inside MainWindowTests.BehindTheCheck,
 * whose first callback answers dialogs and whose second runs the body.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.PrineRex.Shared.Location;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSense;
using com.PrineRex.WolfSenseUserInterface;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.WolfSense
{
    /// <summary>
    /// Log options around a log: the Start Log dialog's Cancel, the backup and Export Data to the
    /// removable drive, the timed log's one question, the crash recovery.
    /// </summary>
    public class LoggingOptionsTests
    {
        /// <summary>A location file with one row in a new folder.</summary>
        private static string NewLocation(string folder, string name)
        {
            // The name is appended with no separator, so folder must already end in one; the
            // callers pass NewFolder() results or add the separator themselves.
            string path = folder + name + ".loc";
            Stream s = null;
            BinaryWriter fs = null;
            // CreateNewLocationFile fills both ref arguments, and the writer fs is the one the
            // header and row calls below write through.
            Location.CreateNewLocationFile(path, ref s, ref fs);
            Location loc = new Location();
            // Header part 1, the column header and header part 2 are written in this order, ahead
            // of the single data row.
            loc.CreateHeaderPart1(fs, 1, DateTime.Now);
            loc.WriteColumnHeader(fs, true, 1, 1003, 1, 1, 0, "Temp C(1)");
            loc.CreateHeaderPart2(fs);
            loc.SerialWrite(fs, DateTime.Now, DateTime.Now, new[] { 21.5 });
            // Closing the writer flushes the file, so it is complete on disk before the path is
            // returned.
            fs.Close();
            return path;
        }

        /// <summary>Runs show on this thread while a timer plays the user's part in the open forms.</summary>
        private static void WithUser(Action user, Action show)
        {
            // A Windows Forms timer ticks on the message loop of the thread that started it, so
            // Tick still fires while show blocks inside a modal ShowDialog loop. The user callback
            // runs every 200 ms until then, so it must guard itself against acting twice.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) => user();
                timer.Start();
                // Disposing the timer at the end of the using block stops the ticks once show
                // returns.
                show();
            }
        }

        [Fact]
        public void CancelInStartLogLeavesTheCurrentLocation()
        {
            string root = NewFolder();
            string porch = NewLocation(root, "Porch");
            // With the Text auto-name mode, the dialog proposes a new name beside the existing
            // Porch file, and the assertion below expects Porch 2.loc.
            new WolfRegistry("Logger").WriteRegistryItem("autonamemode", (int)AutoNameControl.AutoNameModeTypes.Text);
            WolfSettings settings = new WolfSettings();
            settings.LoggerSettings.RootSitePath = root;
            settings.LoggerSettings.LocationName = porch;
            string proposed = null;
            OnOwnThread(() =>
            {
                // While it is open, the dialog writes its proposed name into
                // settings.LoggerSettings.LocationName, and the timer reads that value just before
                // pressing Cancel.
                StartLogger dialog = new StartLogger(settings, new WolfLoggerControl(null, settings, null), StartLogMode.Trend);
                WithUser(() =>
                {
                    // The null check on proposed makes the capture and the Cancel click happen
                    // once, on the first tick that finds the dialog visible.
                    if (dialog.Visible && proposed == null)
                    {
                        proposed = settings.LoggerSettings.LocationName;
                        Field<Button>(dialog, "buttonCancel").PerformClick();
                    }
                }, () => Assert.Equal(DialogResult.Cancel, dialog.ShowDialog()));
            });
            Assert.Equal(root + "Porch 2.loc", proposed);
            // Cancel must restore both the in-memory setting and the stored one: a fresh
            // WolfSettings still reads back the Porch path.
            Assert.Equal(porch, settings.LoggerSettings.LocationName);
            Assert.Equal(porch, new WolfSettings().LoggerSettings.LocationName);
        }

        [Fact]
        public void BackupAndExportGoToTheRemovableDriveFolder()
        {
            string root = NewFolder();
            string card = NewFolder();
            // The backup reads its folders from the registry: the site root, and a temporary
            // folder given as the removable media, which GetRemovableMedia(true) must then report
            // first.
            new WolfRegistry("Application").WriteRegistryItem("RootSiteFolder", root);
            new WolfRegistry("Hardware").WriteRegistryItem("removablemedia", card);
            WolfRegistry backup = new WolfRegistry("Backup");
            Directory.CreateDirectory(root + "Site1");
            NewLocation(root + "Site1" + Path.DirectorySeparatorChar, "Kitchen");
            try
            {
                // Ctrl+K (togglebackup) turns the backup on where its folder is valid; a stopped
                // log (DoBackup) copies the newest location there, in its site folder.
                BackupManager bm = new BackupManager(new WolfSettings(), null);
                Assert.Equal(card, DirectoryRelated.GetRemovableMedia(true)[0]);
                Assert.True(bm.BackupPathValid);
                // Toggling, as Ctrl+K does, only turns the backup on if it started disabled; the
                // finally block writes enabled=false so the next run starts the same way.
                bm.BackupEnabled = !bm.BackupEnabled;
                Assert.True(bm.OkToBackup);
                Assert.True(bm.BackupMostRecentFile(0));
                Assert.True(File.Exists(card + "Site1/Kitchen.loc"));

                // Export Data offers the drive and writes the location's CSV there.
                OnOwnThread(() =>
                {
                    ExportData export = new ExportData();
                    bool pressed = false;
                    WithUser(() =>
                    {
                        // The click waits until the destination combo box has been filled, and
                        // pressed keeps it to one press.
                        if (!pressed && Field<ComboBox>(export, "comboBoxExportTo").Items.Count > 0)
                        {
                            pressed = true;
                            Field<Button>(export, "buttonExport").PerformClick();
                        }
                        // This check runs on every tick, so the dialog closes on the first tick
                        // after the info label reads Complete, and that ends ShowDialog.
                        if (Field<Label>(export, "labelInfo").Text.StartsWith("Complete"))
                        {
                            export.Close();
                        }
                    }, () => export.ShowDialog());
                    // An empty error label means the export reported no error.
                    Assert.Equal("", Field<Label>(export, "labelError").Text);
                });
                Assert.StartsWith("Date/Time,Temp C(1)", File.ReadAllText(card + "Site1/Kitchen.csv"));
            }
            finally
            {
                // Clearing removablemedia and disabling the backup in finally keeps later tests
                // away from this temporary folder, even when an assertion fails.
                new WolfRegistry("Hardware").WriteRegistryItem("removablemedia", "");
                backup.WriteRegistryItem("enabled", false);
            }
        }

        [Fact]
        public void TimedLogAsksOverwriteOrAppendOnce()
        {
            WolfSettings settings = new WolfSettings();
            settings.LoggerSettings.LocationName = NewLocation(NewFolder(), "Hall");
            // With auto-append off, the existing Hall file makes the logger ask, in an
            // OverwriteLocation dialog, whether to overwrite or append.
            settings.LoggerSettings.AutoAppendTrendLog = false;
            WolfLoggerControl logger = new WolfLoggerControl(null, settings, null);
            int asked = 0;
            OverwriteLocation last = null;
            OnOwnThread(() => WithUser(() =>
            {
                OverwriteLocation question = Application.OpenForms.OfType<OverwriteLocation>().FirstOrDefault();
                // Comparing with last counts each dialog instance once, even though the timer sees
                // it on several ticks; a second instance would raise asked to 2.
                if (question != null && question.Visible && question != last)
                {
                    asked++;
                    last = question;
                    Field<Button>(question, "buttonAppend").PerformClick();
                }
            }, () =>
            {
                string message;
                // WaitWhileLogging asks once, then starts the trend log, whose checks ask again.
                Assert.True(logger.CheckLocationExists(true, StartLogMode.Trend, out message));
                // The pause gives the trend log started by the first check time to run before the
                // second check.
                Pump(1500);
                Assert.True(logger.CheckLocationExists(true, StartLogMode.Trend, out message));
            }));
            Assert.Equal(1, asked);
        }

        [Fact]
        public void CrashRecoveryRestartsTheLogInTheSameLocationWithNoDialog()
        {
            bool startdialog = false;
            // The first callback plays the user on each tick: it completes the Simulate Probe
            // dialog, and it records and closes any Start Log dialog that appears.
            MainWindowTests.BehindTheCheck(form =>
            {
                SimulateProbe simulate = Application.OpenForms.OfType<SimulateProbe>().FirstOrDefault();
                if (simulate != null && simulate.Visible)
                {
                    Field<Button>(simulate, "buttonAdd").PerformClick();
                    Field<Button>(simulate, "buttonOK").PerformClick();
                }
                StartLogger start = Application.OpenForms.OfType<StartLogger>().FirstOrDefault();
                if (start != null)
                {
                    startdialog = true;
                    start.Close();
                }
            }, (form, main) =>
            {
                WolfActionProcessor actions = Field<WolfActionProcessor>(main, "_wolfactions");
                actions.Execute("probe", "simulateprobe");
                Pump(4000);
                actions.Execute("probe.bypassstabilization");

                // A log runs (stamped with the probes' tag and LogRecovery), then the program
                // dies: the core's log is gone, LogRecovery stays.
                WolfSettings settings = Field<WolfSettings>(actions, "_wolfsettings");
                string location = NewFolder() + "Attic.loc";
                settings.LoggerSettings.LocationName = location;
                // A 60 second trend interval keeps the rows written during the 4 second pause few,
                // so the count before recovery can be compared exactly after it.
                settings.LoggerSettings.LogIntervalTrend_Secs = 60;
                Assert.True(actions.Execute("logger.starttrendlog.noui"));
                Pump(4000);
                // Stopping only the core's log leaves the LogRecovery flag at 1, as the assertion
                // two lines down checks, which is the state a crash leaves behind.
                actions.WolfCoreProcessor.SafeFunctionCall("Logger", "StopLog");
                // rows is taken before recovery, so the resumed log can be shown to add exactly
                // one row to the same file (rows + 1) instead of starting a new one.
                int rows = File.ReadAllLines(location).Length;
                Assert.Equal(1, new WolfRegistry("Logger").GetRegistryItem("LogRecovery", 0));

                // The recovery the restart schedules.
                Call(actions, "DoLoggerRecovery");
                Pump(4000);
                Response status = actions.WolfCoreProcessor.SafeFunctionCall("Logger", "GetStatus");
                Assert.Equal("logging", status.GetData("status"));
                // Backslashes are turned into forward slashes before comparing, so either
                // separator in the reported path matches.
                Assert.Equal(location, status.GetData("location").Replace('\\', '/'));
                Assert.Equal(rows + 1, File.ReadAllLines(location).Length);
                actions.WolfCoreProcessor.SafeFunctionCall("Logger", "StopLog");
                // The flag is cleared at the end so that a later window start does not try to
                // recover this log.
                new WolfRegistry("Logger").WriteRegistryItem("LogRecovery", 0);
            });
            // Recovery must resume with no Start Log dialog; startdialog is set by the first
            // callback if such a dialog ever opened.
            Assert.False(startdialog);
        }
    }
}
