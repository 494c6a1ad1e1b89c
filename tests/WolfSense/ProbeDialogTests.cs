/*
 * Tests the probe dialogs of the main window with simulated probes. A Forms timer in AsUser plays
 * the user, working through a queue of Steps. Each Step acts on the topmost visible form once that
 * form matches its type and readiness test. BehindTheCheck starts the window and clears all probes
 * before and after each test. Simulate adds a probe through its dialog, and Channel, Value, Dsii
 * and Report query the probe core directly. The tests then check what the dialogs did: volume flow
 * figures, alarm states and colours, saved options, DSII header bytes, Wi-Fi failure handling,
 * units after a bump test and refused user readings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSense;
using com.PrineRex.WolfSenseUserInterface;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.WolfSense
{
    /// <summary>
    /// The probe dialogs behind the registration check, with simulated probes: volume flow,
    /// alarms and their colours, advanced probe options, user readings.
    /// </summary>
    public class ProbeDialogTests
    {
        /// <summary>A step of the user: on the top form of type T, once ready, act.</summary>
        private class Step
        {
            /// <summary>
            /// Decides whether the current top form is the one this step acts on.
            /// </summary>
            public Func<Form, bool> Ready;
            /// <summary>
            /// Runs only on a form for which Ready returned true.
            /// </summary>
            public Action<Form> Act;
        }

        /// <summary>
        /// Ready checks the type before calling the optional extra test, so the casts in both
        /// delegates always succeed.
        /// </summary>
        private static Step On<T>(Action<T> act, Func<T, bool> ready = null) where T : Form
        {
            return new Step { Ready = f => f is T && (ready == null || ready((T)f)), Act = f => act((T)f) };
        }

        /// <summary>Runs job (which shows the dialogs) while the user plays the steps in order.</summary>
        private static void AsUser(Action job, params Step[] steps)
        {
            // Only the head of the queue is tried, so steps run strictly in the order given, each
            // on a later tick than the one before.
            Queue<Step> left = new Queue<Step>(steps);
            using (Timer user = new Timer { Interval = 150 })
            {
                user.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (left.Count > 0 && top != null && left.Peek().Ready(top))
                    {
                        // Posted: under Mono a timer does not tick again while its handler runs,
                        // and the act may open the next dialog.
                        Action<Form> act = left.Dequeue().Act;
                        // Acts on a form that Ready accepted on this tick.
                        top.BeginInvoke((Action)(() => act(top)));
                    }
                };
                user.Start();
                // Usually blocks inside a modal dialog, while the timer keeps ticking in that
                // dialog's message loop.
                job();
                // Lets acts that were posted but not yet run complete before the timer is
                // disposed.
                Pump(300);
            }
            // A step whose form never appeared or never became ready fails the test here.
            Assert.Empty(left);
        }

        private static void Press(Control form, string text)
        {
            // Unlike the helper of the same name in the mode tests, this one throws when no button
            // has that text, because First finds nothing.
            Descendants(form).OfType<Button>().First(c => c.Text == text).PerformClick();
        }

        /// <summary>A click of the user on a control (a check box toggles).</summary>
        private static void Click(Control c)
        {
            // Calls the protected OnClick, so the control's own click handling runs as it would
            // for a real click.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Starts the main window behind the check as MainWindowTests does, with no probe, and runs
        /// job with its action processor on the window's thread.
        /// </summary>
        private static void BehindTheCheck(Action<WolfActionProcessor, WolfSenseMainWindow> job)
        {
            MainWindowTests.BehindTheCheck(form => { }, (form, main) =>
            {
                WolfActionProcessor ap = Field<WolfActionProcessor>(main, "_wolfactions");
                // Removes any probes left from before, so each test sees only the probes it
                // simulates; the finally block does the same on the way out, even on failure.
                ap.WolfCoreProcessor.SafeFunctionCall("Probe", "ClearAllProbes", null);
                try
                {
                    job(ap, main);
                }
                finally
                {
                    ap.WolfCoreProcessor.SafeFunctionCall("Probe", "ClearAllProbes", null);
                }
            });
        }

        /// <summary>Adds a simulated probe of the given kind with the Simulate Probe dialog.</summary>
        private static void Simulate(WolfActionProcessor ap, string probe)
        {
            // Two separate steps: the probe type is chosen on one tick, and Add and OK are pressed
            // on a later tick.
            AsUser(() => ap.Execute("probe", "simulateprobe"),
                On<SimulateProbe>(f => Field<ComboBox>(f, "comboBoxProbeType").SelectedItem = probe),
                On<SimulateProbe>(f =>
                {
                    Field<Button>(f, "buttonAdd").PerformClick();
                    Field<Button>(f, "buttonOK").PerformClick();
                }));
            // Gives the new probe 2 s before it is read.
            Pump(2000);
        }

        /// <summary>Probe id and channel of the first reading of the sensor.</summary>
        private static int[] Channel(WolfActionProcessor ap, int sensor)
        {
            ProbeChannelsDecode probes = new ProbeChannelsDecode(ap.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null).StructuredData, true);
            // Takes the first entry with that sensor number; if the sensor is missing, the index
            // is -1 and the array access throws.
            int i = Array.IndexOf(probes.SensorNums, sensor);
            return new[] { probes.Ids[i], probes.Channels[i] };
        }

        private static double Value(WolfActionProcessor ap, int[] channel)
        {
            Parameters p = new Parameters();
            p.Add("probeid", channel[0]);
            p.Add("channel", channel[1]);
            return Parser.WolfCoreDouble(ap.WolfCoreProcessor.SafeFunctionCall("Probe", "GetValue", p).GetData("data"));
        }

        /// <summary>
        /// A metric below zero leaves the unit combo as it is, so the unit follows the probe's
        /// velocity unit.
        /// </summary>
        private static string Calculate(WolfActionProcessor ap, decimal height, decimal width, int metric, double velocity)
        {
            string shown = null;
            AsUser(() => ap.Execute("probe", "volumeflowcalc"),
                On<SimpleVolumeFlowCalc>(f =>
                {
                    Field<RadioButton>(f, "radioButtonHW").Checked = true;
                    Field<NumericUpDown>(f, "numericUpDown1").Value = height;
                    Field<NumericUpDown>(f, "numericUpDown2").Value = width;
                    if (metric >= 0) Field<ComboBox>(f, "comboBoxMetric").SelectedIndex = metric;
                    // What the sampling ends in: the area times the average velocity.
                    f.GetType().GetMethod("DoCalc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { velocity });
                    shown = Field<Label>(f, "labelInfo").Text;
                    f.Close();
                }, f => Field<ComboBox>(f, "comboBoxProbes").Items.Count > 0));
            return shown;
        }

        /// <summary>
        /// Worked numbers: 0.20 m × 0.30 m = 0.06 m²; 0.06 m² × 1.75 m/s = 0.105 m³/s, that is 105
        /// L/s or 0.105 × 3600 = 378 m³/h. In imperial units, 8 in × 12 in = 96 in², which is 0.667
        /// ft²; × 300 ft/min this gives 200 cfm.
        /// </summary>
        [Fact]
        public void VolumeFlowCalculatorGivesTheFlowInTheUnitChosen()
        {
            BehindTheCheck((ap, main) =>
            {
                Simulate(ap, "AS-201/202A Air Velocity Probe");
                // A 20 × 30 cm duct at 1.75 m/s: 0.105 m³/s.
                Assert.Equal("Complete. Volume Flow = 105 L/s", Calculate(ap, 20, 30, 0, 1.75));
                Assert.Equal("Complete. Volume Flow = 378 m³/h", Calculate(ap, 20, 30, 1, 1.75));
                // In ft/min: an 8 × 12 in duct at 300 ft/min gives 200 cfm.
                int[] av = Channel(ap, 5);
                Assert.True(ap.Execute("probe", "forcechangeunits", av[0] + "," + av[1] + ",6"));
                Assert.Equal("Complete. Volume Flow = 200 cfm", Calculate(ap, 8, 12, -1, 300));
            });
        }

        /// <summary>
        /// Adds a volume flow channel for a 20 × 30 cm duct and checks that it tracks the velocity
        /// before and after the velocity unit changes.
        /// </summary>
        [Fact]
        public void AddedVolumeFlowFollowsTheVelocityWhateverItsUnit()
        {
            BehindTheCheck((ap, main) =>
            {
                Simulate(ap, "AS-201/202A Air Velocity Probe");
                AsUser(() => ap.Execute("probe", "addvolumeflow"),
                    On<AddVolumeFlow>(f =>
                    {
                        Field<RadioButton>(f, "radioButtonHW").Checked = true;
                        Field<numericControl>(f, "numericUpDown1").Value = 20;
                        Field<numericControl>(f, "numericUpDown2").Value = 30;
                        Field<ComboBox>(f, "comboBoxMetric").SelectedIndex = 0;
                        Field<Button>(f, "buttonAdd").PerformClick();
                    }, f => Field<ComboBox>(f, "comboBoxProbes").Items.Count > 0));
                int[] av = Channel(ap, 5), flow = Channel(ap, 7);
                // 0.06 m² × m/s in L/s.
                Assert.InRange(Value(ap, flow) / (Value(ap, av) * 60), 0.98, 1.02);
                Assert.True(ap.Execute("probe", "forcechangeunits", av[0] + "," + av[1] + ",6"));
                // Dividing the velocity by 196.850394 converts ft/min back to m/s, so a reading of
                // 196.85 still gives a flow of about 60 L/s.
                Assert.InRange(Value(ap, flow) / (Value(ap, av) / 196.850394 * 60), 0.98, 1.02);
            });
        }

        /// <summary>Sets one point (alarm entry row) of the sensor's first reading to value.</summary>
        private static void SetAlarm(WolfActionProcessor ap, int sensor, string row, string value)
        {
            int[] ch = Channel(ap, sensor);
            AsUser(() => ap.Execute("probe", "setalarm", ch[0].ToString(), ch[1].ToString()),
                On<AddAlarm>(f =>
                {
                    AlarmEntry entry = Field<AlarmEntry>(f, row);
                    // Clicks only when the box is unchecked, so the row ends up enabled whatever
                    // its earlier state.
                    if (!Field<CheckBox>(entry, "checkBoxEnabled").Checked) Click(Field<CheckBox>(entry, "checkBoxEnabled"));
                    Field<ComboBox>(entry, "comboBox1").SelectedIndex = 0;
                    Field<TextBox>(entry, "textBoxVal").Text = value;
                    Field<Button>(f, "buttonOK").PerformClick();
                }),
                On<WolfMessageBox>(f => Press(f, "OK")));
        }

        private static AlarmReportDecode Report(WolfActionProcessor ap)
        {
            return new AlarmReportDecode(ap.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAlarmReport", null).StructuredDataText);
        }

        /// <summary>
        /// Sets two alarms below the current readings, waits for both to trip and show their
        /// colours, removes them all from one channel and checks that the other channel's alarm is
        /// gone too.
        /// </summary>
        [Fact]
        public void AlarmsTripShowRedWarningsOrangeAndRemoveAllClearsThem()
        {
            BehindTheCheck((ap, main) =>
            {
                // The notices were seen: the window asks for them once a start.
                new WolfRegistry("AlarmSettings").WriteRegistryItem("Disclaimer", 0);
                Simulate(ap, "DSII");
                ap.Execute("probe", "bypassstabilization");
                // CO2 (sensor 4) reads about 650 ppm, NH3 (12) about 3 ppm.
                SetAlarm(ap, 4, "alarmEntry1", "400");
                SetAlarm(ap, 12, "alarmEntry2", "0.5");
                Pump(3000);
                // Both alarm limits lie below the readings stated above, so both alarms trip.
                Assert.Equal(2, Report(ap).NumAlarmsTripped);

                // The Live tab colours them at its next quick update (once it shows this probe:
                // a window closed before may have taken the full readings).
                Func<string, Color> colour = name =>
                {
                    // Reads the Live tab's private lists, where a name label and its reading label
                    // share the same index.
                    object display = Field<object>(Field<object>(main, "_readings"), "_display");
                    int i = Field<ArrayList>(display, "_paramlabellist").Cast<Control>().ToList().FindIndex(c => c.Text == name);
                    // When the name is not shown yet, full readings are requested and Color.Empty
                    // is returned, so the waiting loop goes on.
                    if (i < 0) ap.WolfCoreProcessor.SafeFunctionCall("Probe", "RequestFullReadings", null);
                    return i < 0 ? Color.Empty : ((Control)Field<ArrayList>(display, "_readinglabellist")[i]).ForeColor;
                };
                // Waits at most 50 × 200 ms, that is 10 s, for both colours.
                for (int wait = 0; wait < 50 && (colour("CO2") != Color.Red || colour("NH3") != Color.Orange); wait++) Pump(200);
                Assert.Equal(Color.Red, colour("CO2"));
                Assert.Equal(Color.Orange, colour("NH3"));

                int[] co2 = Channel(ap, 4), nh3 = Channel(ap, 12);
                // Remove All needs two confirmations before it takes effect.
                AsUser(() => ap.Execute("probe", "setalarm", co2[0].ToString(), co2[1].ToString()),
                    On<AddAlarm>(f => Raise(f, "linkLabelRemoveAll_Click")),
                    On<WolfMessageBox>(f => Press(f, "Yes")),
                    On<WolfMessageBox>(f => Press(f, "Yes")));
                // Although it was started from the CO2 channel, the removal also cleared the NH3
                // alarm.
                Assert.Equal(0, Report(ap).NumAlarmsSet);
                // Starts as true, so the assertion can only pass if the dialog was read.
                bool ticked = true;
                AsUser(() => ap.Execute("probe", "setalarm", nh3[0].ToString(), nh3[1].ToString()),
                    On<AddAlarm>(f =>
                    {
                        ticked = Field<CheckBox>(Field<AlarmEntry>(f, "alarmEntry2"), "checkBoxEnabled").Checked;
                        f.Close();
                    }));
                Assert.False(ticked);
            });
        }

        [Fact]
        public void AdvancedProbeMenuShowsEachBoxAsSaved()
        {
            BehindTheCheck((ap, main) =>
            {
                Simulate(ap, "DSII");
                // Saving these boxes goes through a confirmation, a password prompt and a final
                // notice, in that order.
                AsUser(() => ap.Execute("probe", "advancedprobemenu"),
                    On<AdvancedProbeOptions>(f =>
                    {
                        Field<CheckBox>(f, "chkShowDSIINegs").Checked = true;
                        Field<CheckBox>(f, "checkBoxBypassClamp").Checked = false;
                        Field<CheckBox>(f, "checkBoxBypassLODClamp").Checked = false;
                        Field<Button>(f, "buttonOK").PerformClick();
                    }),
                    On<WolfMessageBox>(f => Press(f, "Yes")),
                    On<TextPrompt>(f =>
                    {
                        Field<TextBox>(f, "textBox").Text = "SUPPORT_PASSWORD";
                        Field<Button>(f, "buttonOK").PerformClick();
                    }),
                    On<WolfMessageBox>(f => Press(f, "OK")));
                bool[] shown = null;
                AsUser(() => ap.Execute("probe", "advancedprobemenu"),
                    On<AdvancedProbeOptions>(f =>
                    {
                        // Reopens the dialog and reads the three boxes in the same order as the
                        // expected array.
                        shown = new[] { "chkShowDSIINegs", "checkBoxBypassClamp", "checkBoxBypassLODClamp" }.Select(n => Field<CheckBox>(f, n).Checked).ToArray();
                        Field<Button>(f, "buttonCancel").PerformClick();
                    }));
                Assert.Equal(new[] { true, false, false }, shown);
            });
        }

        /// <summary>
        /// Index and data default to zero for commands that do not use them.
        /// </summary>
        private static Response Dsii(WolfActionProcessor ap, int id, string command, int index = 0, int data = 0)
        {
            Parameters p = new Parameters();
            p.Add("command", command);
            p.Add("probeid", id);
            p.Add("index", index);
            p.Add("data", data);
            return ap.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p);
        }

        /// <summary>
        /// Saves the DSII settings dialog unchanged on a probe whose header marks an older
        /// firmware, and checks that the stored pin value and the reboot flag stay as they were.
        /// </summary>
        [Fact]
        public void SavingTheDsiiSettingsOfAnOlderFirmwareLeavesThePinBytes()
        {
            BehindTheCheck((ap, main) =>
            {
                Simulate(ap, "DSII");
                int id = Channel(ap, 4)[0];
                // Firmware 1.88 offers no pin; what its header holds there stays.
                Dsii(ap, id, "DSIISETHEADERBYTE", 176, 1);
                // Starts as true, so the assertion fails unless the dialog cleared it.
                bool reboot = true;
                using (DSIIControl dialog = new DSIIControl(ap, 2))
                {
                    // OK is pressed only once the dialog's _okBLEwarn flag is set.
                    AsUser(() => dialog.ShowDialog(),
                        On<DSIIControl>(f => Field<Button>(f, "buttonOK").PerformClick(), f => Field<bool>(f, "_okBLEwarn")));
                    reboot = dialog.DSIINeedsReboot;
                }
                Assert.Equal("65536", Dsii(ap, id, "GETPERIPHERAL").GetData("PIN-BLE"));
                Assert.False(reboot);
            });
        }

        [Fact]
        public void AWifiWriteToAProbeThatIsGoneGivesUpAndFreesTheDialog()
        {
            BehindTheCheck((ap, main) =>
            {
                Simulate(ap, "DSII");
                // Stays at the latest possible time until the write begins, so the last step
                // cannot time out earlier.
                DateTime until = DateTime.MaxValue;
                string shown = null;
                bool free = false;
                using (DSIIControl dialog = new DSIIControl(ap, 2))
                {
                    AsUser(() => dialog.ShowDialog(),
                        On<DSIIControl>(f => Click(Field<LinkLabel>(f, "linkLabelWiFi")), f => Field<bool>(f, "_okBLEwarn")),
                        On<DSIIWiFi>(f =>
                        {
                            Field<ComboBox>(f, "comboSSID").Text = "Office";
                            Field<TextBox>(f, "txtURL").Text = "wolf.example.com";
                            // The probe is unplugged as the write begins.
                            ap.WolfCoreProcessor.SafeFunctionCall("Probe", "ClearAllProbes", null);
                            // Gives the failed write 15 s before the last step acts anyway, so a
                            // dialog that hangs still ends the test.
                            until = DateTime.Now.AddSeconds(15);
                            Field<Button>(f, "buttonOK").PerformClick();
                        }),
                        On<DSIIControl>(f =>
                        {
                            shown = Field<Label>(f, "labelOK").Text;
                            free = Field<Button>(f, "buttonOK").Enabled;
                            // Setting DialogResult closes the modal dialog, which ends ShowDialog
                            // and the job.
                            f.DialogResult = DialogResult.Cancel;
                        }, f => Field<Label>(f, "labelOK").Text == "Wi-Fi Settings FAILED." || DateTime.Now > until));
                }
                Assert.Equal("Wi-Fi Settings FAILED.", shown);
                Assert.True(free);
            });
        }

        /// <summary>
        /// Switches the CO2 channel away from its calibration unit, runs a bump test on it, and
        /// checks that the channel keeps the chosen unit code.
        /// </summary>
        [Fact]
        public void ABumpTestGivesTheChannelItsOwnUnitBack()
        {
            BehindTheCheck((ap, main) =>
            {
                Simulate(ap, "DSII");
                ap.Execute("probe", "bypassstabilization");
                int[] co2 = Channel(ap, 4);
                // In mg/m³; its calibration is in ppm.
                Assert.True(ap.Execute("probe", "forcechangeunits", co2[0] + "," + co2[1] + ",23"));
                // The last step waits until the Test button is disabled again before it cancels.
                AsUser(() => ap.Execute("system", "development"),
                    On<BumpTest>(f =>
                    {
                        ComboBox parameter = Field<ComboBox>(f, "comboBoxParameter");
                        parameter.SelectedIndex = parameter.Items.IndexOf("Carbon Dioxide");
                        Field<Button>(f, "buttonTest").PerformClick();
                    }, f => Field<ComboBox>(f, "comboBoxParameter").Items.Contains("Carbon Dioxide") && Field<Button>(f, "buttonTest").Enabled),
                    On<WolfMessageBox>(f => Press(f, "OK")),
                    On<BumpTest>(f => Field<Button>(f, "buttonCancel").PerformClick(), f => !Field<Button>(f, "buttonTest").Enabled));
                ProbeChannelsDecode probes = new ProbeChannelsDecode(ap.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null).StructuredData, true);
                // The unit code must be the one set before the bump test.
                Assert.Equal(23, probes.UnitCodes[Array.IndexOf(probes.SensorNums, 4)]);
            });
        }

        [Fact]
        public void UserReadingWithNoUnitIsRefused()
        {
            BehindTheCheck((ap, main) =>
            {
                Simulate(ap, "DSII");
                string message = null;
                AsUser(() => ap.Execute("probe", "userreadings"),
                    On<UserReadings>(f =>
                    {
                        Field<TextBox>(f, "textBoxLabel").Text = "Count";
                        Field<TextBox>(f, "textBoxReadings").Text = "3";
                        // Index 0 is the no-unit choice, which makes Add fail with the error
                        // checked below.
                        Field<ComboBox>(f, "comboBoxUnits").SelectedIndex = 0;
                        Field<Button>(f, "buttonRemoveAdd").PerformClick();
                        message = Field<Label>(f, "labelError").Text;
                        f.Close();
                    }));
                Assert.Equal("Please select a unit symbol.", message);
                Parameters has = new Parameters();
                has.Add("verb", "HAS");
                // The HAS query must report that no user reading was stored; ToLower accepts any
                // casing.
                Assert.Equal("false", ap.WolfCoreProcessor.SafeFunctionCall("Probe", "UserReadings", has).GetData("value").ToLower());
            });
        }
    }
}
