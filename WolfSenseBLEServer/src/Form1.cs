/*
 * Starts the BLE manager and opens a single-instance named pipe; when a client connects, a worker
 * thread writes the manager's JSON to it every 500 ms, each message ended by a null character. A
 * one-second UI timer polls the BLE registry key under the current user (Enabled, ForceSearch),
 * refreshes the label and tray text, and reopens the pipe once the worker has cleared _running.
 * The same key receives this process's id, a Running flag and a LastWrite heartbeat. _running is
 * shared across threads: the worker clears it to end itself, and the timer sets it back after
 * restarting the pipe.
 */
using com.PrineRex.Shared.BLECore;
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace WolfSenseBLEServer
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Shared with every StatusForm opened from the tray menu; Stop and Start are called here,
		/// on the worker thread and from ExitApp.
		/// </summary>
		public DSII_BLEManager manager = new DSII_BLEManager();

		private Thread? _worker = null;
		
		protected NamedPipeServerStream _namedPipeServer;
		protected StreamReader _streamReader;
		/// <summary>
		/// Worker loops while this is true; once it turns false, the next timer tick disposes and
		/// reopens the pipe and sets it back to true.
		/// </summary>
		private bool _running = true;
		/// <summary>
		/// Compared against the clock so the LastWrite heartbeat is written at most once every 10
		/// minutes.
		/// </summary>
		private DateTime _lastUpdate = DateTime.UtcNow;

		private bool _hasbeenminimized = false;
		/// <summary>
		/// Counts worker iterations without devices and is reset only when it passes 100, so 101
		/// such iterations in total (about 50 s) trigger a manager restart.
		/// </summary>
		private int _noConnectionCounter = 0;
		/// <summary>
		/// Countdowns that let the registry be read only on every fifth timer tick, which is about
		/// every 5 s at the 1000 ms interval.
		/// </summary>
		private int _checkAppRunning = 5;
		private int _checkresearch = 5;

		public Form1()
		{
			InitializeComponent();

			// Runs first so the key exists before SetRunStatus and the BLEPID write below.
			EnsureRegistryExists();

			timerUpdate.Enabled = true;
			// Overrides the 500 ms interval set in InitializeComponent.
			timerUpdate.Interval = 1000;
			_running = true;

			manager.Start();
			StartPipe();


			var p = System.Diagnostics.Process.GetCurrentProcess();
			using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\PrineRex\BLE", true))
			{
				if(key != null) //Probably means OS can't suppoort Registry...
				{
					key.SetValue("BLEPID", p.Id);
				}
			}			


		}
		private void StartPipe()
		{
			try
			{
				// The limit of one server instance means a second process using the same pipe name
				// fails here, and the catch ends that process.
				_namedPipeServer = new NamedPipeServerStream("WolfSenseProbes1", PipeDirection.InOut, 1, PipeTransmissionMode.Byte);
				_streamReader = new StreamReader(_namedPipeServer);
				SetRunStatus(1);

				// ConnectionMade is called back on a thread-pool thread, not the UI thread.
				_namedPipeServer.BeginWaitForConnection(new AsyncCallback(ConnectionMade), null);
			}
			catch
			{
				ExitApp();
			}

		}

		/// <summary>
		/// Creates the key only when it is absent; any error is ignored, and the later writes then
		/// find no key and skip themselves.
		/// </summary>
		private void EnsureRegistryExists()
		{
			try
			{
				{
					var k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\PrineRex\BLE");
					if(k == null)
					{
						k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\PrineRex\BLE");
					}
					else
					{
						k.Close();
					}
				}
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// Four of every five calls return true without reading anything. On the fifth: a missing
		/// Enabled value or an unparsable one gives false, a value above zero gives true, and a
		/// missing key or a non-Windows OS gives true; for example Enabled = 0 makes the next tick
		/// exit the app.
		/// </summary>
		private bool AppShouldStillRun()
		{
			try
			{
				if (--_checkAppRunning > 0) { return true; }
				_checkAppRunning  = 5;

				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					
					using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\PrineRex\BLE"))
					{
						if (key != null)
						{
							var ov = key.GetValue("Enabled");
							if (ov != null)
							{
								return int.Parse(ov.ToString()) > 0;
							}
							else
							{
								return false;
							}

						}
					}
				}
				return true;
			}
			catch
			{
				
			}
			return false;
		}


		/// <summary>
		/// Returns true only on every fifth call and only if ForceSearch is above zero, then writes
		/// 0 back so one request causes one search reset.
		/// </summary>
		private bool ForceSearch()
		{
			bool ret = false;
			try
			{
				if (--_checkresearch > 0) { return false; }
				_checkresearch = 5;

				{

					using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\PrineRex\BLE", true))
					{
						if (key != null)
						{
							var ov = key.GetValue("ForceSearch");
							if (ov != null)
							{
								ret = int.Parse(ov.ToString()) > 0;
								key.SetValue("ForceSearch", 0);
								return ret;
							}
							else
							{
								return false;
							}

						}
					}
				}
				return ret;
			}
			catch
			{

			}
			return ret;
		}

		/// <summary>
		/// Clears BLEPID and Running, stops the manager, then ends the process with code 0, so
		/// nothing after a call to this method runs.
		/// </summary>
		private void ExitApp()
        {
			try
			{
				using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\PrineRex\BLE", true))
				{
					if (key != null) //Probably means OS can't suppoort Registry...
					{
						key.SetValue("BLEPID", 0);
					}
				}
			}
			catch
			{

			}

			timerUpdate.Enabled = false;
			_running = false;
			SetRunStatus(0);
			manager.Stop();
			Environment.Exit(0);
		}

		private void SetRunStatus(int run)
		{
			{
				using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\PrineRex\BLE", true))
				{
					if (key != null) //Probably means OS can't suppoort Registry...
					{
						key.SetValue("Running", run);
					}
				}
			}
		}

		private void UpdateLastWrite()
		{
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\PrineRex\BLE", true))
				{
					if (key != null) //Probably means OS can't suppoort Registry...
					{
						// Stored as an OLE Automation date, a double counting days, written as a
						// string.
						key.SetValue("LastWrite", DateTime.UtcNow.ToOADate().ToString());
					}
				}
			}
			_lastUpdate = DateTime.UtcNow;
		}

		protected void ConnectionMade(IAsyncResult iar)
		{
			if (iar.IsCompleted)
			{
				_worker = new Thread(Worker);
				_worker.Start(); //Kick off sending data to client
				SetRunStatus(1);
			}
		}

		private void timerUpdate_Tick(object sender, EventArgs e)
		{
			if (!AppShouldStillRun())
			{
				ExitApp();
				return;

			}
			if (ForceSearch())
            {
				manager.ResetSearching();
            }



			// Reached after Worker has ended by clearing _running, either after its no-device
			// restart or after a pipe error.
			if (!_running)
			{
				if(_namedPipeServer != null)
				{
					_namedPipeServer.Close();
				}
				
				_namedPipeServer.Dispose();
				_namedPipeServer = null;
				_running = true;
				lblStatus.Text = "System Restarting....";
				notifyIcon1.Text = lblStatus.Text;
				StartPipe();

			}
			else
			{
				
				string description = "";
				var status = manager.ThreadStatus;

				if (status == DSII_BLEManager.ThreadStatusTypes.Searching)
				{
					description = "Searching...";
				}
				if (status == DSII_BLEManager.ThreadStatusTypes.Error)
				{
					description = "Error!";
				}
				if (status == DSII_BLEManager.ThreadStatusTypes.Running)
				{
					description = "Running...";
				}
				if (status == DSII_BLEManager.ThreadStatusTypes.Stopped)
				{
					description = "Stopped!";
				}
				
				// For example, status Running with two devices shows "Running... 2 devices
				// connected."
				if (manager.ConnectedDevices != null && manager.ConnectedDevices.Count() > 0)
				{
					description += " ";
					description += manager.ConnectedDevices.Count().ToString();
					description += " devices connected.";
					if (status == DSII_BLEManager.ThreadStatusTypes.Running)
					{
						if ((DateTime.UtcNow - _lastUpdate).TotalMinutes >= 10)
						{
							UpdateLastWrite();
						}
					}
				}
				notifyIcon1.Text = description;
				lblStatus.Text = description;
			}
			// Only the first tick minimizes the form, which Form1_Resize then hides to the tray.
			if (!_hasbeenminimized)
			{
				WindowState = FormWindowState.Minimized;
				_hasbeenminimized = true;
			}
		}
		/// <summary>
		/// Ends its loop when _running turns false, then disposes the pipe; an exception such as a
		/// closed pipe also clears _running, and in both cases the timer rebuilds the pipe.
		/// </summary>
		private void Worker()
		{
			try
			{
				StreamWriter writer = new StreamWriter(_namedPipeServer);

				while (_running)
				{
					if (manager.ConnectedDevices != null && manager.ConnectedDevices.Count() > 0)
					{
						var json = manager.GetThreadSafeJSON();
						if(json != null)
						{
							writer.Write(json);
							writer.Write('\x0000'); //Null terminator.
							writer.Flush();
							try { _namedPipeServer.WaitForPipeDrain(); } catch (PlatformNotSupportedException) { } //Wait until CBX app is done reading (Mono cannot wait).
						}
						
					}
					else
					{
						if (++_noConnectionCounter > 100)
						{
							_noConnectionCounter = 0;
							// Restarts the manager and stops this worker, so the client has to
							// reconnect to the new pipe.
							manager.Stop();
							Thread.Sleep(1000);
							manager.Start();
							_running = false; //Stops thread Worker().
						}
					}
					Thread.Sleep(500);
					
				}
				_namedPipeServer.Dispose();
			}
			catch (Exception ex)
			{
				//Pipe may have gotton closed...
				_running = false; //Stops thread worker().
			}
		}

		private void shutDownServerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Cancel is the default button, and only Yes shuts the server down.
			var r = MessageBox.Show("Shut down BLE Server... Are you sure? You will no longer be able to connect to PrineRex Probes.", "Confirm", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
			if(r == DialogResult.Yes)
            {
				ExitApp();
            }
		}

		private void Form1_Resize(object sender, EventArgs e)
		{
			if(this.WindowState == FormWindowState.Minimized)
            {
				this.Hide();
				notifyIcon1.Visible = true;
            }
		}

		private void statusToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Each click opens another window that reads the same manager.
			StatusForm frm = new StatusForm(this.manager);
			frm.Show();
		}
	}
}
