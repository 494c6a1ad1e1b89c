/*
 * Drives the email form through reflection to queue mail jobs for one location, for the whole site
 * and for a support request, then reads the queued job back through MailManager. Packing a
 * location into an .lcz archive and unpacking it is checked on its own. One test runs the sending
 * program against a local SMTP stub and inspects the message the stub stored. The constructor
 * builds a site of two locations, each with readings and a text note, plus a captioned photo for
 * Room, and points the shared settings at it. Every test therefore starts from the same files and
 * an empty queue.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using com.PrineRex.Shared.Location;
using com.PrineRex.Utilities;
using com.PrineRex.WolfEmail;
using MimeKit;
using Xunit;

namespace WolfSense.Tests.Email
{
    public class WolfEmailTests
    {
        /// <summary>
        /// The site folder with a trailing backslash, set by the constructor and used by the pack
        /// test.
        /// </summary>
        private string _site;

        // A site "Plant" with the locations "Hall" and "Room", each with logged readings and a
        // note, Room also with a captioned photo; Room is the current location.
        public WolfEmailTests()
        {
            // Runs before any file is created, so that cleanup has finished before this test
            // builds its site.
            GC.Collect();
            GC.WaitForPendingFinalizers();   // an old clsZipAndSendEmail clears the temp folders
            // Empties the mail queue, so Job() and PendingJobCount see only this test's job.
            MailManager.KillAllPendingMailJobs();
            // Paths as the program keeps them, with backslashes (MONO_IOMAP=all).
            string root = TestSupport.NewFolder().TrimEnd('/') + "\\";
            _site = root + "Plant\\";
            Directory.CreateDirectory(_site);
            foreach (string name in new[] { "Hall", "Room" })
            {
                Stream s = null;
                BinaryWriter fs = null;
                // Creates the file and hands back its open stream and writer through the ref
                // arguments. The header parts, one column and one reading are then written in this
                // order before the writer is closed.
                Location.CreateNewLocationFile(_site + name + ".loc", ref s, ref fs);
                Location loc = new Location();
                DateTime first = new DateTime(2026, 1, 2, 3, 4, 5);
                loc.CreateHeaderPart1(fs, 1, first);
                // Declares the single column titled "Temp, C(1)". Its comma is why the CSV test
                // expects the title in quotes.
                loc.WriteColumnHeader(fs, true, 1, 1003, 1, 1, 0, "Temp, C(1)");
                loc.CreateHeaderPart2(fs);
                // One reading of 21.5 at the first time stamp.
                loc.SerialWrite(fs, first, first, new[] { 21.5 });
                fs.Close();
                // The .txt beside each .loc is the location's note, which the notes attachment is
                // expected to include.
                File.WriteAllText(_site + name + ".txt", name + " door was open.");
            }
            File.WriteAllText(_site + "Room_photo1.jpg", "jpg");
            // Gives Room's photo a caption, which the notes attachment is also expected to
            // include.
            Notes.WritePhotoCaption(_site + "Room_photo1.jpg", "Window", DateTime.Now);
            // Both the memory manager and the settings point at the new root, and Room becomes the
            // current location, so Queue(0, ...) sends Room.
            new MemoryManager(null).RootSiteFolder = root;
            WolfSettings settings = new WolfSettings();
            settings.LoggerSettings.RootSitePath = root;
            settings.LoggerSettings.LocationName = _site + "Room.loc";
        }

        // Fills in the form as a user does and presses "Queue to Send"; returns the form's message
        // box text, if one was shown.
        private static string Queue(int what, int format, string to, string subject)
        {
            string shown = null;
            // The whole form runs on another thread through TestSupport.OnOwnThread. shown is
            // written there and read only after that call returns.
            TestSupport.OnOwnThread(() =>
            {
            using (WolfEmailForm form = new WolfEmailForm(clsZipAndSendEmail.SendMailMode.Email))
            {
                TestSupport.Field<ComboBox>(form, "dropSendWhat").SelectedIndex = what;
                TestSupport.Field<ComboBox>(form, "dropSendFormat").SelectedIndex = format;
                TestSupport.Field<ComboBox>(form, "comboBoxToEmails").Text = to;
                TestSupport.Field<TextBox>(form, "textBoxSubj").Text = subject;
                TestSupport.Field<TextBox>(form, "textBoxBody").Text = "Readings attached.";
                TestSupport.Raise(form, "buttonSend_Click");
                // A modal message box raised while queueing would block the handler. This timer,
                // ticking every 100 ms, finds any open MessageBoxForm, copies its private text
                // into shown and closes it.
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
                closer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                    {
                        shown = TestSupport.Field<string>(f, "msgbox_text");
                        f.Close();
                    }
                };
                closer.Start();
                // The job is queued by this timer handler; the support test also raises only this
                // handler.
                TestSupport.Raise(form, "timerQUE_Tick");
                // Stops the closer once the handler has returned.
                closer.Dispose();
            }
            });
            return shown;
        }

        // The one queued job: its recipients, subject, body and attachments.
        private static (string[] to, string subject, string body, string[] files) Job()
        {
            // Single() throws unless exactly one job is pending, so each test that calls Job must
            // queue exactly one.
            string job = MailManager.PendingMailJobs().Single();
            string[] to = null;
            string subject = null, body = null;
            // Recipients, subject and body come back through ref parameters; attachments come from
            // a separate call.
            MailManager.GetMailHeader(job, ref to, ref subject, ref body);
            return (to, subject, body, MailManager.GetAttachments(job));
        }

        [Fact]
        public void QueuesALocationWithItsZipAndCsvWithNotes()
        {
            // Index 0 of the first drop-down sends the current location, and format 2 adds a CSV
            // and a notes file to the .lcz. A null result means no message box was shown.
            Assert.Null(Queue(0, 2, "ann@site.example, bob@site.example", "Room readings"));
            var job = Job();
            // The comma-separated To text is split and trimmed into separate addresses.
            Assert.Equal(new[] { "ann@site.example", "bob@site.example" }, job.to);
            Assert.Equal("Room readings", job.subject);
            Assert.Contains("Readings attached.", job.body);
            string[] files = job.files;
            // Attachments arrive in this order, so files[0] is the notes file and files[1] the
            // CSV.
            Assert.Equal(new[] { "Room notes.txt", "Room.csv", "Room.lcz" }, files.Select(Path.GetFileName));
            // The notes file joins the location's .txt note with the photo caption.
            Assert.Contains("Room door was open.", File.ReadAllText(files[0]));
            Assert.Contains("Window", File.ReadAllText(files[0]));
            // The CSV header starts with Date/Time, and the column title is quoted because it
            // contains a comma.
            Assert.StartsWith("Date/Time,\"Temp, C(1)\"", File.ReadAllText(files[1]));
            // The typed address text is kept in the saved email list.
            Assert.Contains("ann@site.example, bob@site.example", clsZipAndSendEmail.GetEmailList());
        }

        [Fact]
        public void QueuesTheSiteWithEveryLocation()
        {
            // Index 1 sends the whole site, and format 0 attaches only .lcz files. With an empty
            // subject, the job gets a default subject built from the site folder's name.
            Assert.Null(Queue(1, 0, "ann@site.example", ""));
            Assert.Equal("WolfSense Site: Plant", Job().subject);
            // Every .loc in the site folder is packed into its own .lcz, listed in name order.
            Assert.Equal(new[] { "Hall.lcz", "Room.lcz" }, Job().files.Select(Path.GetFileName));
        }

        [Fact]
        public void RefusesAnInvalidAddressAndQueuesNothing()
        {
            // The second address has no @, so it is rejected. The message quotes it with the
            // leading space left by splitting at the comma, and nothing is queued.
            Assert.Equal("The email ' bob.site.example' is not valid. Please separate emails with commas.",
                Queue(0, 0, "ann@site.example, bob.site.example", "Room"));
            Assert.Equal(0, MailManager.PendingJobCount());
        }

        [Fact]
        public void PackedLocationUnpacksWithItsNotes()
        {
            // CreateTempZIPFile gives the archive path, Pack fills it from the location and the
            // root path, and a new manager on the same file unpacks it.
            string lcz = ZipLocManager.CreateTempZIPFile(_site + "Room.loc");
            Assert.True(new ZipLocManager(lcz).Pack(_site + "Room.loc", new WolfSettings().LoggerSettings.RootSitePath));

            string temp, locfile;
            bool passworderror;
            // UnPack returns the temp folder and the unpacked .loc path, and reports a password
            // problem apart from its success flag.
            Assert.True(new ZipLocManager(lcz).UnPack(out temp, out locfile, out passworderror));
            Assert.False(passworderror);
            // The .loc comes back byte for byte.
            Assert.Equal(File.ReadAllBytes(_site + "Room.loc"), File.ReadAllBytes(locfile));
            string[] unpacked = Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(locfile))).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            // Every Room* file in the site, and no other file, travels with the location, so its
            // note and photo are unpacked beside it.
            Assert.Equal(Directory.GetFiles(_site, "Room*").Select(Path.GetFileName).OrderBy(n => n), unpacked);
            // The unpacked files sit in a folder named after the site, which keeps the site level
            // of the path.
            Assert.Equal("Plant", Path.GetFileName(Path.GetDirectoryName(Path.GetFullPath(locfile))));
        }

        [Fact]
        public void SendModeSendsTheQueueAndEnds()
        {
            // Queues one job with only the .lcz (format 0) before the separate sender runs.
            Assert.Null(Queue(0, 0, "ann@site.example, bob@site.example", "Room readings"));
            // The test's build folder; both the stub script and the sender executable are found
            // relative to it.
            string bin = Path.GetDirectoryName(typeof(WolfEmailTests).Assembly.Location) + "/";
            string maildir = TestSupport.NewFolder();
            // Starts a Python SMTP stub that saves each message it receives as an .eml file in
            // maildir.
            using (Process smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "\"" + bin + "../../stubs/SmtpServer/smtpserver.py\" --maildir \"" + maildir + "\"") { UseShellExecute = false }))
            {
                try
                {
                    // Waits until the stub accepts connections on port 2525, where the sender is
                    // expected to connect.
                    WaitForPort(2525);
                    // Runs the sender under mono with the send argument; it must work through the
                    // queue and exit on its own.
                    Process send = Process.Start(new ProcessStartInfo("mono", "\"" + bin + "WolfEmailPC.exe\" send") { UseShellExecute = false });
                    // Waits at most 60 s, and kills a sender that has not ended so it is not left
                    // running.
                    bool ended = send.WaitForExit(60000);
                    if (!ended)
                    {
                        send.Kill();
                    }
                    Assert.True(ended, "The queue was not sent: has stubs/SmtpServer/setup.sh run?");
                }
                finally
                {
                    // The stub is killed in every case, including when the assertion above fails.
                    smtp.Kill();
                }
            }
            // A successful send leaves the queue empty.
            Assert.Equal(0, MailManager.PendingJobCount());
            string eml = Directory.GetFiles(maildir, "*.eml").Single();
            // The stub records the envelope recipients in an X-Envelope-To header, so both
            // addresses went out on one message.
            Assert.Contains("X-Envelope-To: ann@site.example, bob@site.example", File.ReadAllText(eml));
            MimeMessage message = MimeMessage.Load(eml);
            Assert.Equal("Room readings", message.Subject);
            Assert.Contains("Readings attached.", message.HtmlBody);
            // Only the .lcz is attached, as format 0 asks.
            Assert.Equal(new[] { "Room.lcz" }, message.Attachments.Select(a => ((MimePart)a).FileName));
        }

        private static void WaitForPort(int port)
        {
            // Tries up to 100 times, 100 ms apart, for about 10 s in all. If the port never opens
            // it returns anyway, and the send step fails instead.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        [Fact]
        public void SupportModeQueuesSupportInfoAndErrorLogs()
        {
            // The support job is expected to attach this file from the SUPPORT temp folder.
            File.WriteAllText(DirectoryRelated.GetTempFolder(false, "SUPPORT") + "SupportInfo.txt", "Battery 90 Percent");
            WolfPaths paths = new WolfPaths();
            // The current error log is expected among the attachments, but not its _bk backup.
            File.WriteAllText(paths.MakeErrorLoggerFile("WolfSenseLog.txt"), "error");
            File.WriteAllText(paths.MakeErrorLoggerFile("WolfSenseLog_bk.txt"), "old error");
            using (WolfEmailForm form = new WolfEmailForm(clsZipAndSendEmail.SendMailMode.Support))
            {
                // Sets the private contact text by reflection, because the job body must contain
                // it.
                typeof(WolfEmailForm).GetField("_contactinfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, "Ann 555-0100");
                // No address or subject is typed; support mode supplies its own recipient and
                // subject.
                TestSupport.Raise(form, "timerQUE_Tick");
            }
            var job = Job();
            string[] files = job.files.Select(Path.GetFileName).ToArray();
            Assert.Equal(new[] { "tech_support@helpdesk.example" }, job.to);
            Assert.Equal("Support Request from WolfSensePRO software on Laptop/Tablet", job.subject);
            Assert.Contains("Ann 555-0100", job.body);
            Assert.Contains("SupportInfo.txt", files);
            Assert.Contains("WolfSenseLog.txt", files);
            Assert.DoesNotContain("WolfSenseLog_bk.txt", files);
        }
    }
}
