/*
 * Dialog for viewing and changing the settings of one connected probe: its name, fan, radio
 * states, BLE pin, clock sync, log button and Wi-Fi header, plus a one-shot power-down or reboot
 * command. The constructor only builds and lays out the form and then starts timerInit; the
 * timer's tick asks the action processor for connected probes, picks one, reads its settings into
 * the controls and records the values it read in the _original fields. The OK handler confirms
 * risky changes, writes each enabled setting with "DSIICommand" calls and sets _rebootrequired
 * wherever a written value differs from its recorded original, which callers read through
 * DSIINeedsReboot. Wi-Fi settings are edited in a separate DSIIWiFi dialog and written by
 * timerWriteWiFi, one step per tick, with retries and a read-back check. Every probe call names
 * the probe through _selectedID, so nothing may be written before timerInit_Tick has set it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using Microsoft.Win32;

using com.PrineRex.Utilities;
using com.PrineRex.Shared;
using com.PrineRex.Shared.DSII;

namespace com.PrineRex.WolfSenseUserInterface
{
	public partial class DSIIControl : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
        //Constants
		public const int PROBEHEADER_PROBENAME_NUMBYTES	= 30;
        public const int PROBEHEADER_WIFI_DATALEN_URL = 256;
        public const int PROBEHEADER_WIFI_DATALEN_SSIDNAME = 40;
        public const int PROBEHEADER_WIFI_DATALEN_SSIDPASSWORD = 76;
        public const bool BLESECURITYOK = true;
        //Vars
		bool			_radiuscertauth			= false;
		/// <summary>
		/// Whether Bluetooth Classic was on when the settings were loaded; buttonOK_Click warns
		/// only when this is true and the box is now cleared.
		/// </summary>
		bool			_originalBTStatus		= false;
		/// <summary>
		/// A zero here is a plain float and stays that way; the firmware version is worked out as a
		/// local in timerInit_Tick.
		/// </summary>
		float			_dsii_fw_version		= 0;

		/// <summary>
		/// Bit mask read by SetupWolfDialog: bit 2 shows the Wi-Fi link, bit 4 the logger link and
		/// bit 8 the command box, matching the FeaturesMode values.
		/// </summary>
		private int				_featuresmode = 0;

		/// <summary>
		/// Wi-Fi header values read from the probe in timerInit_Tick, handed to the DSIIWiFi dialog
		/// and, when that dialog returns anything but Cancel, written back by TimerWriteWiFi_Tick.
		/// </summary>
		string	_ssid		= "";
		string	_pass		= "";
		string	_url		= "";
		string	_token		= "";
		string	_macaddr	= "";
		string	_chksum		= "";
		/// <summary>
		/// Stays -1 until the Wi-Fi header is read; after a read it is always at least 80 or a
		/// positive parsed port.
		/// </summary>
		int		_port		= -1;

		string _radiusid		= "";
		string _radiuspass		= "";
		string _radiusanonymous	= "";

		/// <summary>
		/// Default of 15 seconds, also used whenever the probe's UPDATESECS value cannot be parsed.
		/// </summary>
		int _updateratesecs = 15;
		/// <summary>
		/// Values read from the probe at load; -1 means nothing was read, so any write of that
		/// peripheral on OK counts as a change and sets _rebootrequired.
		/// </summary>
		int _originalfansetting = -1;
		int _originalBLEsetting = -1;
		int _originalBTsetting = -1;
		int _originalWIFIsetting = -1;
		/// <summary>
		/// BLE pin read at load; it stays 0 when the firmware is older than the BLE security
		/// milestone or no pin is set, and OK writes the pin only when the new value differs.
		/// </summary>
		ulong _originalblepin = 0;
        /// <summary>
        /// Keeps chkBLEpin_CheckedChanged quiet while timerInit_Tick sets the box from probe data;
        /// it is set true only at the end of that load.
        /// </summary>
        bool _okBLEwarn=false;
		private WolfActionProcessor	_actionprocessor = null;

		/// <summary>
		/// Name read from the probe, edited by linkLabelSetName_Click and written by
		/// DoWriteProbeName.
		/// </summary>
		string	_probename	= "";
		/// <summary>
		/// Probe id given to every probe command; -1 until timerInit_Tick picks a probe, and
		/// settings are only loaded when it ends up greater than zero.
		/// </summary>
		int		_selectedID	= -1;

		private WolfCaptionBar		_wolfcaptionbar;
        /// <summary>
        /// "name:serial" of the chosen probe, used as the sub-key under which the per-probe SyncRTC
        /// choice is kept in the registry; null until a probe is picked.
        /// </summary>
        string _registrykey = null;

        #region Properties

        /// <summary>
        /// Assigns the action processor field of this instance
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                // Replaces the processor passed to the constructor; every probe call made
                // afterwards goes through the new one.
                _actionprocessor = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// fm is the features bit mask; it must be stored before SetupWolfDialog runs because that
        /// method decides from it which optional controls appear.
        /// </summary>
        public DSIIControl(WolfActionProcessor ap, int fm)
		{
			_featuresmode = fm;
			_actionprocessor = ap;

			// The panel stays disabled until timerInit_Tick has loaded a probe, so the user cannot
			// change settings that have not been read yet.
			InitializeComponent();
			labelInfo.Text = "Loading info, please wait...";
			panelWolfDialog.Enabled	= false;
			linkLabelWiFi.Enabled = false;
		    checkBoxWiFiState.Enabled = true;

			// create the timer the writes the wifi settings
			this.timerWriteWiFi = new System.Windows.Forms.Timer();
			// The Wi-Fi write timer is made here rather than in InitializeComponent; its interval
			// is set each time WiFiSettings starts a write.
			this.timerWriteWiFi.Tick += new System.EventHandler(this.TimerWriteWiFi_Tick);

			SetupWolfDialog();

			// Only the fan's selected index matters: buttonOK_Click sends 0 for index 0 and 60 for
			// any higher index.
			comboBoxFanSet.Items.Add(new ComboBoxItem("Off",0));
			comboBoxFanSet.Items.Add(new ComboBoxItem("Normal",1));

			// The item values 9 and 0xb0 are the codes buttonOK_Click tests to send POWERDOWN or
			// REBOOTOEM; -1 means no command.
			comboBoxCommand.Items.Add(new ComboBoxItem("None",-1));
			comboBoxCommand.Items.Add(new ComboBoxItem("Power Down",9));
			comboBoxCommand.Items.Add(new ComboBoxItem("Reboot to OEM", 0xb0));

			comboBoxCommand.SelectedIndex=0;
			comboBoxFanSet.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxCommand.DropDownStyle = ComboBoxStyle.DropDownList;

			WolfRegistry wr = new WolfRegistry("DSII");
			// timerInit_Tick may still replace this with the per-probe SyncRTC value when the
			// chosen probe has a registry key.
			checkBoxSyncRTC.Checked = true; // setting in registry is ignored (always checked)
			checkBoxEnableLOGbutton.Checked = wr.GetRegistryBool("logbuttonenabled",false);

			// Loading is deferred to the timer's first tick so the constructor returns and the
			// form can appear before the blocking probe queries run.
			timerInit.Enabled = true;
		}

		#endregion

		/// <summary>
		/// Result of the current Wi-Fi write step; reset to true at the start of each tick and
		/// cleared by any failed call or mismatch.
		/// </summary>
		private bool _wifisuccess;

		/// <summary>
		/// Step counter of the Wi-Fi write state machine: 0 to 11 write values, 12 reads them back,
		/// 13 updates the checksum and 14 finishes.
		/// </summary>
		private int _writeWifiStep = 0;
		/// <summary>
		/// Count of failures in a row on the current step; reset whenever a step succeeds or the
		/// write is given up.
		/// </summary>
		private int _writeWifiTries = 0;
		private const int WIFITRIES = 5;
		/// <summary>
		/// Text shown at the start of each write tick; it carries the progress percentage and is
		/// put back to WRITINGWIFI when the write ends.
		/// </summary>
		private string _wifimessage = WRITINGWIFI;
		private const string WRITINGWIFI = "Writing Wi-Fi Settings...";
		/// <summary>
		/// Set by any peripheral, pin or Wi-Fi change that differs from what was loaded; read by
		/// callers through DSIINeedsReboot.
		/// </summary>
		private bool _rebootrequired = false;

		/// <summary>
		/// A null response counts as success, which lets buttonOK_Click use this just to show
		/// progress text. On success the OK label is shown and timerClearStatus hides it again
		/// later; waitonokclocks then keeps the UI responsive for that many 10 ms pauses, so 50
		/// gives about half a second. An error response shows a message box and leaves the label as
		/// it was.
		/// </summary>
		private void ShowResults(Response r, int waitonokclocks, string message)
		{
			if(r != null && r.IsError)
			{
                string strerror = "Unable to execute command.";
                WolfMessageBox.DisplayMessage(this, strerror, WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
			}

			// Both branches can run only for a non-null response; an error response skips the OK
			// label entirely.
			if(r == null || r.IsOK)
			{
				timerClearStatus.Enabled = true;
				labelOK.Visible = true;
				if(message != null)
				{
					labelOK.Text = message;
				}

				if(waitonokclocks > 0)
				{
					for(int i=0;i<waitonokclocks;i++)
					{
						Application.DoEvents();
						Thread.Sleep(10);
					}
				}
			}
		}

		/// <summary>
		/// Switches the editable controls and both buttons together while a write is running;
		/// checkBoxWiFiState and the logger link are not touched.
		/// </summary>
		private void EnableControls(bool b)
		{
			buttonOK.Enabled					= b;
			buttonCancel.Enabled				= b;
			linkLabelWiFi.Enabled				= b;
			linkLabelSetName.Enabled			= b;
			checkBoxBT.Enabled					= b;
            chkBLE.Enabled                      = b;
			comboBoxCommand.Enabled				= b;
			comboBoxFanSet.Enabled				= b;
			checkBoxSyncRTC.Enabled				= b;
			checkBoxEnableLOGbutton.Enabled		= b;
            txtBLEpin.Enabled                   = b;
            chkBLEpin.Enabled                   = b;

		}

		public void SetupWolfDialog()
		{
			// Style and size are applied before the caption bar and grid are built, because the
			// grid places controls within the panel's resulting client size.
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);

			this._wolfcaptionbar	= new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
			this._wolfcaptionbar.CaptionButtonClicked	+= new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			WolfFormStyles.SetButtonText(this.buttonOK, WolfFormStyles.ButtonText.Ok, false);
			WolfFormStyles.SetButtonText(this.buttonCancel, WolfFormStyles.ButtonText.Cancel, false);

			labelOK.Visible = false;

			// The grid positions controls in the order of the calls below: NewRow starts a row and
			// SameRow adds to the current one, so reordering these calls moves controls on screen.
			LayoutGrid	grid	= new LayoutGrid(this, panelWolfDialog, 14, 3);
				grid.Buttons.AddButton(this.buttonCancel);
				grid.Buttons.AddButton(this.buttonOK);
			
			grid.CreateLayoutGrid();
			grid.PositionControl(labelInfo,			LayoutGrid.RowMode.StartRow,  LayoutGrid.WidthMode.Fill,	LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal);
			grid.PositionControl(labelName,			LayoutGrid.RowMode.NewRow,    LayoutGrid.WidthMode.One);			
			grid.PositionControl(linkLabelSetName,	LayoutGrid.RowMode.SameRow,   LayoutGrid.WidthMode.Two);

			grid.PositionControl(labelFan,			LayoutGrid.RowMode.NewRow,	LayoutGrid.WidthMode.One);
			grid.PositionControl(comboBoxFanSet,	LayoutGrid.RowMode.SameRow,	LayoutGrid.WidthMode.Two);

			grid.PositionControl(checkBoxSyncRTC,	LayoutGrid.RowMode.NewRow);
			grid.PositionControl(checkBoxWiFiState,	LayoutGrid.RowMode.NewRow);
			grid.PositionControl(checkBoxBT,		LayoutGrid.RowMode.NewRow);
            grid.PositionControl(chkBLE, LayoutGrid.RowMode.NewRow);
            grid.PositionControl(chkBLEpin, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.One); // width mode doesn't matter
            grid.PositionControl(txtBLEpin, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Leave, LayoutGrid.FontSizeMode.Leave, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Leave); // width mode doesn't matter
            grid.PositionControl(linkLabelBLEINFO,  LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Leave,  LayoutGrid.FontSizeMode.Leave, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Leave); // width mode doesn't matter
			grid.PositionControl(checkBoxEnableLOGbutton, LayoutGrid.RowMode.NewRow);
			checkBoxEnableLOGbutton.Text="Enable SnapLog from DSII LOG Button";
			grid.PositionControl(this.linkLabelWiFi, LayoutGrid.RowMode.NewRow);
			grid.PositionControl(linkLabelInternalLogger, LayoutGrid.RowMode.NewRow);

			grid.PositionControl(labelCommand,			LayoutGrid.RowMode.NewRow,	LayoutGrid.WidthMode.One);
			grid.PositionControl(comboBoxCommand,		LayoutGrid.RowMode.SameRow,	LayoutGrid.WidthMode.Two);
			grid.PositionControl(labelOK, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Headline);

            		// Optional controls are hidden first and then revealed only for the feature
            		// bits that are set.
            		linkLabelInternalLogger.Visible = false;
			labelCommand.Visible = false;
			comboBoxCommand.Visible = false;

			// Each masked value is either 0 or the bit itself, and each bit tested is at least 2,
			// so "> 1" means the bit is set; for example fm = 6 shows the Wi-Fi and logger links
			// but not the command box.
			if((_featuresmode&2)>1)
			{
				linkLabelWiFi.Visible=true;
				linkLabelWiFi.Enabled=true;
			}
			if((_featuresmode&4)>1)
			{
				linkLabelInternalLogger.Visible=true;
				linkLabelInternalLogger.Enabled=true;
			}

			if((_featuresmode&8)>1)
			{
				comboBoxCommand.Enabled=true;
				labelCommand.Visible = true;
				comboBoxCommand.Visible = true;
			}
		}

		/// <summary>
		/// The caption bar's button result closes the form with that result.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{			
			this.DialogResult	= arg.result;
		}

		private void linkLabelSetName_Click(object sender, System.EventArgs e)
		{
			// An empty name is replaced by a placeholder so the prompt opens with something to
			// edit; the placeholder becomes the stored name unless the user types another.
			if(_probename.Length==0)
			{
				_probename = "<SET>";
			}
			TextPrompt	tp	= new TextPrompt("Probe Name", "Enter a name for your DSII Probe:", _probename, "", -1, PROBEHEADER_PROBENAME_NUMBYTES, UniversalInputPanel.KeyboardType.Text);
			if(DialogResult.OK == tp.ShowDialog())
			{
				// Only letters, digits, white space and dashes pass; any other character leaves
				// _probename unchanged and shows an error.
				string newname = tp.Value.Trim();
				bool hadspecialchar = false;
				foreach(char c in newname)
				{
					if(!Char.IsLetterOrDigit(c) && !Char.IsWhiteSpace(c) && c!='-')
					{
						hadspecialchar = true;
					}
				}
				if(hadspecialchar)
				{
					WolfMessageBox.DisplayMessage(this, "Probe name may contain spaces, letters, numbers and dash(-) only.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
				}
				else
				{
					_probename = newname;
				}
					
				// Trimming can leave an empty string; that case stops here without writing
				// anything.
				if(_probename.Length == 0)
				{
					WolfMessageBox.DisplayMessage(this, "Probe name must contain at least one character.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
					return;
				}

				this.labelInfo.Text="Writing data...";
				this.EnableControls(false);
				// The write runs from timerSetName's tick, 300 ms later, so the "Writing data..."
				// text and disabled controls are painted before the blocking call.
				this.timerSetName.Enabled=true;
			}
		}

		private void timerSetName_Tick(object sender, System.EventArgs e)
		{
			// Disabled first so the single write runs once per click.
			this.timerSetName.Enabled = false;
			DoWriteProbeName();
		}
		private void DoWriteProbeName()
		{
			// The link text shows the new name even before the probe answers.
			linkLabelSetName.Text = _probename;
			Parameters p1 = new Parameters();
			p1.Add("command","STATIONID");
			p1.Add("probeid",_selectedID);
			p1.Add("name",_probename);
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
			this.labelInfo.Text="";
			// The result is shown before the controls come back, so on success the OK text stays
			// up for about half a second while the controls are still disabled.
			ShowResults(r,50, "Set Probe Name OK");
			this.EnableControls(true);
		}
		private void linkLabelWiFi_Click(object sender, System.EventArgs e)
		{
			WiFiSettings();
		}
		/// <summary>
		/// Copies the loaded Wi-Fi values into the DSIIWiFi dialog and, unless it is cancelled,
		/// copies the edited values back and starts the stepwise write in TimerWriteWiFi_Tick.
		/// </summary>
		private void WiFiSettings()
		{
			DSIIWiFi w = new DSIIWiFi();
			w.WIFI_PASSWORD = _pass;
			w.WIFI_PORT = _port;
			w.WIFI_SSID =_ssid;
			w.WIFI_TOKEN = _token;
			w.WIFI_URL = _url;
			w.WIFI_MAC = _macaddr;
			w.WIFI_CHKSUM = _chksum;
			w.WIFI_RADIUSPASSWORD = _radiuspass;
			w.WIFI_RADIUSID = _radiusid;
			w.WIFI_RADIUSANONYMOUS = _radiusanonymous;
			w.WIFI_RADIUSCERTAUTH = _radiuscertauth;
			w.WIFI_UPDATE_RATE_SECS = _updateratesecs;
			w.InitFields();
			_writeWifiStep = 0;

			// On Cancel nothing is written except a checksum update, tried up to four times.
			if(DialogResult.Cancel== w.ShowDialog())
			{// Cancelled
				UpdateWiFiCheckSum();
				return;
			}
			else
			{//OK or so forth
				
				
				// MAC and checksum are passed into the dialog but are not read back from it.
				_pass = w.WIFI_PASSWORD;
				_port = w.WIFI_PORT;
				_ssid = w.WIFI_SSID;
				_token = w.WIFI_TOKEN;
				_url = w.WIFI_URL;
				
				_radiusid = w.WIFI_RADIUSID;
				_radiuspass = w.WIFI_RADIUSPASSWORD;
				_radiusanonymous = w.WIFI_RADIUSANONYMOUS;
				_radiuscertauth = w.WIFI_RADIUSCERTAUTH;

				_updateratesecs = w.WIFI_UPDATE_RATE_SECS;

				labelOK.Text = WRITINGWIFI;
				labelOK.Visible=true;
				// Controls stay disabled until the write reaches its final step or gives up after
				// repeated failures.
				EnableControls(false);

				// Step is reset again after the dialog closes, so the write always starts with the
				// token.
				this.timerWriteWiFi.Interval = 200;
				this.timerWriteWiFi.Enabled = true;
				_writeWifiStep = 0;
			 
			}
		}

		/// <summary>
		/// Sends CLOCKUTCNOW up to five times, pausing 100 ms after each error, and shows the last
		/// response; the loop always runs at least once, so r is never null here.
		/// </summary>
		private void DoClockSync()
		{
			Parameters p1 = new Parameters();
			p1.Add("command","CLOCKUTCNOW");
			p1.Add("probeid",_selectedID);
			Response r = null;
			for(int i=0;i<5;i++)
			{
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					Thread.Sleep(100);
				}
				else
				{
					break;
				}
			}
			ShowResults(r,75,"Clock Updated");
		}

		private void linkLabelInternalLogger_Click(object sender, System.EventArgs e)
		{

		}

		private void linkLabelProbeInfo_Click(object sender, System.EventArgs e)
		{
			
		}

        /// <summary>
        /// Confirmation prompts all come before any write, so choosing No returns with nothing sent
        /// to the probe. Settings are then written in a fixed order: registry and log button flag,
        /// Bluetooth Classic, BLE, Wi-Fi, fan, BLE pin, clock sync, then the optional power-down or
        /// reboot command. Any exception closes the dialog with Abort.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // 1. Check if they disabled Bluetooth Classic while it was previously enabled
                if (_originalBTStatus && checkBoxBT.Checked == false)
                {
                    string message = "WARNING: If you disable Bluetooth you will not be able to re-enable Bluetooth without using the USB Cable (AD-DSIIUSB-1M). Do not disable Bluetooth unless you have this cable. Are you sure you want to continue?";
                    if (System.Windows.Forms.DialogResult.No == WolfMessageBox.DisplayMessage(this, message, WolfMessageBox.GenericCaptions.Confirm, WolfMessageBox.MessageType.Warning, WolfMessageBox.MessageButtons.YesNo))
                    {
                        // Puts the box back so the dialog shows the radio as still on after the
                        // user declines.
                        checkBoxBT.Checked = true;
                        return;
                    }
                }

                // 2. Check if they are trying to turn on both BT and BLE radios at the same time
                if (checkBoxBT.Checked == true && chkBLE.Checked == true && chkBLE.Enabled == true && checkBoxBT.Enabled == true)
                {
                    string message = "WARNING: You cannot enable Bluetooth Classic AND BLE Radios at the same time. Only BLE will be enabled. Are you sure you want to continue?";
                    if (System.Windows.Forms.DialogResult.No == WolfMessageBox.DisplayMessage(this, message, WolfMessageBox.GenericCaptions.Confirm, WolfMessageBox.MessageType.Warning, WolfMessageBox.MessageButtons.YesNo))
                    {
                        return;
                    }
                }

                // An unchecked pin box counts as a valid pin of 0. A checked box needs text that
                // parses as an unsigned number above zero: "000000" gives 0 and "12a" or "-1"
                // throw, so each of these fails.
                bool pinok = false;
                ulong pincode = 0;
                if (chkBLEpin.Checked == true)
                {
                    try
                    {
                        pincode = ulong.Parse(txtBLEpin.Text);

                        if (pincode > 0) { pinok = true; }
                    }
                    catch { }
                }
                else { pinok = true; }
                if (pinok == false)
                {
                    string message = "ERROR: The BLE pin must be 6 numeric digits and cannot be 000000";
                    WolfMessageBox.DisplayMessage(this, message, WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                    return;
                }
                if (chkBLEpin.Checked == true && pinok == true && chkBLE.Checked == true)
                {
                    string stpin;
                    // Pads to six digits, so 42 is shown as 000042.
                    stpin = pincode.ToString("000000");
                    string message = string.Format("After rebooting the DSII, you will need to enter '{0}' on any device that initiates connection with the DSII.", stpin);
                    WolfMessageBox.DisplayMessage((Form)this, message, WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                }

                bool success = true;
                buttonOK.Enabled = false;
                buttonCancel.Enabled = false;
                labelOK.Visible = true;
                labelOK.Text = "Updating...";
                Application.DoEvents();

                // The sync choice is stored per probe under its name:serial key so each probe
                // keeps its own setting.
                int rtc = 0;
                if (checkBoxSyncRTC.Checked) { rtc = 1; }

                if (_registrykey != null)
                {
                    RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCore\\Probe\\" + _registrykey, "SyncRTC", rtc);
                }

                WolfRegistry wr = new WolfRegistry("DSII");
                wr.WriteRegistryItem("logbuttonenabled", checkBoxEnableLOGbutton.Checked);

                // because BUTTONLOG is in WolfCore.dll
                if (_actionprocessor != null) { _actionprocessor.DSIILogButtonEnabled = checkBoxEnableLOGbutton.Checked; }

                // Bluetooth Classic
                string labeltext = "Updating...";
                // A disabled box means the probe reported 0 for this peripheral at load, so
                // nothing is written for it. The written status is 0x11 when checked and 0x10 when
                // not, the same codes the load step reads as on.
                if (checkBoxBT.Enabled)
                {
                    int status = 0x10;
                    if (checkBoxBT.Checked) { status = 0x11; }
                    Parameters p1 = new Parameters();
                    p1.Add("command", "PERIPHERAL");
                    p1.Add("probeid", _selectedID);
                    p1.Add("data", "BLUETOOTH");
                    p1.Add("status", status);
                    Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
                    if (r.IsError) { success = false; }
                    labeltext += ".";
                    ShowResults(null, 25, labeltext);
                    // Compared with the raw value read at load; -1 (no read) always counts as a
                    // change and requires a reboot.
                    if (status != _originalBTsetting)
                    {
                        _rebootrequired = true;
                    }
                }

                Application.DoEvents();

                // Bluetooth LE
                if (chkBLE.Enabled)
                {
                    int status = 0x10;
                    if (chkBLE.Checked) { status = 0x11; }
                    Parameters p1 = new Parameters();
                    p1.Add("command", "PERIPHERAL");
                    p1.Add("probeid", _selectedID);
                    p1.Add("data", "BLE");
                    p1.Add("status", status);
                    Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
                    if (r.IsError) { success = false; }
                    ShowResults(null, 25, labeltext);
                    if (status != _originalBLEsetting)
                    {
                        _rebootrequired = true;
                    }
                }

                Application.DoEvents();

                // WiFi
                if (checkBoxWiFiState.Enabled)
                {
                    int status = 0x10;
                    if (checkBoxWiFiState.Checked) { status = 0x11; }
                    Parameters p1 = new Parameters();
                    p1.Add("command", "PERIPHERAL");
                    p1.Add("probeid", _selectedID);
                    p1.Add("data", "WIFI");
                    p1.Add("status", status);
                    Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
                    if (r.IsError) { success = false; }
                    ShowResults(null, 25, labeltext);
                    if (status != _originalWIFIsetting)
                    {
                        _rebootrequired = true;
                    }
                }

                // Fan
                if (comboBoxFanSet.Enabled)
                {
                    int status = 0;
                    // Any selection past Off writes 60; the check below compares that against the
                    // raw fan value read at load.
                    if (comboBoxFanSet.SelectedIndex > 0) { status = 60; }
                    Parameters p1 = new Parameters();
                    p1.Add("command", "PERIPHERAL");
                    p1.Add("probeid", _selectedID);
                    p1.Add("data", "FAN");
                    p1.Add("status", status);
                    Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
                    if (r.IsError) { success = false; }
                    ShowResults(null, 25, labeltext);
                    if (_originalfansetting != status)
                    {
                        _rebootrequired = true;
                    }
                }

                // BLE Pin Code: written only when it differs from the pin loaded (0 where the
                // firmware offers none); an unchecked box gives 0 and clears a pin.
                if (pinok == true && pincode != _originalblepin)
                {
                    // GetBytes returns the pin's bytes in machine order; on a little-endian
                    // machine 123456 (0x01E240) gives ba[0] = 0x40, ba[1] = 0xE2 and ba[2] = 0x01,
                    // so ba[2] goes to the most significant header byte. Only three bytes are
                    // used, enough for any six-digit pin (999999 is 0x0F423F).
                    byte[] ba = BitConverter.GetBytes(pincode);
                    byte b3 = ba[2];
                    byte b2 = ba[1];
                    byte b1 = ba[0];

                    Parameters p1 = new Parameters();
                    p1.Add("command", "DSIISETHEADERBYTE");
                    p1.Add("probeid", _selectedID);
                    p1.Add("index", DSIIConstants.PROBEHEADER_BLEPINCODE_MSB); // BLE Pin CODE most significant byte
                    p1.Add("data", (int)b3);
                    if (_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1).IsError) { success = false; }

                    p1 = new Parameters();
                    p1.Add("command", "DSIISETHEADERBYTE");
                    p1.Add("probeid", _selectedID);
                    p1.Add("index", 177); // BLE Pin CODE 2nd byte
                    p1.Add("data", (int)b2);
                    if (_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1).IsError) { success = false; }

                    p1 = new Parameters();
                    p1.Add("command", "DSIISETHEADERBYTE");
                    p1.Add("probeid", _selectedID);
                    p1.Add("index", 178); // BLE Pin CODE least significant byte
                    p1.Add("data", (int)b1);
                    if (_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1).IsError) { success = false; }

                    _rebootrequired = true;
                }

                // Remembered separately so SetRTCSettings receives the same choice that caused the
                // clock sync.
                int setclock = 0;
                if (checkBoxSyncRTC.Checked)
                {
                    DoClockSync();
                    setclock = 1;
                }

                // A single failed peripheral or pin write shows one error after all writes have
                // been tried; the writes already sent are not undone.
                if (success)
                {
                    ShowResults(null, 100, "Settings updated.");
                }
                else
                {
                    WolfMessageBox.DisplayMessage(this, "Unable to update settings.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                }

                // Handle Probe Commands (Powerdown or Reboot)
                int command = -1;
                // SelectedItem is null only when nothing is selected, which leaves command at -1.
                ComboBoxItem cbi = (ComboBoxItem)comboBoxCommand.SelectedItem;
                if (cbi != null) { command = cbi.Value; }

                // Power-down and reboot close the dialog right after sending, so SetRTCSettings is
                // not called on those paths.
                if (command == 9) // Power down
                {
                    Parameters p1 = new Parameters();
                    p1.Add("command", "POWERDOWN");
                    p1.Add("probeid", _selectedID);
                    _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
                    this.DialogResult = DialogResult.OK;
                    return;
                }
                else if (command == 0xb0) // Reboot to OEM mode
                {
                    Parameters p1 = new Parameters();
                    p1.Add("command", "REBOOTOEM");
                    p1.Add("probeid", _selectedID);
                    _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
                    this.DialogResult = DialogResult.OK;
                    return;
                }

                // Handle RTC setting in Registry
                SetRTCSettings(_actionprocessor, (setclock == 1));
                this.DialogResult = DialogResult.OK;
            }
            catch (System.Exception)
            {
                this.DialogResult = DialogResult.Abort;
            }
        }

		/// <summary>
		/// Stores the clock-sync choice as the integer SetRTC under the Probe key through the
		/// core's System.SetRegistryValue call and returns whether that call reported OK.
		/// </summary>
		public static bool SetRTCSettings(WolfActionProcessor ap, bool setrtc)
		{
			int setRTC = 0;
			if(setrtc)
			{
				setRTC = 1;
			}
			Parameters p2 = new Parameters();
			p2.Add("key","Probe");
			p2.Add("item","SetRTC");
			p2.Add("type","int");
			p2.Add("value",setRTC);
			return ap.WolfCoreProcessor.SafeFunctionCall("System", "SetRegistryValue", p2).IsOK;
		}
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Reports that no probe could be reached and closes the dialog with Cancel.
		/// </summary>
		private void SetError()
		{
            string strerror = "Unable to communicate with any DSII probes.";
            WolfMessageBox.DisplayMessage(this, strerror, WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Runs once: the timer is disabled first so the blocking queries below cannot start again
		/// on a later tick. It finds the probes, picks one, then loads name, peripheral states, BLE
		/// pin and Wi-Fi header into the controls, recording the loaded values used by
		/// buttonOK_Click.
		/// </summary>
		private void timerInit_Tick(object sender, System.EventArgs e)
		{
			timerInit.Enabled = false;
			
			_selectedID = -1;
			Response r = null;
			// Up to three status queries, pausing 400 ms after each error; the loop stops at the
			// first OK response.
			for(int i=0;i<3;i++)
			{
				string cmd = Function.Encode("Probe", "GetStatus", null);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(cmd);
				if(r.IsError)
				{
					Thread.Sleep(400);
				}
				if(r.IsOK)
				{
					break;
				}
			}
			if(r.IsError)
			{
				SetError();
				return;
			}

			ProbeStatusDecode ps = new ProbeStatusDecode(r.StructuredData);
			if(ps.NumProbes<=0)
			{
				SetError();
				DialogResult = DialogResult.Cancel;
				return;
			}

			ArrayList connectedprobeids	= new ArrayList();
			string s					= "";
			
			ProbeInfo[] probes = ps.Probes;
			// With exactly one probe it is used without the IsDSIIProbeID check; with more, only
			// probes passing that check are offered in the selection list.
			if(probes.Length==1)
			{
				_selectedID = probes[0].id;
				s= probes[0].name + " - Serial # " + probes[0].serial + " (ID = " + probes[0].id.ToString() + ") ";
				_registrykey = probes[0].name + ":" + probes[0].serial;
			}
			else
			{
				ArrayList ids = new ArrayList();
				ArrayList keys = new ArrayList();
				for(int i=0;i<probes.Length;i++)
				{
					s = probes[i].name + " - Serial # " + probes[i].serial + " (ID = " + probes[i].id.ToString() + ") ";
					// add only dsii probes
					if(DSIIConstants.IsDSIIProbeID(probes[i].id))
					{
						connectedprobeids.Add(s);
						ids.Add(probes[i].id);
						keys.Add(probes[i].name + ":" + probes[i].serial);
					}
				}
				// The list, ids and keys are filled together, so the chosen index picks matching
				// entries from all three. A negative index means the selection was dismissed and
				// the dialog is cancelled.
				int selectIndex = WolfMessageBox.DisplayGenericCombo(this, "Select DSII probe:", WolfMessageBox.GenericCaptions.Selection, StringRelated.ArrayListToStringArray(connectedprobeids), 0);
				if(selectIndex>=0)
				{
					_selectedID = (int)ids[selectIndex];
					s = (string)connectedprobeids[selectIndex];
					_registrykey = (string)keys[selectIndex];
				}
				else
				{
					DialogResult = DialogResult.Cancel;
					return;
				}
			}
			
			// probe selected
			if(_selectedID>0)
			{
				int fanstate=0;
				int btstate=0;
				int wifistate=0;
				int blestate=0;
				ulong blepin = 0;
				labelInfo.Text = s;

				Parameters p1 = new Parameters();
				p1.Add("command","GETSTATIONID");
				p1.Add("probeid",_selectedID);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsOK)
				{
					_probename = r.GetData("STATIONID");
					if(_probename.Length>0)
					{
						linkLabelSetName.Text = _probename;
					}
				}

				// get peripheral settings here
				p1 = new Parameters();
				p1.Add("command","GETPERIPHERAL");
				p1.Add("probeid",_selectedID);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsOK)
				{
					// Any missing or non-numeric field makes int.Parse throw out of this tick.
					fanstate = int.Parse(r.GetData("FAN"));
					btstate = int.Parse(r.GetData("BLUETOOTH"));
					wifistate = int.Parse(r.GetData("WIFI"));
					blestate = int.Parse(r.GetData("BLE"));
				    blepin = ulong.Parse(r.GetData("PIN-BLE"));
					// The firmware reports its version times 100, so 188 becomes 1.88 for the
					// milestone comparisons below.
					float fwversion = (float)int.Parse(r.GetData("FWVERSION"))/100;
					
					// Originals are recorded before BLE may be forced off for old firmware, so
					// they keep what the probe actually reported.
					_originalBLEsetting = blestate;
					_originalBTsetting = btstate;
					_originalWIFIsetting = wifistate;
					
					// Turn off BLE for DSII FW Versions Less than v.1.88
					// This will NOT write the byte the next time they save, it will just hide it until the firmware is updated
					if(fwversion<DSIIConstants.MILESTONE_BLE_IMPLEMENTED)
					{
						blestate = 0;
					}
					// 0x11 reads as on; any other nonzero value reads as off but leaves the box
					// enabled, while 0 below disables the box so OK writes nothing for that
					// peripheral.
					checkBoxBT.Checked = (btstate == 0x11);
					_originalBTStatus = checkBoxBT.Checked;
					checkBoxWiFiState.Checked = (wifistate==0x11);
					chkBLE.Checked = (blestate == 0x11);

					if(wifistate==0)
					{
						checkBoxWiFiState.Checked = false;
						checkBoxWiFiState.Enabled = false;
					}
					if(btstate==0)
					{
						checkBoxBT.Checked = false;
						checkBoxBT.Enabled = false;
					}
					if(blestate==0)
					{
						chkBLE.Checked = false;
						chkBLE.Enabled = false;
					}

					if(fanstate>0)
					{
						comboBoxFanSet.SelectedIndex=1;
					}
					else
					{
						comboBoxFanSet.SelectedIndex=0;
					}

                    // Pin controls are usable only from the BLE security firmware milestone; older
                    // firmware keeps _originalblepin at 0, and the pin box stays unchecked, so OK
                    // writes no pin.
                    if(fwversion>= DSIIConstants.MILESTONE_BLE_SECURITY)
                    {
                        _originalblepin = blepin;
                        if (blepin > 0)
                        {
                            chkBLEpin.Checked = true;
                            txtBLEpin.Text = blepin.ToString("000000");
                        }
                        else
                        {
                            txtBLEpin.Text = "";
                            chkBLEpin.Checked = false;
                        }
                        chkBLEpin.Enabled = true;
                        txtBLEpin.Enabled = true;
                    }
                    else
                    {
                        chkBLEpin.Checked = false;
                        chkBLEpin.Enabled = false;
                        txtBLEpin.Text = "";
                        txtBLEpin.Enabled = false;
                    }
                    _originalfansetting = fanstate;

				}
				else
				{
					// When the peripheral read fails the originals stay -1, so any peripheral
					// written on OK marks a reboot as required.
					comboBoxFanSet.SelectedIndex=0;
					checkBoxBT.Checked = false;
					checkBoxWiFiState.Checked = false;
				}

				p1 = new Parameters();
				p1.Add("command","GETWIFIHEADERDATA");
				p1.Add("probeid",_selectedID);
				// Up to five tries with a 100 ms pause after each error.
				for(int i=0;i<5;i++)
				{
					r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
					if(r.IsError)
					{
						Thread.Sleep(100);
					}
					else
					{
						break;
					}
				}
				if(r.IsOK)
				{
					_url = r.GetData("URL");
					if(_url.Length==0)
					{
						_url = "http://www.livesync.example/v1/";
					}
					_ssid = r.GetData("SSID");
					_pass = r.GetData("PASSWORD");
					// A one-character password is read as empty; the write step stores "*" for an
					// empty password, so this turns that placeholder back into an empty field.
					if(_pass.Length==1){_pass="";}
					_token = r.GetData("TOKEN");
					_macaddr = r.GetData("MAC");
					if(_macaddr == null) { _macaddr= "NOT SPECIFIED"; }
					// Port defaults to 80 when the value is empty, not numeric or not positive.
					_port = 80;
					string p = r.GetData("PORT");
					try
					{
						if(p.Length>0)
						{
							_port=int.Parse(p);
						}	
					}
					catch{}
					if(_port<=0){_port=80;}
					try
					{
						_chksum = r.GetData("CHK");
						if(_chksum == null)
						{
							_chksum = "N/A";
						}
					}
					catch
					{
						_chksum="--";
					}

					try
					{
						_updateratesecs = int.Parse(r.GetData("UPDATESECS"));
					}
					catch
					{
						_updateratesecs = 15;
					}

					// RADIUS values are loaded only for the matching schema version; any failure
					// in this block leaves them at their previous values.
					int schemaver = 0;
					try
					{
						string schema = r.GetData("SCHEMA");
						if(schema!=null)
						{
							schemaver = int.Parse(schema);
						}
						
						if(schemaver ==DSIIConstants.PROBEHEADER_WIFI_SCHEMA_RADIUSIDPWD)
						{
							_radiuspass = r.GetData("RADIUSPASSWORD");
							_radiusid = r.GetData("RADIUSID");
							_radiusanonymous = r.GetData("RADIUSANONYMOUS");
							int v = int.Parse(r.GetData("RADIUSCERTAUTH"));
							_radiuscertauth = (v>0);
						}
					}
					catch
					{
					}
				}
				else 
				{
					if(wifistate==0x11)
					{
						WolfMessageBox.DisplayMessage(this, "Unable to load WiFi settings!", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
					}
				}

				// The per-probe registry value, default 1, replaces the always-checked state set
				// in the constructor.
				if(_registrykey != null )
				{
					checkBoxSyncRTC.Checked = (int)RegistryRelated.GetRegistryItem("Software\\PrineRex\\WolfCore\\Probe\\" + _registrykey, "SyncRTC", 1) > 0;
				}

				panelWolfDialog.Enabled = true;
			}

			// Set last so the pin box changes made during loading do not show the warning.
			_okBLEwarn = true; // activates reset disconnect warning
		}

		private void timerClearStatus_Tick(object sender, System.EventArgs e)
		{
			// Hides the OK label one interval after ShowResults or a finished Wi-Fi write started
			// this timer.
			this.timerClearStatus.Enabled =false;
			labelOK.Visible = false;
		}

		/// <summary>
		/// Sends UPDATEWIFICHECKSUM up to four times with no pause, stopping at the first OK
		/// response; failure is not reported.
		/// </summary>
		private void UpdateWiFiCheckSum()
		{
			for(int i=0;i<4;i++)
			{
				Parameters p = new Parameters();
				p.Add("command","UPDATEWIFICHECKSUM");
				p.Add("probeid",_selectedID);
				Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p);
				if(r.IsOK)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Each tick performs the one step named by _writeWifiStep and re-arms the timer for the
		/// next, so the UI can repaint between blocking probe calls. The timer is disabled first so
		/// no tick can start while a step is still running or while DoEvents pumps messages.
		/// </summary>
		private void TimerWriteWiFi_Tick(object sender, System.EventArgs e)
		{
			_wifisuccess = true;
			timerWriteWiFi.Enabled = false;

			labelOK.Text = this._wifimessage;
			Application.DoEvents();

			Parameters p1;
			Response r;

			if(_writeWifiStep == 0)
			{
				p1 = new Parameters();
				p1.Add("command","TOKEN");
				p1.Add("probeid",_selectedID);
				p1.Add("name",_token);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}
			
			if(1==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","SSID");
				p1.Add("probeid",_selectedID);
				p1.Add("name",_ssid);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}
			
			if(2==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","WIFIPASS");
				p1.Add("probeid",_selectedID);
				// An empty password is sent as "*"; loading and verification treat a one-character
				// password as empty, so the placeholder does not count as a real password.
				if(_pass.Length==0)
				{
					_pass="*";
				}
				p1.Add("name",_pass);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}
			
			if(3==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","URL");
				p1.Add("probeid",_selectedID);
				p1.Add("name",_url);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}
			if(4==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","RADIUSID");
				p1.Add("probeid",_selectedID);
				p1.Add("name",_radiusid);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}
			if(5==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","RADIUSPASSWORD");
				p1.Add("probeid",_selectedID);
				p1.Add("name",_radiuspass);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}
			if(6==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","RADIUSANONYMOUS");
				p1.Add("probeid",_selectedID);
				p1.Add("name",_radiusanonymous);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}

			if(7==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","DSIISETHEADERBYTE");
				p1.Add("probeid",_selectedID);
				// Steps 7 to 11 write single header bytes at the indexes given by DSIIConstants.
				p1.Add("index",DSIIConstants.PROBEHEADER_WIFI_PORT);
				p1.Add("data",_port);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}

			if(8==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","DSIISETHEADERBYTE");
				p1.Add("probeid",_selectedID);
				p1.Add("index",DSIIConstants.PROBEHEADER_WIFI_UPDATE_POLLING_SECS);
				p1.Add("data",_updateratesecs);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}

			if(9==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","DSIISETHEADERBYTE");
				p1.Add("probeid",_selectedID);
				p1.Add("index",DSIIConstants.PROBEHEADER_WIFI_RADIUSUSECERT);
				int val = 0;
				if(_radiuscertauth)
				{
					val=1;
				}
				p1.Add("data",val);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}
			if(10==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","DSIISETHEADERBYTE");
				p1.Add("probeid",_selectedID);
				p1.Add("index",DSIIConstants.PROBEHEADER_WIFI_SCHEMA);
				p1.Add("data",DSIIConstants.PROBEHEADER_WIFI_SCHEMA_RADIUSIDPWD);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}
			if(11==_writeWifiStep)
			{
				p1 = new Parameters();
				p1.Add("command","DSIISETHEADERBYTE");
				p1.Add("probeid",_selectedID);
				p1.Add("index",DSIIConstants.PROBEHEADER_WIFI_SCHEMA2);
				p1.Add("data",2);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsError)
				{
					_wifisuccess=false;
				}
			}

			// Reads the header back and compares it with the values just written; any difference
			// or a failed read marks the step failed, so the verification is retried.
			if(12==_writeWifiStep)
			{
				labelOK.Text="Verifying Wi-Fi Settings...";Application.DoEvents();
				p1 = new Parameters();
				p1.Add("command","GETWIFIHEADERDATA");
				p1.Add("probeid",_selectedID);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", p1);
				if(r.IsOK)
				{
					string url		= r.GetData("URL");
					string ssid		= r.GetData("SSID");
					string password = r.GetData("PASSWORD");
					string token	= r.GetData("TOKEN");
						
					string schema = r.GetData("SCHEMA");

					int schemaver = 0;
					if(schema!=null)
					{
						if(!int.TryParse(schema, out schemaver))
                        {
							schemaver=0;
						}
					}
					// RADIUS fields are compared only when the probe reports the RADIUS schema
					// that step 10 writes.
					if(schemaver==DSIIConstants.PROBEHEADER_WIFI_SCHEMA_RADIUSIDPWD)
					{
						string rid		= r.GetData("RADIUSID");
						string rpassword	= r.GetData("RADIUSPASSWORD");
						string ranonymous	= r.GetData("RADIUSANONYMOUS");
						if(rid.CompareTo(_radiusid) != 0)
						{
							_wifisuccess=false;
						}
						if(rpassword.CompareTo(_radiuspass) != 0)
						{
							_wifisuccess=false;
						}
						if(ranonymous.CompareTo(_radiusanonymous) != 0)
						{
							_wifisuccess=false;
						}
					}
					
					if(url.CompareTo(_url) != 0)
					{
						_wifisuccess=false;
					}
					if(ssid.CompareTo(_ssid) != 0)
					{
						_wifisuccess=false;
					}
					// A returned password of one character or less is not compared, which lets the
					// "*" placeholder for an empty password pass.
					if(password.Length>1 && password.CompareTo(_pass) != 0)
					{
						_wifisuccess=false;
					}
					if(token.CompareTo(_token) != 0)
					{
						_wifisuccess=false;
					}
					
				}
				else
				{
					_wifisuccess=false;
				}
				
			}
			
			// The checksum update does not change _wifisuccess, so this step always advances.
			if(13==_writeWifiStep)
			{
				UpdateWiFiCheckSum();
			}
			// Final step: re-enables the controls, marks a reboot as required and resets the step
			// and message for the next write.
			if(14==_writeWifiStep)
			{
				EnableControls(true);
				labelOK.Text = "Wi-Fi Settings Saved." ;
				timerClearStatus.Enabled = true;
				labelOK.ForeColor = Color.Green;
				_rebootrequired = true;
				_writeWifiStep=0;
				_wifimessage = WRITINGWIFI;
				return;
			}
			
			// A failed step keeps _writeWifiStep unchanged and re-arms the timer, so the same step
			// is retried; after WIFITRIES failures in a row the write stops and the controls come
			// back.
			if(_wifisuccess)
			{
				_writeWifiTries = 0;
				_writeWifiStep++;
				timerWriteWiFi.Enabled = true;
				// Progress counts completed steps out of 13; after step 0 succeeds it shows 7%,
				// and after the read-back at step 12 it shows 100%.
				int perc = (int)((_writeWifiStep/13.0f)*100);
				_wifimessage = "Writing Wi-Fi Settings... " + perc.ToString() + "%";
			}
			else if(++_writeWifiTries < WIFITRIES)
			{
				labelOK.Text = "Wi-Fi Settings FAILED.. retrying....";
				labelOK.ForeColor = Color.Red;
				timerWriteWiFi.Enabled = true;
			}
			else
			{
				EnableControls(true);
				labelOK.Text = "Wi-Fi Settings FAILED.";
				labelOK.ForeColor = Color.Red;
				_writeWifiTries = 0;
				_writeWifiStep = 0;
				_wifimessage = WRITINGWIFI;
			}
		}
		
		/// <summary>
		/// True once any change that the code treats as needing a probe reboot has been written
		/// during this dialog.
		/// </summary>
		public bool DSIINeedsReboot
		{
			get
			{
				return _rebootrequired;
			}
		}

        private void checkBoxWiFiState_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void checkBoxBT_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void linkLabelBLEINFO_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens help for the "blepin" topic.
            Help.Show("blepin", this);
        }

        /// <summary>
        /// Shows the advice only when the user checks the box after loading has finished, not when
        /// the load step checks it from probe data.
        /// </summary>
        private void chkBLEpin_CheckedChanged(object sender, EventArgs e)
        {
            if(_okBLEwarn==true && chkBLEpin.Checked==true)
            {
                MessageBox.Show("Only use BLE Pincode if instructed by your IT Department.");
            }
        }
    }
}
