/*
 * A timer-driven background agent that publishes the device's latest sensor readings and sync
 * folder to remote services. The constructor reads registry settings, opens the error log, creates
 * the sync and command folders, and then either minimizes the window and starts the timer or shows
 * the registration panel. Each timerSync tick posts readings to ThingSpeak, posts a JSON body to a
 * configured page, and for the main system syncs notes, uploads the sync folder by FTP or web
 * service, checks in with the device service and exchanges command and response files. Ticks share
 * state through registry keys, the FTP.lck lock file, live.rdg in the sync folder, and the
 * autokill and timing fields. The app closes itself when the Enabled or flush keys, the autokill
 * count or an exception call for it.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using com.PrineRex.VELMELIX.FTP;
using com.PrineRex.Utilities;
using System.Xml;
using VELMELIXSync;
using VELMELIXSync.LAP_DeviceX_US;
using System.Runtime.InteropServices;
using System.Drawing;
using com.PrineRex.Shared;
using com.PrineRex.Shared.Sensors;
using System.Text;

namespace com.PrineRex.VELMELIX
	{
	public partial class Form1 : Form
		{
		#region win32Apis

		/// <summary>
		/// ShowWindow is only used to minimize or restore this form's own window; the two constants
		/// below are the standard Win32 nCmdShow values for those actions.
		/// </summary>
		[DllImport("user32.dll")]
		static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

		private const int SW_MINIMIZE = 6;
		private const int SW_RESTORE = 9;
		#endregion

		public bool IsConnectedToWeb()
			{
			try
				{
				string myHost = System.Net.Dns.GetHostName();
				string myIP = "";
				System.Net.IPHostEntry myIPs = System.Net.Dns.GetHostEntry(myHost);
				if (myIPs.AddressList.Length != 0)
					myIP = myIPs.AddressList[0].ToString();
				return (string.Compare(myIP, "127.0.0.1") != 0);
				}
			catch
				{
				return false;
				}
			}

		/// <summary>
		/// Called before every network step in the tick. When offline it re-enables the timer
		/// itself, because the tick returns right after and would otherwise leave it off. It also
		/// caps _autokill at 2, so an armed auto-kill closes the app within three more ticks, and
		/// it records the reason under lastresult.
		/// </summary>
		public bool CheckWebConnection()
			{
			_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Test Web Connected ");
			if (!IsConnectedToWeb())
				{
				this.timerSync.Enabled = true;
				if (_autokill > 2)
					_autokill = 2;
					
				_registry.WriteRegistryItem("lastresult", "Not connected to internet.");
				return false;
				}
			_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Web is Connected ");
			return true;
			}

		/// <summary>
		/// Log shared by every method. It is created in the constructor before ConfigureEndpoint,
		/// which logs and so needs it.
		/// </summary>
		private WolfErrorLog _wolferrorlog;
		/// <summary>
		/// Binding configuration name passed to every IdevicexferClient; ConfigureEndpoint rebuilds
		/// it from the endpoint postfix.
		/// </summary>
		private string _webServiceConfig = "BasicHttpBinding_Idevicexfer_PM";
		/// <summary>
		/// When true, each tick minimizes the window before working; both outcomes of registration
		/// set it back to true.
		/// </summary>
		private bool _minimizewindow = true;
		/// <summary>
		/// Status text reset to "OK" at the start of each tick and written to the lastresult
		/// registry value at the end, so it reports the last pass only.
		/// </summary>
		private String _friendlyerrormessage = "OK";

		/// <summary>
		/// Initial values only; the constructor replaces both with registry values, or their
		/// C:\velmelix defaults, before anything uses them.
		/// </summary>
		protected string _syncfolder = @"\My Documents\VELMELIXSync\";						
		protected string _commandfolder = @"\My Documents\VELMELIXCommand\";

		
		/// <summary>
		/// Counts loaded into _autokill, measured in timer ticks.
		/// </summary>
		const int LONGPOWERCYCLE = 100;
		const int SHORTPOWERCYCLE = 10;
		
		/// <summary>
		/// Main-system sync passes left until the log and the note sync list are trimmed; starts at
		/// 25, then resets to 50.
		/// </summary>
		private int _logflush = 25;

		/// <summary>
		/// Holds per-run sync decisions and bookkeeping (what to push, pending commands,
		/// timestamps). It lives as long as the form, so its state carries across ticks.
		/// </summary>
		SyncManager _syncmanager = new SyncManager();
		/// <summary>
		/// Three registry sections: the main system's settings and status, the JSON poster's, and
		/// ThingSpeak's. Each has its own systemenabled flag and lastresult value.
		/// </summary>
		WolfRegistry _registry = new WolfRegistry("PrineRexLive");
		WolfRegistry _jsonregistry = new WolfRegistry("JSON");
		WolfRegistry _thingsregistry = new WolfRegistry("ThingSpeak");

		/// <summary>
		/// Cached transfer endpoint. It is fetched from the device service only while null, so the
		/// first successful lookup is reused for the rest of the run.
		/// </summary>
		FTPLoginInfo _ftplogin = null;
		/// <summary>
		/// Start times of the last main sync and the last JSON post. MinValue means none yet, which
		/// makes the first tick sync without waiting.
		/// </summary>
		DateTime _lastsync = DateTime.MinValue;
		DateTime _lastjsonsync = DateTime.MinValue;
		
		/// <summary>
		/// Counts down once per tick but closes the app only when _autokillenabled is set. The
		/// error paths that set that flag also load a small count.
		/// </summary>
		private int _autokill = 1000;
		private bool _autokillenabled = false;
		/// <summary>
		/// Set when any target took data in this tick. After the main section it triggers the
		/// LastSync stamp and the deletion of live.rdg, then it is cleared.
		/// </summary>
		private bool _anySystemPublished = false;
		

		public Form1()
			{
			InitializeComponent();

			
			labelInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			pictureBox1.Margin = new System.Windows.Forms.Padding(4);
			panelRegister.Margin = new System.Windows.Forms.Padding(4);
			linkLabelCancel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			textBox2.Margin = new System.Windows.Forms.Padding(4);
			labelRegInstruct.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			textBox1.Margin = new System.Windows.Forms.Padding(4);
			btnRegister.Margin = new System.Windows.Forms.Padding(4);

			this.Margin = new Padding(4);

			// Fixed tool window with no control box, so the user has no minimize, maximize or
			// close buttons; visibility is driven by the ShowWindow calls instead.
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.WindowState = FormWindowState.Normal;
			this.ControlBox = false;
			this.MinimizeBox = false;
			this.MaximizeBox = false;

			this.labelInfo.Text = "2.09";

			WolfPaths paths = new WolfPaths();
			string errorlogfilename = paths.MakeErrorLoggerFile("VELMELIX-LOG.txt");
		
			// 50 ms makes the first tick fire almost at once; each tick then sets a 10 second
			// interval.
			this.timerSync.Interval = 50;

			// DebugLogging in the main registry section selects logging at all levels; otherwise
			// only messages at or above the log's priority are written.
			if (_registry.GetRegistryBool("DebugLogging", false) == true)
				_wolferrorlog = new WolfErrorLog(WolfErrorLog.LogMessageLevel.Logging_All_Levels, errorlogfilename, "VELMELIX");
			else
				_wolferrorlog = new WolfErrorLog(WolfErrorLog.LogMessageLevel.Logging_At_Or_Above_Priority, errorlogfilename, "VELMELIX");

			_wolferrorlog.CleanUp();
			_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Application Startup 2.09");
			ConfigureEndpoint();

			// Default compact layout with the registration panel collapsed; the unregistered
			// branch below enlarges both.
			this.Size = new Size(280, 150);
			this.panelRegister.Size = new Size(0, 0);
			this.panelRegister.Visible = false;
			this.panelRegister.Location = new Point(0, 0);

			this.labelInfo.Dock = DockStyle.Bottom;
			this.pictureBox1.Dock = DockStyle.Top;
			this.labelInfo.TextAlign = ContentAlignment.TopCenter;

			_registry.WriteRegistryItem("gwlsyncversion", "2.09");

			this.ShowInTaskbar = false;

			WolfRegistry appregistry = new WolfRegistry("Application");			
			// Folder paths come from the Application registry section. They are used as prefixes
			// for file names such as FTP.lck and live.rdg, so they need a trailing backslash.
			_syncfolder = (string)appregistry.GetRegistryItem("VELMELIXSync", @"C:\velmelix\sync\");			
			_commandfolder = (string)appregistry.GetRegistryItem("VELMELIXCommand", @"C:\velmelix\command\");

			// Both folders are created when missing, so later file reads, writes and
			// Directory.GetFiles calls in the tick find them.
			if (!Directory.Exists(_commandfolder))
				Directory.CreateDirectory(_commandfolder);
			if (!Directory.Exists(_syncfolder))
				Directory.CreateDirectory(_syncfolder);
			
			// Removes a lock file left by an earlier run, so the first tick is not rescheduled as
			// locked.
			LockSync(false);

			labelRegInstruct.Text = "PrineRexLive must register this device before it can start syncing data to the cloud. Please enter the email address registered with VELMELIX and enter a name for this device.";
			// Prefills the fields with values saved by an earlier registration attempt, or with
			// empty strings.
			this.textBox2.Text = (string)_registry.GetRegistryItem("gwluseremail", "");
			this.textBox1.Text = (string)_registry.GetRegistryItem("devicename", "");
			
			// A registered device goes straight to minimized background syncing; an unregistered
			// one only shows the registration panel when the VELMELIX system is enabled, otherwise
			// the timer stays off.
			if (_registry.GetRegistryBool("VELMELIX_REG", false) == true)
				{
				// device already was registered, hide the form.
				HideKeyboard(false);
				this.panelRegister.Visible = false;
				this.timerSync.Enabled = true;
				ShowWindow(this.Handle, SW_MINIMIZE);			
				}
			else
				{
				if (VELMELIXSystemEnabled() == true)
					{
					// The panel is sized 280x260 inside a 290x370 window and kept on top; the
					// timer stays off until btnRegister_Click or Cancel.
					this.Size = new Size(290, 370);
					this.panelRegister.Size = new Size(280, 260);
					this.labelInfo.Dock = DockStyle.Bottom;
					this.panelRegister.BackColor = Color.White;
					this.TopMost = true;
					_minimizewindow = true;
					this.panelRegister.Visible = true;
					this.timerSync.Enabled = false;
					ShowWindow(this.Handle, SW_RESTORE);
					this.BringToFront();					
					}
				}

			// Also creates the fixed default sync path, independent of the registry value read
			// above.
			DirectoryRelated.CreateDirectory(@"\My Documents\VELMELIXSync\");
			}

		/// <summary>
		/// Each system has its own systemenabled flag, read fresh on every call, so registry
		/// changes take effect on the next tick.
		/// </summary>
		private bool VELMELIXSystemEnabled()
			{
			return _registry.GetRegistryBool("systemenabled", false);			
			}

		private bool JSONSystemEnabled()
			{
			return _jsonregistry.GetRegistryBool("systemenabled", false);			
			}

		private bool ThingSpeakSystemEnabled()
			{
			return _thingsregistry.GetRegistryBool("systemenabled", false);
			}

		/// <summary>
		/// One sync pass. It turns the timer off first and back on only on paths that expect
		/// another pass, so a long pass or its DoEvents calls cannot start a second tick. Every
		/// shutdown path leaves the timer off and calls CloseApplication.
		/// </summary>
		private void timerSync_Tick(object sender, EventArgs e)
			{                        
			try
				{
				this.timerSync.Enabled = false;
				// From the second tick on, passes are 10 seconds apart, counted from when the
				// timer is re-enabled at the end of a pass.
				this.timerSync.Interval = (10 * 1000);				
				_friendlyerrormessage = "OK";

				if (VELMELIXSystemEnabled() == true)
					{
					// Unregistered with the main system on: show the registration panel and stop
					// ticking until btnRegister_Click restarts the timer.
					if (_registry.GetRegistryBool("VELMELIX_REG", false) == false)
						{
						_minimizewindow = false;
						this.panelRegister.Visible = true;
						this.timerSync.Enabled = false;
						ShowWindow(this.Handle, SW_RESTORE);
						return;
						}
					}

				if (_minimizewindow == true)
					{
					ShowWindow(this.Handle, SW_MINIMIZE);
					System.Windows.Forms.Application.DoEvents();
					}

				// Enabled is the run switch. A missing value reads as false and ends the app on
				// the first tick; the flush handling below also clears it.
				if (_registry.GetRegistryBool("Enabled", false) == false)
					{
					_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Application Shutdown");
					LockSync(false);
					CloseApplication();
					return;
					}

				// The decrement happens on every tick that gets this far, armed or not. Example: a
				// failed web service sync sets it to 10 and arms it, and the eleventh following
				// tick takes it to -1 and closes the app.
				if (--_autokill < 0 && this._autokillenabled)
					{
					_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Application Auto-Kill");
					LockSync(false);
					CloseApplication();
					return;
					}

				System.Windows.Forms.Application.DoEvents();
				_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Starting Sync Ops");

				// With no system enabled there is nothing to do, so the app exits rather than
				// idling.
				if (VELMELIXSystemEnabled() == false && ThingSpeakSystemEnabled()==false && JSONSystemEnabled()==false)
					{
					_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Application Auto-Kill on lack of work");
					LockSync(false);
					CloseApplication();
					return;
					}
				string deviceid = "";
				// deviceid is still empty at this point, so a live.rdg without its own LIVE
				// wrapper gets an empty deviceid attribute here.
				if (ThingSpeakSystemEnabled() == true)
					{
					string messageresult = "Unknown";
					// When offline the tick ends here; CheckWebConnection has already re-enabled
					// the timer.
					if (CheckWebConnection() == false)
						return;
					try
						{
						string key= (string) _thingsregistry.GetRegistryItem("API_KEY", "");
						// With no API_KEY nothing is sent, and lastresult records "Unknown".
						if (key.Length > 0)
							{
							// The full URL ends up as update?key=...&field1=...&field2=..., built
							// from the decoded readings.
							string url = "http://api.thingspeak.com/update" + "?key=" + key;
							HttpWebResponse response;
							// Passing false leaves live.rdg in place, so the JSON and main sync
							// sections below read the same readings.
							string sensordata = this.GetLatestReadings(false, deviceid);
							if (sensordata != null && sensordata.Length > 0)
								{															
								url += this.FormatThingSpeakData(sensordata);
								HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);
								response =(HttpWebResponse) request.GetResponse();
								request.Timeout = 2000;
								// Success is judged only by the response status description being
								// "OK".
								if (String.Equals(response.StatusDescription, "OK") == false)
									{
									messageresult = "Failed";
									}
								else
									{
									messageresult = "OK";
									_anySystemPublished = true;
									}
								response.Close();
								}
							else
								{
								messageresult = "Nothing to Sync";
								}
							}
						}
					catch (Exception ex)
						{
						_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, "Error posting ThingSpeak", ex);
						messageresult = "Exception";
						}
					_thingsregistry.WriteRegistryItem("lastresult", messageresult);
					}

				System.Windows.Forms.Application.DoEvents();

				if (JSONSystemEnabled() == true )
					{
					bool dojsonsync = true;
					// JSON posts are throttled by the JSON section's ftpfrequencysecs, default 60.
					// With the last post 45 seconds ago, 45 <= 60 skips it; the first tick always
					// posts.
					if (_lastjsonsync != DateTime.MinValue)
						{
						TimeSpan time = DateTime.Now - _lastjsonsync;
						double endpointjsonsynctime = _jsonregistry.GetRegistryDouble("ftpfrequencysecs", 60);
						if (time.TotalSeconds <= endpointjsonsynctime)
							dojsonsync = false;
						}
					if (dojsonsync == true)
						{
						if (CheckWebConnection() == false)
							return;
						// The timestamp is taken before the post, so a failed post also waits a
						// full interval before retrying.
						_lastjsonsync = DateTime.Now;
						try
							{
							string email = (String)_jsonregistry.GetRegistryItem("gwluseremail", "");
							deviceid = (String)_jsonregistry.GetRegistryItem("deviceid", "");
							// Logger status and battery come from the main registry section, with
							// defaults of 1 and 5.
							int devstatus = (int)_registry.GetRegistryItem("gwlloggerstatus", 1);
							int batterystate = (int)_registry.GetRegistryItem("gwlloggerbattery", 5);
							string sensordata = this.GetLatestReadings(false, deviceid);
							if (sensordata != null && sensordata.Length > 0)
								{
								var uir = new WolfRegistry("UI");
								string platform = (String)uir.GetRegistryItem("Platform", "Unknown");
								string batterystate_text = "";
								try
									{
									// Turns the battery integer into its BatteryStates name; if
									// that fails, the text stays empty.
									batterystate_text = ((JSONAttributesGeneral.BatteryStates)batterystate).ToString();
									}
								catch
									{
									}								

								string stationid = (String)_jsonregistry.GetRegistryItem("stationID", "");

								// Returns null when the readings cannot be parsed or hold no
								// sensors.
								String jsondata = this.FormatJSONPost(sensordata, email, deviceid, platform, stationid, batterystate_text, "Ok");

								String postHost = (String)_jsonregistry.GetRegistryItem("velmelixURL", "");
								String postPage = (String)_jsonregistry.GetRegistryItem("velmelixPage", "");
								// Only velmelixPage is used as the URL; velmelixURL is read but
								// not passed. A null JSON body, from unparsable readings, skips
								// the post without recording a result.
								if (postPage.Length>0 && jsondata!=null&& jsondata.Length>0)
									{
									String result = HttpPostRequest(postPage, jsondata);
									_jsonregistry.WriteRegistryItem("lastresult", result);
									_jsonregistry.WriteRegistryDate("LastSync", DateTime.Now);
									this._anySystemPublished = true;
									}
								}
							}
						catch (Exception ex)
							{
							_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, "Error posting JSON", ex);
							_friendlyerrormessage = "Exception";
							}

						}
					}

				

				_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Starting VELMELIX Sync Ops");
				if (VELMELIXSystemEnabled() == true)
					{
					// flush defaults to true when missing and forces a sync regardless of the
					// interval. It is also the exit signal handled after all sections.
					bool isforcesync = _registry.GetRegistryBool("flush", true);
					// Example: with ftpfrequencysecs 60, the last sync 30 seconds ago and no
					// flush, the pass logs, re-enables the timer and returns. That skips
					// everything after it, including the flush check.
					if (_lastsync != DateTime.MinValue)
						{
						TimeSpan time = DateTime.Now - _lastsync;
						double endpointsynctime = _registry.GetRegistryDouble("ftpfrequencysecs", 60);
						if (time.TotalSeconds < endpointsynctime && isforcesync==false)
							{
							_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Not time to Sync");
							Application.DoEvents();
							this.timerSync.Enabled = true;
							return;
							}
						}

					// FTP.lck exists in the sync folder. Setting _lastsync makes the next attempt
					// wait a full interval unless flush is set.
					if (IsSyncLocked() == true)
						{
						_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Sync is locked. Rescheduled.");
						_lastsync = DateTime.Now;
						this.timerSync.Enabled = true;
						Application.DoEvents();
						return;
						}

					if (CheckWebConnection() == false)
						return;

					// The lock is held through note sync and the transfer. Each transfer branch
					// releases it, and the outer catch releases it on failure.
					LockSync(true);
					string username = (string)_registry.GetRegistryItem("gwluseremail", "");					
					deviceid = (string)_registry.GetRegistryItem("deviceid", "");
					
					// Note sync runs on every main pass before the upload, against the same sync
					// folder.
					NoteSync notesync = new NoteSync(_syncfolder);

					_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Start Note Sync.");
					notesync.DoSync(_wolferrorlog);
					_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "End Note Sync.");

					#region Get Sync Endpoint
					// The endpoint is looked up at most once per run. A service exception arms
					// auto-kill with a count of 1.
					if (_ftplogin == null)
						{
						IdevicexferClient service = new IdevicexferClient(_webServiceConfig);
						string endpointresult = null;
						try
							{
							this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "FTP SYNC START.");
							endpointresult = service.GetFTPInfo(username, deviceid);
							}
						catch (Exception ex2)
							{
							this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, "FPT INFO ERROR", ex2);
							_autokill = 1;
							_autokillenabled = true;
							endpointresult = null;
							}

						if (endpointresult != null)
							this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "FTP Ping = "+endpointresult.Split('|')[0]);
						if (endpointresult != null)
							{
							// Any reply containing WEB selects web-service transfer with empty
							// credentials.
							if (endpointresult.IndexOf("WEB") >= 0)
								{
								_ftplogin = new FTPLoginInfo();
								_ftplogin.TransferType = FTPLoginInfo.TransferTypes.WebService;
								_ftplogin.host = "";
								_ftplogin.pwd = "";
								_ftplogin.user = "";
								}
							else
								{
								// The reply is read as "host|user|pwd". The check only guarantees
								// two fields, so a reply with exactly two gets an empty password.
								string[] endpointdata = endpointresult.Split('|');
								if (endpointdata.Length >= 2)
									{
									_ftplogin = new FTPLoginInfo();
									_ftplogin.host = endpointdata[0];
									_ftplogin.user = endpointdata[1];
									_ftplogin.pwd = endpointdata.Length > 2 ? endpointdata[2] : "";
									_ftplogin.TransferType = FTPLoginInfo.TransferTypes.FTP;
									}
								}

							}
						}
					#endregion

					#region FTP SYNC
					string errormessage = "";
					FTPSync.FTPResults ftpresults = FTPSync.FTPResults.Failed;
					// The cached transfer type decides which of the two transfer branches below
					// runs.
					if (_ftplogin.TransferType == FTPLoginInfo.TransferTypes.FTP)
						{
						this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "FTP SYNC START.");
						FTPSync ftpsync = new FTPSync(this._wolferrorlog, _syncfolder);
						ftpsync.LoginInfo = _ftplogin;
						ftpresults = ftpsync.DoSync(username, out errormessage);
						this._anySystemPublished = true;
						// LastSync is stamped only when the upload did not fail; _lastsync is
						// updated either way, so the next attempt waits a full interval.
						if (ftpresults != FTPSync.FTPResults.Failed)
							_registry.WriteRegistryDate("LastSync", DateTime.Now);
						LockSync(false);
						this._lastsync = DateTime.Now;
						// A forced sync also requests a status check-in with the device service
						// below.
						if (isforcesync == true)
							_syncmanager.UpdateStatus = true;
						_syncmanager.filessenttoFTP = ftpresults == FTPSync.FTPResults.Success;						
						}
					#endregion

					#region SEND TO WEB SERVICE
					WebServiceSync.WebServiceResults webresult = WebServiceSync.WebServiceResults.Failed;
					if (_ftplogin.TransferType == FTPLoginInfo.TransferTypes.WebService)
						{
						Application.DoEvents();
						this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "START WEB SERVICE...");
						WebServiceSync websync = new WebServiceSync(username, this._wolferrorlog, this._syncfolder, this._webServiceConfig);
						errormessage = "";
						webresult = websync.DoSync(username, out errormessage);
						this._anySystemPublished = true;
						if (webresult != WebServiceSync.WebServiceResults.Failed)
							_registry.WriteRegistryDate("LastSync", DateTime.Now);
						LockSync(false);
						this._lastsync = DateTime.Now;
						if (isforcesync == true)
							_syncmanager.UpdateStatus = true;
						_syncmanager.filessenttoFTP = ftpresults == FTPSync.FTPResults.Success;
						}
					#endregion

					#region Sync Commands
					// Command exchange with the device service; it needs a validated user and a
					// non-empty deviceid.
					if (_syncmanager.ConnectToWeb == true )
						{
						this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "ConnectToWeb");
						try
							{
							IdevicexferClient service = new IdevicexferClient(_webServiceConfig);							
							bool syncresult;
							bool uservalid = false;
							uservalid = service.ValidateUser(username);
							if (uservalid == true )
								{
								if (deviceid.Length > 0)
									{									
									_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Send SYNC for " + deviceid, null);
									// ProcessDataForDevice is called only after a fully successful
									// FTP upload.
									if (_syncmanager.filessenttoFTP == true && _ftplogin.TransferType == FTPLoginInfo.TransferTypes.FTP)
										{
										syncresult = service.ProcessDataForDevice(username, deviceid);
										_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "SYNC " + deviceid + " = " + syncresult.ToString(), null);
										if (syncresult)
											_friendlyerrormessage = "Sync OK";
										}																			
									if (_syncmanager.PushLocations == true)
										{
										// The sites XML is sent in 4000-character sections. The
										// index argument is 0 for the first section and 1 for each
										// later one, and lastlocationpush is set from the last
										// call's result only.
										string[] sites = StringRelated.BreakIntoSections(LocationManager.GetAllSitesAndLocationsAsXML(), 4000);
										
										int ctr = 0;
										syncresult = false;
										foreach (String s in sites)
											{
											Application.DoEvents();
											syncresult = service.UpdateDeviceLocations(username, deviceid,ctr,s);
											ctr = 1;
											}
										if (syncresult == true)
											_syncmanager.lastlocationpush = DateTime.Now;
										}
									if (_syncmanager.UpdateStatus == true)
										{
										WolfRegistry _gwlregistry = new WolfRegistry("PrineRexLive");
										string latestreadings = this.GetLatestReadings(true, deviceid);

										// cal.rdg is sent in 4000-character sections the same way,
										// and the file is then deleted whatever the results.
										string calibrationfile = _syncfolder + "cal.rdg";
											
										if (File.Exists(calibrationfile))
											{												
											string calibrationdata = FileRelated.ReadTextFromFile(calibrationfile, System.Text.Encoding.Unicode);
											if (calibrationdata == null)
												calibrationdata = "";
											_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Cal File" + deviceid + ":" + calibrationdata, null);
											string[] calibrationsections = StringRelated.BreakIntoSections(calibrationdata, 4000);											
											int ctr = 0;
											foreach (String s in calibrationsections)
												{
												Application.DoEvents();
												syncresult = service.UpdateDeviceCalibration(username, deviceid, ctr, s);
												ctr = 1;
												}
											try
												{
												File.Delete(calibrationfile);
												}
											catch { }
											}

										int numpending = 0;
										int deviceadmin = 1;
										// The check-in sends logger status and battery (defaults 1
										// and 5) plus the readings just taken from live.rdg, which
										// the true argument deleted. The returned count becomes
										// pendingcommands.
										numpending = service.DeviceCheckIn(username, deviceid, (int)_gwlregistry.GetRegistryItem("gwlloggerstatus", 1), (int)_gwlregistry.GetRegistryItem("gwlloggerbattery", 5), latestreadings);										
										_syncmanager.laststatusupdate = DateTime.Now;																						
										if (deviceadmin!=0)
											_syncmanager.pendingcommands = numpending;
										}

									if (_syncmanager.PendingCommands==true)
										{
										for (var x = 0; x < _syncmanager.pendingcommands; x++)
											{
											bool result1;											
											string command;
											int commandnum;
											result1 = service.GetPendingCommand(out commandnum, out command, username, deviceid);

											bool result2 = true;
											if ((result1 && result2) == true)
												{
												// Each fetched command is written as a Unicode file
												// named from its number padded to six digits; 42
												// gives 000042.cmd. Commands starting with "<:" are
												// not written.
												if (command.StartsWith("<:") == false)
													FileRelated.WriteTextFile(this._commandfolder + commandnum.ToString("000000") + ".cmd", command, false, System.Text.Encoding.Unicode);												
												}
											_syncmanager.pendingcommands = 0;
											}
										}

										// process responses back to the server
									try
									{
									// Responses are .rsp files named by command id; 000042.rsp is
									// sent as the response to command 42. Int32.Parse throws on
									// other names, and the catch below logs it, leaving the
									// remaining files for a later pass.
									string[] cmdrsps = Directory.GetFiles(this._commandfolder, "*.rsp");
									foreach(string cmdrspfile in cmdrsps)
										{
										int commandid = Int32.Parse(Path.GetFileNameWithoutExtension(cmdrspfile));
										string rspdata = FileRelated.ReadTextFromFile(cmdrspfile, System.Text.Encoding.Unicode);										
										bool serviceresult = true;
										bool webresult1 = service.RespondToCommand(username, deviceid, commandid, rspdata);
										if ((serviceresult && webresult1) == true)
											{
											FileInfo delfile = new FileInfo(cmdrspfile);
											// Clearing the attributes first lets a read-only
											// response file be deleted. A file is deleted only
											// after RespondToCommand returns true.
											delfile.Attributes = FileAttributes.Normal;
											delfile.Delete();
											}
										}
									}
									catch(Exception brsp)
										{
										this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, "Error sending responses.", brsp);
										}
									}
								}
							else
								{
								// A rejected user is shown on the form and logged, and the pass
								// continues to cleanup.
								string errstr = "ERROR: Unable to validate user.";
								this._friendlyerrormessage = errstr;
								this.SetDataLine(errstr);
								this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, errstr);
								}
							}													
						catch (Exception ex1)
							{
							this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, ex1.ToString());
							this._friendlyerrormessage = "An error occurred during sync.";
							}
						}
					#endregion

					#region Final Sync Cleanup
					// A failed transfer shows Sync ERROR on the form and loads SHORTPOWERCYCLE
					// into _autokill; only the web-service branch also arms auto-kill.
					if (_ftplogin.TransferType == FTPLoginInfo.TransferTypes.FTP)
						{
						if (ftpresults == FTPSync.FTPResults.Failed)
							{
							this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, errormessage);
							this.SetDataLine("Sync ERROR");
							this._friendlyerrormessage = "Sync Error";
							this._autokill = SHORTPOWERCYCLE;
							}
						else
							{
							this.SetDataLine("Synced");
							}

						}
					if (_ftplogin.TransferType == FTPLoginInfo.TransferTypes.WebService)
						{
						if (webresult == WebServiceSync.WebServiceResults.Failed)
							{
							this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, errormessage);
							this.SetDataLine("Sync ERROR");
							this._friendlyerrormessage = "Sync Error";
							this._autokill = SHORTPOWERCYCLE;
							this._autokillenabled = true;
							}
						else
							{
							this.SetDataLine("Synced");
							}

						}
						

					// Every 50 VELMELIX sync passes (25 for the first) the error log and the note
					// sync list are trimmed.
					if (--this._logflush <= 0)
						{
						this._wolferrorlog.AutoCleanUp();						
						this._logflush = 50;
						notesync.CleanUpSyncList();
						}
					#endregion
					}
					
					// After any publish, LastSync is stamped and live.rdg is deleted, so the same
					// readings are not posted again on the next tick.
					if (this._anySystemPublished == true)
					{
					_registry.WriteRegistryDate("LastSync", DateTime.Now);
					this.GetLatestReadings(true, deviceid);
					this._anySystemPublished = false;
					}

				// a flush gernally mean the user is exitting the application
				if (_registry.GetRegistryBool("flush", true)==true)
					{
					// Clearing Enabled as well as flush means the next start of the app exits on
					// its first tick unless something sets Enabled again.
					_registry.WriteRegistryItem("Enabled", false);
					_registry.WriteRegistryItem("flush", false);
					_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Application Flush and Finish");
					LockSync(false);
					CloseApplication();
					return;
					}

				// Reached only when no shutdown path ran; schedules the next pass.
				this.timerSync.Enabled = true;
				}
			catch (Exception whatwentwrong)
				{
				// Any unhandled error in a pass records the message, releases the lock and closes
				// the app.
				this._friendlyerrormessage = "Sync Application Error.";
				this._autokill = SHORTPOWERCYCLE;				
				_registry.WriteRegistryItem("lastresult", _friendlyerrormessage);
				LockSync(false);
				_wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, "VELMELIX Application Error, Terminating", whatwentwrong);
				CloseApplication();								
				}
			// Runs after normal completion and after the catch, but not after the early returns
			// inside the try.
			_registry.WriteRegistryItem("lastresult", _friendlyerrormessage);
			}

		/// <summary>
		/// Returns the live readings as a LIVE element, or an empty string when live.rdg does not
		/// exist. When deletefile is true, the file is removed after reading and delete errors are
		/// ignored.
		/// </summary>
		private string GetLatestReadings(bool deletefile,string deviceid)
			{
			String ret = "";
			string latestfile = _syncfolder + "live.rdg";
			if (File.Exists(latestfile))
				{												
				String text = FileRelated.ReadTextFromFile(latestfile, System.Text.Encoding.Unicode);
				if (text == null)
					text = "";
				// Text without a LIVE element is wrapped with the deviceid and the current UTC and
				// local times. For deviceid D1, the text <P/> becomes <LIVE deviceid="D1"
				// utc="..." local="..."><P/></LIVE>; text already containing "<LIVE" is returned
				// unchanged.
				if (text.IndexOf("<LIVE")<0)
					ret = string.Format(@"<LIVE deviceid=""{0}"" utc=""{1}"" local=""{2}"">{3}</LIVE>",
								deviceid, DateTime.UtcNow.ToString(), DateTime.Now.ToString(),text);
				else
					ret = text;

				if (deletefile==true)
					{
					try
						{File.Delete(latestfile);}
					catch { }
					}
				}

			return ret;
			}

		/// <summary>
		/// Status line on the form: the current short time, then the message, such as "14:05:
		/// Synced".
		/// </summary>
		private void SetDataLine(string s)
			{
			this.labelInfo.Text = DateTime.Now.ToShortTimeString() + ": " + s;
			}
			
		/// <summary>
		/// The lock is an empty FTP.lck file in the sync folder. Creating or deleting it is skipped
		/// when it is already in the wanted state, and file errors are ignored.
		/// </summary>
		public void LockSync(bool lockstate)
			{
			try
				{
				string filename = _syncfolder + "FTP.lck";
				if (lockstate == true)
					{
					if (File.Exists(filename)==false)
						FileRelated.CreateEmptyFile(filename);
					}
				else
					{
					if (File.Exists(filename) == true)
						File.Delete(filename);
					}
				}
			catch { }
			
			}

		/// <summary>
		/// Any error while checking the file counts as unlocked.
		/// </summary>
		public bool IsSyncLocked()
			{
			try
				{
				string filename = _syncfolder + "FTP.lck";
				return File.Exists(filename);
				}
			catch {
				return false;
				}		
	
			}

		/// <summary>
		/// Registration handler. An empty name or email shows a message and keeps the panel open.
		/// Otherwise both are saved before the service call, so they are prefilled next time even
		/// if registration fails.
		/// </summary>
		private void btnRegister_Click(object sender, EventArgs e)
			{
			bool ok = false;
			string errmsg = null;
			try
				{
				string devicename = this.textBox1.Text.Trim();
				if (devicename.Length == 0)
					{
					System.Windows.Forms.MessageBox.Show("Please enter a name for this device.", "Name", 
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button1
						);
					return;
					}
					
				string email = this.textBox2.Text.Trim();
				if (email.Length == 0)
					{
					System.Windows.Forms.MessageBox.Show("Please enter the email registered with PrineRexLive.", "Email", 
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button1
						);
					return;
					}

				_registry.WriteRegistryItem("devicename", devicename);
				_registry.WriteRegistryItem("gwluseremail", email);
				string deviceid = (string)_registry.GetRegistryItem("deviceid", "");
				// A deviceid containing 12345 is refused before contacting the service, with the
				// demo serial message below.
				if (deviceid.IndexOf("12345") >= 0)
					{
					System.Windows.Forms.MessageBox.Show("Your serial number is a demo serial number and the system can not register with PrineRexLive. Please contact tech support about resetting your serial number.");
					return;
					}

				IdevicexferClient service = new IdevicexferClient(_webServiceConfig);
				WolfApplicationInfo appinfo = new WolfApplicationInfo();
				// An empty returned string means success, and a non-empty string is shown as the
				// error. Null or an exception falls back to the generic message.
				errmsg = service.CheckAndRegisterDevice(email, deviceid, appinfo.DeviceName, devicename);
				if (errmsg != null)
					ok = errmsg.Length == 0;
				}
			catch(Exception wsex)
				{
				errmsg = null;
				this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, "Can not register.", wsex);
				}
			// Success or failure both hide the panel and restart the timer; on failure
			// VELMELIX_REG stays false, so the next tick shows the panel again.
			if (ok == true)
				{
				_registry.WriteRegistryItem("VELMELIX_REG", true);
				System.Windows.Forms.MessageBox.Show("This system was successfully registered with PrineRexLive.", "Name",
						MessageBoxButtons.OK,
						MessageBoxIcon.None,
						MessageBoxDefaultButton.Button1					
						);

				this.TopMost = false;
				this.SendToBack();
				this.panelRegister.Visible = false;
				timerSync.Enabled = true;
				this._minimizewindow = true;
				return;
				}
			if (errmsg == null)
				errmsg = "Can not register PrineRexLive. Please make sure you can connect to the internet with this device and the the email you entered is the one you used to register";
			System.Windows.Forms.MessageBox.Show("Can not register device with PrineRexLive: "+errmsg, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

			this.SendToBack();
			this.TopMost = false;
			this.panelRegister.Visible = false;
			timerSync.Enabled = true;
			this._minimizewindow = true;
			}

		/// <summary>
		/// Cancel stops the timer and closes the app without registering.
		/// </summary>
		private void linkLabelCancel_Click(object sender, EventArgs e)
			{
			this.HideKeyboard(false);
			timerSync.Enabled = false;
			CloseApplication();
			}

		private void textBox1_GotFocus(object sender, EventArgs e)
			{
			ShowKeyboard(true);
			}

		private void textBox1_LostFocus(object sender, EventArgs e)
			{
			}

		private void textBox2_GotFocus(object sender, EventArgs e)
			{
			ShowKeyboard(true);
			}

		private void textBox2_LostFocus(object sender, EventArgs e)
			{
			}

		#region Keyboard

		/// <summary>
		/// Closes the form. If Close throws, the error is logged and Application.Exit ends the app
		/// instead.
		/// </summary>
		private void CloseApplication()
			{
			try
				{
				HideKeyboard(false);
				this.Close();				
				}
			catch(Exception ex)
				{
				this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Critical, "Error closing app", ex);
				Application.Exit();
				}
			}


		public void ShowKeyboard(bool onfocus)
			{
			}

		public void HideKeyboard(bool onfocus)
			{
			}
		#endregion

		#region Start Win

		/// <summary>
		/// Builds the binding name from the endpoint postfix, defaulting to PM, which gives the
		/// same value as the field's initializer. It logs, so it must run after _wolferrorlog
		/// exists.
		/// </summary>
		public void ConfigureEndpoint()
			{
			string postfix = WebRelated.WebServiceEndpoint_PostFix;
			if (postfix.Length == 0)
				postfix = "PM";
			_webServiceConfig = "BasicHttpBinding_Idevicexfer_"+ postfix;
			this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "Configure ENDPOINT = " + _webServiceConfig);
			}
#endregion

		#region JSON

		/// <summary>
		/// Converts a LIVE element into the JSON body: authdata, deviceid, model, stationid,
		/// battery and status go into the header, and each sensor is added with its name, flattened
		/// unit, codes, trimmed reading and probe id. Any exception, such as a missing LIVE element
		/// or a non-numeric probe id, returns null, as does a reading set with no sensors.
		/// </summary>
		protected string FormatJSONPost(string livedata,string authdata,string deviceid, string model, string stationid, string battery, string status)
			{
			try
				{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(livedata);
				DateTime utc = Parser.AutoDate(doc["LIVE"].Attributes["utc"].Value);
				DateTime local = Parser.AutoDate(doc["LIVE"].Attributes["local"].Value);

				Sensors s = null;
				Units u = new Units();

				ProbeReadingsDecode pr = new ProbeReadingsDecode(doc["LIVE"].InnerXml, true);
				if (pr.Sensors == null || pr.Sensors.Length == 0)
					return null;

				int count = pr.Sensors.Length;
				PrineRexJSON jbuilder = new PrineRexJSON();

				jbuilder.StartJSON(utc, authdata, "WolfSense", deviceid, model, stationid, battery, status);

				for (var c = 0; c < count; c++)
					{
					int probeid = Int32.Parse(pr.ProbeIDs[c]);
					string name = pr.Sensors[c];
					string unit = pr.Units[c];
					string reading = pr.Readings[c].Trim();

					// Sensor codes carried by the decoder are used when present. Otherwise the
					// code is looked up by sensor name, using one Sensors instance created on
					// first need and then reused.
					int sensorcode = -1;
					if (pr.HasSensorCodes == true)
						sensorcode = pr.SensorCodes[c];
					else
						{
						if (s == null)
							s = new Sensors();
						sensorcode = s.LookupSensorCode(name);
						}

					// The unit code is looked up from the original unit text, before FlattenUnits
					// changes it.
					int unitcode = u.LookupUnitCode(unit);
					unit = Units.FlattenUnits(unit);

					// The final code combines the normalized sensor code with the probe id.
					sensorcode = Sensors.EncodeSensorCode(Sensors.NormalizeSensorCode(sensorcode), probeid);						

					jbuilder.AddData(name, unit, sensorcode, unitcode, reading,probeid.ToString());
					}

				return jbuilder.Finish();
				
				}
			catch
				{

				}
			return null;
			}
		/// <summary>
		/// Builds the ThingSpeak query suffix from the readings, one field per sensor in order, up
		/// to eight. Readings " 21.5" and "40" give "&amp;field1=21.5&amp;field2=40". A parse
		/// failure or a reading set with no sensors returns null.
		/// </summary>
		protected string FormatThingSpeakData(string livedata)
			{			
			
			StringBuilder sb = new StringBuilder();

			try
				{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(livedata);
				DateTime utc = Parser.AutoDate(doc["LIVE"].Attributes["utc"].Value);
				DateTime local = Parser.AutoDate(doc["LIVE"].Attributes["local"].Value);

				ProbeReadingsDecode pr = new ProbeReadingsDecode(doc["LIVE"].InnerXml, true);
				if (pr.Sensors == null || pr.Sensors.Length == 0)
					return null;

				int count = pr.Sensors.Length;
				for (var c = 0; c < count; c++)
					{
					if (c >= 8)
						break; // only support 8 at this time					

					string reading = pr.Readings[c].Trim();
					int foffset = c + 1;
					sb.Append("&field");
					sb.Append(foffset.ToString());
					sb.Append("=");
					sb.Append(reading);
					
					}

				return sb.ToString();
				}
			catch
				{

				}
			return null;
			}
		/// <summary>
		/// Posts postData as a form-encoded body and returns the response text. Errors are not
		/// caught here, so they reach the caller's catch.
		/// </summary>
		public static string HttpPostRequest(string url,string postData)
			{
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
			req.Method = "POST";

			byte[] sendData = UTF8Encoding.ASCII.GetBytes(postData);
			req.ContentType = "application/x-www-form-urlencoded";
			// ContentLength must equal the number of bytes written to the request stream below.
			req.ContentLength = sendData.Length;
			String dbg = req.RequestUri.ToString();

			System.IO.Stream reqStream = req.GetRequestStream();
			reqStream.Write(sendData, 0, sendData.Length);
			reqStream.Close();

			HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
			System.IO.Stream respStream = resp.GetResponseStream();
			StreamReader sr = new StreamReader(respStream, Encoding.Default);
			string result = sr.ReadToEnd();
			sr.Close();
			respStream.Close();
			resp.Close();
			return result;
			}


		#endregion

		#region MEMORY INFO
		/// <summary>
		/// Reads system memory status through the GlobalMemoryStatus call in CoreDll.
		/// </summary>
		public class MemoryInfo
			{
			public struct MEMORYSTATUS
				{
				public uint dwLength;
				public uint dwMemoryLoad;
				public uint dwTotalPhys;
				public uint dwAvailPhys;
				public uint dwTotalPageFile;
				public uint dwAvailPageFile;
				public uint dwTotalVirtual;
				public uint dwAvailVirtual;
				}
			[DllImport("CoreDll.dll")]
			public static extern void GlobalMemoryStatus(ref MEMORYSTATUS lpBuffer);

			public static bool GetMemoryStatus(ref MEMORYSTATUS memStatus)
				{
				bool ret = true;

				// dwLength must hold the structure size: eight 4-byte uint fields give 32.
				memStatus.dwLength = 32;
				try
					{
					GlobalMemoryStatus(ref memStatus);
					}
				catch
					{
					// A failed native call, such as when CoreDll is not present, returns false and
					// leaves the fields as they were.
					ret = false;
					}
				return ret;
				}
			}


		#endregion

		#region DEBUG
		/// <summary>
		/// Logs memory load and available physical memory. If the native call fails, the logged
		/// values are the zeros of the new structure.
		/// </summary>
		public void LogCurrentMemory()
			{
			try
				{
				MemoryInfo.MEMORYSTATUS ms = new MemoryInfo.MEMORYSTATUS();
				MemoryInfo.GetMemoryStatus(ref ms);
				this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "MEMORY UTILIZATION =" + ms.dwMemoryLoad.ToString());
				this._wolferrorlog.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "MEMORY AVAIL =" + ms.dwAvailPhys.ToString());

				}
			catch
				{
				}
			}

		#endregion
		}
	}
