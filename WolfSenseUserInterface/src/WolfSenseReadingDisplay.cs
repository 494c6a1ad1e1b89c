/*
 * Shows live probe readings in a display panel above a bottom strip of page links and status
 * icons, and turns taps on readings and icons into actions on the shared WolfActionProcessor.
 * Three timers drive it: timerRefreshReadings pulls the latest reading data, feeds it to
 * WolfDisplay and updates the alarm and battery icons; timerStatus, every 2 seconds, updates the
 * service, wireless, flashing battery, status and mail icons; timerAutoPages steps pages while
 * auto scroll is on. The host must assign WolfActionProcessor, ErrorLogger, DevicePlatform and
 * ContainerPanel before the first Active = true, because activation calls into the processor and
 * creates the WolfDisplay. The setters and timers share counters and flags that throttle slow
 * checks to every Nth tick. Background painting caches one themed bitmap that child controls can
 * draw through InvokePaintBackground.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;

using com.PrineRex.Utilities;
using com.PrineRex.Shared.Sensors;


namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Counts and flags below are plain fields touched only from WinForms timer ticks and control
	/// events, so they are read and written on the UI thread.
	/// </summary>
	public class WolfSenseReadingDisplay : System.Windows.Forms.UserControl, IWindowBarWindow, IWolfSenseMainWindowControl, IPaintControl
	{
		#region Public Declarations
		/// <summary>
		/// Refresh ticks between battery checks. The tick pre-decrements _batteryupdatecount, which
		/// starts at 0, so the first tick checks (0 becomes -1), and after the reset to 5 the count
		/// runs 4, 3, 2, 1, 0, -1, so every sixth tick checks after that.
		/// </summary>
		public const int BATTERYUPDATECOUNT = 5;
		#endregion

		#region Protected Declarations
		/// <summary>
		/// Created on the first Active = true and null before it; DoScreenUpdate and
		/// panelDisplay_Resize return early while it is null.
		/// </summary>
		protected WolfDisplay _display;
		/// <summary>
		/// Parameter count at the last DSII report; -1 can never equal a real count, so the first
		/// check in DoScreenUpdate can pass.
		/// </summary>
		int _dsiistabilizationnumparams = -1;
		/// <summary>
		/// Once true, the DSII stabilization report is not offered again for the life of this
		/// control.
		/// </summary>
		bool _dsiistabilizationshown;
		#endregion

		#region Private Declarations
        WolfCoreProcessor _wolfcommands;
        WolfSettings _settings;
        WolfLoggerControl _wolfloggercontrol;
        Platform _platform;
        WolfBar _wolfbar;
		/// <summary>
		/// Set to true when Active is switched on; the refresh tick re-enables its own timer from
		/// this flag.
		/// </summary>
		public bool _activestatus;
        WolfErrorLog _errorlogger;
        WolfActionProcessor _wolfactionprocessor;
        private WolfSenseResources _standardresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.Standard);
        private WolfSenseResources _errorresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.Error);
		/// <summary>
		/// Builds the reading context menu and keeps each menu item's target data by position,
		/// which ExecuteReadingMenuAction reads back.
		/// </summary>
		private ReadingMenuManager _readingmenumanager = new ReadingMenuManager();
		private Color _controlbkcolor = Color.White;
		private CcTransparentLabel _simulationlabel;

        /// <summary>
        /// The child controls are created here; the constructor gives them default positions, and
        /// the ContainerPanel setter lays them out again for the real container size.
        /// </summary>
        CcTransparentPanel panelDisplay = new CcTransparentPanel();
		CcTransparentPanel panelPageControl_CC = new CcTransparentPanel();
        CcTransparentLinkLabel linkLabelAuto = new CcTransparentLinkLabel();
        CcTransparentLinkLabel linkLabelNext = new CcTransparentLinkLabel();
        CcTransparentLinkLabel linkLabelBack = new CcTransparentLinkLabel();
        CcTransparentIconHolder transparentIconHolderBatteryStatus = new CcTransparentIconHolder();
        CcTransparentIconHolder pictureBoxStatusIcon = new CcTransparentIconHolder();
		CcTransparentIconHolder transparentIconHolderAlarm = new CcTransparentIconHolder();
		CcTransparentIconHolder transparentIconService = new CcTransparentIconHolder();
		CcTransparentIconHolder transparentIconWifi_connected = new CcTransparentIconHolder();
        CcTransparentIconHolder transparentIconPendingEmail = new CcTransparentIconHolder();
	
		private enum BatteyState : int
		{
			Good = 0,
			AC = 1,
			Bad = 2,
			Full = 3,
			Unknown = 4,
		}
		/// <summary>
		/// Which image pictureBoxStatusIcon shows; in the status tick Log wins over Disco.
		/// </summary>
		private enum StatusIcon : int
		{
			None = 0,
			Log = 1,
			Disco = 2,
		}
		private int _batteryupdatecount;
		/// <summary>
		/// Non-empty updates before the next VELMELIXSyncPolice check: with 10 the first check runs
		/// on the 11th, and after the reset to 600 it runs on every 601st.
		/// </summary>
		private int _checkVELMELIX = 10;
		/// <summary>
		/// IsLogging calls before the logger is queried again: starting at 7 and pre-decremented,
		/// the query runs on the 8th call and then on every 8th.
		/// </summary>
		private int _confirmlogcheck = 7;
		/// <summary>
		/// Status ticks before the pending-mail check: starting at 1 it runs on the second tick,
		/// then on every 26th tick after the reset to 25, about 52 seconds at 2000 ms.
		/// </summary>
		private int _updatemailstatus = 1;
		/// <summary>
		/// Flips on every status tick while flashing is enabled, so the battery icon shows on one
		/// tick and hides on the next.
		/// </summary>
		private bool _batteryindicatorflash_state = true;
		private bool _batteryindicatorflash_enabled;
		/// <summary>
		/// Last image index put on the alarm icon. The refresh tick only picks 2 to 5, so the
		/// starting 0 makes the first tick always set an image.
		/// </summary>
		private int _alarmiconidex;
		/// <summary>
		/// Steps 0, 1, 2 and wraps, giving alarm image indices 2, 3, 4 while an alarm or warning is
		/// tripped.
		/// </summary>
		private int _alarmshake;
		private System.Windows.Forms.Form _mainwindowform;
        private System.Windows.Forms.Panel _containerpanel;
        private int _refreshcount;
		/// <summary>
		/// True once LockDisplay has been called for the current lock, so it is called only once; a
		/// Full update clears it.
		/// </summary>
		private bool _islocked;
		/// <summary>
		/// Consecutive DoScreenUpdate failures; every pass that reaches the end of the try resets
		/// it to 0.
		/// </summary>
		private int _fatalreadcount;
		private bool _autopager;
        private bool _interfacelocked;
        private bool _islogging;
		/// <summary>
		/// Post-decremented in the status tick: starting at 0 the first wireless check runs on the
		/// second tick; UpdateWifiStatus sets -1 to force the next tick to check.
		/// </summary>
		private int _updateWiFiCardState;
		/// <summary>
		/// Pre-decremented once per wireless check; the sync-overload test runs when it goes below
		/// zero and then every 41st check after the reset to 40.
		/// </summary>
		private int _updateWiFiConnectStatus;
		/// <summary>
		/// Once read as true from the registry, the registration key is not read again.
		/// </summary>
		private bool _WifiRegistered;
		private StatusIcon _statusicondisplaying;
		private bool _statusiconon;
		/// <summary>
		/// MaxValue means no press on the status icon is in progress; MouseUp ignores a release
		/// without a matching MouseDown.
		/// </summary>
		private DateTime _startholdtimer = DateTime.MaxValue;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerRefreshReadings;
		private System.Windows.Forms.Timer timerAutoPages;
		private System.Windows.Forms.Timer timerStatus;
		private System.Windows.Forms.ImageList imageListStatus;
		private bool _lapshowwelcome;
        private System.Windows.Forms.Timer timerLAPShowWelcome;
		private System.Windows.Forms.ImageList imageListBatteryStatus;
		private ThemeManager _thememanager = new ThemeManager();
		/// <summary>
		/// Cached themed background built on the first paint; set to null on resize so the next
		/// paint rebuilds it at the new size.
		/// </summary>
		private Bitmap _background;
		/// <summary>
		/// Source rectangle covering the whole cached bitmap, used to stretch it onto the
		/// destination.
		/// </summary>
		private Rectangle _backgroundRect;
		/// <summary>
		/// Set when the service icon image must be redrawn; SetServiceIconImage applies it on the
		/// next status tick and clears it.
		/// </summary>
		private bool _updateserviceicon;
		private CalibrationWarningArgs.CalibrationWarningType _serviceiconstate;
		/// <summary>
		/// True while the display reports a humidity or condensation alert; the service icon then
		/// shows the humidity image and its click shows those messages.
		/// </summary>
		private bool _humidityorconsensationwarning;
		#endregion

		/// <summary>
		/// Raised with the raw reading data after every Full display update.
		/// </summary>
		public event ProbeStateChangedHandler ProbeStateChanged;

		/// <summary>
		/// Designer timers and image lists must exist before the rest runs, since the code below
		/// reads their Images lists and sets timer intervals.
		/// </summary>
		public WolfSenseReadingDisplay()
		{
			InitializeComponent();

			// Default layout for the 237 x 198 size: the 26-pixel strip starts at y = 172 under
			// the 139-pixel display panel.
			panelPageControl_CC.Location = new Point(0,172);
			panelPageControl_CC.Name = "ccpanelPageControl";
			panelPageControl_CC.Size = new Size(237, 26);
            this.Controls.Add(panelPageControl_CC);


            panelPageControl_CC.Controls.Add(transparentIconHolderBatteryStatus);
			panelPageControl_CC.Controls.Add(transparentIconHolderAlarm);
			panelPageControl_CC.Controls.Add(transparentIconService);
			panelPageControl_CC.Controls.Add(transparentIconWifi_connected);
			panelPageControl_CC.Controls.Add(transparentIconPendingEmail);
			panelPageControl_CC.Controls.Add(pictureBoxStatusIcon);
            panelPageControl_CC.Controls.Add(linkLabelAuto);
            panelPageControl_CC.Controls.Add(linkLabelNext);
            panelPageControl_CC.Controls.Add(linkLabelBack);

			panelDisplay.BackColor = System.Drawing.SystemColors.Window;
			panelDisplay.Dock = DockStyle.Top;
			panelDisplay.Location = new Point(0,0);
			panelDisplay.Name = "panelDisplay";
			panelDisplay.Size = new System.Drawing.Size(237, 139);
			// A resize asks the probes for a full reading set and drops the cached background.
			panelDisplay.Resize +=new EventHandler(panelDisplay_Resize);
			this.Controls.Add(panelDisplay);

            linkLabelAuto.Font = FontManager.GetSpecializedFont(8, FontStyle.Underline);
            linkLabelAuto.Location = new Point(124, 6);
            linkLabelAuto.Name = "linkLabelAuto";
            linkLabelAuto.Size = new Size(78, 13);
            linkLabelAuto.TabIndex = 2;
            linkLabelAuto.Text = "Auto Scroll";
            linkLabelAuto.Click += new EventHandler(linkLabelAuto_Click);

            linkLabelNext.Font = FontManager.GetSpecializedFont(8, FontStyle.Underline);
			linkLabelNext.Location = new Point(60, 6);
            linkLabelNext.Name = "linkLabelNext";
            linkLabelNext.Size = new Size(54, 13);
            linkLabelNext.TabIndex = 1;
            linkLabelNext.Text = "Next >>";
            linkLabelNext.Click += new EventHandler(linkLabelNext_Click);

            linkLabelBack.Font = FontManager.GetSpecializedFont(8, FontStyle.Underline);
            linkLabelBack.Location = new Point(3, 6);
            linkLabelBack.Name = "linkLabelBack";
            linkLabelBack.Size = new Size(53, 13);
            linkLabelBack.TabIndex = 0;
            linkLabelBack.Text = "<< Back";
            linkLabelBack.Click += new EventHandler(linkLabelBack_Click);

			// Loads the embedded default image for the status icon.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WolfSenseReadingDisplay));
            // Magenta pixels in the icon images are drawn as transparent.
            pictureBoxStatusIcon.TransparancyColor = Color.FromArgb(255, 0, 255);
			pictureBoxStatusIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxStatusIcon.Image")));
			pictureBoxStatusIcon.Location = new Point(194, 6);
			pictureBoxStatusIcon.Name = "pictureBoxStatusIcon";
			pictureBoxStatusIcon.Size = new System.Drawing.Size(16, 16);
			pictureBoxStatusIcon.MouseDown+=new MouseEventHandler(pictureBoxStatusIcon_MouseDown);
			pictureBoxStatusIcon.MouseUp+=new MouseEventHandler(pictureBoxStatusIcon_MouseUp);

			transparentIconHolderBatteryStatus.TransparancyColor = Color.FromArgb(255, 0, 255);
			transparentIconHolderBatteryStatus.Location = new Point(214, 6);
			transparentIconHolderBatteryStatus.Name = "transparentIconHolderBatteryStatus";
            transparentIconHolderBatteryStatus.Size = new Size(20, 16);
			transparentIconHolderBatteryStatus.TabIndex = 3;

			transparentIconHolderAlarm.TransparancyColor = Color.FromArgb(255, 0, 255);
			transparentIconHolderAlarm.Location = new Point(192, 6);
			transparentIconHolderAlarm.Name = "transparentIconHolderAlarm";
			transparentIconHolderAlarm.Size = new Size(20, 16);
			transparentIconHolderAlarm.TabIndex = 3;
			transparentIconHolderAlarm.Visible = false;

			transparentIconService.TransparancyColor = Color.FromArgb(255, 0, 255);
			transparentIconService.Location = new Point(148, 6);
			transparentIconService.Name = "transparentIconService";
			transparentIconService.Size = new Size(20, 16);
			transparentIconService.TabIndex = 3;
			transparentIconService.Visible = false;

			transparentIconWifi_connected.TransparancyColor = Color.FromArgb(255, 0, 255);
			transparentIconWifi_connected.Location = new Point(170, 6);
			transparentIconWifi_connected.Name = "transparentIconWifi_connected";
			transparentIconWifi_connected.Size = new Size(20, 16);
			transparentIconWifi_connected.TabIndex = 3;
			transparentIconWifi_connected.Visible = false;

			
			transparentIconPendingEmail.TransparancyColor = Color.FromArgb(255, 0, 255);
			// Placed at the same x as the wireless icon for now; ContainerPanel later gives each
			// icon its own slot.
			transparentIconPendingEmail.Location = new Point(170, 6);
			transparentIconPendingEmail.Name = "transparentIconEMail";
            transparentIconPendingEmail.Size = new Size(20, 16);
            

			//Simulation Label (Currently only on LAP)
			//Just declare it here to make initilization easier
			_simulationlabel = new CcTransparentLabel();
			_simulationlabel.Visible = false;
			_simulationlabel.Text = "*Sim";
			_simulationlabel.Font = FontManager.GetFont(FontManager.FontSize.Tiny);
			_simulationlabel.ForeColor = System.Drawing.Color.Blue;

			_simulationlabel.Font = FontManager.GetFont(FontManager.FontSize.XSmall);

			linkLabelAuto.Font = FontManager.GetFont(FontManager.FontSize.Regular);
			linkLabelBack.Font = FontManager.GetFont(FontManager.FontSize.Regular);
			linkLabelNext.Font = FontManager.GetFont(FontManager.FontSize.Regular);

			panelPageControl_CC.Controls.Add(_simulationlabel);
            

			// No refresh happens until Active is set to true.
			timerRefreshReadings.Enabled = false;
			// The status tick runs every 2 seconds, which sets the pace of all the status
			// countdowns.
			timerStatus.Interval = 2000;
			pictureBoxStatusIcon.Visible = false;

		
			// The welcome timer is armed only on the Lap platform.
			_lapshowwelcome = WolfSensePlatform.Platform == Platform.Lap;

			// Battery image 4 is shown until the first battery update replaces it with image 0, 1,
			// 2 or 3.
			transparentIconHolderBatteryStatus.Image = imageListBatteryStatus.Images[4];
			transparentIconHolderBatteryStatus.Click += new EventHandler(transparentIconHolderBatteryStatus_Click);

			// The alarm icon starts with image 2, the same index the refresh tick uses when
			// nothing is tripped.
			transparentIconHolderAlarm.Image = imageListStatus.Images[2];
			transparentIconHolderAlarm.Click +=new EventHandler(transparentIconHolderAlarm_Click);

			transparentIconService.Image = imageListStatus.Images[6];
			transparentIconService.Click+=new EventHandler(transparentIconService_Click);

			transparentIconWifi_connected.Image = imageListStatus.Images[8];
			transparentIconWifi_connected.Click += new EventHandler(transparentIconWiFi_Click);

			transparentIconPendingEmail.Image = imageListStatus.Images[14];
			transparentIconPendingEmail.Click += new EventHandler(transparentIconPendingEmail_Click);
			transparentIconPendingEmail.Visible = true;
			transparentIconPendingEmail.Visible = false;
		}

		/// <summary>
		/// Each icon click only forwards a fixed action name to the action processor.
		/// </summary>
		void transparentIconPendingEmail_Click(object sender, EventArgs e)
		{
			_wolfactionprocessor.InvokeExecute("system", "pendingemail", null, null);
		}

		void transparentIconWiFi_Click(object sender, EventArgs e)
		{
			_wolfactionprocessor.InvokeExecute("prinerexlive", "prinerexliveinterface", null, null);
		}

        /// <summary>
        /// Logs the press and asks the logger for a snapshot; nothing happens before an action
        /// processor is assigned.
        /// </summary>
        private void AuxButtonPressed(object sender, EventArgs arg)
        {
            if (_wolfactionprocessor != null)
            {
                _errorlogger.Log(WolfErrorLog.ErrorMessageLevel.Information, "AUX BUTTON PRESSED!");
                _wolfactionprocessor.InvokeExecute("logger", "snapshotlogkeypress", null, null);
            }
        }

        public WolfSettings Settings
        {
            set { _settings = value; }
        }

		/// <summary>
		/// ShowReadingPopup reads this; while it is null the popup treats the logger as not
		/// running.
		/// </summary>
		public WolfLoggerControl LoggerControl
		{
			set { _wolfloggercontrol = value; }
		}

        /// <summary>
        /// Passed to WolfDisplay on the first activation only, so it must be set before Active
        /// first becomes true.
        /// </summary>
        public Platform DevicePlatform
    	{
    	    get { return _platform; }
			set { _platform = value; }
    	}
    
    	/// <summary>
    	/// Applied to the panels only on the first activation; later values do not reach panels
    	/// that already exist.
    	/// </summary>
    	public Color ControlBackgroundColor
    	{
    	    set { _controlbkcolor = value; }
    	}
    
    	public WolfBar WolfBar
    	{
    	    set { _wolfbar = value; }
    	}
    
    	public bool Active
        {
			// The refresh tick turns this timer off while it works, so during a tick the getter
			// reads false.
			get { return timerRefreshReadings.Enabled; }
            set 
            {
                // Turning on shows the control, resumes the reading thread and sets the refresh
                // interval from the processor's thread timing before anything is drawn.
                if (value)
                {
					_activestatus = value;
					
					this.Show(); 
					_wolfactionprocessor.ResumeReadingsThread();
					timerRefreshReadings.Interval = _wolfactionprocessor.ReadingThreadTiming;

					// The first activation starts the reading thread, creates the WolfDisplay on
					// panelDisplay and hooks its events, so these subscriptions happen once.
					if (_display == null)
					{
						//This is the first time display - start thread
						_wolfactionprocessor.StartReadingsThread();
						_display = new WolfDisplay(_platform, panelDisplay);
						panelDisplay.TransparentBackground = true;
						_display.ReadingSelected += new ReadingDisplaySelectedHandler(ReadingDisplaySelected);
						_display.ProbeHelpSelected += new ProbeHelpSelectedHandler(ProbeHelpSelected);
						panelDisplay.BackColor = _controlbkcolor;

						panelPageControl_CC.BackColor = _controlbkcolor;
						panelPageControl_CC.TransparentBackground = true;
							
						transparentIconHolderBatteryStatus.BackColor = _controlbkcolor;

                        // Hooked only here so it is attached once; the welcome tick detaches it
                        // and disposes the timer.
                        timerLAPShowWelcome.Tick += new EventHandler(timerLAPShowWelcome_Tick);
					}
					
					// Draws at once rather than waiting a full refresh interval for the first
					// tick.
					DoScreenUpdate();

					timerLAPShowWelcome.Interval = 1000;
					timerLAPShowWelcome.Enabled = _lapshowwelcome;
                }
                else
                {
					// Turning off pauses the reading thread and hides the control; the timer lines
					// below then stop all ticks.
					_wolfactionprocessor.PauseReadingsThread();
                    this.Hide();
                }

                timerRefreshReadings.Enabled = value;
				timerStatus.Enabled = value;
				// Auto paging resumes only if the user had turned it on with the Auto link.
				timerAutoPages.Enabled = value && _autopager;
				timerStatus.Enabled = value;
                timerLAPShowWelcome.Enabled = value && _lapshowwelcome;
            }
        }
    
    	public WolfErrorLog ErrorLogger
    	{
            set 
            { 
                _errorlogger = value;
                // The display panel logs through the same logger.
                panelDisplay.ErrorLogger = value;
            }
        }
    
        public WolfActionProcessor WolfActionProcessor
        {
			// Must not be null: the setter reads WolfCoreProcessor from it and subscribes to its
			// lock and logger events at once.
			set 
			{ 
				_wolfactionprocessor = value; 
				_wolfcommands = value.WolfCoreProcessor; 
				_wolfactionprocessor.InterfaceLocked+=new InterfaceLockedHandler(InterfaceLocked);
				_wolfactionprocessor.LoggerStateChanged += new LoggerStateChangedEventHandler(_wolfactionprocessor_LoggerStateChanged);
			}
		}

		void _wolfactionprocessor_LoggerStateChanged(object sender, LoggerStateChangedEventArgs e)
		{
			// Caches the logger state pushed by the processor; IsLogging also refreshes this value
			// by polling.
			_islogging = e.IsLogging;
		}

	
		#region Menu Handling

		/// <summary>
		/// Builds and shows the context menu for a tapped reading. Returns without a menu when the
		/// interface is locked or pop-ups are not allowed. Otherwise it decodes the probe id and
		/// channel from the reading data, asks the probe for the units that channel can use, and
		/// hands these with the handler list to the menu manager. Any exception leaves no menu
		/// shown.
		/// </summary>
		void ShowReadingPopup(Point pt, string readingdata)
		{
			try
			{
				//The interface is locked cannot handle the event
				if (_interfacelocked)
					return;

                if (!OEMPopUpMenuControl.PopUpMenuAllowed)
                    return;
				
				ContextMenuStrip menu = new ContextMenuStrip();
					
               menu.Font = FontManager.GetLAPScalableFont();

                ProbeChannelReadingDecode decode = new ProbeChannelReadingDecode(readingdata);
				
				//Here we need parameter names and unit names
				Parameters parms = new Parameters();
				parms.Add("probeid", decode.id);
				parms.Add("channel", decode.channel);
                
				// An error response goes to the generic handler and no menu is built.
				Response response = _wolfcommands.SafeFunctionCall("Probe", "GetAvailableUnits", parms);
				if (response.IsError)
				{
					_wolfcommands.GenericErrorHandler(response);
					return;
				}
	
				bool loggerrunning = false;
				if (_wolfloggercontrol != null && _wolfloggercontrol.IsLoggerRunning())
					loggerrunning = true;

                // When unit changes are not allowed, the menu manager gets the same flag it
                // receives while the logger runs.
                if (!OEMPopUpMenuControl.ChangeUnitAllowed)
                    loggerrunning = true;

				//We pass no additional actions to the readingmenumanger
				ArrayList actions = GetReadingEventHandlers();
				_readingmenumanager.CreateMenu(actions, readingdata, response.CSVData, loggerrunning, _display.HasAlarmsOrWarnings, ref menu);

				// The point comes from the display event and is taken relative to panelDisplay.
				menu.Show(panelDisplay, pt);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The twenty handlers differ only in the 1-based position they pass to
		/// ExecuteReadingMenuAction.
		/// </summary>
		void ReadingMenuTarget1_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(1);
		}
		void ReadingMenuTarget2_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(2);
		}
		void ReadingMenuTarget3_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(3);
		}
		void ReadingMenuTarget4_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(4);
		}
		void ReadingMenuTarget5_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(5);
		}
		void ReadingMenuTarget6_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(6);
		}
		void ReadingMenuTarget7_Click(object sender, EventArgs e)
		{
	
			ExecuteReadingMenuAction(7);
		}
		void ReadingMenuTarget8_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(8);
		}
		void ReadingMenuTarget9_Click(object sender, EventArgs e)
		{

			ExecuteReadingMenuAction(9);
		}
		void ReadingMenuTarget10_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(10);
		}
		void ReadingMenuTarget11_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(11);
		}
		void ReadingMenuTarget12_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(12);
		}
		void ReadingMenuTarget13_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(13);
		}
		void ReadingMenuTarget14_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(14);
		}
		void ReadingMenuTarget15_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(15);
		}
		void ReadingMenuTarget16_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(16);
		}
		void ReadingMenuTarget17_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(17);
		}
		void ReadingMenuTarget18_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(18);
		}
		void ReadingMenuTarget19_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(19);
		}
		void ReadingMenuTarget20_Click(object sender, EventArgs e)
		{
			ExecuteReadingMenuAction(20);
		}

		/// <summary>
		/// Returns twenty handlers in order 1 to 20; a menu can carry at most twenty action items,
		/// and more would need new handlers added here in the same order.
		/// </summary>
		public ArrayList GetReadingEventHandlers()  
		{
			ArrayList array = new ArrayList();

			EventHandler eh = new EventHandler(ReadingMenuTarget1_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget2_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget3_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget4_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget5_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget6_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget7_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget8_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget9_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget10_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget11_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget12_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget13_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget14_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget15_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget16_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget17_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget18_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget19_Click); 
			array.Add(eh);
			eh = new EventHandler(ReadingMenuTarget20_Click); 
			array.Add(eh);

			return array;
		}

		/// <summary>
		/// Maps a clicked menu position back to its stored target. Example: the third item passes
		/// 3, which reads GetTargetData(2). A null target does nothing, and because a target holds
		/// a single _action value, at most one of the tests below runs.
		/// </summary>
		void ExecuteReadingMenuAction(int i)
		{
			TargetData data = _readingmenumanager.GetTargetData(i-1); //Resulte are 0 based
			
			if (data == null)
				return;

			if (data._action == TargetActions.ChangeUnitTo)
				DoChangeUnit(data._chan, data._id, data._data);

			if (data._action == TargetActions.TVOCList)
				DoTVOCList(data._chan, data._id);

			if (data._action == TargetActions.Disable)
				DoDisableChannel(data._chan, data._id);

			if (data._action == TargetActions.SensorTips)
				DoSensorTips(data._data, data._stringdata);

            if (data._action == TargetActions.SetAlarms)
                DoSetAlarms(data._id, data._chan);

			if (data._action == TargetActions.BypassStabilization)
				DoBypassStabilization(data._id);

			if (data._action == TargetActions.CalibrationWarning)
				DoCalibrationWarning(data._stringdata, data._data);

			if (data._action == TargetActions.CondensationWarning)
				DoCondensationWarning();

			if (data._action == TargetActions.HumidityWarning)
				DoHighHumidityWarning();

			if (data._action == TargetActions.HCHO_HICO)
				DoHCHOWarning_HICO();
			if (data._action == TargetActions.HCHO_LORH)
				DoHCHOWarning_LORH();
			if (data._action == TargetActions.HCHO_NOCO)
				DoHCHOWarning_NOCO();

			if (data._action == TargetActions.BatteryWarning)
				DoBatteryWarning(data._id, data._stringdata, data._data);

			if (data._action == TargetActions.ShowAlarms)
				DoShowAlarms();
		}

		void DoChangeUnit(int chan, int id, int newunit)
		{
			// With alarms or warnings active, the user must confirm first; answering No leaves the
			// unit unchanged.
			if (_display.HasAlarmsOrWarnings)
			{
				if (DialogResult.No == WolfMessageBox.DisplayMessage(MainWindowForm, "Changing units will reset any alarm averages. Continue?", "Warning",WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.YesNo))
					return;
			}

			// A negative unit code sends nothing to the probe.
			if (newunit >= 0)
			{
				// Probe calls take every argument as a string, so the ids and unit code are
				// converted here.
				Parameters parms = new Parameters();
				parms.Add("probeid", id.ToString());
				parms.Add("channel", chan.ToString());
				parms.Add("unit", newunit.ToString());
				Response response = _wolfcommands.SafeFunctionCall("Probe", "ChangeUnit", parms);
				_wolfcommands.GenericErrorHandler(response);
			}
		}

		/// <summary>
		/// Runs the probe showtvoclist action with no arguments.
		/// </summary>
		void DoTVOCList(int chan, int id)
		{
			_wolfactionprocessor.Execute("probe", "showtvoclist", null, null);
		}

		/// <summary>
		/// Asks the probe to disable one channel and passes the response to the generic error
		/// handler.
		/// </summary>
		void DoDisableChannel(int chan, int id)
		{
			Parameters parms = new Parameters();
			parms.Add("probeid", id.ToString());
			parms.Add("channel", chan.ToString());
			Response response = _wolfcommands.SafeFunctionCall("Probe", "DisableChannel", parms);
			_wolfcommands.GenericErrorHandler(response);
		}

		/// <summary>
		/// Asks the probe to bypass stabilization for every channel of that probe id.
		/// </summary>
		void DoBypassStabilization(int id)
		{
			Parameters parms = new Parameters();
			parms.Add("probeid", id.ToString());
			Response response = _wolfcommands.SafeFunctionCall("Probe", "BypassStabilization", parms);
			_wolfcommands.GenericErrorHandler(response);
		}

		/// <summary>
		/// Passes the parameter code as a string, with the probe name, to the sensor tip action.
		/// </summary>
		void DoSensorTips(int parametercode, string probename)
		{
			_wolfactionprocessor.Execute("probe", "showsensortip", parametercode.ToString(), probename);
		}

        /// <summary>
        /// Opens the alarm settings for one probe and channel.
        /// </summary>
        void DoSetAlarms(int id, int channel)
		{
            _wolfactionprocessor.Execute("probe", "setalarm", id.ToString(), channel.ToString());
		}

        void DoShowAlarms()
        {
            _wolfactionprocessor.Execute("probe", "getalarmreport", null, null);	
        }

		/// <summary>
		/// Picks one of three texts: a general one when no parameter name is given, a PID text when
		/// Sensors.IsPID accepts the parameter code, or a text that names the parameter.
		/// </summary>
		void DoCalibrationWarning(string data, int param)
		{
			string warning = @"The sensor has drifted below measurable range. It may require re-calibration.";

			if (data != null)
			{
				if (Sensors.IsPID(param))
				{
					warning = @"The PID sensor " + data + @" has drifted below the measurable range. This may indicate that the PID needs additional stabilization and/or burn-in time. It may also indicate that the PID needs a user-calibration. Because of the design of PID sensors, a certain amount of drift is to be expected and PID must be calibrated frequently for accurate measurements. Please refer to the PID User Guide Tech Note for information about proper use of the PID and best practices for Calibration. If the cal warning continues after an extended warm-up and user calibration, it may indicate that the PID lamp needs replacing or Factory Calibration is required. Contact PrineRex support for more information.";
				}
				else
				{
					warning = @"The parameter "+data+" has drifted below the measurable range. This may indicate that the sensor needs a User Calibration or Factory Calibration to adjust it back into specifications or that the sensor needs additional time to stabilize. It may also indicate that the sensor is no longer responding properly and may need to be replaced. If a user calibration or additional stabilization does not correct the problem, please contact PrineRex technical support.";
				}
			}
			WolfMessageBox.DisplayMessage(MainWindowForm, warning, "Warning", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		/// <summary>
		/// Fixed humidity text; it is also shown from the service icon while a humidity alert is
		/// active.
		/// </summary>
		void DoHighHumidityWarning()
		{
			string warning = @"At elevated levels of humidity (>75% RH) the PID (VOCs) sensor may exhibit slightly increased VOC readings resultant from the high moisture levels. This sensor is specified for use up to 90% RH; above that the VOC readings may be significantly impacted. Be aware that extended exposure to high humidity may saturate the sensor cell requiring an extended warm up period when used in in drier air. More details are available in Sensor Tips and PID documentation.";
			WolfMessageBox.DisplayMessage(MainWindowForm, warning, "Warning", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		/// <summary>
		/// Fixed text shown for the HCHO_NOCO menu action.
		/// </summary>
		void DoHCHOWarning_NOCO()
		{
			string warning = @"No CO sensor detected in DSII probe – cannot display HCHO cross-sensitivity messages.";
			WolfMessageBox.DisplayMessage(MainWindowForm, warning, "Warning", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		/// <summary>
		/// Fixed text shown for the HCHO_LORH menu action.
		/// </summary>
		void DoHCHOWarning_LORH()
		{
			string warning = @"Low levels of %RH (<20% RH) will negatively impact HCHO Readings. This sensor is NOT recommended for use in environments with <20 %RH.";
			WolfMessageBox.DisplayMessage(MainWindowForm, warning, "Warning", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		/// <summary>
		/// Fixed text shown for the HCHO_HICO menu action.
		/// </summary>
		void DoHCHOWarning_HICO()
		{
			string warning = @"Warning: High CO levels (>10ppm) will influence Formaldehyde readings.";
			WolfMessageBox.DisplayMessage(MainWindowForm, warning, "Warning", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		/// <summary>
		/// Fixed text shown from the menu and from the service icon during a condensation alert.
		/// </summary>
		void DoCondensationWarning()
		{
			string warning = @"Condensation Warning! The measured temperature, a function of the probe body temperature, is close to (or below) the dew point temperature. Moisture formation on the sensor electronics may cause incorrect readings and can possibly damage the circuit. Consider warming the probe in drier air to a temperature slightly above the test area temperature to prevent condensation on the colder probe component surfaces.";
			WolfMessageBox.DisplayMessage(MainWindowForm, warning, "Warning", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		void DoBatteryWarning(int id, string probename, int state)
		{
            // A state above 0 gives the critical text; 0 or below gives the low-battery text.
            if (state > 0)
                WolfMessageBox.DisplayMessage(MainWindowForm, "The battery in "+probename+" probe (ID="+id.ToString()+") is critical and should be replaced immediately.", "Critical", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
            else
                WolfMessageBox.DisplayMessage(MainWindowForm, "The "+probename+" probe (ID="+id.ToString()+") is running very low on battery power.", "Warning", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		#endregion

		#region Control (Timer, Events) Implementation

		private void timerRefreshReadings_Tick(object sender, System.EventArgs e)
		{
			// The timer is turned off while the update runs so a slow update or a modal dialog
			// cannot start another tick; the end of the method turns it back on.
			timerRefreshReadings.Enabled = false;
			DoScreenUpdate();

			// A non-empty action latched by a probe is passed to the logger once per tick.
			string menuaction = _display.ProbeAction_Latched;
			if (menuaction.Length > 0)
			{
                // Picks the faster discovery reading rate while the display is aggressively
                // discovering, and the normal rate otherwise.
                _wolfactionprocessor.Execute("logger", "actionfromprobe", menuaction, null); //No secondary parameter
			}

			//Power Timing
			if (_display.IsAgressiveDiscovering)
				_wolfactionprocessor.SetDiscoReadingTiming();
			else
				_wolfactionprocessor.SetNormalReadingTiming();

			//Changes to the update indicator happen on a low frequency
			if (--_batteryupdatecount < 0)
			{
				// The icon changes only when the battery reports an update; between updates the
				// current image stays.
				if (_wolfactionprocessor != null && _wolfactionprocessor.Battery.BatteryInfoUpdated_AndClearStatus)
				{
					_batteryindicatorflash_enabled = false;

					// Critical or Low shows image 2 and starts flashing; Charging shows image 1;
					// otherwise image 3 shows above BatteryFullPercent and image 0 at or below it.
					switch(_wolfactionprocessor.Battery.BatteryState)
					{
						case Battery.BatteryStates.Critical:
						case Battery.BatteryStates.Low:
							transparentIconHolderBatteryStatus.Image = imageListBatteryStatus.Images[2];
							_batteryindicatorflash_enabled = true;
							break;
						case Battery.BatteryStates.Charging:
							transparentIconHolderBatteryStatus.Image = imageListBatteryStatus.Images[1];
							break;
						default:
							if (_wolfactionprocessor.Battery.BatteryPercent > Battery.BatteryFullPercent)
								transparentIconHolderBatteryStatus.Image = imageListBatteryStatus.Images[3];
							else
								transparentIconHolderBatteryStatus.Image = imageListBatteryStatus.Images[0];
							break;
					}
				}
				_batteryupdatecount = BATTERYUPDATECOUNT;
			}
	
			// The alarm icon is visible only while the display has alarms or warnings.
			transparentIconHolderAlarm.Visible= _display.HasAlarmsOrWarnings;
			
			// Example: with an alarm tripped, ticks give indices 2, 3, 4, 2, 3...; when only
			// stabilizing the index is 5; otherwise it stays 2.
			int alarmiconindex = 2;
			if (_display.NumberTrippedAlarms > 0 || _display.NumberTrippedWarnings > 0)
			{
				if (_alarmshake > 2)
					_alarmshake = 0;
				alarmiconindex = 2+_alarmshake;
				_alarmshake++;
			}
			else if (_display.Stabilizing)
			{
				alarmiconindex = 5;
			}

			//If state changes update the image in the LAP
			if (_alarmiconidex != alarmiconindex)
			{
				transparentIconHolderAlarm.Image = imageListStatus.Images[alarmiconindex];
				_alarmiconidex = alarmiconindex;
			}

            // The interval is read again because the power timing above may have changed the
            // thread rate; the timer runs again only while the control is active.
            timerRefreshReadings.Interval = _wolfactionprocessor.ReadingThreadTiming;
			timerRefreshReadings.Enabled = _activestatus;
		}

        /// <summary>
        /// Owner window for every message box here; it is closed on a fatal read error.
        /// </summary>
        public System.Windows.Forms.Form MainWindowForm
        {
            get { return _mainwindowform; }
            set { _mainwindowform = value; }
        }

        /// <summary>
        /// Lays the control out for the container's size. The bottom strip is 36 pixels high and
        /// the display takes the rest. Icons are placed right to left, 21 pixels apart. Example for
        /// a 240 x 320 container: display 240 x 284; battery x = 212, status 191, alarm 170,
        /// wireless 149, service 128, mail 107, simulation label 47. Links start at Back's x = 3:
        /// Next at 78, Auto at 153. The container must not be null.
        /// </summary>
        public System.Windows.Forms.Panel ContainerPanel
        {
            get { return _containerpanel; }
            set
            {
                _containerpanel = value;

                Size psize = _containerpanel.Size;

                //The height of the control panel will vary depending on platform
                //The labelPageControl_CC is the maximum total height of the control portion of the container
                int pageheight = 26;

				//New LAP layout adjustments
				pageheight = 26+10;


                panelPageControl_CC.Size = new Size(psize.Width, pageheight);

                // Example: a 320-pixel container leaves 320 - 36 = 284 pixels for the readings.
                panelDisplay.Size = new System.Drawing.Size(psize.Width, (psize.Height - pageheight));

                // The battery icon sits 28 pixels in from the right edge: 20 for its width plus an
                // 8-pixel margin.
                Point ploc = new Point(psize.Width - 20 - 8, transparentIconHolderBatteryStatus.Location.Y);
                transparentIconHolderBatteryStatus.Location = ploc;

				int inc = 3;
				inc = 5;

                // Each step left moves 16 pixels of icon plus a 5-pixel gap.
                ploc.Offset((-16 - inc), 0);
                pictureBoxStatusIcon.Location = ploc;

                ploc.Offset((-16 - inc), 0);
				transparentIconHolderAlarm.Location = ploc;

				ploc.Offset((-16 - inc), 0);
				transparentIconWifi_connected.Location = ploc;

				ploc.Offset((-16 - inc), 0);
				transparentIconService.Location = ploc;

				ploc.Offset((-16 - inc), 0);
				transparentIconPendingEmail.Location = ploc;
				transparentIconPendingEmail.Size = new Size(16, 16);

				if (_errorlogger != null)
					_errorlogger.Log(WolfErrorLog.ErrorMessageLevel.Information, "READING PANEL =" + panelDisplay.Width.ToString() + " x " + panelDisplay.Height.ToString());
                    
                // The 60-pixel simulation label ends where the mail icon begins and is
                // right-aligned toward it.
                ploc.Offset(-60, 0);
                _simulationlabel.Size = new Size(60, 13);
                _simulationlabel.TextAlign = ContentAlignment.BottomRight;
                _simulationlabel.Location = ploc;

                // Docking keeps the display on top and the strip at the bottom when the container
                // is resized later.
                panelDisplay.Dock = DockStyle.Top;
				panelPageControl_CC.Dock = DockStyle.Bottom;

				// The links are laid out left to right with 5-pixel gaps, starting at Back's
				// current position.
				Point linkloc = linkLabelBack.Location;
				linkLabelBack.Size = new Size(70, 16);
				linkloc.Offset(linkLabelBack.Size.Width + 5, 0);
				linkLabelNext.Size = new Size(70, 16);
				linkLabelNext.Location = linkloc;
				linkloc.Offset(linkLabelNext.Size.Width + 5, 0);
				linkLabelAuto.Size = new Size(110, 16);
				linkLabelAuto.Location = linkloc;
			}
        }

		/// <summary>
		/// Connection help opens as a modal dialog; the other choices forward to probe or system
		/// actions.
		/// </summary>
		protected void ProbeHelpSelected(object sender, ProbeHelpSelectedArgs arg)
		{
			switch(arg.action)
			{
				case ProbeHelpAction.ConnectionHelp:
					//Unlike other text we only show this, we never hide it, so it
					//should not require a setting
					ProbeConnectionHelp helpdialog = new ProbeConnectionHelp();
					helpdialog.WolfActionProcessor = _wolfactionprocessor;
					helpdialog.ShowDialog();
					break;
				case ProbeHelpAction.EnableParameters:
					_wolfactionprocessor.Execute("probe", "viewreadings", null, null);
					break;
				case ProbeHelpAction.SetTime:
					_wolfactionprocessor.Execute("system", "viewtime", null, null);
					break;
			}
		}

		/// <summary>
		/// Only taps on a reading open the popup; other display actions are ignored here.
		/// </summary>
		protected void ReadingDisplaySelected(object sender, ReadingDisplaySelectedEventArgs arg)
		{
			if (arg.action == ReadingDisplayActionItem.Reading)
			{
				ShowReadingPopup(arg.point, arg.data);
			}
		}

		#endregion

		/// <summary>
		/// Pulls the reading thread's latest data into WolfDisplay and reacts to the result. While
		/// the processor reports the display locked, it locks the display once and skips the data.
		/// A Full update clears the lock, raises ProbeStateChanged, refreshes the service-icon
		/// flags and may offer the DSII report. Empty, Error and alert results count toward a
		/// full-readings request. Any exception is logged, and after six in a row the application
		/// is closed.
		/// </summary>
		private void DoScreenUpdate()
		{
			string data = "";

			try
			{
				if (_display == null)
					return;

				//Thread Management - Stop Display update while SafeFunction polls
				//Lock the _display output
				if (_wolfactionprocessor.DisplayLocked)
				{
					if (!_islocked)
					{
						_display.LockDisplay();
					}
					_islocked = true;
					return;
				}
					
				//Retrieve the current readings from the autothread
				data = _wolfactionprocessor.GetReadingThreadData();
				// Null or empty data means no new readings; it returns without changing the
				// failure count.
				if (data == null)
					return;

				if (data.Length <= 0)
					return;

				WolfDisplay.DisplayUpdateStatus status = _display.Update(data);

				if (status != WolfDisplay.DisplayUpdateStatus.Empty)
				{
					// Runs only for non-empty results, so the check paces with real traffic: the
					// first after 11 such updates, then every 601.
					if (--_checkVELMELIX < 0)
					{
						VELMELIXSyncPolice police = new VELMELIXSyncPolice(_errorlogger);
						police.CheckSomeStuff();
						_checkVELMELIX = 600;
					}

				}

				// Only a Full update carries the whole probe state, so status checks that need it
				// run here.
				if (status == WolfDisplay.DisplayUpdateStatus.Full)
				{
					_islocked = false;

					//Pass this back up to main window
					if (ProbeStateChanged != null)
					{
						ProbeStateChangedArgs arg = new ProbeStateChangedArgs(data);
						ProbeStateChanged(this, arg);
					}

					//If status was Full, true state was updated, and we can check some status
					if (_display.NumParameters == 0)
					{
						_simulationlabel.Visible = false;
						_serviceiconstate = CalibrationWarningArgs.CalibrationWarningType.None;
						_humidityorconsensationwarning = false;
					}

					_humidityorconsensationwarning = _display.HumidityAlert || _display.CondensationAlert;

					// Only sets the redraw flag; the next status tick shows the icon.
					if (_humidityorconsensationwarning)
						_updateserviceicon = true;

					// Offers the DSII report once, when a DSII probe is present with parameters,
					// and only if the STABTIMES message has not been suppressed.
					if (_display.NumParameters > 0 && _dsiistabilizationshown == false && _dsiistabilizationnumparams != _display.NumParameters && _display.HasDSII == true)
					{
						_dsiistabilizationnumparams = _display.NumParameters;
						_dsiistabilizationshown = true;
						//We need to make sure this only shows once...
						if (WolfMessageBox.CanShow("STABTIMES"))
							_wolfactionprocessor.Execute("probe", "dsiireport", "true", null);
					}

					//Update this so readings do not drop off
					_refreshcount = 0;
				}

				// Each bad or alert update adds one; above 100 a full set is requested on every
				// further such update until a Full update resets the count.
				if (status == WolfDisplay.DisplayUpdateStatus.Empty || status == WolfDisplay.DisplayUpdateStatus.Error || _display.ReadingAlert)
				{
					//We want to be able to handle bad reading updates as gracefully as possible
					//These are all handled with a refresh count so the packet will be emmited on the next go around
					if (++_refreshcount > 100)
						RequestFullReadings();
				}

				//This is needed when a the window is resized and a full set of readings
				//is needed to reformat the display
				if (_display.RequiresDelayedReformat)
				{
					if (++_refreshcount > 50)
						RequestFullReadings();
				}

				// With no pages the links are hidden; with pages, Back and Next hide while auto
				// scroll runs and the Auto link shows the opposite mode's name.
				if (_display.NumPages == 0)
				{
					linkLabelAuto.Visible = false;
					linkLabelBack.Visible = false;
					linkLabelNext.Visible = false;
				}
				else
				{
					bool scroll = timerAutoPages.Enabled;
					linkLabelAuto.Visible = true;
					linkLabelBack.Visible = !scroll;
					linkLabelNext.Visible = !scroll;
					if (scroll)
						linkLabelAuto.Text="Manual Scroll";
					else
						linkLabelAuto.Text="Auto Scroll";
					
					linkLabelAuto.Refresh();
				}

				// Reaching here counts as success, so the fatal counter restarts.
				_fatalreadcount = 0;
			}
			catch (Exception e)
			{
				_errorlogger.Log(WolfErrorLog.ErrorMessageLevel.ErrorDisplay, _errorresources.GetString("UNABLERETRIEVE","Unable to retrieve readings."), e);
				_errorlogger.Log(WolfErrorLog.ErrorMessageLevel.ErrorDisplay, "XML: "+data);

				// Six failures in a row stop the refresh timer, tell the user, close the main
				// window and exit.
				if (++_fatalreadcount > 5)
				{
					//This is terminal
					timerRefreshReadings.Enabled = false;
					WolfMessageBox.DisplayMessage(MainWindowForm, _errorresources.GetString("FATALERROR","Fatal Error: Unable to access required component."), "FATAL", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
					MainWindowForm.Close();
					Application.Exit();
				}
			}
		}

		/// <summary>
		/// Moves one page forward per tick, every 4500 ms once the Auto link has set that interval.
		/// </summary>
		private void timerAutoPages_Tick(object sender, System.EventArgs e)
		{
			_display.CurrentPage++;
		}

		//Back/Next/Auto Buttons
		private void linkLabelAuto_Click(object sender, System.EventArgs e)
		{
			_autopager = !_autopager;

			timerAutoPages.Interval = 4500;
			timerAutoPages.Enabled = _autopager;
			if (_autopager)
				linkLabelAuto.Text="Manual Scroll";
			else
				linkLabelAuto.Text="Auto Scroll";
			
			linkLabelAuto.Refresh();
		}

		private void linkLabelNext_Click(object sender, System.EventArgs e)
		{
			_display.CurrentPage++;
		}

		private void linkLabelBack_Click(object sender, System.EventArgs e)
		{
			_display.CurrentPage--;
		}

		/// <summary>
		/// The probe's response is not checked; the full set arrives through the normal reading
		/// data.
		/// </summary>
		private void RequestFullReadings()
		{
			_wolfcommands.SafeFunctionCall("Probe", "RequestFullReadings", null);
		}

		/// <summary>
		/// Before the first activation there is no display to re-layout. After it, a full reading
		/// set is requested, both surfaces are invalidated and the background cache is dropped so
		/// it is rebuilt at the new size.
		/// </summary>
		private void panelDisplay_Resize(object sender, System.EventArgs e)
		{
			if (_display == null)
				return;

			RequestFullReadings();
			
			//There are cases when a resize can stretch the height of the control
			//panel so if that happens we need to reset the background wich would normally
			//not need updating with a resize
			this.Invalidate();
			panelDisplay.Invalidate();
			_background = null;
		}

		#region Interface Management
		public void InterfaceLocked(object sender, InterfaceLockedArgs arg)
		{
			// While locked, ShowReadingPopup returns without showing a menu.
			_interfacelocked = arg.locked;
		}

		/// <summary>
		/// Stops every timer; the reading thread is not paused and the control is not hidden here.
		/// </summary>
		public void RemoveWindow()
        {
            timerAutoPages.Enabled = false;
            timerRefreshReadings.Enabled = false;
			timerStatus.Enabled = false;
            timerAutoPages.Enabled = false;
            timerLAPShowWelcome.Enabled = false;
        }
        #endregion

		#region Icon and Status Maintenance
		
		/// <summary>
		/// Returns the cached logger state, which the LoggerStateChanged event also updates, and
		/// confirms it with the logger only on every 8th call.
		/// </summary>
		private bool IsLogging()
		{
			if (--_confirmlogcheck < 0)
			{
				_islogging = _wolfactionprocessor.LoggerControl.IsLoggerRunning();
				_confirmlogcheck = 7;
			}

			return(_islogging);
		}

		private void SetServiceIconVisible()
		{
			// Visible for any calibration warning or a humidity/condensation alert.
			transparentIconService.Visible = ((_serviceiconstate != CalibrationWarningArgs.CalibrationWarningType.None) || _humidityorconsensationwarning);
		}

		private void SetServiceIconImage()
		{
			// Tests run in order, so a humidity or condensation alert overrides the calibration
			// image: Over sets image 6, Nudge image 7, and humidity image 10.
			if (_updateserviceicon)
			{
				if (_serviceiconstate == CalibrationWarningArgs.CalibrationWarningType.Over)
				{
					transparentIconService.Image = imageListStatus.Images[6];
				}
				if (_serviceiconstate == CalibrationWarningArgs.CalibrationWarningType.Nudge)
				{
					transparentIconService.Image = imageListStatus.Images[7];
				}
				if (_humidityorconsensationwarning)
				{
					transparentIconService.Image = imageListStatus.Images[10];
				}
				_updateserviceicon = false;
			}
		}

		/// <summary>
		/// Runs every 2 seconds. It refreshes the service icon, then the wireless icon on its own
		/// countdown, flashes the battery icon, and shows the discovery or logging icon blinking on
		/// alternate ticks. Last, it checks pending mail on its own countdown and flips the blink
		/// phase.
		/// </summary>
		private void timerLoggingStatus_Tick(object sender, System.EventArgs e)
		{
			SetServiceIconVisible();
			if (_updateserviceicon)
			{
				SetServiceIconImage();
			}

			//WiFi 
			if (_updateWiFiCardState-- < 0)
			{
				// A connection is only checked when the radio is built in or switched on.
				bool hasradio = WiFiBlueToothCard.WiFiSetting == WiFiBlueToothCard.WiFiCardState.BuiltIn || WiFiBlueToothCard.WiFiSetting == WiFiBlueToothCard.WiFiCardState.RadioOn;
				bool wificard = false;
				bool syncenabled = VELMELIXSyncPolice.Any_Sync_Enabled;
				if (hasradio)
				{
					wificard = WiFiBlueToothCard.IsWiFiConnected();
				}

				if (--_updateWiFiConnectStatus < 0)
				{
					//Being unconnected for too long can generate a build up of too many unsyncronized
					//files so treat the connection as down when things look bad.
					try
					{
						bool overload = false;
						WolfRegistry greg = new WolfRegistry("PrineRexLive");
						// A missing LastSync reads as seven days ago, which counts as more than a
						// day since the last sync.
						DateTime lastsync = greg.ReadRegistryDate("LastSync", DateTime.Now.AddDays(-7));
						TimeSpan time = DateTime.Now - lastsync;
						if (time.TotalDays > 1)
						{
							overload = true;
						}

						// With sync enabled, more than 30 pending files or over a day since the
						// last sync shows the connection as down even when the radio is connected.
						if (VELMELIXSyncPolice.Any_Sync_Enabled)
						{
							if ((VELMELIXSyncPolice.PendingFiles() > 30) || (overload))
							{
								wificard = false;
							}
						}
					}
					catch
					{

					}
					_updateWiFiConnectStatus = 40;
				}

				if (PlatformCapabilities.RadioAllowed)
				{
					//Do not bother reading the registry every time, do it only until we know we are registered
					if (!_WifiRegistered && VELMELIXSyncPolice.VELMELIX_Sync_Enabled)
					{
						WolfRegistry wgreg = new WolfRegistry("PrineRexLive");
						_WifiRegistered = wgreg.GetRegistryBool("VELMELIX_REG", false);
						if (!_WifiRegistered)
							wificard = false;
					}

					// Image choice: 12 with neither sync nor connection, 9 for sync without
					// connection, 13 for both, 8 for connection without sync.
					int wifiimage = 12;
					if (syncenabled && !wificard)
						wifiimage = 9;
					if (syncenabled && wificard)
						wifiimage = 13;
					if (!syncenabled && wificard)
						wifiimage = 8;

					transparentIconWifi_connected.Image = imageListStatus.Images[wifiimage];
					transparentIconWifi_connected.Visible = true;

					_updateWiFiCardState = 15;
				}
				else
				{
					transparentIconWifi_connected.Visible = false;
					_updateWiFiCardState = 1000;
				}
			}

			//Flashing batterry indicator
			if (_batteryindicatorflash_enabled)
			{
				if (_batteryindicatorflash_state)
					transparentIconHolderBatteryStatus.Visible = true;
				else
					transparentIconHolderBatteryStatus.Visible = false;
				_batteryindicatorflash_state = !_batteryindicatorflash_state;
			}
			else
			{
				transparentIconHolderBatteryStatus.Visible = true;
			}

			//Status Icon
			StatusIcon status = StatusIcon.None;

			if (_display.IsAgressiveDiscovering)
				status = StatusIcon.Disco;
			else
				status = StatusIcon.None;

			// Logging wins over discovery for the status icon.
			if (_islogging)
				status = StatusIcon.Log;

			//If status has changed we need to change images
			if (status != _statusicondisplaying)
			{
				if (status == StatusIcon.None)
					pictureBoxStatusIcon.Image = null;
				if (status == StatusIcon.Disco)
					pictureBoxStatusIcon.Image = imageListStatus.Images[0];
				if (status == StatusIcon.Log)
					pictureBoxStatusIcon.Image = imageListStatus.Images[1];
			}
			_statusicondisplaying = status;

			// Log and Disco blink with _statusiconon, which flips at the end of every tick; None
			// hides the icon.
			if (status == StatusIcon.Log)
				pictureBoxStatusIcon.Visible = _statusiconon;
			if (status == StatusIcon.Disco)
				pictureBoxStatusIcon.Visible = _statusiconon;
			if (status == StatusIcon.None)
				pictureBoxStatusIcon.Visible = false;

			if (--_updatemailstatus < 0)
			{
				// Polled every 26 ticks; the icon shows while any mail job is pending.
				transparentIconPendingEmail.Visible = MailManager.PendingJobCount() > 0;
				_updatemailstatus = 25;
			}

			// Flipped last so the next tick uses the other phase.
			_statusiconon = !_statusiconon;
		}
		
		private void pictureBoxStatusIcon_MouseDown(object sender, MouseEventArgs e)
		{
			// Marks the press start; MouseUp measures the hold from here.
			_startholdtimer = DateTime.Now;
		}

		//We make this public to set the icon image
		public void SetSimulation()
		{
			//To make this system more generic and reusable we always check settings for display labels
			WolfRegistry registry = new WolfRegistry("UI");
			// The UI registry key hidesimulation, default false, keeps the label hidden when set.
			bool hidesim = registry.GetRegistryBool("hidesimulation", false);
			if (!hidesim && _simulationlabel != null)
				_simulationlabel.Visible = true;
		}

		public void UpdateWifiStatus()
		{
			// Both countdowns go below zero, so the next status tick runs the wireless check
			// including the sync-overload test.
			_updateWiFiCardState = -1;
			_updateWiFiConnectStatus = -1;
		}

		/// <summary>
		/// Acts on how long the icon was held. Up to 2 seconds shows logger status while logging,
		/// otherwise probe info. Over 2 and under 8 seconds runs the probe simulateprobe action. 10
		/// seconds or more runs the system eegg action. Holds from 8 to under 10 seconds do
		/// nothing.
		/// </summary>
		private void pictureBoxStatusIcon_MouseUp(object sender, MouseEventArgs e)
		{
			//We are tracking the "hold" time to see what the user is trying to do here

			if (_startholdtimer != DateTime.MaxValue)
			{
				TimeSpan holdtime = (DateTime.Now - _startholdtimer);
				_startholdtimer = DateTime.MaxValue;

				if (holdtime.TotalSeconds <= 2)
				{
					if (IsLogging())
					{
						_wolfactionprocessor.Execute("logger", "getstatus", null, null);

					}
					else
					{
                        _wolfactionprocessor.Execute("probe", "findprobesinfo", null, null);
					}
				}
				else if (holdtime.TotalSeconds >= 2 && holdtime.TotalSeconds < 8)
				{
					//For development and support
					_wolfactionprocessor.Execute("probe", "simulateprobe", null, null);
				}
				else if (holdtime.TotalSeconds >= 10)
				{
					//hidden...
					_wolfactionprocessor.Execute("system", "eegg", null, null);
				}
			}
		}

		#endregion

		#region LAP Welcome
		/// <summary>
		/// One-shot: clears the flag so Active will not re-arm it, unhooks the handler and disposes
		/// the timer before deciding whether to show the welcome window on Lap.
		/// </summary>
		private void timerLAPShowWelcome_Tick(object sender, System.EventArgs e)
		{
			_lapshowwelcome = false;
			timerLAPShowWelcome.Enabled = false;
            timerLAPShowWelcome.Tick -= new System.EventHandler(timerLAPShowWelcome_Tick);
            timerLAPShowWelcome.Dispose();

			if (WolfSensePlatform.Platform == Platform.Lap)
			{
				if (Welcome.ShowWelcome())
				{
					if (_wolfactionprocessor != null)
					{
						_wolfactionprocessor.Execute("window", "showwelcome", null, null);
					}
				}
			}
		}
		#endregion

		#region Battery Indicator Implementation

		private void transparentIconHolderBatteryStatus_Click(object sender, System.EventArgs e)
		{
			// Opens battery details once an action processor is assigned.
			if (_wolfactionprocessor != null)
				_wolfactionprocessor.Execute("system", "batteryinfo", null, null);

		}

		#endregion

        #region Background Managment and Theme Support
		/// <summary>
		/// With a theme active, the background bitmap is built once and reused. BottomRightX10
		/// fills the client area with the solid color and draws the live background with its
		/// bottom-right corner 30 pixels in from the edges. Example: client 240 x 320 with a 100 x
		/// 80 image puts it at (110, 210). Other alignments use the image itself stretched over the
		/// client area. Without a theme the solid color is filled on every paint.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{

			if (_thememanager.ThemeActive)
			{
				if (_background == null)
				{
					if (_thememanager.Alignment == ThemeManager.BackgroundAlign.BottomRightX10)
					{
						_background = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
						Bitmap liveback = new Bitmap(_thememanager.LiveBackground);
						Graphics g = Graphics.FromImage(_background);
						g.FillRectangle(new SolidBrush(_thememanager.SolidBackground), ClientRectangle);
						Rectangle destrect = new Rectangle(ClientRectangle.Width-liveback.Width-30, ClientRectangle.Height-liveback.Height-30, liveback.Width, liveback.Height);
						Rectangle imagerect = new Rectangle(0, 0, liveback.Width, liveback.Height);
						g.DrawImage(liveback, destrect, imagerect, GraphicsUnit.Pixel);
					}
					else
					{
						//for background alignment support
						_background = new Bitmap(_thememanager.LiveBackground);
					}

					_backgroundRect = new System.Drawing.Rectangle(0, 0, _background.Width, _background.Height);
				}

				e.Graphics.DrawImage(_background, ClientRectangle, _backgroundRect, GraphicsUnit.Pixel);
			}
			else
			{
				Graphics g = e.Graphics;
				
				System.Drawing.Brush brush = new System.Drawing.SolidBrush(_thememanager.SolidBackground); 
				g.FillRectangle(brush, this.ClientRectangle);
			}
		}

		/// <summary>
		/// Lets a child control draw the slice of this control's background that lies behind it.
		/// The cache is shared with OnPaintBackground, so whichever paints first builds it. The
		/// whole background is drawn shifted by minus the child's location. Example: a child at (0,
		/// 284) draws it at (0, -284), so its top row shows this control's row 284.
		/// </summary>
		public void InvokePaintBackground(PaintEventArgs e, Point location)
		{
			if (_thememanager.ThemeActive)
			{
				if (_background == null)
				{
					if (_thememanager.Alignment == ThemeManager.BackgroundAlign.BottomRightX10)
					{
						_background = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
						Bitmap liveback = new Bitmap(_thememanager.LiveBackground);
						Graphics g1 = Graphics.FromImage(_background);
						g1.FillRectangle(new SolidBrush(_thememanager.SolidBackground), ClientRectangle);
						Rectangle destrect1 = new Rectangle(ClientRectangle.Width-liveback.Width-30, ClientRectangle.Height-liveback.Height-30, liveback.Width, liveback.Height);
						Rectangle imagerect1 = new Rectangle(0, 0, liveback.Width, liveback.Height);
						g1.DrawImage(liveback, destrect1, imagerect1, GraphicsUnit.Pixel);
					}
					else
					{
						_background = new Bitmap(_thememanager.LiveBackground);
					}

					_backgroundRect = new System.Drawing.Rectangle(0, 0, _background.Width, _background.Height);
				}
				
				Graphics g = e.Graphics;

                Rectangle destrect = new System.Drawing.Rectangle(-1 * location.X, -1 * location.Y, this.ClientRectangle.Width, this.ClientRectangle.Height);
				g.DrawImage(_background, destrect, _backgroundRect, GraphicsUnit.Pixel);
			}
			else
			{
				Graphics g = e.Graphics;
				Brush brush = new System.Drawing.SolidBrush(_thememanager.SolidBackground); 
				g.FillRectangle(brush, this.ClientRectangle);
			}
		}
		#endregion

		#region Alarm Management

		private void transparentIconHolderAlarm_Click(object sender, EventArgs e)
		{
			// Opens the alarm report, the same action as the Show Alarms menu item.
			if (_wolfactionprocessor != null)
				_wolfactionprocessor.Execute("probe", "getalarmreport", null, null);
		}

		#endregion

		#region Calibration Warning

		public void TurnOnCalibrationWarningIcon(CalibrationWarningArgs arg)
		{
			// Only stores the type and flags a redraw; the next status tick updates the service
			// icon.
			_serviceiconstate = arg.warningtype;
			_updateserviceicon = true;
		}

		//The service icon is also used for high humidity warning
		private void transparentIconService_Click(object sender, EventArgs e)
		{

			// During a humidity or condensation alert the click shows each active alert's message,
			// both if both are set; otherwise it opens the calibration reminders.
			if (_humidityorconsensationwarning)
			{
				if (_display.HumidityAlert)
					DoHighHumidityWarning();
				if (_display.CondensationAlert)
					DoCondensationWarning();
			}
			else
			{
				if (_wolfactionprocessor != null)
					_wolfactionprocessor.Execute("calibration", "showcalibrationreminders", null, null);
			}
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Disposes the designer container when one exists, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The constructor indexes these lists by position: imageListStatus holds 15 images, 0 to
		/// 14, and imageListBatteryStatus holds 5 icons, 0 to 4, at 20 x 16. Adding or reordering
		/// entries moves every index used above.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WolfSenseReadingDisplay));
			this.timerRefreshReadings = new System.Windows.Forms.Timer();
			this.timerAutoPages = new System.Windows.Forms.Timer();
			this.timerStatus = new System.Windows.Forms.Timer();
			this.imageListStatus = new System.Windows.Forms.ImageList();
			this.timerLAPShowWelcome = new System.Windows.Forms.Timer();
			this.imageListBatteryStatus = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// timerRefreshReadings
			// 
			this.timerRefreshReadings.Tick += new System.EventHandler(this.timerRefreshReadings_Tick);
			// 
			// timerAutoPages
			// 
			this.timerAutoPages.Interval = 1500;
			this.timerAutoPages.Tick += new System.EventHandler(this.timerAutoPages_Tick);
			// 
			// timerStatus
			// 
			this.timerStatus.Tick += new System.EventHandler(this.timerLoggingStatus_Tick);
			// 
			// imageListStatus
			// 
			this.imageListStatus.Images.Clear();
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource13"))));
			this.imageListStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("resource14"))));
			// 
			// timerLAPShowWelcome
			// 
			this.timerLAPShowWelcome.Interval = 500;
			// 
			// imageListBatteryStatus
			// 
			this.imageListBatteryStatus.ImageSize = new System.Drawing.Size(20, 16);
			this.imageListBatteryStatus.Images.Clear();
			this.imageListBatteryStatus.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource15"))));
			this.imageListBatteryStatus.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource16"))));
			this.imageListBatteryStatus.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource17"))));
			this.imageListBatteryStatus.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource18"))));
			this.imageListBatteryStatus.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource19"))));
			// 
			// WolfSenseReadingDisplay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Name = "WolfSenseReadingDisplay";
			this.Size = new System.Drawing.Size(237, 198);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
