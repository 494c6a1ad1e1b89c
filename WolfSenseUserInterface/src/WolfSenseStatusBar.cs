/*
 * Shows a one-line status in a bordered control, either as a scrolling status label or, in Live
 * mode, as a clickable link that carries the live location name. SetStatus maps a generic message
 * to localized or fixed text, or takes a free string with a mode. A non-temporary call becomes the
 * stored status. A temporary one is only drawn, and a 25-second reset timer later puts the stored
 * status back through RestoreStatus. ForceSet does the drawing on the UI thread and plays voice
 * cues. Error-mode messages are appended to a temp log file, which the constructor clears.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.International;

namespace com.PrineRex.WolfSenseUserInterface
{
	public delegate void StatusLocationNameClickedHandler(object sender, EventArgs arg);
	public delegate void DisplayLiveScreenHandler(object sender, EventArgs arg);

	public class WolfSenseStatusBar : UserControl, IWolfSenseMainWindowControl
	{
		public enum GenericStatusMessages
		{
			Initializing=0,
			Live=1,
			ErrorNoProbeAttached=2,
			NoProbeAttached,
			UnknownCommand,
			Logging,
			LoggerStopped,
			Stabilizing,
			UserAbort,
			SystemBatteryLow,
			SystemBatteryCritical
		}

		/// <summary>
		/// Live shows the location link instead of the label. Error and BatteryWarning mark the
		/// label as an error label and play a voice cue. Every mode except NoProbe hides the
		/// keyboard button and restores the normal label width.
		/// </summary>
		public enum StatusModes
		{
			Live=0,
			Error,
			Info,
			Logging,
			NoProbe,
			BatteryWarning
		}


		private WolfSenseResources _errorresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.Errors);
        private WolfSenseResources _generalresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.General);

		private WolfErrorLog _errorlog = null;

		private Color _controlbkcolor = Color.White;
		private UniversalInputPanel inputPanel1;
		private WolfSettings _settings;

		/// <summary>
		/// The stored status that RestoreStatus shows again. Its mode is Live, the enum default,
		/// until a non-temporary SetStatus call.
		/// </summary>
		private StatusModes _statusmode;
		private string _statusmessage = "";
		private string _lasterror = "";

		/// <summary>
		/// These widths stay -1 until ContainerPanel is set. The normal width is the panel width
		/// less 3, and the key width is a further 18 less, leaving room for the keyboard button.
		/// </summary>
		private int _statuslabelwidth_normal = -1;
		private int _statuslabelwidth_key = -1;
		private int _maxcharstodisplay = -1;

		private Panel _containerpanel = null; 
		/// <summary>
		/// The live name feeds the Live link text. The log name is only updated when a logger
		/// starts, and it feeds the "Logging to" text.
		/// </summary>
		private string _thelivelocationname = "";
		private string _theloglocationname = "";


		/// <summary>
		/// A count of 3 icons gives 25 characters and 2 gives 30. Any other count gives 35.
		/// </summary>
		public int IconsShown
		{
			set
			{
				labelStatus.MaxCharsToDisplay = 35;
				if(value == 3)	labelStatus.MaxCharsToDisplay = 25;
				if(value == 2)	labelStatus.MaxCharsToDisplay = 30;
			}
		}
		public WolfErrorLog ErrorLogger
		{
			set
			{
				_errorlog = value;
				labelStatus.ErrorLogger = _errorlog;
			}
		}
		public Color ControlBackgroundColor
		{
			set
			{
				_controlbkcolor = value;
				this.BackColor = _controlbkcolor;
				labelStatus.ControlBackgroundColor = _controlbkcolor;
				labelStatus.BackColor = _controlbkcolor;
				linkLabelLocationName.BackColor = _controlbkcolor;
			}
		}
		public Font ControlFont
		{
			set
			{
				labelStatus.Font = value;
				linkLabelLocationName.Font = value;
			}
		}
		public UniversalInputPanel InputPanel
		{
			set { inputPanel1 = value; }
		}

		public WolfSettings Settings
		{
			set { _settings = value; }
		}

		private delegate void ForceSetDelegate(string message,StatusModes icon);
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerReset;
		private System.Windows.Forms.LinkLabel linkLabelLocationName;
		private ScrollingTextLabel labelStatus;
		private ImageList imageListKeyboard;
		private PictureButton pictureButtonKeyboard;
		private System.Windows.Forms.Timer timerKillKeys;
		private System.Windows.Forms.Panel panelLinkLabel;

		public WolfSenseStatusBar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

			if(WolfSensePlatform.Platform == Platform.Desktop)
			{
				linkLabelLocationName.TextAlign = System.Drawing.ContentAlignment.TopLeft;
				labelStatus.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			}
			else
			{
				linkLabelLocationName.TextAlign = System.Drawing.ContentAlignment.TopRight;
				labelStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
			}
			timerReset.Enabled = false;

			// Each new status bar starts with an empty error log. A missing file or a failed
			// delete is ignored.
			try	{File.Delete(DirectoryRelated.MakeTempFile("WolfSenseErrorLog.txt"));}catch{}

			pictureButtonKeyboard.Picture = imageListKeyboard.Images[0];
			pictureButtonKeyboard.Visible = false;
		}

		/// <summary>
		/// Disables itself so that it fires once per temporary message, then puts the stored status
		/// back.
		/// </summary>
		private void timerReset_Tick(object sender, System.EventArgs e)
		{
			timerReset.Enabled = false;
			RestoreStatus();
		}

		/// <summary>
		/// Takes the text from the resource tables where one is used and fixed English otherwise,
		/// then passes it to the string overload. Four messages force their own mode. For example,
		/// SystemBatteryLow sent with Info is shown as "Battery low!" in BatteryWarning mode.
		/// </summary>
		public void SetStatus(GenericStatusMessages message,StatusModes icon, bool temporary)
		{
			string sm = "";
			if(message == GenericStatusMessages.NoProbeAttached)
			{
				sm = GlobalResources.Resource.Lookup(GenericMessage.NoProbeAttached);
				icon = StatusModes.NoProbe;
			}
			if(message == GenericStatusMessages.ErrorNoProbeAttached)
			{
				sm = GlobalResources.Resource.Lookup(GenericMessage.NotConnected);
				icon = StatusModes.Error;
			}
			if(message == GenericStatusMessages.UnknownCommand)
			{
				sm = _errorresources.GetString("UNKNOWNCOMM","Unknown command.");
			}
			if(message == GenericStatusMessages.Logging)
			{
				sm = _generalresources.GetString("LOGGING1","Logging...");
			}
			if(message == GenericStatusMessages.LoggerStopped)
			{
				sm = _generalresources.GetString("LOGGERSTOPPED","Logger Stopped.");
			}
			if(message == GenericStatusMessages.Stabilizing)
			{
				sm = GlobalResources.Resource.Lookup(GenericMessage.Stabilizing);
			}
			if(message == GenericStatusMessages.Initializing)
			{
				sm = "Initializing.";
			}
			if(message == GenericStatusMessages.UserAbort)
			{
				sm = "Operation cancelled.";
			}
			if(message == GenericStatusMessages.Live)
			{
				sm = "Live";
			}

			if(message == GenericStatusMessages.SystemBatteryLow)
			{
				sm = "Battery low!";
				icon = StatusModes.BatteryWarning;
			}

			if(message == GenericStatusMessages.SystemBatteryCritical)
			{
				sm = "Battery Critical!";
				icon = StatusModes.BatteryWarning;
			}

			SetStatus(sm,icon,temporary);
		}

		/// <summary>
		/// Adds a localized "Error: " prefix and shows the message as a temporary error, so it
		/// reverts after 25 seconds and is also written to the error log.
		/// </summary>
		public void SetErrorMessage(string message)
		{
			SetStatus(_errorresources.GetString("ERROR1","Error: ")+message,StatusModes.Error,true);
		}

		public string LastError
		{
			get{ return _lasterror; }
		}

		/// <summary>
		/// Keeps the message for LastError, then writes it to the temp log file with a " : date
		/// time" suffix and CRLF. Write failures are ignored.
		/// </summary>
		private void LogError(string message)
		{
			_lasterror = message;

			try
			{
				string date = " : " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + "\r\n";
				FileRelated.WriteTextFile(DirectoryRelated.MakeTempFile("WolfSenseErrorLog.txt"),message + date,true);
			}
			catch{}
        }
        
        /// <summary>
        /// Stopping the timer first means a new message cancels any pending revert. A temporary
        /// call arms the timer with a 25000 ms interval, and its tick calls RestoreStatus. All
        /// exceptions are swallowed.
        /// </summary>
        public void SetStatus(string message,StatusModes mode, bool temporary)
		{ 
			try
			{
				timerReset.Enabled = false;
				if(_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Information,"Status set: " + message + "Mode=" + mode.ToString());
		
				if(!temporary)
				{
					_statusmessage = message;
					_statusmode = mode;
				}
				else
				{
					timerReset.Interval = 25000;
					timerReset.Enabled = true;
				}
				ForceSet(message,mode);

				if(mode == StatusModes.Error)
					LogError(message);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Draws a status without storing it. A call from another thread is re-sent through Invoke
		/// and returns, so the rest always runs on the label's thread.
		/// </summary>
		private void ForceSet(string message, StatusModes mode)
		{
			try
			{
				if(labelStatus.InvokeRequired == true)
				{
					labelStatus.Invoke(new ForceSetDelegate(ForceSet),new object [] {message,mode});
					return;
				}
				if(mode != StatusModes.NoProbe)
				{
					pictureButtonKeyboard.Visible = false;
					labelStatus.Width = _statuslabelwidth_normal;
				}
				// Live mode ignores the message text. It refreshes and shows the link, hides the
				// label and returns before the error and voice handling.
				if(mode == StatusModes.Live)
				{
					message = "Live:";
					SetLiveLinkName();
					panelLinkLabel.Visible = true;
					labelStatus.Visible = false;
					return;
				}
				panelLinkLabel.Visible = false;

				if(mode == StatusModes.Logging) 
				{
					// An empty Logging message, or one with "pending" in any case after its first
					// character, becomes "Logging to <location>" when a log location is known.
					// Otherwise it becomes "Logging...".
					if(message.Length == 0 || message.ToLower().IndexOf("pending") > 0)
					{
						if(_theloglocationname.Length > 0)
						{
							message = "Logging to ";
							message += StringRelated.SensibleLocationName(_theloglocationname);
						}
						else message = "Logging...";
					}
				}
				labelStatus.IsErrorLabel = ((mode == StatusModes.Error) || (mode == StatusModes.BatteryWarning));
				labelStatus.Text = message;
				labelStatus.Visible = true;

				if(mode == StatusModes.Error)
					VoiceOver.Play(VoiceOver.VoiceOverTypes.Error,true);

				if(mode == StatusModes.BatteryWarning)
					VoiceOver.Play(VoiceOver.VoiceOverTypes.BatteryLow,true);

			}
			catch(Exception)
			{
			}
		}

		public void RestoreStatus()
		{
			try {ForceSet(_statusmessage,_statusmode);}catch{}
		}

		/// <summary>
		/// The setter needs a non-null panel. For a panel 240 wide, the labels get 237, the
		/// keyboard button sits at x 222 and the key width is 219.
		/// </summary>
		public System.Windows.Forms.Panel ContainerPanel
		{
			get { return _containerpanel; }

			set
			{
				_containerpanel = value;

				Size size = _containerpanel.Size;
				this.Size = size;
				Size statsize = new Size(size.Width - 3,size.Height);
				labelStatus.Size = statsize;
				linkLabelLocationName.Size = new Size(size.Width-3,size.Height);

				panelLinkLabel.Size = statsize;
				panelLinkLabel.Location = new Point(0,1);
				linkLabelLocationName.Location = new Point(0,0);

				labelStatus.Location = new Point(0,3);

				pictureButtonKeyboard.Location = new Point(size.Width-18,4);
				_statuslabelwidth_normal = statsize.Width;
				_statuslabelwidth_key = statsize.Width-18;
				_maxcharstodisplay = -1;
			}
		}

		/// <summary>
		/// Shows a modal auto-dismissing box, which blocks the caller until it closes, then logs
		/// the message through LogError.
		/// </summary>
		public void CriticalSystemMessage(string message)
		{
			AutoDismissMessageBox m = new AutoDismissMessageBox("Error",message,45);
			m.ShowDialog();
			LogError(message);
		}

		/// <summary>
		/// A null name becomes empty. The live name always changes, but the log name changes only
		/// when a logger is starting. The link text is refreshed at once, even while the link is
		/// hidden.
		/// </summary>
		public void UpdateTheLocationName(string ln, bool startinglogger)
		{
			if(ln == null) ln = "";
			
			if(startinglogger) _theloglocationname = ln;
			_thelivelocationname = ln;

			SetLiveLinkName();
		}
		
		/// <summary>
		/// Cuts out the first "site_note.loc", then the first "site_note". Both are found in any
		/// case, but not at index 0. The rest is formatted and given a "Live: " prefix. For
		/// example, "Tanksite_note.loc" becomes "Live: " plus the formatted "Tank".
		/// </summary>
		private void SetLiveLinkName()
		{
			string salt = "site_note.loc";
			string site = "site_note";
			string productname = _thelivelocationname;
			int saltindex = productname.ToLower().IndexOf(salt);
			if(saltindex > 0)
				productname = productname.Remove(saltindex,salt.Length);

			saltindex = productname.ToLower().IndexOf(site);
			if(saltindex > 0)
				productname = productname.Remove(saltindex,site.Length);

			productname = "Live: " + StringRelated.SensibleSiteAndLocationName(productname);
			linkLabelLocationName.Text = productname;
		}

		public event StatusLocationNameClickedHandler LocationNameClicked = null;

		private void linkLabelLocationName_Click(object sender, System.EventArgs e)
		{
			if(LocationNameClicked != null)
				LocationNameClicked(this,null);		
		}

		public event DisplayLiveScreenHandler DisplayLiveScreen = null;

		private void linkLabelLive_Click(object sender, System.EventArgs e)
		{
			if(DisplayLiveScreen != null)
				DisplayLiveScreen(this,null);		
		}

		private void pictureButtonKeyboard_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{

		}

		/// <summary>
		/// Hides the input panel and disables itself, so it runs once per enable. InputPanel must
		/// be set first.
		/// </summary>
		private void timerKillKeys_Tick(object sender, System.EventArgs e)
		{
			inputPanel1.HideSIP();
			timerKillKeys.Enabled = false;
		}

		#region Component Designer generated code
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

		/// <summary>
		/// The 4000 ms reset interval set here is replaced by 25000 on every temporary SetStatus.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WolfSenseStatusBar));
			this.timerReset = new System.Windows.Forms.Timer();
			this.linkLabelLocationName = new System.Windows.Forms.LinkLabel();
			this.imageListKeyboard = new System.Windows.Forms.ImageList();
			this.pictureButtonKeyboard = new PictureButton();
			this.labelStatus = new ScrollingTextLabel();
			this.timerKillKeys = new System.Windows.Forms.Timer();
			this.panelLinkLabel = new System.Windows.Forms.Panel();
			this.panelLinkLabel.SuspendLayout();
			this.SuspendLayout();
			// 
			// timerReset
			// 
			this.timerReset.Interval = 4000;
			this.timerReset.Tick += new System.EventHandler(this.timerReset_Tick);
			// 
			// linkLabelLocationName
			// 
			this.linkLabelLocationName.Location = new System.Drawing.Point(0, 0);
			this.linkLabelLocationName.Name = "linkLabelLocationName";
			this.linkLabelLocationName.Size = new System.Drawing.Size(137, 13);
			this.linkLabelLocationName.TabIndex = 1;
			this.linkLabelLocationName.Text = "Site/Location Name";
			this.linkLabelLocationName.Click += new System.EventHandler(this.linkLabelLocationName_Click);
			// 
			// imageListKeyboard
			// 
			this.imageListKeyboard.ImageSize = new System.Drawing.Size(16,12);
			this.imageListKeyboard.Images.Clear();
			this.imageListKeyboard.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			// 
			// pictureButtonKeyboard
			// 
			this.pictureButtonKeyboard.Location = new System.Drawing.Point(226, 2);
			this.pictureButtonKeyboard.Name = "pictureButtonKeyboard";
			this.pictureButtonKeyboard.Size = new System.Drawing.Size(16, 12);
			this.pictureButtonKeyboard.TabIndex = 3;
			this.pictureButtonKeyboard.PictureButtonClicked += new PictureButtonClickedHandler(this.pictureButtonKeyboard_PictureButtonClicked);
			// 
			// labelStatus
			// 
			this.labelStatus.Location = new System.Drawing.Point(5, 0);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(141, 20);
			this.labelStatus.TabIndex = 2;
			// 
			// timerKillKeys
			// 
			this.timerKillKeys.Tick += new System.EventHandler(this.timerKillKeys_Tick);
			// 
			// panelLinkLabel
			// 
			this.panelLinkLabel.BackColor = System.Drawing.Color.Transparent;
			this.panelLinkLabel.Controls.Add(this.linkLabelLocationName);
			this.panelLinkLabel.Location = new System.Drawing.Point(25, 3);
			this.panelLinkLabel.Name = "panelLinkLabel";
			this.panelLinkLabel.Size = new System.Drawing.Size(137, 15);
			// 
			// WolfSenseStatusBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.panelLinkLabel);
			this.Controls.Add(this.pictureButtonKeyboard);
			this.Controls.Add(this.labelStatus);
			this.Name = "WolfSenseStatusBar";
			this.Size = new System.Drawing.Size(597, 120);
			this.panelLinkLabel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
