/*
 * Checks the note files that hang off a location file: how new photo, video and experiment paths
 * are numbered, which photos belong to a location, how a caption is stored with its time, how note
 * type names parse back, and which folder an experiment's results go to. Each test builds its
 * files in a folder from TestSupport.NewFolder, and the first assertion expects that folder to
 * hold no photo yet.
 */
using System;
using System.IO;
using System.Linq;
using com.PrineRex.Analysis;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Data
{
    public class NotesTests
    {
        [Fact]
        public void NextPhotoVideoAndExperimentPathsFollowTheHighestNumber()
        {
            string dir = TestSupport.NewFolder();
            Notes notes = new Notes(dir + "Room.loc");
            // With no photo on disk the first path is numbered 1, and the extension passed in
            // upper case comes back as lower-case .jpg.
            Assert.Equal(dir + "Room_photo1.jpg", notes.GetNextPhotoPath("JPG"));
            File.WriteAllText(dir + "Room_photo1.jpg", "");
            File.WriteAllText(dir + "Room_photo3.jpg", "");
            File.WriteAllText(dir + "Room_photo3.cap", "");
            File.WriteAllText(dir + "Room_1_photo9.jpg", "");
            // The next number is one past the highest, not the count of files, so photo1 and
            // photo3 give photo4. Neither the .cap file nor Room_1_photo9.jpg, whose base name
            // differs, pushes it to 10.
            Assert.Equal(dir + "Room_photo4.jpg", notes.GetNextPhotoPath("jpg"));
            // FindPhotoNotes(true) lists only this location's .jpg photos, in number order, and
            // leaves out the .cap file and the other base name's photo.
            Assert.Equal(new[] { dir + "Room_photo1.jpg", dir + "Room_photo3.jpg" }, notes.FindPhotoNotes(true));
            // A photo path maps back to its location file by dropping the _photoN part and
            // restoring .loc.
            Assert.Equal(dir + "Room.loc", Notes.PhotoNoteRootLocation(dir + "Room_photo3.jpg"));

            File.WriteAllText(dir + "Room_video1.wmv", "");
            File.WriteAllText(dir + "Room_video1_thumb.jpg", "");
            // Videos are numbered by the same rule, and the _thumb.jpg beside video1 does not
            // count as a video, so the next one is video2.
            Assert.Equal(dir + "Room_video2.wmv", notes.GetNextVideoPath("WMV"));
            // No experiment file exists yet, so numbering starts at 1 with the .exp extension.
            Assert.Equal(dir + "Room_experiment1.exp", notes.GetNextExperimentPath());
        }

        [Fact]
        public void CaptionsAreWrittenAndReadWithTheirTime()
        {
            string photo = TestSupport.NewFolder() + "Room_photo1.jpg";
            DateTime taken = new DateTime(2026, 3, 4, 5, 6, 7);
            DateTime t;
            // Before any caption is written, the lookup returns null.
            Assert.Null(Notes.GetPhotoCaption(photo, out t));

            // The embedded newline must survive the round trip, and the time read back must equal
            // the time written.
            Notes.WritePhotoCaption(photo, "North wall\nby the door", taken);
            Assert.Equal("North wall\nby the door", Notes.GetPhotoCaption(photo, out t));
            Assert.Equal(taken, t);

            // The dialog on a photo file saves the edited text and keeps the caption's time.
            using (Caption dlg = new Caption(photo, false, false))
            {
                // Sets the dialog's private text box and fires its private OK handler by
                // reflection, as a click would.
                TestSupport.Field<System.Windows.Forms.TextBox>(dlg, "textBoxCaption").Text = "Edited";
                TestSupport.Raise(dlg, "buttonOK_Click");
                Assert.Equal("Edited", dlg.Value);
            }
            // Reading the file again shows that the dialog wrote the edit to disk and did not only
            // change its Value.
            Assert.Equal("Edited", Notes.GetPhotoCaption(photo, out t));
            Assert.Equal(taken, t);
        }

        [Fact]
        public void NoteTypeNamesReadBackAndAliasesAreOneType()
        {
            Notes notes = new Notes("x.loc");
            foreach (Notes.NoteType nt in Enum.GetValues(typeof(Notes.NoteType)))
            {
                // Each enum value must round-trip: its description, lower-cased, parses back to
                // that same value.
                Assert.Equal(nt, Notes.GetNoteFromTypeName(notes.GetNoteDescription(nt).ToLower()));
            }
            // "note_photo" is accepted as a second name for PhotoNote.
            Assert.Equal(Notes.NoteType.PhotoNote, Notes.GetNoteFromTypeName("note_photo"));
            // Template and FormOrReport share one underlying value, so they compare equal.
            Assert.Equal(Notes.NoteType.Template, Notes.NoteType.FormOrReport);
        }

        [Fact]
        public void TwoNamesOfOneExperimentAreOneTypeAndFileTogether()
        {
            // Hood and HoodCal are the same enum value, while Equilibrium and Air_Ratio stay
            // distinct.
            Assert.Equal(ExperimentTypes.HoodCal, ExperimentTypes.Hood);
            Assert.NotEqual(ExperimentTypes.Equilibrium, ExperimentTypes.Air_Ratio);
            // HOODED gets the name HoodCal, the same name the Hood results folder uses below.
            Assert.Equal("HoodCal", ExperimentNames.GetName(ExperimentTypes.HOODED));

            string root = TestSupport.NewFolder();
            // The results below are found under root, so this setting on a new MemoryManager
            // reaches ResultsStore.
            new MemoryManager(null).RootSiteFolder = root;
            Assert.True(ResultsStore.SaveResults("<r/>", ExperimentTypes.Hood, "Room"));
            Assert.True(ResultsStore.SaveResults("<r/>", ExperimentTypes.VENT_RATE, "Room"));
            // Each save goes to a "<name> Tests" folder, and the file name starts with the
            // location and then the experiment name. VENT_RATE lands in "VentCal Tests" under the
            // name "Tracer Decay".
            Assert.StartsWith("Room HoodCal ", Path.GetFileName(Directory.GetFiles(root + "HoodCal Tests").Single()));
            Assert.StartsWith("Room Tracer Decay ", Path.GetFileName(Directory.GetFiles(root + "VentCal Tests").Single()));
        }
    }
}
