/*
 * Drives the experiment wizards end to end, the way a user clicks through them. Run starts the
 * main window on a thread of its own, adds a simulated probe by filling the SimulateProbe dialog
 * from a timer, chooses a fresh site, and then invokes a private method of the action processor by
 * reflection. While that method runs, a second timer plays a queue of Steps, built by On, Until,
 * Entries, Next and Measure; each Step fires once, in order, when its condition holds. After Run
 * returns, a test reads the newest .exp results file through Results and compares its values,
 * parsed by Number, with the readings that Measure collected from the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using com.PrineRex.Analysis;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSense;
using com.PrineRex.WolfSenseUserInterface;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.Analysis
{
    /// <summary>
    /// The experiments behind the registration check and behind their licence check: each starts
    /// at what a passed check runs (DoVentCalAR..., the GO of DoDuctCal's and DoHoodCal's splash),
    /// with the definitions of Experiments/ and simulated probes, as a user goes through them.
    /// </summary>
    public class ExperimentTests
    {
        /// <summary>A user's step: when the condition holds, the action runs once.</summary>
        private class Step
        {
            /// <summary>
            /// Polled on every tick of Run's step timer. Only the step at the head of the queue is
            /// checked, so a later step never fires before an earlier one, even if its condition
            /// already holds.
            /// </summary>
            public Func<bool> When;
            /// <summary>
            /// Posted to the form's thread by Run once When holds, with the step dequeued at the
            /// same moment, so it runs at most once.
            /// </summary>
            public Action Act;
        }

        /// <summary>
        /// Takes the last open form of that type, so when a page opens again the newest instance
        /// wins. Returns null when none is open.
        /// </summary>
        private static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        private static Step On<T>(Action<T> act) where T : Form
        {
            // Open<T> is looked up again inside Act rather than captured, so the action gets
            // whichever form of that type is open when the posted action finally runs. A form that
            // exists but is hidden does not satisfy the condition.
            return new Step { When = () => Open<T>() != null && Open<T>().Visible, Act = () => act(Open<T>()) };
        }

        /// <summary>
        /// With no action this is a pure wait: the queue is held until the condition holds, and
        /// then nothing is done.
        /// </summary>
        private static Step Until(Func<bool> when, Action act = null)
        {
            return new Step { When = when, Act = act ?? (() => { }) };
        }

        /// <summary>Clicks the visible button of that text on the form.</summary>
        private static void Press(Control c, string text)
        {
            // First throws when no visible, enabled button matches, which fails the step.
            // Ampersands are removed before comparing, so a button labelled "&OK" matches "OK".
            Button b = Descendants(c).OfType<Button>().First(x => x.Visible && x.Enabled && x.Text.Replace("&", "") == text);
            b.PerformClick();
        }

        /// <summary>
        /// Values are matched by position to the wizard's _datafields list. A null value leaves
        /// that field untouched, so a later Entries can fill only some fields of a page already
        /// filled once. Combo boxes take the value as SelectedItem; every other control takes it as
        /// Text.
        /// </summary>
        private static Step Entries(params string[] values)
        {
            return On<GenericExperimentWizard>(w =>
            {
                ArrayList fields = Field<ArrayList>(w, "_datafields");
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] == null) continue;
                    if (fields[i] is ComboBox) ((ComboBox)fields[i]).SelectedItem = values[i];
                    else ((Control)fields[i]).Text = values[i];
                }
            });
        }

        private static Step Next()
        {
            // The button's own current text is read and pressed, so this follows whatever the Next
            // button is labelled at that moment.
            return On<GenericExperimentWizard>(w => Press(w, Field<Button>(w, "buttonNext").Text));
        }

        /// <summary>
        /// Starts the main window as WolfSenseForm builds it behind the refused registration,
        /// adds a simulated probe of that type, selects a location, then runs the action processor's method; each
        /// timer tick plays the next user step whose condition holds.
        /// </summary>
        private static void Run(string probe, string method, params Step[] user)
        {
            // Every window of a run lives on this thread. Exceptions, including failed asserts,
            // come back to the calling test.
            OnOwnThread(() =>
            {
                // The main window as it stands behind a refused registration; the callback ignores
                // the dialog it is given.
                WolfSenseForm form = WolfSense.MainWindowTests.StartRefused(dialog => { });
                Queue<Step> steps = new Queue<Step>(user);
                // Checked every 250 ms; it is started only just before the experiment method, so
                // no step fires during setup.
                using (Timer timer = new Timer { Interval = 250 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // A Welcome window is closed on every tick whenever one appears, so it
                        // never blocks a step.
                        Open<Welcome>()?.Close();
                        // Posted: Mono ticks a timer again only once its tick has returned, and
                        // an action may open a modal dialog.
                        if (steps.Count > 0 && steps.Peek().When())
                        {
                            form.BeginInvoke(steps.Dequeue().Act);
                        }
                    };
                    // StartMainWindow is private and is called before the form is shown; the short
                    // pump lets the window finish building.
                    Call(form, "StartMainWindow");
                    form.Show();
                    Pump(500);
                    // The action processor is reached through two private fields in turn: the
                    // form's _mainwindow, then its _wolfactions.
                    WolfActionProcessor ap = Field<WolfActionProcessor>(Field<WolfSenseMainWindow>(form, "_mainwindow"), "_wolfactions");
                    // This timer is started before Execute because the dialog it fills is opened
                    // by that call. Once the dialog is found, the timer stops itself, so it fills
                    // the dialog only once.
                    using (Timer add = new Timer { Interval = 300 })
                    {
                        add.Tick += (s, e) =>
                        {
                            SimulateProbe simulate = Open<SimulateProbe>();
                            if (simulate == null) return;
                            add.Stop();
                            // The probe type is chosen by its display text, then Add and OK are
                            // clicked on the same dialog.
                            Field<ComboBox>(simulate, "comboBoxProbeType").SelectedItem = probe;
                            Field<Button>(simulate, "buttonAdd").PerformClick();
                            Field<Button>(simulate, "buttonOK").PerformClick();
                        };
                        add.Start();
                        ap.Execute("probe", "simulateprobe", null, null);
                    }
                    // Gives the simulated probe time to come up before its stabilization is
                    // bypassed.
                    Pump(3000);
                    ap.Execute("probe", "bypassstabilization", null, null);
                    // The location chosen as SelectLocation chooses it, in a site of its own: the
                    // notes monitor of an earlier test's window (never stopped) would refresh on
                    // its closed window when files come and go in its site.
                    string site = "Site" + Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(MemoryManager.TheRootSiteFolder + site);
                    ap.WolfSettings.LoggerSettings.LocationName = MemoryManager.TheRootSiteFolder + site + "\\Tests.loc";
                    timer.Start();
                    // Looked up as a private, parameterless instance method of that name. The step
                    // timer keeps ticking while it runs, so every form the experiment opens is
                    // driven by the queue.
                    ap.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ap, null);
                    timer.Stop();
                    // A step whose condition never held stays in the queue and fails the test
                    // here.
                    Assert.Empty(steps);
                    // The logger's state is cached for 3 s: a log just stopped would still ask.
                    Pump(3500);
                    // Its reading thread would go on taking the core's readings from the next
                    // window of this process.
                    ap.KillReadingsThread();
                    // The window is closed and then pumped, so it is gone before the next test's
                    // window starts.
                    form.Close();
                    Pump(1000);
                }
            });
        }

        /// <summary>The summary and detail values of the newest results file of that folder.</summary>
        private static Dictionary<string, string> Results(string folder, DateTime since)
        {
            // Files written more than one second before since are ignored; with since at
            // 10:00:05.4, a file stamped 10:00:04.5 still counts. Of those left, the one written
            // last is taken, and Last throws when none is left.
            string file = Directory.GetFiles(MemoryManager.TheRootSiteFolder + folder, "*.exp")
                .Where(f => File.GetLastWriteTime(f) >= since.AddSeconds(-1)).OrderBy(File.GetLastWriteTime).Last();
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Dictionary<string, string> values = new Dictionary<string, string>();
            // Every data element at any depth is read. The name is trimmed and the unit, when
            // present, is appended after a space: text 12.5 with unit m/s gives "12.5 m/s". A
            // later element with the same name replaces an earlier one.
            foreach (XmlElement d in doc.SelectNodes("//data"))
            {
                values[d.GetAttribute("name").Trim()] = d.InnerText + (d.GetAttribute("unit").Length > 0 ? " " + d.GetAttribute("unit") : "");
            }
            return values;
        }

        private static double Number(string value)
        {
            // Only the first word is parsed, with the current culture and NumberStyles.Any, so
            // group separators are accepted: "3,000 ppm" gives 3000 where the comma groups
            // thousands.
            return double.Parse(value.Split(' ')[0], NumberStyles.Any, CultureInfo.CurrentCulture);
        }

        private static Step Measure(List<double> read)
        {
            return On<HoodCalMeasure>(m =>
            {
                // The form's private grid holds the measure points and the readings taken at them.
                AirVelocityMeasurementGrid grid = Field<AirVelocityMeasurementGrid>(m, "airVelocityMeasurementGrid1");
                // Each point is measured, then Next; Next on the last point completes the test.
                for (int i = 0; i < grid.MeasurePoints.Count; i++)
                {
                    // Each pass measures the current point and then presses Next, so the count of
                    // points is read again on every pass.
                    Raise(grid, "linkLabelMeasure_Click");
                    Raise(m, "buttonNext_Click_1");
                }
                // Only points marked Measured are collected, with the velocity recorded for each.
                read.AddRange(grid.MeasurePoints.Cast<AirVelocityMeasurePoint>().Where(p => p.Measured).Select(p => p.Data.Velocity));
            });
        }

        private static void DeleteTemplates(string prefix)
        {
            // Templates are .inf files in the experiment definition folder whose names start with
            // the prefix, such as "DUCT-" or "HOOD-".
            foreach (string f in Directory.GetFiles(new WolfPaths().ExperimentDefinitionFolder, prefix + "*.inf"))
            {
                File.Delete(f);
            }
        }

        [Fact]
        public void DuctCalTakesTheMetricSizeInCentimetres()
        {
            // 80 cm is 31.5 in, 60 cm is 23.6 in.
            Assert.Equal(6, DuctCal.NumPointsRequiredRECT(80, true));
            Assert.Equal(6, DuctCal.NumPointsRequiredCIRC(3, 60, true));
        }

        [Fact]
        public void DuctCalOfATenByTenInchDuctGivesThePointsMeanAndItsFlowAndItsTemplateReloads()
        {
            // The first run starts with no saved duct template; the second run depends on the one
            // that the first run saves.
            DeleteTemplates("DUCT-");
            DateTime start = DateTime.Now;
            List<double> read = new List<double>();
            // A 10 by 10 inch rectangular, equal-area duct, averaged over 1 reading, with
            // numericUpDown3 set to 3. After the setup page closes, the wizard's Next is pressed
            // once, and then the grid is measured.
            Run("AS-201/202A Air Velocity Probe", "DoDuctCal",
                On<AddOnSplash>(s => Raise(s, "buttonGO_Click")),
                Entries("TestDuct", "Tester"),
                Next(),
                On<DuctCalSetup>(d =>
                {
                    Field<ComboBox>(d, "comboBoxUnits").SelectedItem = "Imperial";
                    Field<RadioButton>(d, "radioButtonRectangle").Checked = true;
                    Field<ComboBox>(d, "comboBoxMethod").SelectedItem = "Equal Area";
                    Field<NumericUpDown>(d, "numericUpDown1").Value = 10;
                    Field<NumericUpDown>(d, "numericUpDown2").Value = 10;
                    Field<NumericUpDown>(d, "numericUpDownAverage").Value = 1;
                    Field<NumericUpDown>(d, "numericUpDown3").Value = 3;
                    Press(d, Field<Button>(d, "buttonNext").Text);
                }),
                Until(() => Open<DuctCalSetup>() == null, () => Press(Open<GenericExperimentWizard>(), "Next >>")),
                Measure(read),
                On<ExperimentResults>(r => r.Close()));
            // The equal-area layout of this duct gives nine points, each measured once.
            Assert.Equal(9, read.Count);
            Dictionary<string, string> results = Results("DuctCal Tests", start);
            // The computed duct velocity must equal the mean of the readings to within 0.006.
            Assert.Equal(read.Average(), Number(results["Computed Duct Velocity"]), 0.006);
            // The expected flow multiplies the mean by 60, by the 100 square inches of the 10 by
            // 10 duct and by 0.00694444. It is compared to three decimal places.
            Assert.Equal(read.Average() * 60 * 100 * 0.00694444, Number(results["Computed Volume Flow"]), 3);
            Assert.Equal("9", results["Number of Points Checked"]);

            // The saved template fills the duct page of the next run.
            decimal reloaded = 0, diameters = 0;
            string name = null;
            // Stored values from the first run are overwritten with 0 and another description, so
            // the 10 read back below can only have come from the template.
            ExperimentRegistry.WriteItem("ductsize1", 0.0);
            ExperimentRegistry.WriteItem("duct_descript", "OtherDuct");
            // The second run opens the saved TestDuct template, reads the name field and the duct
            // page, and then backs out twice without measuring.
            Run("AS-201/202A Air Velocity Probe", "DoDuctCal",
                On<AddOnSplash>(s => Raise(s, "buttonGO_Click")),
                On<LoadPreviousExperiment>(l =>
                {
                    Field<ListBox>(l, "listBox1").SelectedItem = "TestDuct";
                    Press(l, Field<Button>(l, "buttonNext").Text);
                }),
                On<GenericExperimentWizard>(w =>
                {
                    name = ((Control)Field<ArrayList>(w, "_datafields")[0]).Text;
                    Press(w, Field<Button>(w, "buttonNext").Text);
                }),
                On<DuctCalSetup>(d =>
                {
                    reloaded = Field<NumericUpDown>(d, "numericUpDown1").Value;
                    diameters = Field<NumericUpDown>(d, "numericUpDown3").Value;
                    Press(d, Field<Button>(d, "buttonBack").Text);
                }),
                Until(() => Open<DuctCalSetup>() == null, () => Press(Open<GenericExperimentWizard>(), Field<Button>(Open<GenericExperimentWizard>(), "buttonBack").Text)));
            Assert.Equal(10m, reloaded);
            Assert.Equal(3m, diameters);
            Assert.Equal("TestDuct", name);
            DeleteTemplates("DUCT-");
        }

        [Fact]
        public void HoodCalGivesVelocityFlowAndFailedPointsInMetricAndInCfmWhenTheProbeReadsMetersPerSecond()
        {
            DeleteTemplates("HOOD-");
            // Each array holds, in order: the units, the four sizes entered at positions 4 to 7,
            // the expected velocity unit and the expected flow unit.
            foreach (string[] run in new[] { new[] { "Metric", "60", "60", "20", "30", "m/s", "l/min" }, new[] { "Imperial", "24", "24", "8", "12", "ft/min", "cfm" } })
            {
                DateTime start = DateTime.Now;
                List<double> read = new List<double>();
                Run("AS-201/202A Air Velocity Probe", "DoHoodCal",
                    On<AddOnSplash>(s => Raise(s, "buttonGO_Click")),
                    Entries(run[0], "", "Tester", null, run[1], run[2], run[3], run[4], "1", "0", "0.01", "20", "20", "45", "1000"),
                    Next(), Next(), Next(),
                    Measure(read),
                    On<ExperimentResults>(r => r.Close()));
                Dictionary<string, string> results = Results("HoodCal Tests", start);
                double average = Number(results["Overall Average Velocity"]);
                // The unit word after the number must match the unit system of the run.
                Assert.Equal(run[5], results["Overall Average Velocity"].Split(' ')[1]);
                Assert.Equal(read.Average(), average, 0.006);
                // The test expects every point that was read to be counted as failed.
                Assert.Equal(read.Count.ToString(), results["Number of Points Failed"]);
                // Metric: 0.6 × 0.6 × 60000 = 21600; imperial: 2 × 2 = 4. A mean of 1.5 would then
                // give an expected flow of 32400 and 6.
                double area = run[0] == "Metric" ? 0.6 * 0.6 * 60000 : 2 * 2;
                Assert.Equal(run[6], results["Volume Flow Rate"].Split(' ')[1]);
                Assert.Equal(read.Average() * area, Number(results["Volume Flow Rate"]), 0.006);
                Assert.True(Number(results["Volume Flow Rate"]) > 0);
            }
        }

        [Fact]
        public void VentCalAirRatioRefusesAMissingRoomSizeThenGivesFiftyPercentOutdoorAir()
        {
            DateTime start = DateTime.Now;
            string refused = null;
            // Height, width and length are first left blank, so moving on raises an Error box. Its
            // text is kept, then a message box is dismissed with OK, the room is filled as 30, 20
            // and 10, and the wizard goes on to the results.
            Run("DSII", "DoVentCalAR",
                Entries("Imperial", "Tester", null, "", "", "", "", "5", "people", "400", "700", "1000", "1000"),
                Next(), Next(),
                Until(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "Error"), () =>
                {
                    // The newest form titled Error; its private msgbox_text field holds the
                    // message it shows.
                    Form box = Application.OpenForms.Cast<Form>().Last(f => f.Text == "Error");
                    refused = Field<string>(box, "msgbox_text");
                    Press(box, "OK");
                }),
                On<WolfMessageBox>(m => Press(m, "OK")),
                Entries(null, null, null, "30", "20", "10"),
                Next(), Next(),
                On<ExperimentResults>(r => r.Close()));
            Assert.Contains("You must enter either a room volume or the height, width and length.", refused);
            Dictionary<string, string> results = Results("VentCal Tests", start);
            // With these entries the results must give exactly 50.00 % outdoor air.
            Assert.Equal("50.00 %", results["Percent Outdoor Air"]);
        }

        [Fact]
        public void VentCalEquilibriumCollectsTheSettledCo2AndGivesAirChanges()
        {
            DateTime start = DateTime.Now;
            Run("DSII", "DoVentCalEQ",
                Entries("Imperial", "Tester", null, "30", "20", "10", "", "5", "people", "160", "Office work (1.2)", "400"),
                Next(), Next(),
                On<VentCalAction>(a => { }),
                Until(() => Field<Button>(Open<VentCalAction>(), "buttonNext").Enabled, () => Press(Open<VentCalAction>(), "Next >>")),
                Until(() => Open<VentCalAction>() != null && Field<int>(Open<VentCalAction>(), "_actioncursor") == 2 && Field<Button>(Open<VentCalAction>(), "buttonNext").Enabled,
                    () => Press(Open<VentCalAction>(), "Next >>")),
                On<ExperimentResults>(r => r.Close()));
            Dictionary<string, string> results = Results("VentCal Tests", start);
            // At least one unit of time must be spent in equilibrium, with a CO2 spread of no more
            // than 50.
            Assert.True(Number(results["Time in Equilibrium"]) >= 1);
            Assert.InRange(Number(results["CO2 Range in Equilibrium"]), 0, 50);
            Assert.True(Number(results["Air Changes"]) > 0);
        }

        [Fact]
        public void VentCalTracerDecayLogsTheDecayAndGivesAirChanges()
        {
            DateTime start = DateTime.Now;
            Run("DSII", "DoVentCalTD",
                Entries("Imperial", "Tester", null, "30", "20", "10", "", "5", "people", "400", "2500"),
                Next(), Next(),
                // A location that holds data is overwritten when the user agrees.
                Until(() => Open<VentCalAction>() != null || Open<WolfMessageBox>() != null, () => { if (Open<WolfMessageBox>() != null) Press(Open<WolfMessageBox>(), "Yes"); }),
                Until(() => Field<Button>(Open<VentCalAction>(), "buttonNext").Enabled, () => Press(Open<VentCalAction>(), "Next >>")),
                Until(() => Field<int>(Open<VentCalAction>(), "_actioncursor") == 1 && Field<Button>(Open<VentCalAction>(), "buttonNext").Enabled, () => Press(Open<VentCalAction>(), "Next >>")),
                Until(() => Field<int>(Open<VentCalAction>(), "_actioncursor") == 2 && Field<Control>(Open<VentCalAction>(), "multiPlatformTextDisplayTop").Text == "Target reached. Stop releasing CO2.",
                    () => Press(Open<VentCalAction>(), "Next >>")),
                Until(() => Open<VentCalAction>() != null && Field<int>(Open<VentCalAction>(), "_actioncursor") == 6 && Field<Button>(Open<VentCalAction>(), "buttonNext").Enabled,
                    () => Press(Open<VentCalAction>(), "Next >>")),
                On<ExperimentResults>(r => r.Close()));
            Dictionary<string, string> results = Results("VentCal Tests", start);
            // The maximum is expected with a group separator and its unit, exactly as written.
            Assert.Equal("3,000 ppm", results["Maximum CO2"]);
            Assert.True(Number(results["Air Changes"]) > 0);
            // The results must name a logged data file that exists on disk.
            Assert.True(File.Exists(results["Source Data Path"]));
        }
    }
}
