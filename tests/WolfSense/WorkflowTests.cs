using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSense;
using com.PrineRex.WolfSenseUserInterface;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.WolfSense
{
    /// <summary>
    /// The surveys of the Tools menu behind the registration check, on a simulated AS-201 probe:
    /// the LEED and WELL workflow programs (WolfFlow\leed.sxm, well.sxm) and the job survey, each
    /// taking reading snapshots into the locations the user names.
    /// </summary>
    public class WorkflowTests
    {
        /// <summary>
        /// Starts the main window as WolfSenseForm does after its splash, adds a simulated AS-201
        /// probe in the Simulate Probe dialog and lets it settle; then clicks the Tools menu entry
        /// while a user answers each dialog in turn: a step acts once on a new visible form of its
        /// type. Returns the root of the sites and the dialogs left open after the entry returned.
        /// </summary>
        private static string[] RunTool(string entry, List<Tuple<Type, Action<Form>>> steps, out string root)
        {
            steps.Insert(0, Step<SimulateProbe>(d =>
            {
                Field<ComboBox>(d, "comboBoxProbeType").SelectedIndex = 5;   // AS-201/202A
                Field<Button>(d, "buttonAdd").PerformClick();
                Field<Button>(d, "buttonOK").PerformClick();
            }));
            string[] left = null;
            string sites = null;
            int next = 0;
            HashSet<Form> done = new HashSet<Form>();
            MainWindowTests.BehindTheCheck(form =>
            {
                if (next >= steps.Count) return;
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.GetType() == steps[next].Item1 && o.Visible && !done.Contains(o));
                if (f == null) return;
                done.Add(f);
                steps[next++].Item2(f);
            }, (form, main) =>
            {
                WolfActionProcessor actions = Field<WolfActionProcessor>(main, "_wolfactions");
                actions.Execute("probe", "simulateprobe");
                Pump(7000);

                MenuStrip menu = Field<MenuStrip>(form, "menuStripText");
                ToolStripMenuItem tools = (ToolStripMenuItem)menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Tools");
                tools.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == entry).PerformClick();
                Pump(1000);
                sites = actions.WolfSettings.LoggerSettings.RootSitePath;
                left = Application.OpenForms.Cast<Form>().Where(o => o.Visible && o != form).Select(o => o.Text).ToArray();
                // The user clears the simulated probe: the core keeps its probes for the next start.
                steps.Add(Step<SimulateProbe>(d => { Field<Button>(d, "buttonClear").PerformClick(); d.Close(); }));
                actions.Execute("probe", "simulateprobe");
            });
            Assert.Equal(steps.Count, next);
            root = sites;
            return left;
        }

        private static Tuple<Type, Action<Form>> Step<T>(Action<T> act) where T : Form
        {
            return Tuple.Create<Type, Action<Form>>(typeof(T), f => act((T)f));
        }

        private static void Next(Form f)
        {
            Field<Button>(f, "buttonNext").PerformClick();
        }

        /// <summary>The data rows of a .loc file.</summary>
        private static string[] Rows(string loc)
        {
            return File.ReadAllLines(loc).SkipWhile(l => l != "DATA").Skip(1).Where(l => l.Length > 0).ToArray();
        }

        [Theory]
        [InlineData("LEED Survey...", "LEED")]
        [InlineData("WELL Survey...", "WELL")]
        public void TheSurveyWorkflowTakesASnapshotAtTheLocationNamedInTheSiteNamed(string entry, string program)
        {
            string site = program + Guid.NewGuid().ToString("N").Substring(0, 8);
            string caption = null;
            string root;
            string[] left = RunTool(entry, new List<Tuple<Type, Action<Form>>>
            {
                Step<WorkFlow_Info>(f => { caption = f.Text; Next(f); }),
                Step<WorkFlow_TextPrompt>(f => { Field<TextBox>(f, "textBox1").Text = site; Next(f); }),
                Step<WorkFlow_TextPrompt>(f => { Field<TextBox>(f, "textBox1").Text = "Kitchen"; Next(f); }),
                Step<WorkFlow_Info>(Next),
                // The snapshot dialog comes and goes on its own, then the program asks for more.
                Step<Workflow_Question>(f => { Field<RadioButton>(f, "radioButton2").Checked = true; Next(f); }),
                Step<WorkFlow_Info>(Next),
            }, out root);

            Assert.Equal(program + " Survey", caption);
            Assert.Empty(left);
            Assert.Single(Rows(root + site + "/Kitchen.loc"));
            // The program run is the one set: workflow.select lists it as selected.
            using (Workflow_Select select = new Workflow_Select(null))
            {
                Assert.Equal(program + " (Selected)", Field<ListBox>(select, "listBoxPrograms").Items.Cast<string>().Single(n => n.EndsWith("(Selected)")));
            }
        }

        [Fact]
        public void TheJobSurveySnapshotsEachRoomUntilDone()
        {
            string room = "Room" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string root;
            string[] left = RunTool("Job Survey...", new List<Tuple<Type, Action<Form>>>
            {
                Step<HomeSurvey>(f => { Field<TextBox>(f, "textBoxRoom").Text = room; Field<Button>(f, "buttonOK").PerformClick(); }),
                // After the snapshot the survey asks for the next room: Done ends it.
                Step<HomeSurvey>(f => Field<Button>(f, "buttonCancel").PerformClick()),
            }, out root);

            Assert.Empty(left);
            Assert.Single(Rows(root + room + ".loc"));
        }
    }
}
