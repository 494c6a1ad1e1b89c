using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using com.PrineRex.SensorTipsWeb;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSense;
using com.PrineRex.WolfSenseUserInterface;
using Xunit;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.WolfSense
{
    /// <summary>
    /// Locations, notes, sensor tips, the VOC list and the Apps tab as a user meets them.
    /// </summary>
    public class LocationsNotesTipsTests
    {
        /// <summary>
        /// Searches depth first and tests the control itself before its children. Returns the first
        /// control of type T, or null when there is none.
        /// </summary>
        private static T Find<T>(Control c) where T : Control
        {
            return c as T ?? c.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(x => x != null);
        }

        private static void Click(Control c)
        {
            // Invokes the protected OnClick, so the control's Click handlers run without a real
            // mouse event; it is used on link labels.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void ARenamedSubSiteKeepsItsParent()
        {
            string root = NewFolder();
            // Site1 holds a sub-site named Wing B, which the test renames.
            Directory.CreateDirectory(root + "Site1/Wing B");
            InTab(root, new WolfSettings(), (tab, tree) =>
            {
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Site1").Nodes.Cast<TreeNode>().Single(n => n.Text == "Wing B");
                // The timer answers the rename dialog on each tick it is open, entering the new
                // name and clicking OK.
                using (Timer user = new Timer { Interval = 200 })
                {
                    user.Tick += (s, e) =>
                    {
                        NewSiteOrLocation dialog = Application.OpenForms.OfType<NewSiteOrLocation>().FirstOrDefault();
                        if (dialog != null)
                        {
                            Field<TextBox>(dialog, "textBoxName").Text = "Wing C";
                            Field<Button>(dialog, "buttonOK").PerformClick();
                        }
                    };
                    user.Start();
                    // Raise does not return until the rename has finished, so the timer must
                    // already be running before this call.
                    Raise(tab, "btnRename_Click");
                }
            });
            // The renamed folder must stay under Site1, and nothing new may appear at the root.
            Assert.Equal(new[] { "Wing C" }, Directory.GetDirectories(root + "Site1").Select(Path.GetFileName));
            Assert.Equal(new[] { "Site1" }, Directory.GetDirectories(root).Select(Path.GetFileName));
        }

        /// <summary>A tab on the locations of root, its settings in settings, on the test's thread.</summary>
        private static void InTab(string root, WolfSettings settings, Action<WolfSenseLocations, TreeView> job)
        {
            // A MemoryManager built with null serves only to set the root site folder. The
            // location tree is then rebuilt, so a tree built from an earlier test's root is not
            // reused.
            new MemoryManager(null).RootSiteFolder = root;
            LocationManager.ForceMasterLocationTreeRebuild();
            settings.LoggerSettings.RootSitePath = root;
            OnOwnThread(() =>
            {
                WolfSenseLocations tab = new WolfSenseLocations(settings);
                // Disposing the window when the job returns also disposes the tab it holds.
                using (Form window = new Form())
                {
                    window.Controls.Add(tab);
                    window.Show();
                    // The tree is scanned from disk before the job looks at its nodes.
                    tab.RescanFiles();
                    job(tab, Field<TreeView>(tab, "treeViewLocations"));
                }
            });
        }

        [Fact]
        public void DeletingTheOnlyLocationOrTheSiteOfTheLocationChoosesOneThatIsThere()
        {
            string root = NewFolder();
            Directory.CreateDirectory(root + "Site1");
            Directory.CreateDirectory(root + "Site2");
            File.WriteAllText(root + "Site1/Only.loc", "");
            File.WriteAllText(root + "Site2/Other.loc", "");
            Directory.CreateDirectory(root + "Site3");
            File.WriteAllText(root + "Site3/Third.loc", "");
            WolfSettings settings = new WolfSettings();
            // The location is written with a backslash, although the folders were created with
            // forward slashes.
            settings.LoggerSettings.LocationName = root + "Site1\\Only.loc";
            string chosen = null;
            InTab(root, settings, (tab, tree) =>
            {
                // The timer ticks again while a dialog stays open; this set makes sure each form
                // is answered only once.
                HashSet<Form> answered = new HashSet<Form>();
                using (Timer user = new Timer { Interval = 200 })
                {
                    user.Tick += (s, e) =>
                    {
                        // The form on top is the last visible one that is open.
                        Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                        if (top == null || !answered.Add(top)) return;
                        // Posted: the question it asks would otherwise wait on this tick.
                        if (top is DeleteLocation) top.BeginInvoke((Action)(() => Field<Button>(top, "buttonDelete").PerformClick()));
                        // Setting DialogResult on a modal form closes it with that answer.
                        if (top is WolfMessageBox) top.DialogResult = DialogResult.Yes;
                    };
                    user.Start();
                    tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Site1").Nodes[0];
                    Raise(tab, "btnDel_Click");
                    // Read between the two deletions: the location chosen after the only location
                    // of Site1 has gone.
                    chosen = settings.LoggerSettings.LocationName;
                    // Then the site of the location now chosen, with it.
                    tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Site2");
                    Raise(tab, "btnDel_Click");
                }
            });
            Assert.False(File.Exists(root + "Site1/Only.loc"));
            // After Site1's only location is deleted, the choice must be an existing location of
            // another site.
            Assert.Equal(root + "Site2\\Other.loc", chosen);
            Assert.False(Directory.Exists(root + "Site2"));
            // After Site2 is deleted, the choice moves on to the remaining location in Site3.
            Assert.Equal(root + "Site3\\Third.loc", settings.LoggerSettings.LocationName);
        }

        [Fact]
        public void ANewLocationWithNothingSelectedKeepsAnExistingOneAndItsSubFolder()
        {
            string root = NewFolder();
            // The content is checked at the end, to show that making a location with this name
            // does not overwrite the file.
            File.WriteAllText(root + "Kitchen.loc", "readings");
            string message = null;
            InTab(root, new WolfSettings(), (tab, tree) =>
            {
                // The first name collides with the existing file; the second puts a location named
                // Hall inside a folder named Wing.
                foreach (string name in new[] { "Kitchen", "Wing\\Hall" })
                {
                    // Nothing is selected, so each new location goes under the root.
                    tree.SelectedNode = null;
                    using (Timer user = new Timer { Interval = 200 })
                    {
                        user.Tick += (s, e) =>
                        {
                            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                            if (top is NewSiteOrLocation)
                            {
                                Field<TextBox>(top, "textBoxName").Text = name;
                                Field<Button>(top, "buttonOK").PerformClick();
                            }
                            if (top is WolfMessageBox)
                            {
                                // The message is kept for the assert, and the box is closed with
                                // OK.
                                message = Field<Control>(top, "TextDisplay1").Text;
                                top.DialogResult = DialogResult.OK;
                            }
                        };
                        user.Start();
                        Raise(tab, "btnNewLoc_Click");
                    }
                }
            });
            // The collision is reported to the user instead of replacing the file.
            Assert.Contains("already exists", message);
            Assert.Equal("readings", File.ReadAllText(root + "Kitchen.loc"));
            // The backslash in the name leads to a sub-folder on disk, not to a file name
            // containing a backslash.
            Assert.True(File.Exists(root + "Wing/Hall.loc"));
            Assert.False(File.Exists(root + "Hall.loc"));
        }

        [Fact]
        public void WithAReadyProbeTheStatusBarShowsTheLocation()
        {
            // The first action runs on each tick and adds a simulated probe whenever its dialog is
            // open; the second is the job run on the started window.
            MainWindowTests.BehindTheCheck(form =>
            {
                SimulateProbe simulate = Application.OpenForms.OfType<SimulateProbe>().FirstOrDefault();
                if (simulate != null)
                {
                    Field<Button>(simulate, "buttonAdd").PerformClick();
                    Field<Button>(simulate, "buttonOK").PerformClick();
                }
            }, (form, main) =>
            {
                WolfActionProcessor actions = Field<WolfActionProcessor>(main, "_wolfactions");
                actions.Execute("probe", "simulateprobe", null, null);
                Pump(3000);
                // As the reading menu's Bypass Stabilization does: the probe is ready at once.
                Assert.True(actions.WolfCoreProcessor.SafeFunctionCall("Probe", "BypassStabilization", null).IsOK);
                WolfSenseStatusBar bar = Find<WolfSenseStatusBar>(form);
                LinkLabel location = Field<LinkLabel>(bar, "linkLabelLocationName");
                // The label must show "Live: " followed by the location as
                // SensibleSiteAndLocationName formats it.
                string expected = "Live: " + StringRelated.SensibleSiteAndLocationName(Field<WolfSettings>(main, "_wolfsettings").LoggerSettings.LocationName);
                // Polls for up to 50 × 200 ms = 10 s, stopping early once the label is visible and
                // has the expected text.
                for (int i = 0; i < 50 && !(location.Visible && location.Text == expected); i++)
                {
                    Pump(200);
                }
                // On failure, the message shows what the status label says instead.
                Assert.True(location.Visible, "the status bar shows \"" + Field<Control>(bar, "labelStatus").Text + "\"");
                Assert.Equal(expected, location.Text);
            });
        }

        [Fact]
        public void ANewTextNoteIsWrittenAndListed()
        {
            string site = NewFolder();
            File.WriteAllText(site + "room.loc", "");
            // The notes belong to room.loc in a fresh folder.
            Notes notes = new Notes(site + "room.loc", Notes.NoteType.TextNote);
            OnOwnThread(() =>
            {
                using (Timer user = new Timer { Interval = 200 })
                {
                    user.Tick += (s, e) =>
                    {
                        // The text editor is filled and confirmed on any tick when it is open.
                        TextEdit edit = Application.OpenForms.OfType<TextEdit>().FirstOrDefault();
                        if (edit != null)
                        {
                            edit.Value = "Window seal leaks.";
                            Field<Button>(edit, "buttonOK").PerformClick();
                        }
                    };
                    user.Start();
                    // As the Notes tab adds the note type it offers.
                    Assert.True(new NotesEditor(notes.Path(Notes.NoteType.TextNote), Notes.NoteType.TextNote, null).Create());
                }
            });
            // The note is written next to the location as room.txt, in UTF-16 (Encoding.Unicode).
            Assert.Equal("Window seal leaks.", File.ReadAllText(site + "room.txt", Encoding.Unicode));
            // The new note must also appear among the location's notes as a text note.
            Assert.Contains(notes.GetAllNoteTagData().Cast<NoteTagData>(), t => t.Type == Notes.NoteType.TextNote);
        }

        [Fact]
        public void AnAnnotatedPhotoKeepsItsPictureUnderTheDrawing()
        {
            // A 640 x 480 JPEG as the camera writes it: it carries no density. The command is split
            // at its dots, so the photo's folder has none.
            string photo = "/tmp/wolftest-" + Guid.NewGuid().ToString("N") + "/room_photo1.jpg";
            // The photo's folder lies directly under /tmp and its name is a GUID without hyphens,
            // so the path has no dots except before jpg.
            Directory.CreateDirectory(Path.GetDirectoryName(photo));
            using (Bitmap picture = new Bitmap(640, 480, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(picture))
                {
                    g.Clear(Color.SkyBlue);
                }
                picture.Save(photo, ImageFormat.Jpeg);
            }
            // Counts only the ticks on which the pad is open, so the stroke is drawn on the third
            // of them.
            int ticks = 0;
            MainWindowTests.BehindTheCheck(form =>
            {
                DrawPad pad = Application.OpenForms.OfType<DrawPad>().FirstOrDefault();
                // The pad loads the photo a moment after it opens.
                if (pad != null && ++ticks == 3)
                {
                    // Press at x 100, then move and release at x 300, all at y 100: a horizontal
                    // stroke from 100 to 300.
                    foreach (string handler in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
                    {
                        int x = handler == "OnMouseDown" ? 100 : 300;
                        typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(pad, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 100, 0) });
                    }
                    Raise(pad, "buttonOK_Click");
                }
            }, (form, main) => Field<WolfActionProcessor>(main, "_wolfactions").Execute("note", "annotate", "Photo", photo));

            using (Bitmap annotated = new Bitmap(photo))
            {
                // The background is sampled at 400,300, away from the stroke; the stroke is
                // sampled at 200,100, on the middle of its line.
                Color background = annotated.GetPixel(400, 300), stroke = annotated.GetPixel(200, 100);
                // SkyBlue is R 135, B 235. The ranges allow 20 either way (capped at 255) for
                // JPEG, so the picture must still show under the drawing.
                Assert.InRange(background.R, 115, 155);
                Assert.InRange(background.B, 215, 255);
                // The stroke pixel must be dark: its three channels together below 150.
                Assert.True(stroke.R + stroke.G + stroke.B < 150, "no stroke: " + stroke);
            }
        }

        /// <summary>The tip texts shown for Carbon Dioxide by the Tips tab and the Live reading's Sensor Tips.</summary>
        private static string[] ShownCarbonDioxideTips()
        {
            // Holds the Tips tab's specification text, then the live display's specification text
            // and the live display's disclaimer text.
            string[] shown = null;
            OnOwnThread(() =>
            {
                WolfSenseSensorTipsTab tab = new WolfSenseSensorTipsTab();
                tab.UpdateSensorList();
                Field<ComboBox>(tab, "comboBoxParameterSelect").SelectedItem = "Carbon Dioxide";
                // The first child of the selector holds the category links, and the link is found
                // by its text.
                Click(Field<SensorTipsSelector>(tab, "sensorTipsSelector").Controls[0].Controls.OfType<LinkLabel>().First(l => l.Text == "Sensor Specifications"));
                string tabtip = Field<TextBox>(Field<SensorTipControl>(tab, "sensorTipControl"), "textBoxTip").Text;

                SensorTipsDisplay display = new SensorTipsDisplay(4, "DSII-8 (2301)", null);
                SensorTipsSelector selector = Field<SensorTipsSelector>(display, "sensorTipsSelector");
                TextBox text = Field<TextBox>(Field<SensorTipControl>(display, "sensorTipControl"), "textBoxTip");
                // The same link is clicked in the live reading's display, and its text is kept
                // before the Disclaimer link is clicked.
                Click(selector.Controls[0].Controls.OfType<LinkLabel>().First(l => l.Text == "Sensor Specifications"));
                string livetip = text.Text;
                Click(selector.Controls[0].Controls.OfType<LinkLabel>().First(l => l.Text == "Disclaimer"));
                shown = new[] { tabtip, livetip, text.Text };
            });
            return shown;
        }

        /// <summary>Runs body while the tip service's stand-in serves folder.</summary>
        private static void WithTipService(string folder, Action body)
        {
            string bin = Path.GetDirectoryName(typeof(LocationsNotesTipsTests).Assembly.Location) + "/";
            // exec makes the shell replace itself with the Python process, so Kill stops the
            // server itself. The server's error output is discarded.
            using (Process server = Process.Start(new ProcessStartInfo("/bin/sh",
                "-c 'exec /usr/bin/python3 \"" + bin + "../../stubs/SensorTipsService/tipserver.py\" \"" + folder + "\" 2>/dev/null'") { UseShellExecute = false }))
            {
                try
                {
                    // Polls for up to 50 × 100 ms = 5 s until the service answers with categories.
                    for (int i = 0; i < 50 && SensorTipsCloud.GetCategories() == null; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    Assert.True(SensorTipsCloud.GetCategories() != null, "No tip service: has stubs/SensorTipsService/setup.sh run?");
                    body();
                }
                finally
                {
                    // Runs even when the body fails, so no server outlives the test.
                    server.Kill();
                    server.WaitForExit();
                }
            }
            // Once the server is gone, the categories call returns null, so what is shown next
            // cannot come from the service.
            Assert.Null(SensorTipsCloud.GetCategories());
        }

        [Fact]
        public void TipsOfTheServiceShowAndTheKeptOnesShowWithoutIt()
        {
            string folder = NewFolder();
            // The service offers two categories, with a specification tip and a disclaimer as
            // served files.
            File.WriteAllText(folder + "categories.json", "[{\"CategoryID\": 6, \"CategoryName\": \"Sensor Specifications\"}, {\"CategoryID\": 11, \"CategoryName\": \"Disclaimer\"}]");
            File.WriteAllText(folder + "6_4.html", "<p>NDIR sensor,<br>0 to 10000 ppm.</p>");
            File.WriteAllText(folder + "disclaimer.html", "<p>General guidance only.</p>");
            // What the start runs once a week (Initializer, step 8); then the service is gone.
            WithTipService(folder, SensorTipsManager.DoPreLoadAllTips);
            // The <br> is expected as \r\n and the paragraph tags are dropped. The tab and the
            // live display must agree.
            Assert.Equal(new[] { "NDIR sensor,\r\n0 to 10000 ppm.", "NDIR sensor,\r\n0 to 10000 ppm.", "General guidance only." }, ShownCarbonDioxideTips());
            // Temperature has no kept tip but the disclaimer: one Disclaimer link, which shows it.
            string[] disclaimer = null;
            OnOwnThread(() =>
            {
                WolfSenseSensorTipsTab tab = new WolfSenseSensorTipsTab();
                tab.UpdateSensorList();
                Field<ComboBox>(tab, "comboBoxParameterSelect").SelectedItem = "Temperature";
                // Every Disclaimer link is collected, so their count shows that it appears exactly
                // once.
                LinkLabel[] links = Field<SensorTipsSelector>(tab, "sensorTipsSelector").Controls[0].Controls.OfType<LinkLabel>().Where(l => l.Text == "Disclaimer").ToArray();
                Click(links[0]);
                disclaimer = new[] { links.Length.ToString(), Field<TextBox>(Field<SensorTipControl>(tab, "sensorTipControl"), "textBoxTip").Text };
            });
            Assert.Equal(new[] { "1", "General guidance only." }, disclaimer);

            // The served tip is changed; while the service runs, the new text is expected
            // everywhere it is shown.
            File.WriteAllText(folder + "6_4.html", "<p>Keep your breath away from the probe.</p>");
            WithTipService(folder, () =>
                Assert.Equal(new[] { "Keep your breath away from the probe.", "Keep your breath away from the probe.", "General guidance only." }, ShownCarbonDioxideTips()));
        }

        [Fact]
        public void TheVocListListsTheCompoundsOfTvocCsv()
        {
            string[] listed = null;
            int ticks = 0;
            MainWindowTests.BehindTheCheck(form =>
            {
                TVOCList list = Application.OpenForms.OfType<TVOCList>().FirstOrDefault();
                // The list fills itself a moment after it opens.
                if (list != null && ++ticks > 5)
                {
                    // The compounds are read from the list's private combo box, and then the list
                    // is closed so the job can end.
                    listed = Field<ComboBox>(list, "comboBoxCompound").Items.Cast<string>().ToArray();
                    list.Close();
                }
            }, (form, main) =>
            {
                Field<WolfActionProcessor>(main, "_wolfactions").Execute("probe", "showtvoclist", null, null);
            });
            // The header line is skipped, and the first comma-separated column of each line is
            // taken as a compound name.
            string[] csv = File.ReadAllLines(new WolfPaths().ApplicationFolder + "tvoc.csv").Skip(1).Select(l => l.Split(',')[0]).ToArray();
            Assert.Contains("Toluene", csv);
            // The list must hold every compound of the file, in the same order.
            Assert.Equal(csv, listed);
        }

        [Fact]
        public void TheAppsTabShowsItsTilesAndATileRunsItsCommand()
        {
            MainWindowTests.BehindTheCheck(form => { }, (form, main) =>
            {
                WolfActionProcessor actions = Field<WolfActionProcessor>(main, "_wolfactions");
                actions.Execute("window", "show", "Apps", null);
                Pump(1000);
                Panel tiles = Field<Panel>(Field<TileHolder>(Field<FeaturesTab>(main, "_apps"), "tileHolder"), "panelTiles");
                // Single throws unless exactly one tile carries the Graph command.
                Tile graph = tiles.Controls.OfType<Tile>().Single(t => Field<string>(t, "_command") == "window.show.Graph");
                Assert.True(tiles.Controls.OfType<Tile>().Count() >= 8);
                // DoClick is private; it runs the tile's command as a click on the tile would.
                Call(graph, "DoClick");
                Pump(2000);
                // The current window name is compared without regard to case.
                Assert.Equal("Graph", Field<WindowPanelControl>(main, "_windowcontrol").CurrentWindow, StringComparer.OrdinalIgnoreCase);
            });
        }

        [Fact]
        public void PlayingAVideoNoteStartsThePlayerWithTheVideosPath()
        {
            // The application folder with its backslashes turned to slashes, plus the player's
            // place under modules.
            string player = new WolfPaths().ApplicationFolder.Replace('\\', '/') + "modules/player/wolfplayerpc.exe";
            string played = NewFolder() + "played.txt";
            Directory.CreateDirectory(Path.GetDirectoryName(player));
            // A shell script takes the player's place and writes all its arguments, joined by
            // spaces, to played.txt.
            File.WriteAllText(player, "#!/bin/sh\necho \"$*\" > '" + played + "'\n");
            Process.Start("chmod", "+x \"" + player + "\"").WaitForExit();
            string site = NewFolder();
            File.WriteAllText(site + "room_video1.wmv", "video");
            try
            {
                // Editing a video note starts the player with the note's path.
                Assert.True(new NotesEditor(site + "room_video1.wmv", Notes.NoteType.VideoNote, null).Edit());
                // The player runs as a separate process; this polls for up to 5 s until its output
                // file appears.
                for (int i = 0; i < 50 && !File.Exists(played); i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                // "$*" joins the arguments with spaces, so the path must come back whole even if
                // it was passed as several words.
                Assert.Equal(site + "room_video1.wmv", File.ReadAllText(played).Trim());
            }
            finally
            {
                File.Delete(player);
            }
        }
    }
}
