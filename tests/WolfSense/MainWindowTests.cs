using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSense;
using com.PrineRex.WolfSenseStart;
using com.PrineRex.WolfSenseUserInterface;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.WolfSense
{
    /// <summary>
    /// The main window behind the registration check: WolfSenseForm as the program starts it,
    /// its splash refusing the code, then the construction that the form runs after the splash.
    /// </summary>
    public class MainWindowTests
    {
        private static readonly string[] Tabs = { "Live", "Graph", "MinMaxAvg", "Review", "Locations", "Documents", "Notes", "Tips", "Apps" };

        /// <summary>
        /// Starts WolfSenseForm as Program does; user acts in the registration dialog, which is
        /// then closed: the splash ends without OK.
        /// </summary>
        public static WolfSenseForm StartRefused(Action<RegistrationCode> user)
        {
            WolfRegistry ui = new WolfRegistry("UI");
            ui.WriteRegistryItem("WSLAPConfig", true);
            ui.WriteRegistryItem("WSLAPBTConfig", true);
            WolfSenseStart splash = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    splash = Application.OpenForms.OfType<WolfSenseStart>().FirstOrDefault() ?? splash;
                    RegistrationCode dialog = Application.OpenForms.OfType<RegistrationCode>().FirstOrDefault();
                    if (dialog != null)
                    {
                        user(dialog);
                        dialog.Close();
                    }
                };
                timer.Start();
                WolfSenseForm form = new WolfSenseForm();
                // Under Mono the closing splash's step timer is enabled again by the tick that
                // closed it: it would ask for the code once more.
                Field<Timer>(splash, "timerInitialize").Enabled = false;
                return form;
            }
        }

        /// <summary>
        /// Runs body on a thread of its own with the main window built as WolfSenseForm builds it
        /// after its splash, behind the refused registration, in a TMPDIR of its own (the core
        /// looks for a BLE server's pipe there: none here). Every 200 ms the Welcome is closed and
        /// user runs, while the window starts and body runs; the window is closed after body.
        /// </summary>
        public static void BehindTheCheck(Action<WolfSenseForm> user, Action<WolfSenseForm, WolfSenseMainWindow> body)
        {
            string tmp = Environment.GetEnvironmentVariable("TMPDIR");
            Environment.SetEnvironmentVariable("TMPDIR", NewFolder());
            try
            {
                OnOwnThread(() =>
                {
                    WolfSenseForm form = StartRefused(dialog => { });
                    // The splash's checks before the registration, as a registered start runs them.
                    Assert.Equal("SX611", StartTests.RunChecks());
                    using (Timer timer = new Timer { Interval = 200 })
                    {
                        timer.Tick += (s, e) =>
                        {
                            Application.OpenForms.OfType<Welcome>().FirstOrDefault()?.Close();
                            user(form);
                        };
                        timer.Start();
                        Call(form, "StartMainWindow");
                        form.Show();
                        Pump(500);
                        try
                        {
                            body(form, Field<WolfSenseMainWindow>(form, "_mainwindow"));
                        }
                        finally
                        {
                            // The notes monitors poll their folders for the program's life: a
                            // closed window's would invoke on it when its folder's files change.
                            foreach (NoteBar bar in Descendants(form).OfType<NoteBar>())
                            {
                                typeof(NoteBar).GetField("_monitorthreadrunning", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(bar, false);
                            }
                            // Its reading thread would go on taking the core's readings from
                            // the next window of this process.
                            Field<WolfActionProcessor>(Field<WolfSenseMainWindow>(form, "_mainwindow"), "_wolfactions").KillReadingsThread();
                            form.Close();
                            Pump(1000);
                        }
                    }
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("TMPDIR", tmp);
            }
        }

        /// <summary>The texts shown on the control and inside it.</summary>
        private static string Shown(Control c)
        {
            return c.Text + " " + string.Join(" ", c.Controls.Cast<Control>().Select(Shown));
        }

        [Fact]
        public void BehindTheCheckTheWindowRunsItsTabsToolbarMenuAndASimulatedProbe()
        {
            string tmp = Environment.GetEnvironmentVariable("TMPDIR");
            // The core looks for a BLE server's pipe in TMPDIR: none here.
            Environment.SetEnvironmentVariable("TMPDIR", NewFolder());
            OnOwnThread(() =>
            {
                WolfSenseForm form = StartRefused(dialog => { });
                // The splash's checks before the registration, as a registered start runs them.
                Assert.Equal("SX611", StartTests.RunChecks());
                using (Timer user = new Timer { Interval = 200 })
                {
                    user.Tick += (s, e) =>
                    {
                        Welcome welcome = Application.OpenForms.OfType<Welcome>().FirstOrDefault();
                        welcome?.Close();
                        SimulateProbe simulate = Application.OpenForms.OfType<SimulateProbe>().FirstOrDefault();
                        if (simulate != null)
                        {
                            Field<Button>(simulate, "buttonAdd").PerformClick();
                            Field<Button>(simulate, "buttonOK").PerformClick();
                        }
                    };
                    user.Start();
                    Call(form, "StartMainWindow");
                    form.Show();
                    Pump(500);

                    WolfSenseMainWindow main = Field<WolfSenseMainWindow>(form, "_mainwindow");
                    WindowPanelControl windows = Field<WindowPanelControl>(main, "_windowcontrol");
                    Assert.Equal(Tabs, Field<ArrayList>(windows, "_friendlynames").Cast<string>());
                    Assert.Equal("Live", windows.CurrentWindow);

                    // Each tab's toolbar icon opens it.
                    WolfBar bar = Field<WolfBar>(main, "_wolfbar");
                    ArrayList icons = Field<ArrayList>(bar, "_allmenus");
                    foreach (string tab in Enumerable.Reverse(Tabs))
                    {
                        WolfBarMenuInfo icon = icons.Cast<WolfBarMenuInfo>().Single(i => i.action == "window.show." + tab);
                        Assert.Contains(Field<Panel>(bar, "panelIcons").Controls.OfType<Label>(), l => l.Text == icon.text);
                        bar.GetType().GetMethod("menu_PictureButtonClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(bar, new object[] { bar, new PictureButtonArgs(icon.id) });
                        Pump(600);
                        Assert.Equal(tab, windows.CurrentWindow, StringComparer.OrdinalIgnoreCase);
                    }

                    // The text menu runs its commands.
                    MenuStrip menu = Field<MenuStrip>(form, "menuStripText");
                    Assert.Equal(new[] { "File", "View", "Probe", "Log", "Calibration", "Tools", "Help" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    ToolStripMenuItem view = (ToolStripMenuItem)menu.Items[1];
                    view.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Locations").PerformClick();
                    Assert.Equal("Locations", windows.CurrentWindow, StringComparer.OrdinalIgnoreCase);
                    view.DropDownItems[0].PerformClick();

                    // Ctrl+X opens the probe simulator; the probe added there reads on the Live tab.
                    Message msg = new Message();
                    Assert.True((bool)form.GetType().GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(form, new object[] { msg, Keys.Control | Keys.X }));
                    Pump(4000);
                    Control live = Field<Control>(main, "_readings");
                    string first = Shown(live);
                    Assert.Contains("CO2", first);
                    Assert.Contains("ppm", first);
                    Pump(3000);
                    Assert.NotEqual(first, Shown(live));

                    // Closing the window (its close box) shuts down through system.applicationexit.
                    form.Close();
                    Pump(1000);
                    Assert.True(form.IsDisposed);
                    WolfRegistry os = new WolfRegistry("OS");
                    Assert.Equal(0, os.GetRegistryItem("PID", -1));
                    Assert.False(os.GetRegistryBool("AutoRestart", true));
                }
            });
            Environment.SetEnvironmentVariable("TMPDIR", tmp);
        }
    }
}
