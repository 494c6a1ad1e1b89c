/*
 * Tests the pending mail queue and the CSV export of a location. A mail job gets its own folder
 * and its attachments, and counts as pending only after SaveMailJob writes its recipients, subject
 * and body. Reading the header back and deleting the folder complete the cycle. The export writes
 * a CSV of the log's table and a text file of its notes, including photo captions.
 */
using System;
using System.IO;
using System.Linq;
using com.PrineRex.Shared.Location;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Data
{
    public class MailAndExportTests
    {
        [Fact]
        public void MailJobIsPendingOnceSavedAndGoneOnceDeleted()
        {
            // Clears jobs left by earlier runs, so the pending count starts at 0.
            MailManager.KillAllPendingMailJobs();
            string attachment = TestSupport.NewFolder() + "Room.csv";
            File.WriteAllText(attachment, "a,b");

            MailManager job = new MailManager();
            MailManager.AddAttachments(job.MailPath, attachment);
            // Adding attachments alone does not make the job pending.
            Assert.Equal(0, MailManager.PendingJobCount());
            Assert.True(MailManager.SaveMailJob(job.MailPath, new[] { "a@example.com", "b@example.com" }, "Site", "<b>hi</b>"));

            // Single also asserts that the saved job is the only pending one.
            string folder = MailManager.PendingMailJobs().Single();
            string[] to = null;
            string subj = null, body = null;
            // The header comes back through the ref parameters.
            MailManager.GetMailHeader(folder, ref to, ref subj, ref body);
            Assert.Equal(new[] { "a@example.com", "b@example.com" }, to);
            Assert.Equal("Site", subj);
            Assert.Equal("<b>hi</b>", body);
            Assert.Equal("a,b", File.ReadAllText(MailManager.GetAttachments(folder).Single()));

            MailManager.DeleteMail(folder);
            Assert.Equal(0, MailManager.PendingJobCount());
        }

        [Fact]
        public void LocationExportsAsCsvWithReadableNotes()
        {
            string dir = TestSupport.NewFolder();
            string path = dir + "Room.loc";
            Stream s = null;
            BinaryWriter fs = null;
            Location.CreateNewLocationFile(path, ref s, ref fs);
            Location loc = new Location();
            DateTime first = new DateTime(2026, 1, 2, 3, 4, 5);
            loc.CreateHeaderPart1(fs, 2, first);
            loc.WriteColumnHeader(fs, true, 1, 1003, 1, 1, 0, "Temp, C(1)");
            loc.CreateHeaderPart2(fs);
            // 21.46 is written here and exported as 21.5; the NaN row below is exported as an
            // empty cell.
            loc.SerialWrite(fs, first, first, new[] { 21.46 });
            loc.SerialWrite(fs, first, first.AddSeconds(60), new[] { double.NaN });
            fs.Close();
            File.WriteAllText(dir + "Room.txt", "Door was open.");
            File.WriteAllText(dir + "Room_photo1.jpg", "jpg");
            // The caption is stored with a time, and the notes export prints both.
            Notes.WritePhotoCaption(dir + "Room_photo1.jpg", "Window", first);

            ExportLocationData export = new ExportLocationData(null);
            bool skipped;
            string output = TestSupport.NewFolder();
            Assert.True(export.ExportLocationCSVandHumanReadableNotes(path, output, false, out skipped));
            Assert.False(skipped);
            // ExportedFiles lists the CSV first, then the notes file.
            Assert.Equal(new[] { output + "Room.csv", output + "Room notes.txt" }, export.ExportedFiles.ToArray());
            // The column name contains a comma, so it is quoted; times are written as yyyy-MM-dd
            // HH:mm:ss and lines end in CRLF.
            Assert.Equal("Date/Time,\"Temp, C(1)\"\r\n2026-01-02 03:04:05,21.5\r\n2026-01-02 03:05:05,\r\n", File.ReadAllText(output + "Room.csv"));
            string notes = File.ReadAllText(output + "Room notes.txt");
            Assert.Contains("Door was open.", notes);
            // Each photo is listed with its file name, time and caption.
            Assert.Contains("Room_photo1.jpg, 2026-01-02 03:04:05: Window", notes);
        }
    }
}
