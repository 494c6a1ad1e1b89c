/*
 * Exercises the audio note window for a location. It builds the form on a location path, presses
 * its four bitmap buttons the way a mouse does, and pumps window messages while recording or
 * playing. It then checks the WAV file saved beside the location. Button state is read as a bool
 * array in _btnBitmap order, so an expectation such as {false,false,true,false} shows which of the
 * four can be pressed. Notes saved earlier are faked by writing silent 44.1 kHz 16-bit stereo WAV
 * files of a set length.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CSAudioModulePC;
using NAudio.Wave;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.CSAudioModulePC
{
    public class FormPCTests
    {
        /// <summary>A location in a new folder, written with backslashes as the main program passes it.</summary>
        private static string NewLocation()
        {
            // Slashes become backslashes to match the form the main program passes; the empty .loc
            // file makes the location exist on disk.
            string loc = (NewFolder() + "location.loc").Replace('/', '\\');
            File.WriteAllText(loc, "");
            return loc;
        }

        private static FormPC Start(string locname)
        {
            FormPC form = new FormPC(locname);
            form.Show();
            return form;
        }

        /// <summary>Clicks a button the way the mouse does: a disabled one does nothing.</summary>
        private static void Press(FormPC form, ButtonID id)
        {
            // Calls the protected OnMouseUp by reflection with a left-button release at (5, 5),
            // inside the button.
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form._btnBitmap[(int)id], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        private static bool[] Enabled(FormPC form)
        {
            return Array.ConvertAll(form._btnBitmap, b => b.Enabled);
        }

        /// <summary>Runs the form's events until done holds (or 10 s pass); returns the time taken.</summary>
        private static TimeSpan PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Application.DoEvents keeps the form's timers and playback events running on this
            // thread between checks.
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Checked again so that a 10 s timeout fails the test instead of returning quietly.
            Assert.True(done());
            return watch.Elapsed;
        }

        /// <summary>Records for about the given time; returns how long the recording ran at most.</summary>
        private static TimeSpan Record(FormPC form, int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            Press(form, ButtonID.Record);
            Assert.Equal(new[] { false, false, true, false }, Enabled(form));
            PumpUntil(() => watch.ElapsedMilliseconds >= milliseconds);
            Press(form, ButtonID.Stop);
            // Measured after Stop is pressed, so the value is an upper bound on the length
            // recorded.
            return watch.Elapsed;
        }

        private static void SaveAndQuit(FormPC form)
        {
            Raise(form, "btn_ok_Click");
            // Saving closes the form; pumping until it is disposed lets the save finish before the
            // WAV file is read.
            PumpUntil(() => form.IsDisposed);
        }

        private static double Seconds(string wav)
        {
            using (WaveFileReader reader = new WaveFileReader(wav))
            {
                // Every saved note must be 44.1 kHz, 16-bit, stereo.
                Assert.Equal(new WaveFormat(44100, 16, 2), reader.WaveFormat);
                return reader.TotalTime.TotalSeconds;
            }
        }

        /// <summary>Starts on a location (by default a new one) whose note was saved before: seconds of silence.</summary>
        private static FormPC StartOnSavedNote(int seconds, out string wav, string loc = null)
        {
            loc = loc ?? NewLocation();
            // The note sits beside the location, with .wav in place of .loc.
            wav = loc.Replace(".loc", ".wav");
            using (WaveFileWriter writer = new WaveFileWriter(wav, new WaveFormat(44100, 16, 2)))
            {
                // 44100 frames per second times 4 bytes per frame (two 16-bit channels) is one
                // second of zeros; with seconds = 2 this writes 352800 bytes.
                writer.Write(new byte[44100 * 4 * seconds], 0, 44100 * 4 * seconds);
            }
            return Start(loc);
        }

        [Fact]
        public void RecordsPlaysAndSavesTheNoteBesideTheLocation()
        {
            string loc = NewLocation();
            FormPC form = Start(loc);
            // A new location starts with no note, and only the button at index 3 is enabled.
            Assert.Equal("Empty Audio File", Field<Label>(form, "file_label").Text);
            Assert.Matches(@"= \d+ MB or approximately \d+ minutes", Field<Label>(form, "memory_label").Text);
            Assert.Equal(new[] { false, false, false, true }, Enabled(form));

            TimeSpan recorded = Record(form, 1000);
            Assert.Equal(new[] { true, true, false, true }, Enabled(form));
            Press(form, ButtonID.Play);
            Assert.Equal(new[] { false, false, true, false }, Enabled(form));
            // Playback has ended when the Play button is enabled again; the time taken is compared
            // with the recorded length.
            TimeSpan played = PumpUntil(() => form._btnBitmap[(int)ButtonID.Play].Enabled);
            // The 0.5 s slack covers the 10 ms polling of the message pump.
            Assert.InRange(played.TotalSeconds, 0.9, recorded.TotalSeconds + 0.5);

            SaveAndQuit(form);
            // The saved note is at least 0.9 s long and no longer than the time recording ran.
            Assert.InRange(Seconds(loc.Replace(".loc", ".wav")), 0.9, recorded.TotalSeconds);
        }

        [Fact]
        public void LoadsTheSavedNoteAndANewTakeIsAppended()
        {
            FormPC form = StartOnSavedNote(2, out string wav);
            Assert.Equal("Audio Note: location", Field<Label>(form, "file_label").Text);
            Assert.Equal(new[] { true, true, false, true }, Enabled(form));
            Press(form, ButtonID.Play);
            // A 2 s note plays for between 1.9 and 2.5 s.
            Assert.InRange(PumpUntil(() => form._btnBitmap[(int)ButtonID.Play].Enabled).TotalSeconds, 1.9, 2.5);

            TimeSpan recorded = Record(form, 500);
            SaveAndQuit(form);
            // The new take is added to the end, so the file grows past 2.4 s but stays within 2 s
            // plus the take.
            Assert.InRange(Seconds(wav), 2.4, 2 + recorded.TotalSeconds);
        }

        [Fact]
        public void AKeptNoteNamedWithSlashesOnlyLoadsAndPlays()
        {
            // As the Notes tab's View/Edit hands it: the kept note's path as the notes list holds it.
            FormPC form = StartOnSavedNote(1, out string wav, NewFolder() + "Location1.wav");
            Assert.Equal("Audio Note: Location1", Field<Label>(form, "file_label").Text);
            Press(form, ButtonID.Play);
            Assert.InRange(PumpUntil(() => form._btnBitmap[(int)ButtonID.Play].Enabled).TotalSeconds, 0.9, 1.5);
            SaveAndQuit(form);
        }

        [Fact]
        public void EraseDeletesTheNoteAndNothingIsSaved()
        {
            FormPC form = StartOnSavedNote(1, out string wav);
            // Erase deletes the WAV at once and leaves only one button enabled; saving afterwards
            // does not write the note back.
            Press(form, ButtonID.Erase);
            Assert.False(File.Exists(wav));
            Assert.Equal(new[] { false, false, false, true }, Enabled(form));
            SaveAndQuit(form);
            Assert.False(File.Exists(wav));
        }

        /// <summary>
        /// An empty path and a path whose site folder does not exist each turn every button off and
        /// state the reason in the label.
        /// </summary>
        [Theory]
        [InlineData("", "Audio Note: No audio file specified")]
        [InlineData("\\tmp\\no such site\\Site\\location.loc", "Audio Note: site directory not found: no such site\\Site")]
        public void WithoutASiteFolderItSaysSoAndEveryButtonIsOff(string locname, string text)
        {
            // The using block disposes the form, because these cases never go through SaveAndQuit.
            using (FormPC form = Start(locname))
            {
                Assert.Equal(text, Field<Label>(form, "file_label").Text);
                Assert.Equal(new[] { false, false, false, false }, Enabled(form));
            }
        }
    }
}
