/*
 * Drives the sync program's Form1 through its timer and click handlers, with one run per fact,
 * against servers started as child processes and a fresh set of folders per test. The constructor
 * points the program's registry settings at those folders and switches the live, JSON and
 * ThingSpeak sections on or off. It also swaps ConfigurationManager's loaded configuration for the
 * program's own, so the web service client finds its endpoint. Each fact starts the servers it
 * needs, places input files in the sync or command folder, runs a tick, and checks both what
 * arrived on the server side and what was removed locally. Dispose kills the servers and restores
 * the configuration and the synchronization context.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel.Configuration;
using System.Text;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using com.PrineRex.VELMELIX;
using Newtonsoft.Json.Linq;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.Sync
{
    /// <summary>
    /// The VELMELIX sync program's jobs, one timer tick of Form1 each, against the stand-in device
    /// service, an FTP server (python3-pyftpdlib) and the readings receiver on 127.0.0.1.
    /// </summary>
    public class SyncTests : IDisposable
    {
        private const string User = "user@example.com";
        private const string Device = "WS1000";
        // The program's folder settings end in a backslash, as it joins them with file names.
        private readonly string _sync = NewFolder() + "\\", _command = NewFolder() + "\\", _service = NewFolder();
        private readonly WolfRegistry _live = new WolfRegistry("PrineRexLive");
        /// <summary>
        /// These are reflection handles on ConfigurationManager's private configuration system and
        /// its cfg field. _testConfig keeps the test runner's own configuration so Dispose can put
        /// it back.
        /// </summary>
        private readonly object _configSystem;
        private readonly FieldInfo _configField;
        private readonly object _testConfig;
        private Process _host, _ftp;
        private readonly System.Threading.SynchronizationContext _context = System.Threading.SynchronizationContext.Current;

        public SyncTests()
        {
            // The forms run as the program's Main starts them: without a synchronization context.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            // The web service client reads its endpoint from the program's configuration file.
            _configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            _configField = _configSystem.GetType().GetField("cfg", BindingFlags.Instance | BindingFlags.NonPublic);
            _testConfig = _configField.GetValue(_configSystem);
            _configField.SetValue(_configSystem, ConfigurationManager.OpenExeConfiguration(typeof(Form1).Assembly.Location));

            WolfRegistry app = new WolfRegistry("Application");
            app.WriteRegistryItem("VELMELIXSync", _sync);
            app.WriteRegistryItem("VELMELIXCommand", _command);
            foreach (string name in new[] { "Enabled", "systemenabled", "VELMELIX_REG", "flush" })
                _live.WriteRegistryItem(name, true);
            _live.WriteRegistryItem("gwluseremail", User);
            _live.WriteRegistryItem("deviceid", Device);
            new WolfRegistry("JSON").WriteRegistryItem("systemenabled", false);
            new WolfRegistry("ThingSpeak").WriteRegistryItem("systemenabled", false);
        }

        public void Dispose()
        {
            // Only processes that were started and are still running are killed. Each kill is
            // awaited before the configuration is restored.
            foreach (Process p in new[] { _host, _ftp }.Where(p => p != null && !p.HasExited))
            {
                p.Kill();
                p.WaitForExit();
            }
            _configField.SetValue(_configSystem, _testConfig);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            System.Threading.SynchronizationContext.SetSynchronizationContext(_context);
        }

        /// <summary>Starts a server program and waits until it listens on the port.</summary>
        private static Process StartServer(string program, string args, int port)
        {
            Process p = Process.Start(new ProcessStartInfo(program, args) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true });
            // Polls every 100 ms for up to 100 tries, about ten seconds. The process is returned
            // whether or not the port ever opened.
            for (int i = 0; i < 100 && !Listening(port); i++)
                System.Threading.Thread.Sleep(100);
            return p;
        }

        private static bool Listening(int port)
        {
            try { new TcpClient("127.0.0.1", port).Close(); return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>Starts the device service where the program's endpoint points, the device registered.</summary>
        private void StartService(string upload)
        {
            // The port comes from the first client endpoint of the configuration swapped in by the
            // constructor, so the service listens where the client will call.
            ClientSection clients = (ClientSection)((Configuration)_configField.GetValue(_configSystem)).GetSection("system.serviceModel/client");
            int port = clients.Endpoints[0].Address.Port;
            // The service is given its data folder, the port, and the upload setting. The facts
            // pass either WEB or an FTP address joined with a user and password by |.
            _host = StartServer("mono", "\"" + typeof(DeviceXferService.Program).Assembly.Location + "\" \"" + _service + "\" " + port + " \"" + upload + "\"", port);
            Directory.CreateDirectory(_service + "devices");
            File.WriteAllText(_service + "devices/" + Device + ".txt", User + "|PC|Lab");
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the system pick a free port. The port is read back before the
            // listener stops, so the FTP server can take it.
            TcpListener l = new TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>One tick of the sync timer on a new Form1, as each start by the main program runs it.</summary>
        private void RunSync()
        {
            _live.WriteRegistryItem("Enabled", true);
            // A new form per run mirrors a fresh program start. The tick handler is invoked by
            // name through Raise instead of waiting on the timer.
            using (Form1 form = new Form1())
                Raise(form, "timerSync_Tick");
        }

        /// <summary>A location with two notes newer than its .syc entry; the notes' bytes by their sync name.</summary>
        private (string, byte[])[] PlaceNotes()
        {
            string site = NewFolder();
            File.WriteAllText(site + "Room.loc", "location");
            byte[] text = Encoding.UTF8.GetBytes("Door left open.\r\n");
            byte[] photo = new byte[5000];
            new Random(7).NextBytes(photo);
            File.WriteAllBytes(site + "Room.txt", text);
            File.WriteAllBytes(site + "Room_1.jpg", photo);
            // The .syc file is named by pid and holds the location path plus a sortable timestamp
            // from a day back, which places the notes just written after it.
            const string pid = "ROOM000101122025120000";
            File.WriteAllText(_sync + pid + ".syc", site + "Room.loc," + DateTime.Now.AddDays(-1).ToString("s"));
            // Each expected name keeps the note's suffix on the pid, so Room.txt becomes pid.txt
            // and Room_1.jpg becomes pid_1.jpg.
            return new[] { (pid + ".txt", text), (pid + "_1.jpg", photo) };
        }

        private void AssertDelivered((string, byte[])[] notes, string folder)
        {
            foreach ((string name, byte[] bytes) in notes)
            {
                Assert.Equal(bytes, File.ReadAllBytes(folder + name));
                Assert.False(File.Exists(_sync + name));
            }
        }

        [Fact]
        public void TheRegistrationPanelRegistersTheDevice()
        {
            StartService("WEB");
            _live.WriteRegistryItem("VELMELIX_REG", false);
            _live.WriteRegistryItem("deviceid", "WS2000");
            using (Form1 form = new Form1())
            {
                Field<TextBox>(form, "textBox1").Text = "Lab bench";
                Field<TextBox>(form, "textBox2").Text = "new@example.com";
                // Armed before the click, because the handler shows modal boxes that would
                // otherwise wait for a user.
                CloseMessageBoxes();
                Raise(form, "btnRegister_Click");
            }
            Assert.True(_live.GetRegistryBool("VELMELIX_REG", false));
            Assert.Equal("new@example.com|" + Environment.MachineName + "|Lab bench", File.ReadAllText(_service + "devices/WS2000.txt"));
        }

        /// <summary>Closes the message boxes the next handler shows, as a user clicking OK.</summary>
        private static void CloseMessageBoxes()
        {
            // This is a Windows Forms timer, so its Tick runs on the UI thread inside the modal
            // box's own message loop, every 200 ms.
            Timer t = new Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                // ToArray takes a copy first, since closing a form changes OpenForms while it is
                // being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    f.Close();
            };
            t.Start();
        }

        [Fact]
        public void NewNotesAreUploadedByFtpAndDeletedLocally()
        {
            string ftproot = NewFolder();
            int port = FreePort();
            _ftp = StartServer("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -u sync -P secret -d " + ftproot, port);
            StartService("127.0.0.1:" + port + "|sync|secret");
            var notes = PlaceNotes();
            RunSync();
            AssertDelivered(notes, ftproot);
            Assert.Contains(Device, File.ReadAllText(_service + "processed.txt"));
        }

        [Fact]
        public void NewNotesAndLogsAreUploadedThroughTheWebService()
        {
            StartService("WEB");
            var notes = PlaceNotes();
            // Three hundred lines of 15 characters give a 4500-character log that must reach the
            // service unchanged.
            string log = string.Concat(Enumerable.Repeat("12:00,450,21.5\n", 300));
            File.WriteAllText(_sync + "ROOM0001.lxx", log);
            RunSync();
            AssertDelivered(notes, _service + "notes/");
            Assert.Equal(log, File.ReadAllText(_service + "logs/ROOM0001.lxx"));
            Assert.False(File.Exists(_sync + "ROOM0001.lxx"));
        }

        [Fact]
        public void LiveReadingsArePostedToThingSpeakAndAsJson()
        {
            string received = NewFolder();
            HttpReceiver.Receiver receiver = new HttpReceiver.Receiver(received, 80).Start();
            try
            {
                _live.WriteRegistryItem("systemenabled", false);
                WolfRegistry things = new WolfRegistry("ThingSpeak"), json = new WolfRegistry("JSON");
                things.WriteRegistryItem("systemenabled", true);
                things.WriteRegistryItem("API_KEY", "K123");
                json.WriteRegistryItem("systemenabled", true);
                json.WriteRegistryItem("deviceid", Device);
                json.WriteRegistryItem("velmelixPage", "http://127.0.0.1/readings");
                // The readings file is UTF-16. Its two values, 450 and 21.5, must come out in
                // order as field1 and field2 and as the data entries of the JSON post.
                File.WriteAllText(_sync + "live.rdg", "<READINGS type=\"full\"><READING parameter=\"Carbon Dioxide\" unit=\"ppm\" probeid=\"9\">450</READING>"
                    + "<READING parameter=\"Temperature\" unit=\"C\" probeid=\"9\">21.5</READING></READINGS>", Encoding.Unicode);
                RunSync();
            }
            finally
            {
                receiver.Stop();
            }
            // The receiver numbers requests as they arrive. 1.txt is the ThingSpeak GET and 2.txt
            // the JSON POST, so the tick posts to ThingSpeak first, with the Host header still
            // naming api.thingspeak.com.
            string[] thingspeak = File.ReadAllText(received + "1.txt").Split('\n');
            Assert.Equal("GET /update?key=K123&field1=450&field2=21.5 HTTP/1.1", thingspeak[0]);
            Assert.Contains("Host: api.thingspeak.com", thingspeak);
            string post = File.ReadAllText(received + "2.txt");
            // The JSON body starts after the blank line that ends the headers. The stored files
            // use bare \n line ends, as the split above also assumes.
            JObject doc = JObject.Parse(post.Substring(post.IndexOf("\n\n") + 2));
            Assert.Equal(Device, (string)doc["deviceid"]);
            Assert.Equal(new[] { "450", "21.5" }, doc["data"].Select(d => (string)d["value"]));
            Assert.False(File.Exists(_sync + "live.rdg"));
        }

        [Fact]
        public void TheCheckInSendsLocationsCalibrationAndStatus()
        {
            StartService("WEB");
            File.WriteAllText(_sync + "cal.rdg", "<CAL probe=\"9\" due=\"2026-06-01\"/>", Encoding.Unicode);
            _live.WriteRegistryItem("gwlloggerstatus", 1);
            _live.WriteRegistryItem("gwlloggerbattery", 3);
            RunSync();
            Assert.Equal(LocationManager.GetAllSitesAndLocationsAsXML(), File.ReadAllText(_service + "locations/" + Device + ".xml"));
            Assert.Equal("<CAL probe=\"9\" due=\"2026-06-01\"/>", File.ReadAllText(_service + "calibration/" + Device + ".txt"));
            Assert.Contains("status=1 battery=3", File.ReadAllText(_service + "checkins/" + Device + ".txt"));
            Assert.False(File.Exists(_sync + "cal.rdg"));
        }

        [Fact]
        public void ACommandOnTheServiceIsFetchedAndItsAnswerReturned()
        {
            StartService("WEB");
            File.WriteAllText(_service + "commands/42.cmd", "<COMMAND name=\"snapshot\"/>");
            RunSync();
            // The fetched command is stored under its id zero-padded to six digits (42 becomes
            // 000042.cmd) and written as UTF-16.
            Assert.Equal("<COMMAND name=\"snapshot\"/>", File.ReadAllText(_command + "000042.cmd", Encoding.Unicode));
            // Writing the matching .rsp acts as the program's answer. The second tick sends it
            // back under the unpadded id, 42.rsp, and removes the local file.
            File.WriteAllText(_command + "000042.rsp", "<RESPONSE ok=\"1\"/>", Encoding.Unicode);
            RunSync();
            Assert.Equal("<RESPONSE ok=\"1\"/>", File.ReadAllText(_service + "responses/42.rsp"));
            Assert.False(File.Exists(_command + "000042.rsp"));
        }
    }
}
