/*
 * Tests that drive the main window, behind the refused registration with one simulated DSII-8,
 * through trend logging, the on-screen live graph, min/max/avg sampling, the stabilisation wait,
 * the snapshot key and the review statistics. OnMainWindow wraps MainWindowTests.BehindTheCheck.
 * Its 200 ms callback fills the probe simulator, or else passes the newest visible dialog to
 * answer. Its body points logging at a new location file and opens the simulator with Ctrl+X
 * before the test body runs. Rows reads back the file's logged rows, while Key and Click reach the
 * non-public key and click handlers by reflection.
 */
using System;
using System.Data;
using System.Drawing;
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
    /// Logging, the live graph, the statistics and the review, behind the registration check with
    /// a simulated DSII-8.
    /// </summary>
    public class LoggingGraphTests
    {
        /// <summary>
        /// Runs body on the main window with one simulated DSII-8 added through the probe
        /// simulator (Ctrl+X), logging to a new location; dialogs that open are answered by
        /// answer. The logger and auto averages are stopped before the window closes.
        /// </summary>
        private static void OnMainWindow(Action<Form> answer, Action<WolfSenseForm, WolfSenseMainWindow, WolfSettings> body)
        {
            // This callback runs every 200 ms while the window starts and while body runs, so the
            // simulator and dialogs are answered whenever they appear.
            MainWindowTests.BehindTheCheck(form =>
            {
                SimulateProbe simulate = Application.OpenForms.OfType<SimulateProbe>().FirstOrDefault();
                if (simulate != null)
                {
                    // The buttons are clicked in order: clear, add, then OK.
                    Field<Button>(simulate, "buttonClear").PerformClick();
                    Field<Button>(simulate, "buttonAdd").PerformClick();
                    Field<Button>(simulate, "buttonOK").PerformClick();
                }
                // The newest visible form other than the main window goes to answer, but only
                // while no simulator is open, so answer is never handed the simulator.
                Form other = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f.Visible);
                if (other != null && simulate == null)
                {
                    answer(other);
                }
            }, (form, main) =>
            {
                WolfSettings settings = Field<WolfSettings>(main, "_wolfsettings");
                // A new folder for each run means the location file starts out absent and Rows
                // returns nothing until the logger writes.
                settings.LoggerSettings.LocationName = NewFolder() + "Site.loc";
                // Ctrl+X only opens the simulator; the 2 s pump gives the 200 ms callback time to
                // add the probe before body runs.
                Key(form, Keys.Control | Keys.X);
                Pump(2000);
                try
                {
                    body(form, main, settings);
                }
                finally
                {
                    // These stop calls sit in finally, so logging and auto averages are stopped
                    // before the window closes even when an assertion in body fails.
                    WolfCoreProcessor core = Field<WolfActionProcessor>(main, "_wolfactions").WolfCoreProcessor;
                    core.SafeFunctionCall("Logger", "StopLog", null);
                    core.SafeFunctionCall("Statistics", "StopAutoAverages", null);
                }
            });
        }

        private static void Key(WolfSenseForm form, Keys keys)
        {
            // ProcessCmdKey is non-public; calling it with an empty Message feeds the keys to the
            // form's shortcut handling as a key press would.
            form.GetType().GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(form, new object[] { new Message(), keys });
        }

        /// <summary>The data rows of a location file.</summary>
        private static string[] Rows(string location)
        {
            // A missing file gives no rows rather than throwing, so tests can poll before the
            // first write.
            string[] lines = File.Exists(location) ? File.ReadAllLines(location) : new string[0];
            // Every line up to and including DATA is header; for the file written in the review
            // test, the rows 0,20 then 5,22.5 then 10,24.5 remain.
            return lines.SkipWhile(l => l != "DATA").Skip(1).ToArray();
        }

        /// <summary>Clicks a link as the mouse does.</summary>
        private static void Click(Control link)
        {
            // OnClick is protected on Control; invoking it raises Click without a mouse position.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(link, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void WhileLoggingTheGraphTabDrawsTheLoggedSeriesOnScreen()
        {
            // Stabilisation is bypassed so rows start at once; 17 s at a 5 s interval gives the
            // graph several logged points.
            OnMainWindow(dialog => { }, (form, main, settings) =>
            {
                main.Execute("probe.bypassstabilization");
                settings.LoggerSettings.LogIntervalTrend_Secs = 5;
                main.Execute("logger.starttrendlog.checkandexecute");
                Pump(17000);
                main.Execute("window.show.Graph");
                Pump(3000);

                // The chart lies inside the main window: its series colour is on the screen,
                // spread over the plot's height (a hole value in the range would flatten it).
                LiveGraph graph = Field<LiveGraph>(main, "_livegraph");
                C1.Win.C1Chart.C1Chart chart = Field<C1.Win.C1Chart.C1Chart>(graph, "_chart");
                Color line = chart.ChartGroups[0].ChartData.SeriesList[0].LineStyle.Color;
                // CopyFromScreen reads real screen pixels, so the chart must be shown and
                // uncovered on screen.
                Rectangle area = chart.RectangleToScreen(chart.ClientRectangle);
                using (Bitmap shot = new Bitmap(area.Width, area.Height))
                {
                    using (Graphics g = Graphics.FromImage(shot))
                    {
                        g.CopyFromScreen(area.Location, Point.Empty, area.Size);
                    }
                    // The axis spans the logging interval, so the line is almost upright and
                    // anti-aliasing shares its colour between two columns: a pixel on the blend of
                    // the series colour and the background (not grey text), a quarter of the way
                    // or more, is the line's, and its rows' extent counts.
                    Color back = chart.BackColor;
                    // d runs from the background colour to the series colour.
                    int[] d = { line.R - back.R, line.G - back.G, line.B - back.B };
                    Func<Color, bool> near = c =>
                    {
                        int[] q = { c.R - back.R, c.G - back.G, c.B - back.B };
                        // t projects a pixel's offset onto d: 0 is background, 1 the full series
                        // colour. With a white back and blue line, d is (-255,-255,0); pixel
                        // (191,191,255) gives q (-64,-64,0) and t = 32640/130050, about 0.25.
                        double t = (d[0] * q[0] + d[1] * q[1] + d[2] * q[2]) / (double)(d[0] * d[0] + d[1] * d[1] + d[2] * d[2]);
                        // Each channel must lie within 16 of the blend t*d; in the example the
                        // residual is about 0, while grey text lies off d and fails.
                        return t >= 0.25 && Enumerable.Range(0, 3).All(i => Math.Abs(q[i] - t * d[i]) < 16);
                    };
                    // Rows holding at least one line pixel are kept; their span from first to last
                    // must exceed a quarter of the plot height.
                    int[] rows = Enumerable.Range(0, shot.Height).Where(y => Enumerable.Range(0, shot.Width).Any(x => near(shot.GetPixel(x, y)))).ToArray();
                    int extent = rows.Length == 0 ? 0 : rows.Last() - rows.First() + 1;
                    Assert.True(extent > area.Height / 4, extent + " rows of " + area.Height + " show the series");
                }
            });
        }

        [Fact]
        public void MinMaxAvgCountsOnlyTheSamplesAddedAndAutoTheSamplesOfItsRun()
        {
            OnMainWindow(dialog => { }, (form, main, settings) =>
            {
                main.Execute("window.show.MinMaxAvg");
                Pump(3000);
                WolfSenseMinMaxAvg minmax = Field<WolfSenseMinMaxAvg>(main, "_minmaxavg");
                Label status = Field<Label>(minmax, "labelStatus");
                Button add = Field<Button>(minmax, "buttonAddStartStop");
                // Status before any click.
                Assert.Equal("No readings taken yet.", status.Text);
                add.PerformClick();
                Pump(1500);
                // Each click in manual mode takes one sample, so two clicks give "Samples taken
                // 2".
                add.PerformClick();
                Pump(2500);
                Assert.Equal("Manual Mode : Samples taken 2", status.Text);

                // Auto takes one sample a second from its start.
                Field<ComboBox>(minmax, "comboBoxMode").SelectedIndex = 1;
                add.PerformClick();
                Pump(3500);
                // The count is read as the third ':'-separated part, before any '/'; 3.5 s at one
                // sample a second allows 1 to 3 for timing slack.
                int samples = int.Parse(status.Text.Split(':')[2].Split('/')[0].Trim());
                Assert.InRange(samples, 1, 3);
            });
        }

        [Fact]
        public void AfterWaitTheFirstRowComesOnceTheProbeIsStable()
        {
            OnMainWindow(dialog =>
            {
                // Only the stabilisation dialog is answered, with WAIT; any other dialog is left
                // open.
                if (dialog is LogBypassStab)
                {
                    Field<Button>(dialog, "buttonWAIT").PerformClick();
                }
            }, (form, main, settings) =>
            {
                // The DSII-8's gas sensors stabilise for 30 seconds after the probe is added.
                DateTime added = DateTime.Now.AddSeconds(-2);
                // A 60 s interval keeps the second row outside the test, so only the first row,
                // written once stable, is counted.
                settings.LoggerSettings.LogIntervalTrend_Secs = 60;
                main.Execute("logger.starttrendlog.checkandexecute");
                Pump(3000);
                Assert.True(Field<WolfActionProcessor>(main, "_wolfactions").LoggerControl.IsLoggerRunning());
                Assert.Empty(Rows(settings.LoggerSettings.LocationName));
                // Pumping until 26 s after the probe was added stays short of its 30 s
                // stabilisation, so no row is logged yet; 8 s more reaches about 34 s and one row.
                Pump((int)(added.AddSeconds(26) - DateTime.Now).TotalMilliseconds);
                Assert.Empty(Rows(settings.LoggerSettings.LocationName));
                Pump(8000);
                Assert.Single(Rows(settings.LoggerSettings.LocationName));
            });
        }

        [Fact]
        public void TheSnapshotKeyChosenInItsListAppendsARow()
        {
            OnMainWindow(dialog => { }, (form, main, settings) =>
            {
                main.Execute("probe.bypassstabilization");
                Pump(1000);

                // The key list of the laptop/desktop program, as Log Options opens it.
                LogOptionsSnapShotKey keys = new LogOptionsSnapShotKey(Field<WolfActionProcessor>(main, "_wolfactions"), settings);
                Field<ComboBox>(keys, "comboBoxOptions").SelectedItem = "Space Bar";
                // With the delay unchecked, the snapshot is taken on the key press itself.
                Field<CheckBox>(keys, "checkBoxDelaySnap").Checked = false;
                Raise(keys, "buttonOK_Click");
                keys.Dispose();
                Assert.Equal(WolfLoggerSettings.SnapShotLogKey.SpaceBar, settings.LoggerSettings.SnapShotKey);
                // Applies the new key so the window answers the space bar.
                main.Execute("logger.setsnapshotkey");

                Key(form, Keys.Space);
                // Polls every 500 ms for up to 20 s; Single then demands exactly one row, not
                // several.
                DateTime end = DateTime.Now.AddSeconds(20);
                while (Rows(settings.LoggerSettings.LocationName).Length == 0 && DateTime.Now < end)
                {
                    Pump(500);
                }
                Assert.Single(Rows(settings.LoggerSettings.LocationName));
            });
        }

        [Fact]
        public void ReviewsStatsLinkShowsTheStatisticsOfTheChosenLocation()
        {
            OnMainWindow(dialog => { }, (form, main, settings) =>
            {
                // Three data rows: 20, 22.5 and 24.5 average 67/3 = 22.33, shown as 22.3, with
                // minimum 20.0 and maximum 24.5.
                File.WriteAllText(settings.LoggerSettings.LocationName, "WOLFSENSE LOCATION 1\nFIRST 2026-12-14 08:30:00.000\nROWS 3\nCOLUMNS 1\n"
                    + "COLUMN 13000,0,1,0,Temperature \u00b0C(13)\nDATA\n0,20\n5,22.5\n10,24.5\n");
                main.Execute("window.show.Review");
                Pump(2000);
                WolfReviewData review = Field<WolfReviewData>(main, "_reviewdata");
                LinkLabel stats = Field<LinkLabel>(review, "linkLabelStats");
                // The link row is not covered by the grid.
                Assert.True(stats.Visible);
                // The grid's top at or below the text panel's bottom keeps it off the link row.
                Assert.True(Field<Panel>(review, "panelGrid").Top >= Field<Panel>(review, "panelText").Bottom);

                Click(stats);
                Pump(500);
                DataTable table = (DataTable)Field<DataGrid>(review, "dataGrid").DataSource;
                // The first four cells of row 0 are the column name, average, minimum and maximum.
                Assert.Equal(new[] { "Temperature \u00b0C(13)", "22.3", "20.0", "24.5" }, table.Rows[0].ItemArray.Take(4).Cast<string>());
                // Counts the three data rows of the file.
                Assert.Equal("Num rows: 3", Field<Label>(review, "labelStatsInfo").Text);
            });
        }
    }
}
