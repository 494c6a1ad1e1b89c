using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSense;
using com.PrineRex.WolfSenseStart;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.WolfSense
{
    /// <summary>
    /// The start of the main program: the splash's checks (Initializer) in the test folder, which
    /// holds WolfSense.exe, Modes\standard.sxm and the core stand-in as the install folder does,
    /// and the registration that refuses every code.
    /// </summary>
    public class StartTests
    {
        /// <summary>The steps of a new Initializer up to the first fatal one or the launch.</summary>
        public static string RunChecks()
        {
            Initializer init = new Initializer();
            for (int step = 0; step < 20; step++)
            {
                Initializer.Actions action = init.Process();
                if (action == Initializer.Actions.FatalAbort)
                {
                    return init.errorcode;
                }
                if (action == Initializer.Actions.LaunchApplication)
                {
                    return "launch";
                }
            }
            return "none";
        }

        /// <summary>Runs the checks with the program's files named moved out of its folder.</summary>
        private static string RunChecksWithout(params string[] files)
        {
            string app = new Initializer().AppPath.Replace('\\', '/');
            string aside = NewFolder();
            foreach (string f in files)
            {
                File.Move(app + f, aside + Path.GetFileName(f));
            }
            try
            {
                return RunChecks();
            }
            finally
            {
                foreach (string f in files)
                {
                    File.Move(aside + Path.GetFileName(f), app + f);
                }
            }
        }

        [Fact]
        public void EachMissingPieceStopsTheStartWithItsCode()
        {
            Assert.Equal("SX13", RunChecksWithout("Modes/standard.sxm"));
            Assert.Equal("SX17", RunChecksWithout("WolfCorePC.dll", "wolfcorepc.dll"));

            // Everything in place: the registration check is the one that stops it.
            Assert.Equal("SX611", RunChecks());
            Assert.True(Directory.Exists(new WolfPaths().SettingsFolder));

            // A data folder that can not be written to.
            MemoryManager mm = new MemoryManager(new WolfSettings());
            string root = mm.RootSiteFolder;
            string locked = NewFolder();
            Directory.CreateDirectory(locked + "memtest.tmp");
            mm.RootSiteFolder = locked;
            try
            {
                Assert.Equal("SX882", RunChecks());
            }
            finally
            {
                mm.RootSiteFolder = root;
            }
        }

        [Fact]
        public void AMadeUpCodeIsRefusedAndClosingTheDialogEndsTheStart()
        {
            string error = null;
            OnOwnThread(() =>
            {
                WolfSenseForm form = MainWindowTests.StartRefused(dialog =>
                {
                    Field<TextBox>(dialog, "textBox1").Text = "abcd-1234-efgh";
                    Field<Button>(dialog, "button1").PerformClick();
                    error = Field<Label>(dialog, "labelError").Text;
                });
                // Without the splash's OK there is no main window, and the program's run of the
                // form ends as it starts.
                Assert.Null(Field<object>(form, "_mainwindow"));
                using (Timer guard = new Timer { Interval = 5000 })
                {
                    guard.Tick += (s, e) => Application.ExitThread();
                    guard.Start();
                    Application.Run(form);
                }
                Assert.True(form.IsDisposed);
            });
            Assert.Equal("Invalid serial number.", error);
            Assert.False(new WolfApplicationInfo().ValidSerial());
        }
    }
}
