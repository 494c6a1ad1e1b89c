/*
 * Shows and saves the PrineRex Live sync settings: Wi-Fi power, sending data, live readings with
 * remote control, region and location tags. The constructor loads the checkboxes from the
 * "PrineRexLive" registry key and the current Wi-Fi card state, then starts timerRefresh only when
 * the device is registered. Each tick rebuilds the status text from registry values written
 * elsewhere, such as LastSync and lastresult, plus the connection state and the pending file
 * count. OK, the caption bar, Configure, Register and Region all pass through DoSaveForm, which
 * writes the checkboxes back and applies the Wi-Fi setting on the platforms that support it.
 * Setting DialogResult is what closes the form.
 */
using System;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class PrineRexLive : Form, IWolfDialog
    {
        /// <summary>
        /// Set-only dependencies supplied from outside; they may still be null when a handler runs,
        /// which is why the Tags handler checks _actionProcessor before using it.
        /// </summary>
        WolfErrorLog _errorlog;
        WolfActionProcessor _actionProcessor;
        /// <summary>
        /// Region and Tags links are built in code rather than in InitializeComponent, then wired
        /// up, added to the panel and positioned in SetupWolfDialog.
        /// </summary>
        LinkLabel linkLabelRegion = new LinkLabel();
        LinkLabel linkLabelTags = new LinkLabel();
        public WolfErrorLog ErrorLog
        {
            set { _errorlog = value; }
        }

        public WolfActionProcessor WolfActionProcessor
        {
            set { _actionProcessor = value; }
        }
       
        WolfCaptionBar _wolfcaptionbar;

        /// <summary>
        /// Counts timer ticks; once it passes 90 the tick handler stops the timer and cancels the
        /// dialog.
        /// </summary>
        int _autoclear = 0;
        /// <summary>
        /// Holds every setting this form reads or writes: systemenabled, gwlliveandremote,
        /// VELMELIX_REG, gwluseremail, LastSync, lastresult and locationtagmode.
        /// </summary>
        protected WolfRegistry _registry = new WolfRegistry("PrineRexLive");
        /// <summary>
        /// Pieces of the status text; timerRefresh_Tick joins them into multiPlatformTextDisplay1
        /// one per line, with _regmsg first.
        /// </summary>
        string _syncmsg = "";
        string _regmsg = "";
        string _resultmsg = "";
        string _connmsg = "";
        string _pendingmsg = "";

        public PrineRexLive()
        {
            InitializeComponent();
            // Layout must run after InitializeComponent has created the controls, and before the
            // checkbox states below are set.
            SetupWolfDialog();
            WolfRegistry hardregistry = new WolfRegistry("Hardware");

            // If no Radio
            if (hardregistry.GetRegistryBool("NRD",false))
            {
                // No Network
                this.checkBoxWiFiPower.Checked = false;
                this.checkBoxWiFiPower.Enabled = false;

                this.checkBoxSendData.Checked = false;
                this.checkBoxRemoteControl.Checked = false;

                this.checkBoxSendData.Enabled = false;
                this.checkBoxRemoteControl.Enabled = false;

                this.buttonConfigure.Enabled = false;
                this.linkLabelRegion.Enabled = false;
                this.linkLabelReset.Enabled = false;
                this.lnkRegister.Enabled = false;
                this.linkLabelHelp.Enabled = false;
                this.multiPlatformTextDisplay1.Text = "Wi-Fi has been disabled.";
                return;
            }




            // Only the IPAQ, WolfPad, Glass and Ares platforms can change the Wi-Fi card from
            // here, so Configure is hidden on every other platform.
            if (WolfSensePlatform.Platform != Platform.IPAQ && WolfSensePlatform.Platform != Platform.WolfPad && WolfSensePlatform.Platform != Platform.Glass && WolfSensePlatform.Platform != Platform.Ares)
                this.buttonConfigure.Visible = false;


            this.checkBoxRemoteControl.Checked = _registry.GetRegistryBool("gwlliveandremote", false);
            this.checkBoxSendData.Checked = _registry.GetRegistryBool("systemenabled", false);

            // Assigning Checked raises CheckStateChanged when the value actually changes, so on
            // the supported platforms the handler writes the state it just read straight back to
            // the card.
            this.checkBoxWiFiPower.Checked = WiFiBlueToothCard.WiFiSetting == WiFiBlueToothCard.WiFiCardState.RadioOn ||
                                        WiFiBlueToothCard.WiFiSetting == WiFiBlueToothCard.WiFiCardState.BuiltIn;
            // On other platforms the radio is assumed to be on, and the box is locked so the user
            // cannot change it.
            if (WolfSensePlatform.Platform != Platform.IPAQ && WolfSensePlatform.Platform !=Platform.WolfPad && WolfSensePlatform.Platform != Platform.Glass && WolfSensePlatform.Platform != Platform.Ares  )
            {
                this.checkBoxWiFiPower.Checked = true;
                this.checkBoxWiFiPower.Enabled = false;
            }
            

            // A registered device gets a 1 s first interval so the status appears almost at once;
            // the first tick then slows the timer to 5 s.
            if (_registry.GetRegistryBool("VELMELIX_REG", false))
            {
                multiPlatformTextDisplay1.ForeColor = System.Drawing.Color.Black;
                _regmsg = "Registered to: " + (string)_registry.GetRegistryItem("gwluseremail", "");
                timerRefresh.Interval = 1000;
                timerRefresh.Enabled = true;
            }
            else
            {
                // An unregistered device never starts the timer, so the red registration prompt
                // stays until the form closes.
                multiPlatformTextDisplay1.ForeColor = System.Drawing.Color.Red;
                _regmsg = "This device must be registered with PrineRexLive before synchronization can start. Please click the REGISTER link below.";
                if (WebRelated.WebServiceEndpoint_PostFix.Length == 0)
                {
                    WolfMessageBox.DisplayMessage(this, "You have not selected a region for PrineRexLive. Please use the REGION link below. If you are unsure of what region you were assigned, please contact PrineRex sales or support.", WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                }

            }
            multiPlatformTextDisplay1.Text = _regmsg;

        }

        //Setup the WolfDialog
        public void SetupWolfDialog()
        {
            // Styling and sizing run before the caption bar and the layout grid are built, because
            // both work from the panel's working size.
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoWidthScreen);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

            linkLabelRegion.Text = "Region";
            linkLabelRegion.Name = "LNKREG";
            this.linkLabelRegion.Click += new System.EventHandler(this.linkLabelRegion_Click);
            panelWolfDialog.Controls.Add(this.linkLabelRegion);
            // linkLabelRegion and linkLabelTags get the same starting point; PositionControl is
            // called on both further down to place them in the link row.
            linkLabelRegion.Location = new System.Drawing.Point(189, 207);

            linkLabelTags.Text = "Tags";
            linkLabelTags.Name = "LNKTAGS";
            this.linkLabelTags.Click += new System.EventHandler(this.LinkLabelTags_Click);
            panelWolfDialog.Controls.Add(this.linkLabelTags);
            linkLabelTags.Location = new System.Drawing.Point(189, 207);

            // The grid rows are filled in call order: StartRow begins the first row, NewRow moves
            // down a row and SameRow adds to the current one.
            LayoutGrid layoutgrid = new LayoutGrid(this, panelWolfDialog, 11, 7);

            //Add Buttons from the caption bar
            layoutgrid.Buttons.AddButton(this.buttonCancel);
            layoutgrid.Buttons.AddButton(this.buttonOK);

            //Create the grid based on what is known now.
            layoutgrid.CreateLayoutGrid();
            layoutgrid.PositionControl(this.checkBoxWiFiPower, LayoutGrid.RowMode.StartRow);
            layoutgrid.PositionControl(this.checkBoxSendData, LayoutGrid.RowMode.NewRow);
            layoutgrid.PositionControl(this.checkBoxRemoteControl, LayoutGrid.RowMode.NewRow);
            // The status display gets four rows of height so the four status lines built in the
            // tick handler fit.
            layoutgrid.PositionControl(this.multiPlatformTextDisplay1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Quadruple, LayoutGrid.FontSizeMode.Normal);
            layoutgrid.PositionControl(this.buttonConfigure, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal);

            buttonConfigure.BackColor = System.Drawing.Color.Green;


            // Region, Register, Tags, Clear and Help share one row with widths 2, 2, 1, 1 and 1;
            // only Help is right-aligned.
            layoutgrid.PositionControl(this.linkLabelRegion, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
            layoutgrid.PositionControl(this.lnkRegister, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
            layoutgrid.PositionControl(this.linkLabelTags, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);

            layoutgrid.PositionControl(this.linkLabelReset, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
            layoutgrid.PositionControl(this.linkLabelHelp, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Right);


            WolfFormStyles.SetButtonText(this.linkLabelHelp, WolfFormStyles.ButtonText.HelpSymbol, false);
            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);



        }
        private void LinkLabelTags_Click(object sender, EventArgs e)
        {
            // The stored mode doubles as the preselected index in the combo, so the order of the
            // three strings must match the values 0, 1 and 2 written below.
            int idx = (int)_registry.GetRegistryItem("locationtagmode", 0);
            int type = WolfMessageBox.DisplayGenericCombo(this,"Location Tags sent to PrineRexLive:", WolfMessageBox.GenericCaptions.Selection,
                new string[] { "Do not use location tags.","Sync Tag to selected Logger Location", "Use Custom Location Tag" }, idx);

            // A negative result, when the combo is dismissed, matches none of the branches and
            // leaves the mode and the tag unchanged.
            if (type == 0)
            {
                _registry.WriteRegistryItem("locationtagmode", 0);
                LocationTags.StoreLocationTag("");
            }
            if (type == 1)
            {
                // The mode is written even when _actionProcessor is null; in that case no tag is
                // stored or edited.
                _registry.WriteRegistryItem("locationtagmode", 1);
                if (this._actionProcessor != null)
                {
                    LocationTags.StoreLocationTagFromSelectedLocation(_actionProcessor.WolfSettings);
                }
            }
            if (type == 2)
            {
                _registry.WriteRegistryItem("locationtagmode", 2);
                if (this._actionProcessor != null)
                {
                    LocationTags lg = new LocationTags(this._actionProcessor.WolfSettings);
                    lg.ShowDialog();
                }
            }
        }
        private void linkLabelRegion_Click(object sender, EventArgs e)
        {
            // LongRegions and RegionCodes are read as parallel arrays indexed together; abbrs must
            // be at least as long as regions.
            string[] regions = PrineRexLiveRegions.LongRegions();
            string[] abbrs = PrineRexLiveRegions.RegionCodes();
            int idx = -1;
            string cs = WebRelated.WebServiceEndpoint_PostFix;
            // Finds the region whose code starts the current endpoint postfix; if several codes
            // match, the last one wins. For example, a postfix beginning with the code at index 2
            // preselects index 2.
            for(int i=0;i<regions.Length;i++)
            {
                if(cs.IndexOf(abbrs[i])==0)
                {
                    idx=i;
                }
            }

            int type = WolfMessageBox.DisplayGenericCombo(this,"Select region:", WolfMessageBox.GenericCaptions.Selection, regions,idx);
            // A cancelled combo only warns when no region was set before; an existing region is
            // kept either way.
            if (type < 0 )
            {
                if (idx < 0)
                {
                    WolfMessageBox.DisplayMessage(this, "You must select a region.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                }
                return ;
            }

            if (DialogResult.Yes == WolfMessageBox.DisplayMessage(this, "You must have a PrineRexLive account in the region you are changing to, if you are not sure, email sales or support. You will need to register your device if you are switching regions. Continue?",
                WolfMessageBox.GenericCaptions.Confirm, WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
            {
                // The new region is saved, the settings are saved without the Send Data warning,
                // and Abort closes the dialog so the caller can tell a region change from OK or
                // Cancel.
                WebRelated.WebServiceEndpoint_PostFix = abbrs[type];
                DoSaveForm(false);
                this.DialogResult = DialogResult.Abort;
                
            }

        }
        void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            // A false return means the user was warned and Send Data was switched on, so the
            // dialog stays open for another try.
            if (DoSaveForm(true) == false)
                return;

            this.DialogResult = arg.result;
            timerRefresh.Enabled = false;
        }


        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            // Makes the 1 s first interval from the constructor a one-off. Tick 91 comes about 1 +
            // 90 × 5 = 451 s after the timer starts, which closes the dialog as Cancel.
            timerRefresh.Interval = 5000;
            // The method does not return after cancelling, so this last tick still rebuilds the
            // status text.
            if (++this._autoclear > 90)
            {
                timerRefresh.Enabled = false;
                this.DialogResult = DialogResult.Cancel;
            }

            // DateTime.MinValue serves as the "never synced" marker when LastSync is missing.
            DateTime dt = _registry.ReadRegistryDate("LastSync", DateTime.MinValue);

            if (dt == DateTime.MinValue)
            {
                _syncmsg = "at unknown.";
            }
            else
            {
                _syncmsg = "at " + StringRelated.FormatDateTime(dt);

            }

            multiPlatformTextDisplay1.TextColor = System.Drawing.Color.Black;
            string result = (string)_registry.GetRegistryItem("lastresult", "");
            if (result.Length == 0)
            {
                _resultmsg = "";
            }
            else
            {
                _resultmsg = "Last Result: " + result;
            }

            // When sync is disabled the method returns before the display is rewritten, so the
            // appended " Sync disabled." is never shown and the text stays as it was.
            if (_registry.GetRegistryBool("systemenabled", false) == false)
            {
                _resultmsg += " Sync disabled.";
                return;
            }
            this._connmsg = "Not Connected to Internet.";
            if (WiFiBlueToothCard.IsWiFiConnected())
            {
                _connmsg = "Connected to Internet";
            }
            _pendingmsg = "Pending: " + VELMELIXSyncPolice.PendingFiles().ToString();
            // Builds four lines: registration, last result with sync time, connection state, then
            // the pending count followed by the region description.
            multiPlatformTextDisplay1.Text = _regmsg + "\r\n" + _resultmsg + " " + _syncmsg + "\r\n" + _connmsg + "\r\n" + _pendingmsg + " " + PrineRexLiveRegions.PrineRexLiveRegionDescription(WebRelated.WebServiceEndpoint_PostFix);



        }

        /// <summary>
        /// OK only closes and stops the timer after DoSaveForm succeeds; Cancel below skips saving
        /// entirely.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (DoSaveForm(true) == false)
                return;

            timerRefresh.Enabled = false;
            this.DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            timerRefresh.Enabled = false;
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Saves the checkboxes and applies Wi-Fi power. With oktowarn it refuses Remote Control
        /// without Send Data, returning false; without it, the registry gets systemenabled true
        /// instead.
        /// </summary>
        private bool DoSaveForm(bool oktowarn)
        {
            this.multiPlatformTextDisplay1.Text = "";
            // Both values are written before the consistency check, so on the warning path the
            // registry briefly holds systemenabled false with gwlliveandremote true until the next
            // save.
            _registry.WriteRegistryItem("systemenabled", checkBoxSendData.Checked);
            _registry.WriteRegistryItem("gwlliveandremote", checkBoxRemoteControl.Checked);

            if (!checkBoxSendData.Checked && checkBoxRemoteControl.Checked)
            {
                if (oktowarn)
                {
                    WolfMessageBox.DisplayMessage(this, "In order to have Live Reading Update and Remote Control operate, you must also enable Send Data.", "Warning", WolfMessageBox.MessageType.Warning, WolfMessageBox.MessageButtons.OK);
                    // Checking Send Data for the user means the next save passes the check.
                    this.checkBoxSendData.Checked = true;
                    return false;
                }
                else
                {
                    // Only the registry is forced; the checkbox itself stays unchecked.
                    _registry.WriteRegistryItem("systemenabled", true);
                }
            }

            if (WolfSensePlatform.Platform == Platform.IPAQ || WolfSensePlatform.Platform == Platform.WolfPad || WolfSensePlatform.Platform == Platform.Glass || WolfSensePlatform.Platform == Platform.Ares)
            {
                WiFiBlueToothCard.WiFiCardState wificardstate = WiFiBlueToothCard.WiFiCardState.RadioOff;

                if (this.checkBoxWiFiPower.Checked)
                    wificardstate = WiFiBlueToothCard.WiFiCardState.RadioOn;

                WiFiBlueToothCard.WiFiSetting = wificardstate;
                // The registry is flushed after WiFiSetting is written and before the card state
                // is applied.
                FlushRegistry.FlushUserRegistryKeys();
                WiFiBlueToothCard.SetCurrentWiFiCardState();

            }
            return true;
        }

        private void linkLabelReset_Click(object sender, EventArgs e)
        {
            // Button3, Cancel, is the default button, so pressing Enter does not delete anything.
            if (DialogResult.Yes == MessageBox.Show("Remove all unsynced files from the folder. Warning, this can not be undone. You should only use this feature if you have been instructed to do so by TechSupport. Continue?",
                "Confirm", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button3))
            {

                try
                {
                    string gwlsync = "\\My Documents\\VELMELIXSync\\";
                    WolfRegistry wr = new WolfRegistry("Application");
                    // The registry value replaces the starting path, which only remains in use if
                    // the read itself throws.
                    gwlsync = (string)wr.GetRegistryItem("VELMELIXSync", "C:\\velmelix\\sync\\");
                    string gwlcommand = (string)wr.GetRegistryItem("VELMELIXCommand", "C:\\velmelix\\command\\");                    

                    // Any exception while reading paths or deleting is discarded, and the user
                    // sees no message either way.
                    FileRelated.DestroyAll(gwlsync, false);
                    FileRelated.DestroyAll(gwlcommand, false);
                }
                catch
                {
                }
            }
        }

        private void lnkRegister_Click(object sender, EventArgs e)
        {
            string msg = @"Press OK to start registration. The system will return to WolfSense until the Wi-Fi signal is detected, then the registration process will automatically begin (Usually within a minute). Press OK to continue.";
            if (DialogResult.Cancel == WolfMessageBox.DisplayMessage(this, msg, "Registration", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.CancelOK))
                return;

            // Clearing VELMELIX_REG makes the next sync run register the device again. DialogResult is
            // set before StartVELMELIX, so the dialog closes once this handler returns.
            _registry.WriteRegistryItem("VELMELIX_REG", false);
            timerRefresh.Enabled = false;
            // The save runs without a warning prompt so registration cannot be blocked; Remote
            // Control without Send Data forces systemenabled on in the registry.
            DoSaveForm(false);
            this.DialogResult = DialogResult.OK;

            VELMELIXSyncPolice SyncPolice = new VELMELIXSyncPolice(_errorlog);
            SyncPolice.StartVELMELIX();

        }

        private void buttonConfigure_Click(object sender, EventArgs e)
        {
            // The settings are saved, with the warning, before the Wi-Fi tool starts; the dialog
            // stays open afterwards.
            if (DoSaveForm(true) == false)
                return;

            try
            {
                LaunchExternalApp.Launch(LaunchExternalApp.ExternalAppType.WiFiConfig, "", true, false, _errorlog);
            }
            catch
            {
                MessageBox.Show("Unable to launch application.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

        }

        private void linkLabelHelp_Click(object sender, EventArgs e)
        {
            Help.Show("VELMELIX", this);
        }

        /// <summary>
        /// Applies Wi-Fi power as soon as the box changes, without the registry flush that
        /// DoSaveForm performs. Both branches do the same work for two groups of platforms, and
        /// other platforms are left untouched.
        /// </summary>
        private void checkBoxWiFiPower_CheckStateChanged(object sender, EventArgs e)
        {
            if (WolfSensePlatform.Platform == Platform.IPAQ || WolfSensePlatform.Platform ==Platform.Ares)
            {
                WiFiBlueToothCard.WiFiCardState wificardstate = WiFiBlueToothCard.WiFiCardState.RadioOff;

                if (this.checkBoxWiFiPower.Checked)
                    wificardstate = WiFiBlueToothCard.WiFiCardState.RadioOn;

                WiFiBlueToothCard.WiFiSetting = wificardstate;
                WiFiBlueToothCard.SetCurrentWiFiCardState();

            }
            if (WolfSensePlatform.Platform == Platform.WolfPad || WolfSensePlatform.Platform == Platform.Glass )
            {
                WiFiBlueToothCard.WiFiCardState wificardstate = WiFiBlueToothCard.WiFiCardState.RadioOff;

                if (this.checkBoxWiFiPower.Checked)
                    wificardstate = WiFiBlueToothCard.WiFiCardState.RadioOn;

                WiFiBlueToothCard.WiFiSetting = wificardstate;
                WiFiBlueToothCard.SetCurrentWiFiCardState();

            }
        }


    }
}
