/*
 * Drives the BLE server window end to end against two simulated probes. A shared fixture builds
 * the form once and waits until both probes are linked. The tests then check the registry flags,
 * the status label, the JSON the manager serves, the named pipe, the status window and the
 * forced-search request. Because all tests share one live manager whose worker keeps rebuilding
 * its JSON, some assertions accept either Searching or Running. The shut-down test instead runs
 * the menu command in a separate script process, because answering Yes ends the process that runs
 * it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using com.PrineRex.Shared.BLECore;
using com.PrineRex.Utilities;
using Newtonsoft.Json.Linq;
using WolfSenseBLEServer;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.BLE
{
    /// <summary>The BLE server as the program builds it, with both simulated probes linked.</summary>
    public sealed class BLEServer : IDisposable
    {
        /// <summary>
        /// The form is built as the field is initialised; the constructor below only waits for what
        /// building it set going.
        /// </summary>
        public readonly Form1 Form = new Form1();

        public BLEServer()
        {
            // Waits up to 20 s until the manager holds two connected devices and also lists two in
            // its JSON. The JSON is built apart from the device array, so checking only one could
            // let a test read a JSON with fewer devices.
            Assert.True(SpinWait.SpinUntil(() => Form.manager.ConnectedDevices?.Length == 2
                && JObject.Parse(Form.manager.GetThreadSafeJSON())["devices"].Count() == 2, 20000));
        }

        public void Dispose()
        {
            // Clears the form's private _running flag by reflection before stopping the manager;
            // the pipe test watches this same flag.
            typeof(Form1).GetField("_running", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Form, false);
            Form.manager.Stop();
            // Waits at most 5 s for the worker to report Stopped; the result is not asserted, so
            // teardown goes on either way.
            SpinWait.SpinUntil(() => Form.manager.ThreadStatus == DSII_BLEManager.ThreadStatusTypes.Stopped, 5000);
            // Devices are shut down only after the manager has been asked to stop and given time
            // to do so.
            Form.manager._devices.ForEach(d => d.ShutDown());
            // The pipe server is fetched by its field name and disposed before the form itself.
            Field<NamedPipeServerStream>(Form, "_namedPipeServer").Dispose();
            Form.Dispose();
        }
    }

    /// <summary>
    /// One BLEServer fixture serves every test here, so each test sees the manager state the
    /// previous one left, such as the Searching status after a forced search.
    /// </summary>
    public class BLEServerTests : IClassFixture<BLEServer>
    {
        /// <summary>
        /// Registry key that holds the server's process id, its Running flag and the ForceSearch
        /// request.
        /// </summary>
        private const string Key = "SOFTWARE\\PrineRex\\BLE";
        private readonly Form1 _form;

        public BLEServerTests(BLEServer server)
        {
            _form = server.Form;
        }

        [Fact]
        public void ProbesAreFoundAndServedAsJson()
        {
            // The server records this process's id and a Running flag of 1; the third argument is
            // only the fallback when a value is absent.
            Assert.Equal(Process.GetCurrentProcess().Id, (int)RegistryRelated.GetRegistryItem(Key, "BLEPID", 0));
            Assert.Equal(1, (int)RegistryRelated.GetRegistryItem(Key, "Running", 0));
            // Raising the timer tick by hand refreshes the status label without waiting for the
            // form's own timer.
            Raise(_form, "timerUpdate_Tick");
            Assert.Equal("Searching... 2 devices connected.", Field<Label>(_form, "lblStatus").Text);

            JObject json = JObject.Parse(_form.manager.GetThreadSafeJSON());
            Assert.Equal("BLE", (string)json["dataSource"]);
            Assert.Equal("Searching", (string)json["threadStatus"]);
            // Serial numbers are sorted before comparing, because the two probes may be found in
            // either order.
            Assert.Equal(new[] { "09-1901", "09-1902" }, json["devices"].Select(d => (string)d["serialNumber"]).OrderBy(s => s));
            JToken probe = json["devices"].Single(d => (string)d["serialNumber"] == "09-1901");
            Assert.Equal(new[] { "DSII", "OK", "OK" }, new[] { (string)probe["model"], (string)probe["battery"], (string)probe["status"] });
            // Channel codes come in the order 4, 0, 1, so index 1 is the code 0 entry that is
            // checked next.
            Assert.Equal(new[] { 4, 0, 1 }, probe["data"].Select(s => (int)s["code"]));
            JToken temperature = probe["data"][1];
            Assert.Equal(190102, (long)temperature["id"]);
            Assert.Equal(new[] { "1", "°F", "T" }, new[] { (string)temperature["unitCode"], (string)temperature["unit"], (string)temperature["sensor"] });
            // The simulated temperature varies, so only a range is checked.
            Assert.InRange((float)temperature["value"], 70f, 73f);
        }

        [Fact]
        public void ReadingsFlowThroughThePipeAndChange()
        {
            string[] messages;
            // Connects as a client to the server's first pipe; the server writes JSON messages,
            // each ended by a NUL character.
            using (var client = new NamedPipeClientStream(".", "WolfSenseProbes1", PipeDirection.InOut))
            {
                client.Connect(5000);
                var text = new StringBuilder();
                int c;
                // Reads one byte at a time until two NUL terminators have arrived or the stream
                // ends. The split then gives the two messages plus an empty tail.
                while (text.ToString().Count(ch => ch == '\0') < 2 && (c = client.ReadByte()) >= 0)
                {
                    text.Append((char)c);
                }
                messages = text.ToString().Split('\0');
            }
            // Joins every data value of each message into one string, so the inequality shows that
            // at least one reading changed between the two writes.
            var values = messages.Take(2).Select(m => string.Join(" ", JObject.Parse(m).SelectTokens("devices[*].data[*].value")));
            Assert.NotEqual(values.First(), values.Last());
            // Six data entries: three channels on each of the two probes.
            Assert.Equal(6, JObject.Parse(messages[0]).SelectTokens("devices[*].data[*]").Count());

            // The server notices the client has gone on its next write and makes a new pipe.
            Assert.True(SpinWait.SpinUntil(() => !Field<bool>(_form, "_running"), 5000));
            // The tick runs once _running is false, so the form's timer handler sees the server in
            // that state before the next test.
            Raise(_form, "timerUpdate_Tick");
        }

        [Fact]
        public void TheStatusWindowShowsTheThreadStatusTheCountAndTheSerialNumbers()
        {
            // The menu handler opens a StatusForm; Single fails if an earlier status window was
            // left open.
            Raise(_form, "statusToolStripMenuItem_Click");
            var status = Application.OpenForms.OfType<StatusForm>().Single();
            // Ticking the status window's own timer fills its output label.
            Raise(status, "timerUpdate_Tick");
            Assert.Equal("BLE Server v1.2", Field<Label>(status, "labelHeader").Text);
            string output = Field<Label>(status, "labelOutput").Text;
            // Either status may show, because the manager may have been left Running or Searching
            // by another test.
            Assert.Matches("Status = (Searching|Running)\n", output);
            Assert.Contains("2 device(s) are connected.", output);
            // The two serial numbers may come in either order, so each is matched with a character
            // class.
            Assert.Matches("Connected Serial Numbers: 09-190[12], 09-190[12]", output);
            status.Close();
        }

        [Fact]
        public void ForceSearchStartsTheSearchAgainOnce()
        {
            // The worker's JSON says Running before the search is forced: a JSON it built while
            // Running can then not come after the one that says Searching.
            _form.manager.ThreadStatus = DSII_BLEManager.ThreadStatusTypes.Running;
            Assert.True(SpinWait.SpinUntil(() => _form.manager.GetThreadSafeJSON().Contains("\"Running\""), 5000));
            // Writing 1 to ForceSearch is the request that the form's timer picks up.
            RegistryRelated.WriteRegistryItem(Key, "ForceSearch", 1);
            // Several ticks show the request is handled only once: the status stays Searching and
            // the flag reads 0 afterwards.
            for (int i = 0; i < 5; i++)
            {
                Raise(_form, "timerUpdate_Tick");
            }
            Assert.Equal(DSII_BLEManager.ThreadStatusTypes.Searching, _form.manager.ThreadStatus);
            // A fallback of -1 tells an absent value apart from the reset 0.
            Assert.Equal(0, (int)RegistryRelated.GetRegistryItem(Key, "ForceSearch", -1));
            Assert.True(SpinWait.SpinUntil(() => _form.manager.GetThreadSafeJSON().Contains("\"Searching\""), 5000));
        }
    }

    /// <summary>
    /// Confirming the shut-down command ends the process that runs it, so here the command runs in
    /// a separate script process.
    /// </summary>
    public class BLEServerShutDownTests
    {
        /// <summary>Builds Form1 as the program does, chooses "Shut Down Server" and answers Yes.</summary>
        private const string ShutDown = @"
var form = new WolfSenseBLEServer.Form1();
var yes = new Timer { Interval = 300 };
yes.Tick += (s, e) => {
	var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == ""Confirm"");
	if (box == null) return;
	Console.WriteLine(""asked"");
	box.Controls.OfType<Button>().Single(b => b.Text == ""Yes"").PerformClick();
};
yes.Start();
typeof(WolfSenseBLEServer.Form1).GetMethod(""shutDownServerToolStripMenuItem_Click"", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
Console.WriteLine(""still running"");
";

        [Fact]
        public void ShutDownAsksThenEndsTheServerAndClearsItsProcessId()
        {
            // Seeds BLEPID with -1, so the final check of 0 shows the server cleared it rather
            // than that it was never set.
            RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\BLE", "BLEPID", -1);
            // The script is written to a fresh folder; the Windows Forms using line supplies the
            // script's Timer, Form and Button.
            string script = NewFolder() + "shutdown.cs";
            File.WriteAllText(script, "using System.Windows.Forms;\n" + ShutDown);
            // Runs the script with the csharp scripting tool, referencing the server's assembly
            // and Windows Forms, and redirects output so the test can read what the script
            // printed.
            var start = new ProcessStartInfo("csharp", "-r:\"" + typeof(Form1).Assembly.Location + "\" -r:System.Windows.Forms.dll \"" + script + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process server = Process.Start(start))
            {
                // Allows 30 s; a process that hangs is killed before the assertion so it does not
                // outlive the test.
                bool ended = server.WaitForExit(30000);
                if (!ended) server.Kill();
                Assert.True(ended);
                // Only "asked" may appear: the confirm box was shown, and "still running" never
                // printed because answering Yes ended the process inside the menu handler.
                Assert.Equal("asked", server.StandardOutput.ReadToEnd().Trim());
                Assert.Equal(0, server.ExitCode);
            }
            // After the server has exited, both its process id and its Running flag read 0.
            Assert.Equal(0, (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\BLE", "BLEPID", -1));
            Assert.Equal(0, (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\BLE", "Running", -1));
        }
    }
}
