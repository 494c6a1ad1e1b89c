/*
 * Runs the application's main window and standalone dialogs the way a user would and checks what
 * they leave behind: mode files, registry entries, exported files, theme bitmaps and queued mail.
 * InMainWindow wraps MainWindowTests.BehindTheCheck and answers each new visible dialog through a
 * per-test callback. It adds a simulated probe itself whenever the Simulate Probe dialog appears.
 * Press, Shown and Key stand in for clicking, reading and typing, and IconLabels reads the
 * toolbar. Tests that change shared state (modes, password, plug-in programs, pending mail) undo
 * it in finally blocks or clear it before and after.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using com.PrineRex.Utilities;
using com.PrineRex.WolfEmail;
using com.PrineRex.WolfSense;
using com.PrineRex.WolfSenseStart;
using com.PrineRex.WolfSenseUserInterface;
using static WolfSense.Tests.TestSupport;

namespace WolfSense.Tests.WolfSense
{
    /// <summary>
    /// Interface modes, preferences, wallpaper, tips, toolbar, OEM live export, Wi-Fi program and
    /// mail bodies, as a user runs them.
    /// </summary>
    public class ModesPrefsMailTests
    {
        /// <summary>
        /// Ends in a slash so that paths such as App + "Modes/standard.sxm" can be built by plain
        /// concatenation.
        /// </summary>
        private static readonly string App = Path.GetDirectoryName(typeof(ModesPrefsMailTests).Assembly.Location) + "/";

        /// <summary>
        /// The main window behind the check (as MainWindowTests starts it); user answers each
        /// dialog that opens (once), a simulated probe is added when asked for.
        /// </summary>
        private static void InMainWindow(Func<Form, bool> user, Action<WolfSenseForm, WolfSenseMainWindow> body)
        {
            // Holds each dialog that has been handled, so that a dialog still visible on a later
            // callback (for example while it closes) is not clicked a second time.
            HashSet<Form> answered = new HashSet<Form>();
            MainWindowTests.BehindTheCheck(form =>
            {
                // The open forms are copied to an array first because clicking can open or close
                // forms, and changing Application.OpenForms while enumerating it would throw.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible && !answered.Contains(f)).ToArray())
                {
                    // The Simulate Probe dialog is answered here before the test's callback sees
                    // it, so no callback has to deal with it.
                    if (f is SimulateProbe)
                    {
                        answered.Add(f);
                        Field<Button>(f, "buttonAdd").PerformClick();
                        Field<Button>(f, "buttonOK").PerformClick();
                    }
                    else if (user(f))
                    {
                        // A form is marked only when the callback returns true; a form it declines
                        // is offered again on the next call.
                        answered.Add(f);
                    }
                }
            }, body);
        }

        /// <summary>Clicks the visible button of that text on the form; false when there is none.</summary>
        private static bool Press(Control form, string text)
        {
            // Searches depth first through nested containers and clicks the first visible button
            // whose text matches exactly.
            foreach (Control c in form.Controls)
            {
                if (c is Button && c.Visible && c.Text == text)
                {
                    ((Button)c).PerformClick();
                    return true;
                }
                if (Press(c, text))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The texts shown on the control and inside it.</summary>
        private static string Shown(Control c)
        {
            // Joins texts recursively with spaces. For example, a box titled "Export" holding a
            // label "stop updating" yields text that contains both words, which lets Contains
            // checks find wording anywhere inside a dialog.
            return c.Text + " " + string.Join(" ", c.Controls.Cast<Control>().Select(Shown));
        }

        /// <summary>
        /// Sends a keyboard shortcut by calling the form's non-public ProcessCmdKey through
        /// reflection, passing a default Message together with the key combination.
        /// </summary>
        private static void Key(WolfSenseForm form, Keys keys)
        {
            Message msg = new Message();
            form.GetType().GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(form, new object[] { msg, keys });
        }

        /// <summary>
        /// Returns the texts of the labels in the toolbar's icon panel, in the panel's control
        /// order.
        /// </summary>
        private static string[] IconLabels(WolfSenseMainWindow main)
        {
            Panel icons = Field<Panel>(Field<WolfBar>(main, "_wolfbar"), "panelIcons");
            return icons.Controls.OfType<Label>().Select(l => l.Text).ToArray();
        }

        /// <summary>
        /// Builds a custom mode from the standard one, installs it, switches to it and back, and
        /// checks that the text menu and toolbar change at once.
        /// </summary>
        [Fact]
        public void ALoadedModeIsOfferedAndChangesTheTextMenuAndToolbarAtOnce()
        {
            // A mode of its own: one text menu entry, three toolbar icons.
            XmlDocument mode = SecureXML.Decrypt(App + "Modes/standard.sxm");
            mode.DocumentElement.SetAttribute("name", "Survey");
            XmlNode bar = mode.SelectSingleNode("/mode/wolfbar");
            // Removes every icon except Locations, Documents and More.
            foreach (XmlNode icon in bar.SelectNodes("icon[@text != 'Locations' and @text != 'Documents' and @text != 'More']"))
            {
                bar.RemoveChild(icon);
            }
            mode.SelectSingleNode("/mode/textmenu").InnerXml = "<menu name=\"Survey\"><menu name=\"Locations\" action=\"window.show.Locations\" /></menu>";
            string file = NewFolder() + "Survey.sxm";
            SecureXML.Encrypt(file, mode);
            try
            {
                // The callback never answers, because only the Simulate Probe dialog is expected.
                InMainWindow(f => false, (form, main) =>
                {
                    MenuStrip menu = Field<MenuStrip>(form, "menuStripText");
                    // Interface Modes: <Load New Mode> with the file, then the mode chosen, as
                    // ModeAdmin runs them.
                    Assert.True(WolfConfig.InstallModeFile(file));
                    // The new mode is listed by the name set above, ahead of Standard, and the
                    // load entry is last.
                    Assert.Equal(new[] { "Survey", "Standard", "<Load New Mode>" }, WolfConfig.ListOfModes("<Load New Mode>"));
                    Assert.True(main.Execute("system.setupmenu.Survey"));
                    Assert.Equal(new[] { "Survey" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    Assert.Equal(new[] { "Locations", "Documents" }, IconLabels(main));

                    // Switching back must bring back the full standard menu and toolbar.
                    Assert.True(main.Execute("system.setupmenu.Standard"));
                    Assert.Equal("File", menu.Items[0].Text);
                    Assert.Contains("Live", IconLabels(main));
                });
            }
            finally
            {
                // Runs even when an assertion fails, so the mode is reset to Standard before later
                // tests run.
                Directory.Delete(App + "OEM", true);
                WolfConfig.ResetModeToStandard();
            }
        }

        [Fact]
        public void LockingTheInterfaceOnlyLeavesTheDisplayFree()
        {
            // The combo check comes before the plain Yes, because the lock-option box is also a
            // WolfMessageBox.
            InMainWindow(f =>
            {
                if (f is TextPrompt)
                {
                    // Must match the password set in the body below, or the unlock would not
                    // succeed.
                    Field<TextBox>(f, "textBox").Text = "4321";
                    Field<Button>(f, "buttonOK").PerformClick();
                    return true;
                }
                // The lock question, then the lock option (a combo): Interface Only.
                if (f is WolfMessageBox && Field<ComboBox>(f, "comboBox1").Visible)
                {
                    Field<ComboBox>(f, "comboBox1").SelectedIndex = 0;
                    return Press(f, "OK");
                }
                return f is WolfMessageBox && Press(f, "Yes");
            }, (form, main) =>
            {
                WolfPassword.Password = "4321";
                // The display was locked with the interface last time.
                new WolfRegistry("UI").WriteRegistryItem("lockdisplay", true);
                try
                {
                    Assert.True(main.Execute("system.lockinterface"));
                    Assert.False(Field<WolfActionProcessor>(main, "_wolfactions").DisplayLocked);
                    // The default is true, so this passes only if lockdisplay was actually written
                    // as false.
                    Assert.False(new WolfRegistry("UI").GetRegistryBool("lockdisplay", true));
                    Assert.True(main.Execute("system.unlockinterface"));
                }
                finally
                {
                    // Puts back the password 1234 even when an assertion fails.
                    WolfPassword.Password = "1234";
                }
            });
        }

        [Fact]
        public void ToolbarLabelsLieUnderTheirIcons()
        {
            InMainWindow(f => false, (form, main) =>
            {
                Panel icons = Field<Panel>(Field<WolfBar>(main, "_wolfbar"), "panelIcons");
                // Finds the lowest icon edge; every label must start at or below it.
                int bottom = icons.Controls.OfType<PictureButton>().Max(b => b.Bottom);
                Assert.Contains("Documents", IconLabels(main));
                Assert.All(icons.Controls.OfType<Label>(), l => Assert.True(l.Top >= bottom, l.Text + " is covered by the icons"));
                // Measures each label's text with the panel's font metrics, so a label narrower
                // than its text fails.
                using (Graphics g = icons.CreateGraphics())
                    Assert.All(icons.Controls.OfType<Label>(), l => Assert.True(g.MeasureString(l.Text, l.Font).Width <= l.Width, l.Text + " is cut"));
            });
        }

        [Fact]
        public void PreferencesShowTheShortNamesOfTheLiveTabAndOkChangesNothing()
        {
            // Removes the stored choice so that the dialog shows its default.
            new WolfRegistry("UI").DeleteEntry("ShortChemNames");
            bool? shortnames = null;
            InMainWindow(f =>
            {
                if (!(f is UserPrefs))
                {
                    return false;
                }
                // Stays null if the preferences dialog never appears, and Assert.True on a null
                // bool? fails.
                shortnames = Field<CheckBox>(f, "checkBoxShortNames").Checked;
                return Press(f, "OK");
            }, (form, main) =>
            {
                Key(form, Keys.Control | Keys.X);
                Control live = Field<Control>(main, "_readings");
                // Waits up to 20 × 500 ms, that is 10 s, for the Live tab to show a CO2 reading.
                for (int i = 0; i < 20 && !Shown(live).Contains("CO2"); i++)
                {
                    Pump(500);
                }
                Assert.Contains("CO2", Shown(live));
                Assert.True(main.Execute("window.userprefs"));
                Pump(1500);
                Assert.True(shortnames);
                // After OK the Live tab must still use the short name, not the long one.
                Assert.Contains("CO2", Shown(live));
                Assert.DoesNotContain("Carbon Dioxide", Shown(live));
            });
        }

        [Fact]
        public void AnImportedWallpaperIsKeptAndOpens()
        {
            // Starting with no theme folder means the imported file found later can only come from
            // this import.
            string themes = new WolfPaths().ThemeFolder;
            if (Directory.Exists(themes))
            {
                Directory.Delete(themes, true);
            }
            new Initializer();   // as the splash starts
            string picture = NewFolder() + "wall.bmp";
            // The width 240 is checked again on the stored copy at the end.
            using (Bitmap b = new Bitmap(240, 225))
            {
                b.Save(picture, ImageFormat.Bmp);
            }
            OnOwnThread(() =>
            {
                using (SelectTheme dialog = new SelectTheme(null))
                using (Timer user = new Timer { Interval = 200 })
                {
                    // A Forms timer ticks on this thread's message loop, which keeps running
                    // inside the modal file dialog and message boxes, so it can act for the user.
                    user.Tick += (s, e) =>
                    {
                        Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                        // The file dialog is recognised by the type name of its internal form, and
                        // its file-name box and Open button are reached through non-public
                        // FileDialog fields.
                        if (top != null && top.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm")
                        {
                            object owner = Field<object>(top, "owner");
                            System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", all).GetValue(owner)).Text = picture;
                            ((Button)typeof(FileDialog).GetField("openSaveButton", all).GetValue(owner)).PerformClick();
                        }
                        else if (top is WolfMessageBox && !Press(top, "OK"))
                        {
                            // A message box that has no OK button gets No.
                            Press(top, "No");
                        }
                    };
                    user.Start();
                    Raise(dialog, "linkLabelImport_Click");
                }
            });
            // The imported picture must be the current Live background and must also be among the
            // available themes.
            string kept = new ThemeManager().LiveBackground;
            Assert.EndsWith("CUSTOM_FFFFFF_light.bmp", kept);
            Assert.Contains(kept, new ThemeManager().AvailableThemePaths());
            // The Live tab draws it with System.Drawing.
            using (Bitmap shown = new Bitmap(kept))
            {
                Assert.Equal(240, shown.Width);
            }
        }

        [Fact]
        public void TheWelcomeShowsATipAndNextTipTheNext()
        {
            // Records tip 1 as the last tip, so the welcome window shows tip 1 and Next Tip shows
            // tip 2, as checked below.
            new WolfRegistry("UI").WriteRegistryItem("lasttip", 1);
            OnOwnThread(() =>
            {
                using (Welcome welcome = new Welcome())
                {
                    Control text = Field<Control>(welcome, "multiPlatformTextDisplay1");
                    // Trimming both sides means a trailing newline in the tip file does not
                    // matter.
                    Assert.Equal(File.ReadAllText(App + "Help/tip1.txt").Trim(), text.Text.Trim());
                    Raise(welcome, "linkLabelNextTip_Click");
                    Assert.Equal(File.ReadAllText(App + "Help/tip2.txt").Trim(), text.Text.Trim());
                }
            });
        }

        [Fact]
        public void OemLiveExportWritesTheReadingsAtTheIntervalUntilCleared()
        {
            string folder = NewFolder();
            string readings = folder + "LiveReadings.xml";
            // Read by the dialog callback: OK while starting the export, Cancel in the folder
            // prompt once the export is being cleared.
            bool clearing = false;
            InMainWindow(f =>
            {
                if (f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm")
                {
                    object owner = Field<object>(f, "owner");
                    // Sets the folder browser's private selectedPath, because the path cannot be
                    // typed into its form.
                    typeof(FolderBrowserDialog).GetField("selectedPath", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(owner, folder);
                    return Press(f, clearing ? "Cancel" : "OK");
                }
                if (!(f is WolfMessageBox))
                {
                    return false;
                }
                string text = Shown(f);
                if (text.Contains("update frequency"))
                {
                    Field<ComboBox>(f, "comboBox1").SelectedIndex = 0;   // 15 Seconds
                }
                // The restart question gets No, the stop question gets Yes, and every other
                // message box gets OK.
                return Press(f, text.Contains("RESTART") ? "No" : text.Contains("stop updating") ? "Yes" : "OK");
            }, (form, main) =>
            {
                Key(form, Keys.Control | Keys.X);
                Key(form, Keys.Control | Keys.O);
                // Gives the first export 2.5 s to write the file.
                Pump(2500);
                Assert.Contains("<READING parameter=\"Carbon Dioxide\"", File.ReadAllText(readings));
                DateTime first = File.GetLastWriteTimeUtc(readings);
                // 16 s is longer than the 15 s interval, so at least one more write must have
                // changed the time stamp.
                Pump(16000);
                Assert.True(File.GetLastWriteTimeUtc(readings) > first);

                // Must be set before the shortcut, so the folder prompt that follows is cancelled.
                clearing = true;
                Key(form, Keys.Control | Keys.O);
                File.Delete(readings);
                // Waits past one interval; the deleted file must not be written again.
                Pump(16000);
                Assert.False(File.Exists(readings));
            });
        }

        [Fact]
        public void ConfigureWifiStartsTheWifiProgram()
        {
            // The check passes only if a file named after the program plus ".ran" appears within
            // the 3 s pump.
            PlaceMarkerProgram(App + "PrineRexWifi.exe");
            try
            {
                InMainWindow(f => false, (form, main) =>
                {
                    Assert.True(main.Execute("system.configwifi"));
                    Pump(3000);
                    Assert.True(File.Exists(App + "PrineRexWifi.exe.ran"));
                });
            }
            finally
            {
                File.Delete(App + "PrineRexWifi.exe");
                File.Delete(App + "PrineRexWifi.exe.ran");
            }
        }

        [Fact]
        public void TheSupportMailIsPlainTextFromTheContact()
        {
            // Clearing the queue before and after the test means Single() below sees only this
            // test's job and leaves no job for later tests.
            MailManager.KillAllPendingMailJobs();
            // As the main program writes it before it starts WolfEmailPC.exe support.
            File.WriteAllText(DirectoryRelated.GetTempFolder(false, "SUPPORT") + "SupportInfo.txt", "Battery 90 Percent");
            OnOwnThread(() =>
            {
                using (WolfEmailForm form = new WolfEmailForm(clsZipAndSendEmail.SendMailMode.Support))
                {
                    // Sets the private contact field directly, so no contact entry dialog is
                    // needed.
                    typeof(WolfEmailForm).GetField("_contactinfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, "Ann 555-0100");
                    Field<TextBox>(form, "textBoxBody").Text = "First line\r\nSecond line";
                    // Raising the queue timer's handler queues the mail without waiting for the
                    // timer.
                    Raise(form, "timerQUE_Tick");
                }
            });
            string[] to = null;
            string subject = null, body = null;
            MailManager.GetMailHeader(MailManager.PendingMailJobs().Single(), ref to, ref subject, ref body);
            MailManager.KillAllPendingMailJobs();
            // The contact is followed by two breaks, and the CRLF in the body becomes a single
            // break.
            Assert.Contains("FROM: Ann 555-0100<br/><br/>First line<br/>Second line", body);
            // The breaks must appear as markup, not as escaped text.
            Assert.DoesNotContain("&lt;", body);
        }
    }
}
