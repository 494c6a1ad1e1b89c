/*
 * A service dialog that offers maintenance actions on the unit: removing favorite probes, deleting
 * logged data files, wiping registry settings, resetting the unit for a rental return, running a
 * file write/read memory test and opening a drawing pad. The constructor builds the caption bar
 * and grid layout through SetupWolfDialog, then loads the Wi-Fi flag from the Hardware registry
 * section into the checkbox. Each click handler runs its action and writes a short status to
 * labelResult. The caption bar's Close button closes the dialog with the button's result, and the
 * error-log link closes it with No. Handlers that change the registry end with
 * FlushRegistry.FlushUserRegistryKeys.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class ServiceMenu : Form, IWolfDialog, IActionDialog
    {
        /// <summary>
        /// Source of the core processor for the favorites reset and the memorytest call, and of the
        /// error logger; it can be replaced through the WolfActionProcessor setter.
        /// </summary>
        WolfActionProcessor _actionprocessor;
        WolfCaptionBar _wolfcaptionbar;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.LinkLabel linkLabelResetFavorites;
        private System.Windows.Forms.LinkLabel linkLabelDiagnostics;
        private System.Windows.Forms.LinkLabel linkLabelErrorLog;
        private System.Windows.Forms.LinkLabel linkLabelClearAllData;
        private System.Windows.Forms.LinkLabel linkLabelResetRegistry;
        private System.Windows.Forms.Label labelResult;
        private System.Windows.Forms.Panel panelLinks;
        private System.Windows.Forms.LinkLabel linkLabelMemTest;
        private System.Windows.Forms.Button buttonSetWiFi;
        private System.Windows.Forms.CheckBox checkBoxWiFiInstalled;
        private System.Windows.Forms.LinkLabel linkLabelAutoQA;
        private System.Windows.Forms.LinkLabel linkRentReturn;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ServiceMenu(WolfActionProcessor ap)
        {
            // A failure anywhere in construction is logged with code SER:78 through the passed
            // processor's logger rather than thrown, so the form can come back only partly set up.
            try
            {
                _actionprocessor = ap;
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                // Must follow InitializeComponent, because it styles, sizes and positions the
                // controls that call creates.
                this.SetupWolfDialog();

                WolfRegistry hwreg = new WolfRegistry("Hardware");
                // Defaults to false when wificardinstalled is absent; SetupWolfDialog hides the
                // checkbox, but it still holds this value for buttonSetWiFi_Click.
                bool instd = hwreg.GetRegistryBool("wificardinstalled", false);
                checkBoxWiFiInstalled.Checked = instd;

                this.panelLinks.Visible = true;
            }
            catch(Exception exp)
            {
                ap.ErrorLogger.Log(WolfErrorLog.ErrorMessageLevel.Framework, "SER:78", exp);
            }
        }

        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _actionprocessor = value;
            }
        }
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            // Caption bar with a single Close button; its result becomes this dialog's result in
            // _wolfcaptionbar_CaptionButtonClicked.
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Close);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

            // The grid is built over panelWolfDialog; the first control below starts a row and
            // each later one asks for a new row, so the order of these calls sets the on-screen
            // order.
            LayoutGrid layout = new LayoutGrid(this, panelWolfDialog, 10, 3);
            layout.CreateLayoutGrid();

            // The diagnostics link and both Wi-Fi controls are hidden and never passed to the
            // layout, so seven links and the result label are placed.
            linkLabelDiagnostics.Visible = false;
            checkBoxWiFiInstalled.Visible = false;
            buttonSetWiFi.Visible = false;
            linkLabelAutoQA.Text = "Paint";
            linkLabelMemTest.Visible = true;

            layout.PositionControl(this.linkLabelAutoQA, LayoutGrid.RowMode.StartRow);
            layout.PositionControl(this.linkLabelErrorLog, LayoutGrid.RowMode.NewRow);
            layout.PositionControl(this.linkLabelMemTest, LayoutGrid.RowMode.NewRow);
            layout.PositionControl(this.linkLabelResetFavorites, LayoutGrid.RowMode.NewRow);
            layout.PositionControl(this.linkLabelResetRegistry, LayoutGrid.RowMode.NewRow);
            layout.PositionControl(this.linkRentReturn, LayoutGrid.RowMode.NewRow);
            layout.PositionControl(this.linkLabelClearAllData, LayoutGrid.RowMode.NewRow);
            layout.PositionControl(this.labelResult, LayoutGrid.RowMode.NewRow);
        }
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            // Setting DialogResult on the modal form closes it with the caption button's result.
            this.DialogResult = arg.result;
        }

        private void linkLabelDiagnostics_Click(object sender, System.EventArgs e)
        {
            this.labelResult.Text = "Not implemented.";
        }

        private void linkLabelResetFavorites_Click(object sender, System.EventArgs e)
        {
            this.labelResult.Text = "";
            // Runs ResetFavoriteProbes in the Probe module with no parameters; only the response's
            // IsOK flag decides the status text.
            Response rep = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "ResetFavoriteProbes", (Parameters)null);
            if(rep.IsOK)
            {
                this.labelResult.Text = "Completed.";
            }else
            {
                this.labelResult.Text = "Errors.";
            }
        }

        private void linkLabelErrorLog_Click(object sender, System.EventArgs e)
        {
            this.labelResult.Text = "";
            // Closes the dialog with No, which differs from the caption bar's result, so the
            // caller can act on it.
            this.DialogResult = DialogResult.No;
        }

        private void linkLabelClearAllData_Click(object sender, System.EventArgs e)
        {
            this.labelResult.Text = "";
            // Nothing is deleted unless the user answers Yes; any other answer leaves labelResult
            // empty.
            DialogResult res = WolfMessageBox.DisplayMessage(this, "Are you sure you want to remove all data files from this unit? Did you back the customers data files up?", "Clean", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
            if(res == DialogResult.Yes)
            {
                // remove all the data files
                string rootfolder = MemoryManager.TheRootSiteFolder;
                WolfPaths paths = new WolfPaths();
                string dfolder = paths.ExampleDataFolder;

                // Deletes files matching *.* under the root site folder; the false flag and the
                // example data folder are passed through to DestroyAll.
                FileRelated.DestroyAll(rootfolder, "*.*", false, dfolder);
                this.labelResult.Text = "Completed.";
            }
        }

        private void linkLabelResetRegistry_Click(object sender, System.EventArgs e)
        {
            // The confirmation gates the whole wipe; No leaves both the registry and labelResult
            // unchanged.
            DialogResult res = WolfMessageBox.DisplayMessage(this, "Are you sure you want to remove all user registry settings from this unit? There is no undo!", "Reg Wipe", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                // The default registry backup file is removed first; any exception is swallowed so
                // the wipe still goes ahead.
                try
                {
                    string f = new WolfPaths().DefaultRegistryBackupFile;
                    System.IO.File.Delete(f);
                }
                catch { }
                WolfRegistry uireg = new WolfRegistry("UI");
                uireg.WriteEncryptedRegistryItem("Configuration", "Standard");

                // Both destroy passes run even if the first fails, and only both returning true
                // gives "Completed.".
                bool completeuser = WolfRegistry.DestroyRegistry(true);
                bool completesystem = WolfRegistry.DestroyRegistry(false);
                if (completeuser && completesystem)
                {
                    this.labelResult.Text = "Completed.";
                }
                else
                {
                    this.labelResult.Text = "Completed with errors.";
                }

                // Runs whether or not either destroy pass reported an error.
                FlushRegistry.FlushUserRegistryKeys();
            }
        }
        /// <summary>
        /// Sends a memorytest request for a file location through the core processor and shows the
        /// returned figures in a TextDisplay; the test file is deleted before the call and again
        /// after the display closes.
        /// </summary>
        private void SpeedTest()
        {
            // This is a test to determine if the unit can read/write in favorable times
            WolfMessageBox.DisplayMessage(this, "Test will take several minutes. Press OK to Start.", "MemoryTest", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
            string data = "Memory Performance Test:\r\n\r\n";

            ArrayList results = new ArrayList();
            int cards = 4;
            cards = 1;
            // With cards set to 1, the body runs once, for i = 0.
            for (int i = 0; i < cards; i++)
            {
                string location = "";
                if (i == 0)
                {
                    location = "\\SD Card\\";
                }
                if (i == 1)
                {
                    location = "\\CF Card\\";
                }
                if (i == 2)
                {
                    location = "\\Flash Disk\\";
                }
                if (i == 3)
                {
                    location = "\\my documents\\";
                }
                // now use pc mapping directiory
                location = @"c:\";
                // When the directory is missing, the call is skipped and only the heading appears
                // in the displayed text.
                if(Directory.Exists(location))
                {
                    location += "MEM.loc";
                    // Recorded so the file can be deleted after the results window closes.
                    results.Add(location.ToString());
                    try { File.Delete(location); }catch { }
                    
                    Parameters p = new Parameters();
                    p.Add("location",location);
                    Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("System", "memorytest", p);
                    if (r.IsOK)
                    {
                        string read = r.GetData("interval");
                        string write = r.GetData("count");
                        string newd = "TEST: " + location + " Write = " + read + " ms | Read = " + write + " ms\r\n";
                        data += newd;
                    }
                }
            }

            TextDisplay td = new TextDisplay("Memory", data);
            td.ShowDialog();

            foreach (string file in results)
            {
                try { File.Delete(file); }
                catch { }
            }
        }

        private void linkLabelMemTest_Click(object sender, System.EventArgs e)
        {
            // This link runs MemoryTest, the repeated file write/read loop.
            MemoryTest();
        }

        private void buttonSetWiFi_Click(object sender, System.EventArgs e)
        {
            // The checkbox value is stored under wificardinstalled in the Hardware section, the
            // same key the constructor reads.
            bool wifi = checkBoxWiFiInstalled.Checked;
            WolfRegistry reg = new WolfRegistry("Hardware");
            reg.WriteRegistryItem("wificardinstalled", wifi);

            // reset the state
            WiFiBlueToothCard.WiFiSetting = WiFiBlueToothCard.WiFiCardState.RadioOff;
            // The stored setting is set to RadioOff first, then the card is forced to RadioOn.
            WiFiBlueToothCard.ForceWiFiCardState(WiFiBlueToothCard.WiFiCardState.RadioOn);

            labelResult.Text = "Wi-Fi Installed = " + wifi.ToString();
            FlushRegistry.FlushUserRegistryKeys();

        }

        private void linkLabelAutoQA_Click(object sender, System.EventArgs e)
        {
            string file = "\\my documents\\tst.bmp";
            // Replaces the path above with tst.bmp in the Personal special folder.
            file = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\tst.bmp";
            DrawPad dp = new DrawPad("test", file);
            dp.ShowDialog();
            // The image DrawPad saves is removed once the pad closes, so nothing is left in the
            // Personal folder.
            FileInfo fi = new FileInfo(file);
            if (fi.Exists)
            {
                fi.Delete();
            }
        }

        /// <summary>
        /// Does the same file wipe as linkLabelClearAllData_Click, then removes appconfig.sxm from
        /// the settings folder, deletes all entries in the named registry section, flushes and asks
        /// for a reboot.
        /// </summary>
        private void linkRentReturn_Click(object sender, System.EventArgs e)
        {
            this.labelResult.Text = "";
            // An exception in any step shows "Errors"; steps that already ran are not undone.
            try
            {
                DialogResult res = WolfMessageBox.DisplayMessage(this, "Are you sure you want to RESET this unit for the next RENTAL customer? Does the customer have their data or did you back it up? PROCEED?", "Clean", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
                if (res == DialogResult.Yes)
                {
                    // remove all the data files
                    string rootfolder = MemoryManager.TheRootSiteFolder;
                    WolfPaths wolfpaths = new WolfPaths();
                    string dfolder = wolfpaths.ExampleDataFolder;
                    FileRelated.DestroyAll(rootfolder, "*.*", false, dfolder);
                    // SettingsFolder is joined by plain concatenation, so it must end with a path
                    // separator.
                    string file = wolfpaths.SettingsFolder + "appconfig.sxm";
                    if (File.Exists(file))
                    {
                        FileInfo fi = new FileInfo(file);
                        // Resets the attributes first, because FileInfo.Delete throws on a
                        // read-only file.
                        fi.Attributes = FileAttributes.Normal;
                        fi.Delete();
                    }
                    new WolfRegistry("PrineRexLive").DeleteAllEntries();
                    FlushRegistry.FlushUserRegistryKeys();
                    this.labelResult.Text = "Complete. Please reboot.";
                }
            }
            catch
            {
                this.labelResult.Text = "Errors";
            }
        }

        /// <summary>
        /// Writes memtest.txt in the Personal folder and reads it back as many times as the user
        /// chooses, stops at the first write or read failure, and reports the outcome in a message
        /// box.
        /// </summary>
        private void MemoryTest()
        {
            string res = "";
            try
            {
                // A file left over from an earlier run is removed before the loop starts.
                System.IO.FileInfo tf = new FileInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\memtest.txt");
                if (tf.Exists)
                {
                    tf.Delete();
                }
                // The prompt takes numbers from 1 to 1000, with 3 as the default; Cancel returns
                // before any file is written or any message is shown.
                TextPrompt tp = new TextPrompt("MemoryTest", "How many times should the test be run?", "3", "Please enter a number between 1-1000", 1, 1000, UniversalInputPanel.KeyboardType.Numeric);
                if (tp.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
                string v = tp.Value;
                // int.Parse throws on non-numeric text; the catch below turns that into an
                // EXCEPTION message.
                int times = int.Parse(v);

                // Assumed success until a write or read failure overwrites it.
                res = "Completed Successfully.";
                Random r = new Random();

                string random = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789!@#$%^&*()_+|}{[]\":,./?><";
                for (int i = 0; i < times; i++)
                {
                    // create data
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // Each pass builds 1000 lines of 900 random characters, about 900,000
                    // characters plus line breaks.
                    for (int t = 0; t < 1000; t++)
                    {
                        for (int p = 0; p < 900; p++)
                        {
                            int ran = r.Next(0, random.Length);
                            sb.Append(random[ran]);
                        }
                        sb.AppendLine();
                    }
                    string s = sb.ToString();
                    if (!FileRelated.WriteTextFile(tf.FullName, s, true))
                    {
                        res = "Write fail.";
                        break;
                    }
                    // Only a null result counts as a read failure.
                    string[] rtr = FileRelated.ReadTextFile(tf.FullName);
                    if (rtr == null)
                    {
                        res = "Read fail.";
                        break;
                    }
                    // Deleted after each pass, so every pass writes a fresh file.
                    tf.Delete();
                }
            }
            catch (Exception exp)
            {
                res = "EXCEPTION: " + exp.ToString();
            }

            // Shown for success, failure and exception alike; only Cancel skips it.
            WolfMessageBox.DisplayMessage(this, res, "Results", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.panelLinks = new System.Windows.Forms.Panel();
            this.linkRentReturn = new System.Windows.Forms.LinkLabel();
            this.linkLabelAutoQA = new System.Windows.Forms.LinkLabel();
            this.buttonSetWiFi = new System.Windows.Forms.Button();
            this.checkBoxWiFiInstalled = new System.Windows.Forms.CheckBox();
            this.linkLabelMemTest = new System.Windows.Forms.LinkLabel();
            this.linkLabelResetFavorites = new System.Windows.Forms.LinkLabel();
            this.linkLabelDiagnostics = new System.Windows.Forms.LinkLabel();
            this.linkLabelClearAllData = new System.Windows.Forms.LinkLabel();
            this.linkLabelErrorLog = new System.Windows.Forms.LinkLabel();
            this.linkLabelResetRegistry = new System.Windows.Forms.LinkLabel();
            this.labelResult = new System.Windows.Forms.Label();
            this.panelWolfDialog.SuspendLayout();
            this.panelLinks.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.panelLinks);
            this.panelWolfDialog.Controls.Add(this.labelResult);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
            // 
            // panelLinks
            // 
            this.panelLinks.Controls.Add(this.linkRentReturn);
            this.panelLinks.Controls.Add(this.linkLabelAutoQA);
            this.panelLinks.Controls.Add(this.buttonSetWiFi);
            this.panelLinks.Controls.Add(this.checkBoxWiFiInstalled);
            this.panelLinks.Controls.Add(this.linkLabelMemTest);
            this.panelLinks.Controls.Add(this.linkLabelResetFavorites);
            this.panelLinks.Controls.Add(this.linkLabelDiagnostics);
            this.panelLinks.Controls.Add(this.linkLabelClearAllData);
            this.panelLinks.Controls.Add(this.linkLabelErrorLog);
            this.panelLinks.Controls.Add(this.linkLabelResetRegistry);
            this.panelLinks.Location = new System.Drawing.Point(6, 5);
            this.panelLinks.Name = "panelLinks";
            this.panelLinks.Size = new System.Drawing.Size(213, 249);
            // 
            // linkRentReturn
            // 
            this.linkRentReturn.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkRentReturn.Location = new System.Drawing.Point(9, 170);
            this.linkRentReturn.Name = "linkRentReturn";
            this.linkRentReturn.Size = new System.Drawing.Size(191, 20);
            this.linkRentReturn.TabIndex = 9;
            this.linkRentReturn.Text = "Rental Return";
            this.linkRentReturn.Click += new System.EventHandler(this.linkRentReturn_Click);
            // 
            // linkLabelAutoQA
            // 
            this.linkLabelAutoQA.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelAutoQA.Location = new System.Drawing.Point(9, 124);
            this.linkLabelAutoQA.Name = "linkLabelAutoQA";
            this.linkLabelAutoQA.Size = new System.Drawing.Size(191, 20);
            this.linkLabelAutoQA.TabIndex = 8;
            this.linkLabelAutoQA.Text = "Paint";
            this.linkLabelAutoQA.Click += new System.EventHandler(this.linkLabelAutoQA_Click);
            // 
            // buttonSetWiFi
            // 
            this.buttonSetWiFi.Location = new System.Drawing.Point(135, 198);
            this.buttonSetWiFi.Name = "buttonSetWiFi";
            this.buttonSetWiFi.Size = new System.Drawing.Size(65, 29);
            this.buttonSetWiFi.TabIndex = 7;
            this.buttonSetWiFi.Text = "Set";
            this.buttonSetWiFi.Click += new System.EventHandler(this.buttonSetWiFi_Click);
            // 
            // checkBoxWiFiInstalled
            // 
            this.checkBoxWiFiInstalled.Location = new System.Drawing.Point(9, 203);
            this.checkBoxWiFiInstalled.Name = "checkBoxWiFiInstalled";
            this.checkBoxWiFiInstalled.Size = new System.Drawing.Size(120, 20);
            this.checkBoxWiFiInstalled.TabIndex = 6;
            this.checkBoxWiFiInstalled.Text = "Wi-Fi Installed";
            // 
            // linkLabelMemTest
            // 
            this.linkLabelMemTest.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelMemTest.Location = new System.Drawing.Point(9, 147);
            this.linkLabelMemTest.Name = "linkLabelMemTest";
            this.linkLabelMemTest.Size = new System.Drawing.Size(191, 20);
            this.linkLabelMemTest.TabIndex = 5;
            this.linkLabelMemTest.Text = "Memory Test";
            this.linkLabelMemTest.Click += new System.EventHandler(this.linkLabelMemTest_Click);
            // 
            // linkLabelResetFavorites
            // 
            this.linkLabelResetFavorites.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelResetFavorites.Location = new System.Drawing.Point(9, 9);
            this.linkLabelResetFavorites.Name = "linkLabelResetFavorites";
            this.linkLabelResetFavorites.Size = new System.Drawing.Size(191, 20);
            this.linkLabelResetFavorites.TabIndex = 0;
            this.linkLabelResetFavorites.Text = "Remove all \'Favorite Probes\'";
            this.linkLabelResetFavorites.Click += new System.EventHandler(this.linkLabelResetFavorites_Click);
            // 
            // linkLabelDiagnostics
            // 
            this.linkLabelDiagnostics.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelDiagnostics.Location = new System.Drawing.Point(9, 32);
            this.linkLabelDiagnostics.Name = "linkLabelDiagnostics";
            this.linkLabelDiagnostics.Size = new System.Drawing.Size(191, 20);
            this.linkLabelDiagnostics.TabIndex = 1;
            this.linkLabelDiagnostics.Text = "Perform GPIO diagnostics";
            this.linkLabelDiagnostics.Click += new System.EventHandler(this.linkLabelDiagnostics_Click);
            // 
            // linkLabelClearAllData
            // 
            this.linkLabelClearAllData.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelClearAllData.Location = new System.Drawing.Point(9, 101);
            this.linkLabelClearAllData.Name = "linkLabelClearAllData";
            this.linkLabelClearAllData.Size = new System.Drawing.Size(191, 20);
            this.linkLabelClearAllData.TabIndex = 4;
            this.linkLabelClearAllData.Text = "Clear All Logged Data";
            this.linkLabelClearAllData.Click += new System.EventHandler(this.linkLabelClearAllData_Click);
            // 
            // linkLabelErrorLog
            // 
            this.linkLabelErrorLog.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelErrorLog.Location = new System.Drawing.Point(9, 55);
            this.linkLabelErrorLog.Name = "linkLabelErrorLog";
            this.linkLabelErrorLog.Size = new System.Drawing.Size(191, 20);
            this.linkLabelErrorLog.TabIndex = 2;
            this.linkLabelErrorLog.Text = "View Error Log";
            this.linkLabelErrorLog.Click += new System.EventHandler(this.linkLabelErrorLog_Click);
            // 
            // linkLabelResetRegistry
            // 
            this.linkLabelResetRegistry.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelResetRegistry.Location = new System.Drawing.Point(9, 78);
            this.linkLabelResetRegistry.Name = "linkLabelResetRegistry";
            this.linkLabelResetRegistry.Size = new System.Drawing.Size(191, 20);
            this.linkLabelResetRegistry.TabIndex = 3;
            this.linkLabelResetRegistry.Text = "Reset Registry";
            this.linkLabelResetRegistry.Click += new System.EventHandler(this.linkLabelResetRegistry_Click);
            // 
            // labelResult
            // 
            this.labelResult.Location = new System.Drawing.Point(12, 262);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new System.Drawing.Size(191, 20);
            // 
            // ServiceMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 298);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServiceMenu";
            this.Text = "Service Menu";
            this.panelWolfDialog.ResumeLayout(false);
            this.panelLinks.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
    }
}
