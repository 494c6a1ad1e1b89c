/*
 * Checks the paths the main program builds on a Unix-style file system. Locations are handed to
 * the program in its backslash form, such as root + "Site1\\Location1.loc", while files are
 * created and checked with forward slashes. Companion programs are replaced by small shell
 * scripts, made executable with chmod, that only record their working folder or their arguments.
 * The tests poll for that record for a few seconds. Registry values and PATH changed by a test are
 * set back before it ends.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSenseUserInterface;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.WolfSense
{
    /// <summary>
    /// Paths the main program builds the Windows way, where Mono does not map them: the start of
    /// a companion program, a note beside its location, pictures, and locations handed back.
    /// </summary>
    public class LaunchAndPathTests
    {
        /// <summary>A location as the program names it: the site root, then "Site1\Location1.loc".</summary>
        private static string NewLocation(out string root)
        {
            // NewFolder's result ends with a separator, so names are appended to it directly.
            root = NewFolder();
            Directory.CreateDirectory(root + "Site1");
            File.WriteAllText(root + "Site1/Location1.loc", "");
            // The file exists under the forward-slash path, but the caller gets the mixed form, so
            // each test checks that the code maps the backslash.
            return root + "Site1\\Location1.loc";
        }

        [Fact]
        public void AnAudioNoteStartsTheRecorderInTheInstallFolderWithTheLocation()
        {
            string loc = NewLocation(out string root);
            string app = NewFolder();
            WolfRegistry application = new WolfRegistry("Application");
            // The current ApplicationPath is saved and written back right after Create, before any
            // assertion can throw.
            string installed = (string)application.GetRegistryItem("ApplicationPath", "");
            new WolfPaths().ApplicationFolder = app.TrimEnd('/');
            string recorder = app + "modules/audio/CSAudioModulePC.exe";
            Directory.CreateDirectory(Path.GetDirectoryName(recorder));
            // The script writes its working folder on the first line and its arguments on the
            // next, so ran[0] shows it started in the install folder and ran[1] shows the note
            // path it was given.
            File.WriteAllText(recorder, "#!/bin/sh\npwd > \"$0.ran\"\necho \"$@\" >> \"$0.ran\"\n");
            Process.Start("chmod", "+x \"" + recorder + "\"").WaitForExit();

            bool started = new NotesEditor(loc, Notes.NoteType.AudioNote, null).Create();
            application.WriteRegistryItem("ApplicationPath", installed);
            Assert.True(started);
            // Waits up to 50 × 100 ms = 5 s for the record; the extra 200 ms gives the script time
            // to write its second line after the file appears.
            for (int i = 0; i < 50 && !File.Exists(recorder + ".ran"); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(200);
            string[] ran = File.ReadAllLines(recorder + ".ran");
            Assert.Equal(app.TrimEnd('/'), ran[0]);
            // The audio note's path is the location's path with .loc replaced by .wav, still in
            // backslash form.
            Assert.Equal(root + "Site1\\Location1.wav", ran[1]);
        }

        [Fact]
        public void TheSyncProgramStartsOnceIsFoundRunningAndAStaleSyncEndsIt()
        {
            // A Wi-Fi-equipped installation with the sync system enabled.
            WolfRegistry hardware = new WolfRegistry("Hardware"), live = new WolfRegistry("PrineRexLive");
            hardware.WriteRegistryItem("wificardinstalled", true);
            hardware.WriteRegistryItem("WifiCardState", (int)WiFiBlueToothCard.WiFiCardState.BuiltIn);
            live.WriteRegistryItem("systemenabled", true);
            // The install folder, as the splash's Initializer finds it.
            Assert.True(new WolfPaths().FindApplication("wolfsense.exe"));
            int pid = 0;
            try
            {
                // The main program's own (internal) class, as Start Log and the scanner use it.
                object police = Activator.CreateInstance(typeof(WolfActionProcessor).Assembly.GetType("com.PrineRex.WolfSenseUserInterface.VELMELIXSyncPolice"), new object[] { null });
                Func<string, object> call = method => police.GetType().GetMethod(method).Invoke(police, null);
                Assert.Equal(true, call("StartVELMELIX"));
                pid = (int)live.GetRegistryItem("PID", 0);
                for (int i = 0; i < 100 && !(bool)call("IsVELMELIXRunning"); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(true, call("IsVELMELIXRunning"));
                // A second start while the program is running still returns true but keeps the
                // same PID, and exactly one process has that PID, so no duplicate is launched.
                Assert.Equal(true, call("StartVELMELIX"));
                Assert.Equal(pid, (int)live.GetRegistryItem("PID", 0));
                Assert.Single(Process.GetProcesses(), p => p.Id == pid);

                // With ForceKill set, CheckSyncStaleness is expected to end the running program;
                // the loop waits up to 200 × 100 ms = 20 s for it to go.
                live.WriteRegistryItem("ForceKill", true);
                call("CheckSyncStaleness");
                for (int i = 0; i < 200 && (bool)call("IsVELMELIXRunning"); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(false, call("IsVELMELIXRunning"));

                // The next start has no sync date yet, so the next check leaves it running.
                Assert.Equal(DateTime.MinValue, live.ReadRegistryDate("LastSync", DateTime.Now));
                Assert.Equal(true, call("StartVELMELIX"));
                pid = (int)live.GetRegistryItem("PID", 0);
                for (int i = 0; i < 100 && !(bool)call("IsVELMELIXRunning"); i++)
                {
                    Thread.Sleep(100);
                }
                call("CheckSyncStaleness");
                // The 2 s wait gives an unwanted ending time to show before the test asserts that
                // the program is still running.
                Thread.Sleep(2000);
                Assert.Equal(true, call("IsVELMELIXRunning"));
            }
            finally
            {
                hardware.WriteRegistryItem("wificardinstalled", false);
                hardware.WriteRegistryItem("WifiCardState", (int)WiFiBlueToothCard.WiFiCardState.NotInstalled);
                live.WriteRegistryItem("systemenabled", false);
                // pid holds the last started process, or 0 if no start was recorded.
                ProgramControl.KillProcessByID(pid);
            }
        }

        [Fact]
        public void AFieldFormsEditorHandsTheFormToXdgOpen()
        {
            string loc = NewLocation(out string root);
            File.WriteAllText(root + "Site1/Location1.rtf", "form");
            string bin = NewFolder();
            // This fake xdg-open, placed first on PATH, records its arguments; PATH is restored in
            // finally even if Edit throws.
            File.WriteAllText(bin + "xdg-open", "#!/bin/sh\necho \"$@\" > \"$0.ran\"\n");
            Process.Start("chmod", "+x \"" + bin + "xdg-open\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                Assert.True(new NotesEditor(root + "Site1\\Location1.rtf", Notes.NoteType.FormNote, null).Edit());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            for (int i = 0; i < 50 && !File.Exists(bin + "xdg-open.ran"); i++)
            {
                Thread.Sleep(100);
            }
            // The form note is handed over in forward-slash form even though it was given with a
            // backslash.
            Assert.Equal(root + "Site1/Location1.rtf", File.ReadAllText(bin + "xdg-open.ran").Trim());
        }

        [Fact]
        public void AnEventNoteIsWrittenBesideItsLocation()
        {
            string loc = NewLocation(out string root);
            // AutoAddEvent writes the text into the .evt file beside the location.
            new NotesEditor(loc, Notes.NoteType.EventNote, null).AutoAddEvent(DateTime.Now, "Door opened");
            Assert.Contains("Door opened", File.ReadAllText(root + "Site1/Location1.evt"));
        }

        [Fact]
        public void ANewTextNoteIsSaved()
        {
            string loc = NewLocation(out string root);
            string note = root + "Site1\\Location1.txt";
            using (TextEdit editor = new TextEdit("Text Note: Location1", note))
            {
                editor.Value = "Damp corner";
                // Raising the OK handler saves the note; the test expects the file in UTF-16,
                // which is what Encoding.Unicode reads.
                Raise(editor, "buttonOK_Click");
            }
            Assert.Equal("Damp corner", File.ReadAllText(root + "Site1/Location1.txt", Encoding.Unicode));
        }

        [Fact]
        public void OutdoorAirAndARenameComeBackInTheFormOfTheLocationGiven()
        {
            NewLocation(out string root);
            // The name xxx.loc only supplies the folder: the file is created as "Outdoor Air.loc"
            // in Site1 and returned in backslash form. RenameLocation keeps both that folder and
            // that form.
            Assert.True(LocationManager.CreateOutdoorAirFile(root + "Site1\\xxx.loc", out string outdoor));
            Assert.Equal(root + "Site1\\Outdoor Air.loc", outdoor);
            Assert.Equal(root + "Site1\\Porch.loc", LocationManager.RenameLocation(outdoor, "Porch"));
            Assert.True(File.Exists(root + "Site1/Porch.loc"));
        }

        [Fact]
        public void TempPicturesAndTheWallpaperReachGdiPlus()
        {
            // The path MakeTempFile returns must be one that Bitmap.Save accepts, and the file
            // must exist afterwards.
            string drawing = DirectoryRelated.MakeTempFile("pending.bmp", "PENDINGDRAW", true);
            using (Bitmap b = new Bitmap(4, 4))
            {
                b.Save(drawing);
            }
            Assert.True(File.Exists(drawing));

            string folder = NewFolder();
            File.Copy(drawing, folder + "CUSTOM_FFFFFF_light.bmp");
            // livebackground is stored in Windows form with a backslash. LiveBackground must turn
            // it into a path that Bitmap can open, 4 pixels wide. The setting is cleared at the
            // end.
            new WolfRegistry("Themes").WriteRegistryItem("livebackground", folder.TrimEnd('/') + "\\CUSTOM_FFFFFF_light.bmp");
            using (Bitmap wallpaper = new Bitmap(new ThemeManager().LiveBackground))
            {
                Assert.Equal(4, wallpaper.Width);
            }
            new WolfRegistry("Themes").WriteRegistryItem("livebackground", "");
        }
    }
}
