/*
 * Shows and saves probe options: probe power mode, the auto-zero interval for differential
 * pressure, barometric compensation and Bluetooth probe search. The constructor reads current
 * values from the "Probe" registry area, from the shared WolfSettings and from the core
 * (GetRegistryValue), then fills the combo boxes. DoOk writes each choice back to the registry,
 * settings or core, collects core errors into one message, and closes with DialogResult.Yes when
 * the Bluetooth choice changed or OK otherwise. In Mode.ProbePowerOnly the auto-zero and
 * compensation parts are hidden and not saved. TargetData is a separate holder of an action with
 * channel, id and data values.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using com.PrineRex.Utilities;
using System.ComponentModel;
using System.Drawing;
namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Modal dialog; its outcome reaches the caller only through DialogResult, set either by DoOk
    /// or by buttonDSII_Click.
    /// </summary>
    public class ProbeOptions : System.Windows.Forms.Form,IWolfDialog,IActionDialog
    {

        /// <summary>
        /// ProbePowerOnly hides the auto-zero and compensation controls in the constructor and
        /// makes DoOk skip saving them; All shows and saves everything.
        /// </summary>
        public enum Mode
        {
            ProbePowerOnly = 0,
            All = 1,
        }

        /// <summary>
        /// True while the constructor runs and cleared at its end; read only by
        /// checkBoxBypassLogSafety_CheckStateChanged.
        /// </summary>
        private bool _init = true;
        private Mode _mode = Mode.All;
        private ComboBox comboBoxProbePower;
        private Label label1;
        private Label labelAutoZero;
        private ComboBox comboBoxAutoZeroDiff;
        private LinkLabel linkLabelHelpPower;
        private Button buttonOK;
        private LinkLabel linkLabelCompHelp;
        private CheckBox checkBoxUseSensor;
        private Label labelComp;
        /// <summary>
        /// Gates reading and writing ZeroInterval through the core; set in the constructor from the
        /// platform list or the SCAN_AV101 registry flag.
        /// </summary>
        private bool _hasav101;
        private WolfSettings _settings;
        private bool _hasdsii;

        /// <summary>
        /// Raw registry values captured in the constructor; DoOk compares the new choice against
        /// them to decide between DialogResult.Yes and OK.
        /// </summary>
        private bool initialBTState;
        private bool initialBLEState;

        
        /// <summary>
        /// Order matters: InitializeComponent creates panelWolfDialog, which must exist before the
        /// Bluetooth controls are added to it, and those controls must be on the panel before
        /// SetupWolfDialog lays them out.
        /// </summary>
        public ProbeOptions(WolfActionProcessor ap, WolfSettings settings, Mode mode, bool hasdsii)
        {
            _hasdsii = hasdsii;
            _actionprocessor = ap;
            _settings = settings;
            _mode = mode;
            InitializeComponent();
            // comboBoxBT and labelBlueTooth come from field initializers rather than
            // InitializeComponent, so their style, names and panel membership are set here by
            // hand.
            comboBoxBT.DropDownStyle = ComboBoxStyle.DropDownList;

            comboBoxBT.Name = "comboBoxBT";

            labelBlueTooth.Name = "labelBlueTooth";
            labelBlueTooth.Text = "Bluetooth Options:";

            panelWolfDialog.Controls.Add(comboBoxBT);
            panelWolfDialog.Controls.Add(labelBlueTooth);

            // Item order is the contract with DoOk: index 0 means Classic, 1 means BLE, 2 means
            // search disabled.
            comboBoxBT.Items.Add("Enable Classic");
            comboBoxBT.Items.Add("Enable BLE (Low Energy)");
            comboBoxBT.Items.Add("Disable Search");

            // --- CAPTURE INITIAL STATE ---
            var reg = new WolfRegistry("Probe");

            // Both default to false, so missing keys select index 2 (search disabled).
            bool btClassic = reg.GetRegistryBool("lookforBTprobes", false);
            bool btBLE = reg.GetRegistryBool("BLE_ENABLED", false);

            // Set the combo index based on current registry values
            if (!btClassic && !btBLE) comboBoxBT.SelectedIndex = 2;      // Disabled
            else if (btBLE) comboBoxBT.SelectedIndex = 1; // BLE
            else comboBoxBT.SelectedIndex = 0; // Classic

            // When both flags are true the combo shows BLE, but the raw values are still stored;
            // e.g. classic=true, BLE=true shows index 1, and pressing OK unchanged writes
            // classic=false, which differs from the stored true, so DoOk returns Yes.
            initialBLEState = btBLE;
            initialBTState = btClassic;


            labelComp.Text = "Use measured Barometric Pressure for compensation when available. Click ? for more info.";
            checkBoxUseSensor.Text = " Enable Barometric Compensation";
            // Compensation controls appear only when the platform allows barometric data;
            // ProbePowerOnly mode hides most of them again further down.
            checkBoxUseSensor.Visible = PlatformCapabilities.BarometricAllowed;
            labelComp.Visible = PlatformCapabilities.BarometricAllowed;
            linkLabelCompHelp.Visible = PlatformCapabilities.BarometricAllowed;

            SetupWolfDialog();

            _hasav101 = false;
                
            // The auto-zero interval is offered on these four platforms, or on any platform where
            // the SCAN_AV101 flag is set below.
            if (WolfSensePlatform.Platform == Platform.AdvancedSense3 ||
                WolfSensePlatform.Platform == Platform.AdvancedSense51 ||
                WolfSensePlatform.Platform == Platform.WolfPack ||
                WolfSensePlatform.Platform == Platform.ToughPack)
            {
                _hasav101 = true;
            }


            WolfRegistry reg1 = new WolfRegistry("Probe");
            if (reg1.GetRegistryBool("SCAN_AV101", false))
            {
                _hasav101 = true;
            }

            // Auto-zero indexes map to minutes as 0 Disabled, 1 two minutes, 2 five minutes; DoOk
            // uses the same mapping when saving.
            comboBoxAutoZeroDiff.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxProbePower.DropDownStyle = ComboBoxStyle.DropDownList;

            comboBoxAutoZeroDiff.Items.Add("Disabled");
            comboBoxAutoZeroDiff.Items.Add("2 Minutes");
            comboBoxAutoZeroDiff.Items.Add("5 Minutes");
            comboBoxAutoZeroDiff.SelectedIndex = 0;

            // Power items are indexed 0 to 2, and that index is stored directly as ProbePowering
            // and sent as the core "mode".
            comboBoxProbePower.Items.Add("Never Power");
            comboBoxProbePower.Items.Add("Power on Low Batteries");
            comboBoxProbePower.Items.Add("Always Power");

            checkBoxUseSensor.Checked = _settings.ProbeSettings.BarometricCompensationEnabled;

            int item;
            if (_hasav101)
            {
                Parameters parms = new Parameters();
                parms.Add("key", "Probe\\Internal\\Settings");
                parms.Add("item", "ZeroInterval");
                parms.Add("type", "int");

                // If the core call is not OK the combo stays at Disabled, and pressing OK will
                // then write "0".
                Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("System", "GetRegistryValue", parms);
				if (r.IsOK)
				{
					string sval = r.GetData("value");
					// A missing or non-numeric value becomes -1, which matches none of the cases
					// below and leaves Disabled selected.
					int el = -1; try { el = int.Parse(sval); } catch { el = -1; }

					// Stored values 1 and 2 both show "2 Minutes"; e.g. a stored 1 is displayed as
					// index 1 and rewritten as "2" on OK. Only 5 selects "5 Minutes"; any other
					// value leaves Disabled.
					if (el == 1) comboBoxAutoZeroDiff.SelectedIndex = 1;
					if (el == 2) comboBoxAutoZeroDiff.SelectedIndex = 1;
					if (el == 5) comboBoxAutoZeroDiff.SelectedIndex = 2;
				}

			}
            else
            {
                // Without the auto-zero capability the combo is disabled and DoOk does not write
                // ZeroInterval.
                comboBoxAutoZeroDiff.Enabled = false;
            }

            WolfRegistry reg2 = new WolfRegistry("Probe");
            // The stored value is used as the combo index as-is, with 1 (Power on Low Batteries)
            // when absent.
            item = (int)reg2.GetRegistryItem("ProbePowering", 1);
            // An index the ComboBox rejects throws and falls back to 0 (Never Power).
            try { comboBoxProbePower.SelectedIndex = item; }
            catch { comboBoxProbePower.SelectedIndex = 0; }

            // WolfPack units always show Always Power and cannot change it, so DoOk will write and
            // send 2.
            if (WolfSensePlatform.IsWolfPack())
            {
                comboBoxProbePower.SelectedIndex = 2;
                comboBoxProbePower.Enabled = false;
            }


            // Runs after all values are loaded, so hidden controls still hold their loaded state.
            if (mode == Mode.ProbePowerOnly)
            {
                comboBoxAutoZeroDiff.Visible = false;
                labelAutoZero.Visible = false;
                checkBoxUseSensor.Visible = false;
                labelComp.Visible = false;
                linkLabelCompHelp.Enabled = false; 
                    
            }

            _init = false;
            // The DSII button is shown only when a DSII probe is present; SetupWolfDialog likewise
            // adds it to the button row only in that case.
            buttonDSII.Visible = _hasdsii;
        }


        #region Wolf Dialog
        /// <summary>
        /// Used for every core call in this form; set by the constructor and also by the
        /// WolfActionProcessor setter.
        /// </summary>
        private WolfActionProcessor _actionprocessor;

        private WolfCaptionBar _wolfcaptionbar;

        //-------------------------------------------------------
        public WolfActionProcessor WolfActionProcessor
        {
            set { _actionprocessor = value; }
        }




        //-------------------------------------------------------
        public void SetupWolfDialog()
        {
            // ---------------------
            // Setup styles for this form
            // ---------------------
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            // ---------------------
            // Create the caption bar
            // ---------------------
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
            // The caption bar's OK button routes to DoOk, the same path as buttonOK.
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

            // ---------------------
            // Setup styles for all controls on this form - the "magic step"
            // ---------------------
            _wolfcaptionbar.AutoSetControlWidth(comboBoxProbePower);
            _wolfcaptionbar.AutoSetControlWidth(comboBoxAutoZeroDiff);


            // ---------------------
            // Setup text on controls
            // ---------------------
            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok);

            WolfFormStyles.SetButtonText(linkLabelHelpPower, WolfFormStyles.ButtonText.HelpSymbol);

            WolfFormStyles.SetButtonText(linkLabelCompHelp, WolfFormStyles.ButtonText.HelpSymbol);

            // --------------------
            // Setup layout grid
            // --------------------
            LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 11, 5);
            // Buttons must be registered before CreateLayoutGrid; DSII goes in ahead of OK when
            // present.
            if (_hasdsii) lg.Buttons.AddButton(buttonDSII);
            lg.Buttons.AddButton(buttonOK);
            // The grid must be created before PositionControl calls; controls are then placed top
            // to bottom, with SameRow putting a control beside the previous one.
            lg.CreateLayoutGrid();

            lg.PositionControl(label1, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Four, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);

            lg.PositionControl(linkLabelHelpPower, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Right);

            lg.PositionControl(comboBoxProbePower, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

            lg.PositionControl(labelAutoZero, LayoutGrid.RowMode.NewRow);
            lg.PositionControl(comboBoxAutoZeroDiff, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

            lg.PositionControl(checkBoxUseSensor, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Four, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);

            lg.PositionControl(linkLabelCompHelp, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Right);

            // The Bluetooth label takes width Two and its combo width Three on the same row.
            lg.PositionControl(labelBlueTooth, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two,LayoutGrid.HeightMode.Single,LayoutGrid.FontSizeMode.Normal,LayoutGrid.VertCenterMode.Center,LayoutGrid.HorizCenterMode.Left);
            lg.PositionControl(comboBoxBT, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Three,LayoutGrid.HeightMode.Single,LayoutGrid.FontSizeMode.Normal,LayoutGrid.VertCenterMode.Center,LayoutGrid.HorizCenterMode.Left);
            lg.PositionControl(labelComp, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.Normal);

            buttonDSII.BackColor = System.Drawing.Color.LightSteelBlue;
        }

        #endregion


        #region Event handlers
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            this.DoOk();
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            this.DoOk();
        }

        /// <summary>
        /// Each save step runs independently; core errors are joined with " :: " and shown once.
        /// DialogResult is set even when errors occurred, so the form closes either way.
        /// </summary>
        private void DoOk()
        {
            string Errors = "";
            
            if (_hasav101 && _mode != Mode.ProbePowerOnly)
            {
                // Index 0 or any other value writes "0"; index 1 writes "2" and index 2 writes "5"
                // minutes.
                string set = "0";
                int i = comboBoxAutoZeroDiff.SelectedIndex;
                if (i == 1) set = "2";
                if (i == 2) set = "5";


                Parameters parms = new Parameters();
                parms.Add("key", "Probe\\Internal\\Settings");
                parms.Add("item", "ZeroInterval");
                parms.Add("type", "int");
                parms.Add("value", set);


                Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("System", "SetRegistryValue", parms);
                if (r.IsError)
                {
                    Errors += r.ErrorMessage + " :: ";
                }
            }

            // The registry write happens before and regardless of the core call, so a failed
            // EnableProbePowering still leaves the new value stored.
            int item = comboBoxProbePower.SelectedIndex;

            WolfRegistry reg3 = new WolfRegistry("Probe");
            reg3.WriteRegistryItem("ProbePowering", item);

            Parameters parms2 = new Parameters();
            parms2.Add("mode", item);
            Response r2 = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableProbePowering", parms2);
            if (r2.IsError)
            {
                Errors += r2.ErrorMessage + " :: ";
            }


            // The shared settings object is updated before the core call, so it holds the new
            // value even if the call fails.
            if (_mode != Mode.ProbePowerOnly)
            {
                _settings.ProbeSettings.BarometricCompensationEnabled = checkBoxUseSensor.Checked;


                Parameters parms3 = new Parameters();
                parms3.Add("enable", _settings.ProbeSettings.BarometricCompensationEnabled);
                Response r3 = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableBarometricCompensation", parms3);
                if (r3.IsError)
                {
                    Errors += r3.ErrorMessage + " :: ";
                }
            }
            // -------------------------
            // Save Bluetooth settings
            // -------------------------
            bool desiredBT = false;
            
            // Index 2 makes both flags false, which turns off both Classic and BLE search.
            bool desiredClassic = (comboBoxBT.SelectedIndex == 0);
            bool desiredBLE = (comboBoxBT.SelectedIndex == 1);


            WolfRegistry reg = new WolfRegistry("Probe");
            reg.WriteRegistryItem("lookforBTprobes", desiredClassic);
            reg.WriteRegistryItem("BLE_ENABLED", desiredBLE);
            // SCAN_BLE always mirrors BLE_ENABLED; Bluetooth settings are saved in both modes.
            reg.WriteRegistryItem("SCAN_BLE", desiredBLE);

            // --- CHECK FOR CHANGES ---
            if (desiredClassic != initialBTState) desiredBT = true;
            // A change to either flag since the constructor counts, e.g. Classic to BLE flips
            // both.
            if (desiredBLE != initialBLEState) desiredBT = true;
            


            // The message box is modal and shown before DialogResult is set, so the form closes
            // only after the user dismisses it.
            if (Errors.Length > 0)
            {
                WolfMessageBox.DisplayMessage(this, "Completed with errors: " + Errors, "Errors", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
            }

            // --- RETURN CORRECT RESULT TO MAIN POLLING ---
            if (desiredBT)
            {
                // Yes rather than OK lets the caller tell that the Bluetooth search setting
                // changed.
                this.DialogResult = DialogResult.Yes; // Forces Single Acquire Pause
            }
            else
            {
                this.DialogResult = DialogResult.OK;  // Allows Continuous Poll to Resume
            }

        }

        private void checkBoxBypassLogSafety_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (_init == true) return;
        }
        #endregion

        /// <summary>
        /// The checks run in sequence with no else, so the last matching branch sets the text; with
        /// no match the default "not available" text remains. If IsWolfPack() is true while
        /// Platform is WolfPack, the later WolfPack branch replaces the first text.
        /// </summary>
        private void linkLabelHelpPower_Click(object sender, EventArgs e)
		{
            string s = "Probe power is not available on this system.";
            if (WolfSensePlatform.IsWolfPack())
            {
                s = "WolfPack's always supply power to probes.";
            }
			if (WolfSensePlatform.Platform == Platform.AdvancedSense3)
			{
				s = "The AdvancedSense unit can supply power to probes (when available). " +
						"Selecting 'Always' will force probes to switch to AdvancedSense power immediately. Note that you may need probes to operate on battery power initially to start up before they switch to USB power. Selecting 'Power on Low Battery' will switch probes to AdvancedSense power when battery power becomes low. When using multiple probes, if any probe battery becomes low, power is supplied to all probes.";
			}
            
			if (WolfSensePlatform.Platform == Platform.AdvancedSense51 || WolfSensePlatform.Platform == Platform.WolfPackPro)
			{
				s = "The AdvancedSense unit can supply power to probes (when available). " +
						"Selecting 'Always' will force probes to switch to AdvancedSense power immediately. Note that you may need probes to operate on battery power initially to start up before they switch to USB power. Selecting 'Power on Low Battery' will switch probes to AdvancedSense power when battery power becomes low. When using multiple probes, if any probe battery becomes low, power is supplied to all probes.";
			}

			if (WolfSensePlatform.Platform == Platform.WolfPack)
			{
				s = "The Zephyr unit can supply power to probes (when available). " +
						"Selecting 'Always' will force probes to switch to AdvancedSense power immediately. Note that you may need probes to operate on battery power initially to start up before they switch to USB power. Selecting 'Power on Low Battery' will switch probes to AdvancedSense power when battery power becomes low. When using multiple probes, if any probe battery becomes low, power is supplied to all probes.";
			}

			if (WolfSensePlatform.Platform == Platform.WolfSensePC)
            {
                // On WolfSensePC the brand decides between the USB power text and the
                // not-available text.
                if (WolfSensePlatform.Brand == Brand.WolfSensePC)
                {
                    s = "USB Power can be supplied to probes (when available). " +
                            "Selecting 'Always' will force probes to switch to USB power immediately. Note that you may need probes to operate on battery power initially to start up before they switch to USB power. Selecting 'Power on Low Battery' will switch probes to USB power when battery power becomes low.";
                }
                else
                {
                    s = "Probe power is not available on older Windows Mobile Computers";
                }
            }

            if (WolfSensePlatform.Platform == Platform.WolfSenseCE)
            {
                s = "USB Power can be supplied to probes (when available). " +
                        "Selecting 'Always' will force probes to switch to USB power immediately. Note that you may need probes to operate on battery power initially to start up before they switch to USB power. Selecting 'Power on Low Battery' will switch probes to USB power when battery power becomes low.";
            }

            WolfMessageBox.DisplayMessage(this, s, "Probe Power", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
        }

        /// <summary>
        /// Fixed help text, the same on every platform.
        /// </summary>
        private void linkLabelCompHelp_Click(object sender, EventArgs e)
        {
            string s = "Pressure, %RH and Temperature are used to calculate mg/m3 as well as ACFM. When sensors that measure these parameters " +
                "are connected to your unit, the measured values will be used in these calculations. When the sensors are not available standard values are " +
                "used. Disabling Barometric Compensation will force the system to use standard pressure in calculations.";
            
            WolfMessageBox.DisplayMessage(this, s, "Compensation", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
        }

        /// <summary>
        /// The 2 is passed to DSIIControl as given. The reboot notice appears only when that dialog
        /// returns OK and reports DSIINeedsReboot.
        /// </summary>
        private void buttonDSII_Click(object sender, EventArgs e)
        {
            DSIIControl dlg = new DSIIControl(_actionprocessor, 2);
            if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog() && dlg.DSIINeedsReboot == true)
            {
                WolfMessageBox.DisplayMessage(this, "Changes made will require a reboot of the DSII Probe before they take effect. Please disconnect the DSII Probe and hold the power button down for 3 seconds and then turn the probe back on.", "DSII", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
            }

            // Closes this form with OK without calling DoOk, so unsaved edits to the other
            // controls here are not written.
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Panel panelWolfDialog;
        /// <summary>
        /// Created at field initialization, before InitializeComponent runs, which is why the
        /// constructor can configure them first.
        /// </summary>
        private Label labelBlueTooth = new Label();
        private ComboBox comboBoxBT = new ComboBox();
        private Button buttonDSII;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are disposed only on an explicit Dispose, not from a finalizer.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion
        /// <summary>
        /// Creates the designer controls with initial sizes and texts; the constructor later
        /// replaces several texts such as labelComp's, and SetupWolfDialog positions the controls
        /// through LayoutGrid.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.buttonDSII = new System.Windows.Forms.Button();
            this.linkLabelCompHelp = new System.Windows.Forms.LinkLabel();
            this.labelComp = new System.Windows.Forms.Label();
            this.checkBoxUseSensor = new System.Windows.Forms.CheckBox();
            this.linkLabelHelpPower = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxProbePower = new System.Windows.Forms.ComboBox();
            this.labelAutoZero = new System.Windows.Forms.Label();
            this.comboBoxAutoZeroDiff = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.buttonDSII);
            this.panelWolfDialog.Controls.Add(this.linkLabelCompHelp);
            this.panelWolfDialog.Controls.Add(this.labelComp);
            this.panelWolfDialog.Controls.Add(this.checkBoxUseSensor);
            this.panelWolfDialog.Controls.Add(this.linkLabelHelpPower);
            this.panelWolfDialog.Controls.Add(this.label1);
            this.panelWolfDialog.Controls.Add(this.comboBoxProbePower);
            this.panelWolfDialog.Controls.Add(this.labelAutoZero);
            this.panelWolfDialog.Controls.Add(this.comboBoxAutoZeroDiff);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(231, 279);

            // 
            // buttonDSII
            // 
            this.buttonDSII.Location = new System.Drawing.Point(71, 232);
            this.buttonDSII.Name = "buttonDSII";
            this.buttonDSII.Size = new System.Drawing.Size(72, 44);
            this.buttonDSII.TabIndex = 17;
            this.buttonDSII.Text = "DSII";
            this.buttonDSII.Click += new System.EventHandler(this.buttonDSII_Click);
            // 
            // linkLabelCompHelp
            // 
            this.linkLabelCompHelp.Location = new System.Drawing.Point(181, 140);
            this.linkLabelCompHelp.Name = "linkLabelCompHelp";
            this.linkLabelCompHelp.Size = new System.Drawing.Size(23, 20);
            this.linkLabelCompHelp.TabIndex = 13;
            this.linkLabelCompHelp.Text = "?";
            this.linkLabelCompHelp.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.linkLabelCompHelp.Click += new System.EventHandler(this.linkLabelCompHelp_Click);
            // 
            // labelComp
            // 
            this.labelComp.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.labelComp.Location = new System.Drawing.Point(14, 166);
            this.labelComp.Name = "labelComp";
            this.labelComp.Size = new System.Drawing.Size(207, 63);
            this.labelComp.Text = "In Code";
            // 
            // checkBoxUseSensor
            // 
            this.checkBoxUseSensor.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.checkBoxUseSensor.Location = new System.Drawing.Point(11, 139);
            this.checkBoxUseSensor.Name = "checkBoxUseSensor";
            this.checkBoxUseSensor.Size = new System.Drawing.Size(164, 24);
            this.checkBoxUseSensor.TabIndex = 11;
            this.checkBoxUseSensor.Text = "Enable Compensation";
            // 
            // linkLabelHelpPower
            // 
            this.linkLabelHelpPower.Location = new System.Drawing.Point(163, 19);
            this.linkLabelHelpPower.Name = "linkLabelHelpPower";
            this.linkLabelHelpPower.Size = new System.Drawing.Size(41, 20);
            this.linkLabelHelpPower.TabIndex = 8;
            this.linkLabelHelpPower.Text = "?";
            this.linkLabelHelpPower.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.linkLabelHelpPower.Click += new System.EventHandler(this.linkLabelHelpPower_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(14, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(139, 20);
            this.label1.Text = "Probe Power Options:";
            // 
            // comboBoxProbePower
            // 
            this.comboBoxProbePower.Location = new System.Drawing.Point(14, 42);
            this.comboBoxProbePower.Name = "comboBoxProbePower";
            this.comboBoxProbePower.Size = new System.Drawing.Size(186, 27);
            this.comboBoxProbePower.TabIndex = 6;
            // 
            // labelAutoZero
            // 
            this.labelAutoZero.Location = new System.Drawing.Point(14, 79);
            this.labelAutoZero.Name = "labelAutoZero";
            this.labelAutoZero.Size = new System.Drawing.Size(172, 20);
            this.labelAutoZero.Text = "Auto Zero Diff Pressure:";
            // 
            // comboBoxAutoZeroDiff
            // 
            this.comboBoxAutoZeroDiff.Location = new System.Drawing.Point(14, 102);
            this.comboBoxAutoZeroDiff.Name = "comboBoxAutoZeroDiff";
            this.comboBoxAutoZeroDiff.Size = new System.Drawing.Size(186, 27);
            this.comboBoxAutoZeroDiff.TabIndex = 3;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(149, 232);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 44);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // ProbeOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(241, 290);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProbeOptions";
            this.Text = "Probe Options";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }



    /// <summary>
    /// Plain data holder whose public fields are set once by the constructor with no checks; the
    /// constructor is its only logic.
    /// </summary>
    public class TargetData
    {
        public TargetActions _action;
        public int _chan;
        public int _id;
        public int _data;
        public string _stringdata;

        public TargetData(TargetActions ta,int chan, int id, int data, string stringdata)
        {
            _action = ta;
            _chan = chan;
            _id = id;
            _data = data;
            _stringdata = stringdata;
        }

    }
}
