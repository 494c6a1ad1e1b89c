/*
 * Runs as a tray-only watchdog that keeps two external programs alive, using registry values they
 * publish. One timer checks each minute that the main program's process, found by a registry PID,
 * is alive and that its registry watch time is fresh. After three stale checks in a row it kills
 * that process, and the next check, finding it gone, starts it again from the registered install
 * path. A second timer does the same liveness check and restart for a BLE server, but only while a
 * registry flag enables it. Both ticks write to one WolfErrorLog file and share the status strings
 * shown in the tray tooltip and the Status window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace WolfLogPolice
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem statusToolStripMenuItem;
		private System.Windows.Forms.NotifyIcon notifyIcon1;

		/// <summary>
		/// Created in the constructor at ErrorsOnly, so Log drops every message sent at
		/// ErrorMessageLevel.Debug.
		/// </summary>
		private com.PrineRex.Utilities.WolfErrorLog _errorlog;

		private System.Windows.Forms.Timer timerCheckLogger;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Timer timerMinimizeMe;

		// Status Strings
		private string _shortStatus = "Logger Monitor Initializing";
		/// <summary>
		/// _shortStatus becomes the tray tooltip after each check, and _longStatus is what the
		/// Status menu item shows. Both ticks overwrite them, so they hold whichever check wrote
		/// last.
		/// </summary>
		private string _longStatus = "Logger Monitor System is initializing....";
		private System.Windows.Forms.Timer timerCheckBLE;

		// How many stale reports are we at?
		private int _stalecount = 0;
		
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Minimized and hidden at once so only the tray icon appears; timerMinimizeMe repeats
			// this after the form is first shown.
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Hide();
			
			notifyIcon1.Text = _shortStatus;

			// setup a logger
			String s = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				// The log sits in the user's Personal folder. WolfErrorLog moves it to a _bk.txt
				// copy once it passes 20000 bytes, a size it checks about once per thousand
				// writes.
				s += "\\WolfSenseLogPoliceLog.txt";
			_errorlog = new WolfErrorLog(WolfErrorLog.LogMessageLevel.ErrorsOnly , s ,"LOGPOLICE");
			_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Warn, "System Started 1.03");

			// look to see if we should be running for this user.
			int wp = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfSense20XX\\OS","WolfPolice",1);
			if(wp == 0)
			{
				_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Error, "WolfPolice NOT ENABLED. Goodbye.");
				Application.Exit();
				// Exit has no effect before the message loop runs, so close the form once it loads.
				this.Load += delegate { this.BeginInvoke(new MethodInvoker(this.Close)); };
				return;
			}

			// The first logger check waits ten minutes, and every later one uses the 60000 ms set
			// at the end of each tick.
			timerCheckLogger.Interval = 600000; // make the initial wait 10 minutes
			timerCheckLogger.Enabled = true;
			timerCheckBLE.Interval = 60000; // one minute
			timerCheckBLE.Enabled = true;
			// turn the minimizer on.
			this.timerMinimizeMe.Interval = 2000;
			this.timerMinimizeMe.Enabled = true;
		}

		/// <summary>
		/// The form is being resized
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Form1_Resize(object sender, System.EventArgs e)
		{
			// if they are minimizing the window to the taskbar...
			if(this.WindowState == FormWindowState.Minimized)
			{
				this.Hide();
				notifyIcon1.Visible = true;
			}
		}

		/// <summary>
		/// User clicked status
		/// </summary>
		private void statusToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			StatusForm ns = new StatusForm(_longStatus);
			ns.Show();
		}

		/// <summary>
		/// Check the Logger
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timerCheckLogger_Tick(object sender, System.EventArgs e)
		{
			int pid = 0;

			Process p = null;
			// Off for the whole tick so a slow tick never overlaps the next. The end of the method
			// and the kill branch turn it back on, but the no-PID return leaves it off.
			this.timerCheckLogger.Enabled = false;

			bool running = false;

			try
			{
				// get the pid.
				pid = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfSense20XX\\OS","PID",0);
				// With no stored PID the monitor logs, exits and leaves its timer off.
				if(pid <= 0)
				{
					_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Error, "Logger Police Shutting Down... Our work here is done.");
					Application.Exit();
					this.timerCheckLogger.Enabled = false;
					return;
				}
				try
				{
					p = Process.GetProcessById(pid);
					running = !(p.HasExited);
					if(p.HasExited == true) {
                        _errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Error, "Failed HasExited.");
                    }
					// Not responding is only logged and does not change running, so a hung but
					// live process is judged only by the watch time below.
					if(p.Responding == false) {
                        _errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Error, "Failed Responding.");
                    }
					running = !(p.HasExited);
				}
				catch
				{
					// A missing process makes GetProcessById throw, which counts as not running
					// and leads to the restart branch.
					p = null;
					running = false;
				}

				// The PID was good.
				//
				// Now check to see if the WolfSense Equipment Driver is still writing readings.
				bool bStale = false;

				if(running == true)
				{	
					_shortStatus = "Logger Monitor: Running OK";
					_longStatus = "Logger Monitor System:\n\nWolfSense is OK";

					// The watched program is expected to keep these five values at a recent time.
					// Missing values fall back to defaults that build a time long past, so an
					// unset watch time is stale.
					int watchday = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","day",1);
					int watchmonth = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","month",1);
					int watchyear = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","year",2022); 
					int watchhr = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","hour",1);
					int watchmin = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","minute",0);

					DateTime tRefreshTime = DateTime.MinValue;
					try
					{
						// build the time we will let the system relax to.
						tRefreshTime = new DateTime(watchyear,watchmonth,watchday,watchhr,watchmin,0);
					}
					catch
					{
						tRefreshTime=DateTime.MinValue;
					}

					// Example: watch time 10:00 and a check at 10:11 gives 660 seconds, over 600,
					// so it is stale; a check at 10:09 gives 540 and resets the count. An
					// impossible date such as month 13 throws, keeps MinValue and also counts as
					// stale.
					if(tRefreshTime != DateTime.MinValue)
					{
						if((int)(DateTime.Now - tRefreshTime).TotalSeconds > 600) // stale once the watch time is over 10 minutes old.
						{
							bStale = true;
						}
					}
					else
					{
						bStale = true;
					}

					if(bStale == true)
					{
						_stalecount++;
					}
					else
					{
						_stalecount = 0;
					}
	
					// Counts consecutive stale ticks: the third in a row passes > 2. Any fresh
					// reading in between starts the count over.
					if(_stalecount > 2 )  // once we are stale for 3 timer cycles, kill and restart app
					{
						_stalecount = 0;
						_shortStatus = "Logger Monitor: WolfSense readings not Responding";
						_longStatus = "Logger Monitor System:\n\nWolfSense readings note responding...";
						_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Error, "WolfSense readings are NOT responding.");
						
						// The PID is read again. If it is now 0 or less, the kill is skipped and
						// the tick goes on to the memory dump and the normal re-enable at the end.
						pid = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfSense20XX\\OS","PID",0);
						if(pid > 0)
						{
							Process k = Process.GetProcessById(pid);
							_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Error, "Killing WolfSense Application.");
							k.Kill();
							timerCheckLogger.Interval = 60000; // poll every minute
							timerCheckLogger.Enabled = true;

							// set the wolfsense restart timer up
							_shortStatus = "Logger Monitor: WolfSense restart.";
							_longStatus = "Logger Monitor System:\n\nWolfSense is restarting...";
							// Pushing the watch time ahead gives the restarted program a grace
							// period. Killed at 12:00, the watch time becomes 12:15, and checks
							// count as stale again only after 12:25.
							DateTime now = DateTime.Now + new TimeSpan(0,15,0); // 15 minutes from now
							RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","day",now.Day);
							RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","month",now.Month);
							RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","year",now.Year);
							RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","hour",now.Hour);
							RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\WolfCore\\WATCHTIME","minute",now.Minute);
							// Returns before the tooltip update, so the tray keeps its earlier
							// text until the next tick.
							return;
						}
					}

					// Written at Debug level, so with the ErrorsOnly log made in the constructor
					// WolfErrorLog.Log filters this dump out.
					if((pid > 0) && (p != null))
					{	 
						string s = "MEMORY DUMP: ";
							s+= "Handle Count: ";
							s += p.HandleCount.ToString();
							s += ", Working Set: " ;
							s += p.WorkingSet64.ToString();
							s += ", Private Set: ";
							s += p.PrivateMemorySize64.ToString();
							s += ", Virtual Set: ";
							s += p.VirtualMemorySize64.ToString();
						_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Debug, s);
					}
				}
				else
				{
					_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Fatal, "WolfSense.exe is NOT running.");

					// get the app install path.
					string sAppPath = (string)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfSense20XX\\Application","ApplicationPath","");
				
					// An empty install path means nothing can be started. The path is used as a
					// prefix, so it must end in a separator for the file name to join.
					if(sAppPath.Length > 0)
					{
						double t = System.DateTime.Now.ToOADate();
						RegistryRelated.WriteRegistryItem("SOFTWARE\\PrineRex\\WolfSense20XX\\UI", "LastTipsLoad", t); // reset this.
						// KILL any existing wolfsense processes
						try
						{
							// Ends a process still holding the PID before starting a new one; a
							// throw because none exists is ignored.
							p = Process.GetProcessById(pid);
							if(p != null) {
								p.Kill();
							}
						}
						catch
						{}

						ProcessStartInfo sinfo = new ProcessStartInfo();

						sinfo.CreateNoWindow = false;
						sinfo.UseShellExecute = false;
						// On Windows the separator is already a backslash, so Replace changes
						// nothing there.
						sinfo.FileName = (sAppPath + "WolfSense.exe").Replace('\\', System.IO.Path.DirectorySeparatorChar);						
						sinfo.WindowStyle = ProcessWindowStyle.Normal;
						
						Process wolfsense = Process.Start(sinfo);

						// This timer ticks on the UI thread, so the five-second wait freezes the
						// form and tray icon while the new process starts.
						Thread.Sleep(5000);

						if(wolfsense != null && wolfsense.Handle != IntPtr.Zero)
						{
							_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Warn, "WolfSense.exe started.");

							_shortStatus = "Logger Monitor: Restarting APP";
							_longStatus = "Logger Monitor System:\n\nWolfSense is Started";
						}
						else
						{
							_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Fatal, "Can not start WolfSense.exe.");
							// Any exception from these calls lands in the outer catch, which logs
							// it and sets the EXCEPTION status.
							p = Process.GetProcessById(pid);
							_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Error, "Killing WolfSense Application.");
							p.Kill();
						}
					}
					else
					{
						_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Fatal, "Application path not found.");
					}
				}
			}
			catch(Exception ex)
			{
				_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Fatal, "Exception" , ex);
				_shortStatus = "Logger Monitor: EXCEPTION";
				_longStatus = "Logger Monitor System:\n\nException: " + ex.Message;
			}

			// Shows whichever status the branches above left.
			notifyIcon1.Text = _shortStatus;

			// Each later check runs one minute after the previous tick finished, not on a fixed
			// schedule.
			this.timerCheckLogger.Interval = 60000; // poll every minute
			this.timerCheckLogger.Enabled = true;
		}

		private void timerMinimizeMe_Tick(object sender, System.EventArgs e)
		{
            timerMinimizeMe.Enabled = false;
			// One-shot: it turns itself off, then hides the form again in case it became visible
			// when first shown after the constructor's Hide.
			this.WindowState = FormWindowState.Minimized;
			this.Hide();
		}

		/// <summary>
		/// Sees if the BLE server is still up...
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timerCheckBLE_Tick(object sender, System.EventArgs e)
		{
			int pid = 0;
			this.timerCheckBLE.Enabled = false;

			bool running = false;
		
			// are we using the ble stuff?
			int ble = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfSense20XX\\Probe", "BLE_ENABLED", 0);

			// With the flag off the timer stays disabled, so BLE checks stop for the rest of this
			// run even if the flag is set later.
			if(ble <= 0)
			{
				this.timerCheckBLE.Enabled = false;
				return; // bail, we're not enabled, so no point in checking for it...				
			}
			
			try
			{
				// get the pid.
				pid = (int)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\BLE", "BLEPID",0);
				if(pid > 0)
				{
					try
					{
						running = !System.Diagnostics.Process.GetProcessById(pid).HasExited;
					}
					catch
					{
						running = false;
					}
				}
				else
				{
					// No BLE PID yet: keep polling every minute without trying a restart.
					timerCheckBLE.Interval = 60000;
					timerCheckBLE.Enabled = true; 
					return;
				}
				
				// Unlike the logger check, no kill is tried here; a PID naming an exited or
				// missing process simply leads to a new server start.
				if(running == false)
				{
					_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Fatal, "BLEServer is NOT running.");

					// get the app install path.
					string sAppPath = (string)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfSense20XX\\Application","ApplicationPath","");
				
					if(sAppPath.Length > 0)
					{
						ProcessStartInfo sinfo = new ProcessStartInfo();

						sinfo.CreateNoWindow = false;
						sinfo.UseShellExecute = false;
                        // The server is started from a BLEServer10 subfolder of the same install
                        // path used for the main program.
                        sinfo.FileName = (sAppPath + "BLEServer10\\WolfSenseBLEServer.exe").Replace('\\', System.IO.Path.DirectorySeparatorChar);
                        sinfo.WindowStyle = ProcessWindowStyle.Normal;
						
						Process bleserver = Process.Start(sinfo);

						Thread.Sleep(5000);

						if(bleserver != null && bleserver.Handle != IntPtr.Zero)
						{
							_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Warn, "BLE Server started.");

							_shortStatus = "Logger Monitor: Restarting BLE Server";
							_longStatus = "Logger Monitor System:\nBLEServer is Started";
						}
						else
						{
							_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Fatal, "Can not start BLEServer.exe.");
						}
					}
					else
					{
						_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Fatal, "Application path not found.");
					}
				}
			}
			catch(Exception ex)
			{
				_errorlog.Log(com.PrineRex.Utilities.WolfErrorLog.ErrorMessageLevel.Fatal, "Exception" , ex);
				_shortStatus = "Logger Monitor: EXCEPTION";
				_longStatus = "Logger Monitor System:\n\nException: " + ex.Message;
			}

			notifyIcon1.Text = _shortStatus;

			this.timerCheckBLE.Interval = 60000; // poll every minute
			this.timerCheckBLE.Enabled = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The timers, tray icon and menu were created on components in
				// InitializeComponent, so disposing it disposes them too.
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.statusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.timerCheckLogger = new System.Windows.Forms.Timer(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.timerMinimizeMe = new System.Windows.Forms.Timer(this.components);
			this.timerCheckBLE = new System.Windows.Forms.Timer(this.components);
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(119, 28);
			// 
			// statusToolStripMenuItem
			// 
			this.statusToolStripMenuItem.Name = "statusToolStripMenuItem";
			this.statusToolStripMenuItem.Size = new System.Drawing.Size(118, 24);
			this.statusToolStripMenuItem.Text = "Status";
			this.statusToolStripMenuItem.Click += new System.EventHandler(this.statusToolStripMenuItem_Click);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.BalloonTipText = "Logger Monitor";
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "notifyIcon1";
			this.notifyIcon1.Visible = true;
			// 
			// timerCheckLogger
			// 
			this.timerCheckLogger.Interval = 30000;
			this.timerCheckLogger.Tick += new System.EventHandler(this.timerCheckLogger_Tick);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(30, 31);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(296, 17);
			this.label1.TabIndex = 1;
			this.label1.Text = "The WolfSense Logger Monitor is initializing...";
			// 
			// timerMinimizeMe
			// 
			this.timerMinimizeMe.Tick += new System.EventHandler(this.timerMinimizeMe_Tick);
			// 
			// timerCheckBLE
			// 
			this.timerCheckBLE.Interval = 10000;
			this.timerCheckBLE.Tick += new System.EventHandler(this.timerCheckBLE_Tick);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(626, 123);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "Logger Monitor";
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
