/*
 * A modal dialog that runs an ordered list of probe-search steps. The constructor builds that list
 * once from platform checks and registry flags, always starting with Start and ending with
 * Complete. A background worker walks _probeticker through the list and, for each step, asks the
 * core processor to set up ports, find probes of a given id or type, or load probe data. A Windows
 * Forms timer on the UI thread polls _currentstep, appends a progress line when the step changes,
 * starts the worker when none is marked running, and closes with OK after Complete once the worker
 * has exited. Cancel clears _threadrunning, waits for _threadalive to drop, re-initializes probes
 * and closes with Cancel.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;
using System.Threading;
using com.PrineRex.WolfSenseUserInterface;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for Discovery.
	/// </summary>
	public class Discovery : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
		/// <summary>
		/// Each value names one search step. Steps run in the order they are added to
		/// _probestosearch, not in enum order, and a step may be added more than once.
		/// </summary>
		private enum FindProcess
		{
			Start, AV101,
			DS1, DSII_Find, DSII_Load,
			PC3016,
			PC4000,
            FM801,
			BLE,
		    ASRH2,
			Complete
		};

		#region ACTIONDLG
		private WolfActionProcessor	_actionprocessor = null;
		public WolfActionProcessor WolfActionProcessor
		{
			set { _actionprocessor = value; }
		}

		/// <summary>
		/// Starts at Complete so the first tick sees a change: _currentstep defaults to Start, the
		/// first enum value, and its progress text gets written.
		/// </summary>
		FindProcess _laststep = FindProcess.Complete;

		/// <summary>
		/// This is the command that sets up our windows properly. 
		/// </summary>
		public void SetupWolfDialog()
		{
			// The form is enlarged before SetWorkingClientSize, because that call sizes the panel
			// from the form's current ClientSize.
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetButtonText(btnCancel, WolfFormStyles.ButtonText.Cancel, false);
			LayoutGrid l = new LayoutGrid(this, panelWolfDialog, 9, 1);
			l.Buttons.AddButton(btnCancel);
			l.CreateLayoutGrid();

			l.PositionControl(multiPlatformTextDisplayProbe,
				LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Sextuple, LayoutGrid.FontSizeMode.Normal);

			l.PositionControl(multiPlatformTextDisplayInstructs,
				LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.Normal);

			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

			// This overrides the designer's 400 ms so the first tick comes after 2 s; each tick
			// then reschedules itself at 200 ms.
			timerProcess.Interval = 2000;
			timerProcess.Enabled = true;

			string instr = 
			"To select or deselect probes and meters to scan for, use SELECT PROBES under the PROBE MENU.";
			WolfRegistry r = new WolfRegistry("Probe");
			bool searchbt = r.GetRegistryBool("lookforBTprobes", false);
			// This text stays visible until the timer hides it, once the worker has passed more
			// than five steps.
			multiPlatformTextDisplayInstructs.Text = instr;
		}

		#endregion


		#region GUI EVENTS
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.Button 
			btnCancel;
		private com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay 
			multiPlatformTextDisplayProbe;
		private System.Windows.Forms.Timer 
			timerProcess;
		/// <summary>
		/// Type codes the worker sends in the "type" parameter of FindProbes for the type-based
		/// search steps.
		/// </summary>
		public const int PROBE_GW3016 = 35;
		public const int PROBE_AV101 = 40;
        public const int PROBE_FM801 = 41;
		public const int PROBE_GWPC_3500 = 43;
		public const int PROBE_GWPC_4000 = 44;
		public const int PROBE_GWMETONE = 46;
		public const int PROBE_HYT271 = 42;
	    public const int PROBE_BLEPROBE = 48;

		private WolfCaptionBar _wolfcaptionbar;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Written by the worker under _commandlock and read by the timer on the UI thread.
		/// </summary>
		private FindProcess			_currentstep;
		/// <summary>
		/// Holds boxed FindProcess values, which the worker casts back by index.
		/// </summary>
		private ArrayList			_probestosearch = new ArrayList();
		/// <summary>
		/// Holds the progress lines so far; the whole string is shown again on every step change.
		/// </summary>
		private String				searchInfo = "";
		/// <summary>
		/// Index into _probestosearch. Only the worker advances it, after a step's call returns.
		/// </summary>
		private int					_probeticker = 0;
		private Object _commandlock = new object();
		private bool _ds1labeled = false;
		private bool _ds2labeled = false;
		private Thread _workerthread = null;
		/// <summary>
		/// Set by the timer when it starts the worker. Cleared by Cancel or by the worker to end
		/// the loop.
		/// </summary>
		private bool _threadrunning = false;
	    private bool _BLEenaled;
	    /// <summary>
	    /// Set by the worker while it runs, so Cancel knows when to stop waiting.
	    /// </summary>
	    private bool _threadalive = false;
		/// <summary>
		/// Written by the worker thread and read by the timer, so it is marked volatile.
		/// </summary>
		private volatile bool _probesinitialized = false;
		private MultiPlatformTextDisplay multiPlatformTextDisplayInstructs;

		/// <summary>
		/// The add order below is the run order. Example: a laptop with SCAN_DS2 unset (default
		/// true) and every other flag false gives Start, DSII_Find, DSII_Load, AV101, Complete.
		/// </summary>
		public Discovery(WolfActionProcessor ap)
		{
			_actionprocessor = ap;
			// InitializeComponent must run first because SetupWolfDialog uses the controls it
			// creates. The Text set afterwards replaces the designer title.
			InitializeComponent();
			SetupWolfDialog();
			Text = "Probe and Meter Discovery";

			_probestosearch.Add(FindProcess.Start);

            WolfRegistry r = new WolfRegistry("Probe");
			if (r.GetRegistryBool("SCAN_DS1", false))
			{
				// DS1 is added twice, so FindProbes for it runs on two consecutive worker passes;
				// _ds1labeled keeps its progress line from repeating.
				_probestosearch.Add(FindProcess.DS1);
				_probestosearch.Add(FindProcess.DS1);
			}
			if (_actionprocessor.DevicePlatform != Platform.PriredorHH)
			{
				if (r.GetRegistryBool("SCAN_DS2", true))
				{
					_probestosearch.Add(FindProcess.DSII_Find);
					_probestosearch.Add(FindProcess.DSII_Load);
				}
			}
			if (_actionprocessor.DevicePlatform == Platform.WolfSenseLaptop)
			{
				_probestosearch.Add(FindProcess.AV101);
			}

		    if (_actionprocessor.DevicePlatform == Platform.WolfSenselight)
		    {
                _probestosearch.Add(FindProcess.AV101);
            }

            //Check to see if this is the first time in the laptop, so registry for LDP is null
		    int valLDP = (int)RegistryRelated.GetRegistryItem(@"SOFTWARE\PrineRex\WolfCore\Probe", "LDP", 0);
            //If it is still zero, just over-write the settings in the registry for SCAN_AV101 to false
            if (valLDP <= 0)
            {
                // This runs before SCAN_AV101 is read below, so a missing or zero LDP value turns
                // that step off even if the flag was set. A laptop or light device still gets its
                // own AV101 step above.
                r.WriteRegistryItem("SCAN_AV101", false);
            }

		    if (r.GetRegistryBool("SCAN_ASRH2", false))
		    {
		        _probestosearch.Add(FindProcess.ASRH2);
		    }

            if (r.GetRegistryBool("SCAN_AV101", false))
            {
                _probestosearch.Add(FindProcess.AV101);
            }

		    // BLE needs both flags. _BLEenaled also makes the Start step's tick launch the BLE
		    // server.
		    if (r.GetRegistryBool("SCAN_BLE", false) &&r.GetRegistryBool("BLE_ENABLED", false))
		    {
                _probestosearch.Add(FindProcess.BLE);
		        _BLEenaled = true;
            }
			// FM801, PC3016 and PC4000 are considered only when external probes are allowed.
			if (PlatformCapabilities.ExternalProbesAllowed)
            {
                if (r.GetRegistryBool("SCAN_FM801", false))
                {
                    _probestosearch.Add(FindProcess.FM801);
                }

				if (r.GetRegistryBool("SCAN_PC3016", false))
				{
					_probestosearch.Add(FindProcess.PC3016);
				}
				if (r.GetRegistryBool("SCAN_PC4000", false))
					{
						_probestosearch.Add(FindProcess.PC4000);
					}
            }
			// Complete must be last: the worker stops on it and the timer closes the dialog on it.
			_probestosearch.Add(FindProcess.Complete);
		}

		/// <summary>
		/// Clean up any resources that we were using.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// This happens when we press cancel. We handle it differently, because
		/// if found probes exist, we still dont want to continue. If a probe has been 'found', but
		/// not yet finalized, we check here to see if a probe is 'found', but not finalized.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		    // Disabling the button keeps a second click from re-entering while the wait loop below
		    // pumps messages.
		    btnCancel.Enabled = false;
            _threadrunning = false;
			multiPlatformTextDisplayInstructs.Text = "Cancelling...";
			DateTime dt = DateTime.Now;
			TimeSpan ts = new TimeSpan();
			// Stopping the timer keeps it from starting a new worker, since _threadrunning is now
			// false, or from closing with OK during the wait.
			timerProcess.Enabled = false;

			double timeout = 10;
			if (_workerthread != null)
			{
				
				// Pumps UI messages for up to the timeout while waiting for the worker to clear
				// _threadalive, re-clearing _threadrunning on each pass.
				do
				{
				
					_threadrunning = false;
					Application.DoEvents();
					ts = DateTime.Now - dt;
				} while (_threadalive && ts.Seconds < timeout);
			}
			// if we tried for a certain amount of time and still didint die, kill it


			if (ts.Seconds >= timeout)
			{
				_workerthread.Abort();
				_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "InitializeProbes", null);
			}
			else
			{
				_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "InitializeProbes", null);
			}
			

			// Setting DialogResult closes the modal dialog and reports Cancel to its caller.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// This routine runs slightly slower than the worker thread, but the screen updates are
		/// done here. The search and screen update are in different threads, so the screen
		/// is only touched from this timer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timerProcess_Tick(object sender, System.EventArgs e)
		{
			// The timer is stopped while the tick runs, so its own DoEvents and Sleep cannot start
			// a nested tick. It is re-enabled at the end, or in the Complete wait branch.
			timerProcess.Enabled = false;
			Application.DoEvents();
			Thread.Sleep(100);

			// Hides the instruction text and hands its height to the progress display.
			if (_probeticker > 5)
			{
				multiPlatformTextDisplayInstructs.Visible = false;
				multiPlatformTextDisplayProbe.Height += multiPlatformTextDisplayInstructs.Height;
			}
			// if we switched states, set our text
			if (_currentstep != _laststep)
			{
				if (_currentstep == FindProcess.Start)
				{
					// Start assigns rather than appends, which resets the progress text.
					searchInfo = "Adding Probe Ports...";
					if (new WolfRegistry("Probe").GetRegistryBool("lookforBTprobes", false))
						searchInfo += "\r\nAdding Bluetooth Ports...";
				    // Sets the BLE Enabled registry value to 1, then launches the BLE server
				    // executable. It is looked for in BLEServerPath10, else in the BLEServer10
				    // folder under ApplicationPath; if both are empty, nothing starts.
				    if (_BLEenaled)
				    {
				        searchInfo += "\r\nInitializing BLE System...";
                        try
				        {
				            RegistryRelated.CreateKey(@"SOFTWARE\PrineRex\BLE");

				            RegistryRelated.WriteRegistryItem(@"SOFTWARE\PrineRex\BLE", "Enabled", 1);


				            string bles = (string)  RegistryRelated.GetRegistryItem(@"SOFTWARE\PrineRex\WolfSense20XX\Application", "BLEServerPath10", "");
				            if (bles.Length > 0)
				            {
				                ProcessStartInfo ps = new ProcessStartInfo();
				                ps.CreateNoWindow = false;
				                ps.UseShellExecute = false;
				                // A trailing backslash is ensured before the file name is
				                // appended; separators are then converted for the running
				                // platform.
				                if (!bles.EndsWith(@"\")) bles += @"\";
				                bles += "WolfSenseBLEServer.exe";
				                ps.FileName = bles.Replace('\\', System.IO.Path.DirectorySeparatorChar);
				                ps.WindowStyle = ProcessWindowStyle.Normal;

				                System.Diagnostics.Process.Start(ps);
				                Application.DoEvents();
                            }
				            else
				            {
				                bles = (string) RegistryRelated.GetRegistryItem(@"SOFTWARE\PrineRex\WolfSense20XX\Application", "ApplicationPath","");
				                {
				                    if (bles != null && bles.Length > 0)
				                    {

				                        if (!bles.EndsWith(@"\")) bles += @"\";
				                        bles += @"BLEServer10\WolfSenseBLEServer.exe";
				                        ProcessStartInfo ps = new ProcessStartInfo();
				                        ps.CreateNoWindow = false;
				                        ps.UseShellExecute = false;
				                        ps.FileName = bles.Replace('\\', System.IO.Path.DirectorySeparatorChar);
				                        ps.WindowStyle = ProcessWindowStyle.Normal;
				                        System.Diagnostics.Process.Start(ps);
				                        Application.DoEvents();
				                    }
				                }
				            }
				        }
				        catch
				        {
				            // Any failure while starting BLE is logged as an alert, and the search
				            // goes on without it.
				            _actionprocessor.ErrorLogger.Log(WolfErrorLog.ErrorMessageLevel.Alert, "BLE System Start Fail");
                        }
				    }
                }
				if (_currentstep == FindProcess.DS1)
				{
					if (!_ds1labeled)
					{
						if (this._actionprocessor.DevicePlatform == Platform.PriredorHH)
							searchInfo += "\r\nFinding Airspeed Probe...";
						else
							searchInfo += "\r\nFinding DirectSense Probes...";
					}
					_ds1labeled = true;
				}
				if (_currentstep == FindProcess.DSII_Find)
				{
					if (!_ds2labeled)
						searchInfo += "\r\nFinding DirectSenseII Probes...";
					_ds2labeled = true;
				}
				// Unlike the find steps, DSII_Load has no label flag, so its line is appended each
				// time it becomes current.
				if (_currentstep == FindProcess.DSII_Load)
				{
					searchInfo += "\r\nDownloading SmartSensor Data...";
				}
				if (_currentstep == FindProcess.AV101)
				{
					searchInfo += "\r\nFinding DeltaP, DeltaT, Barometric Probes...";
				}
				if (_currentstep == FindProcess.FM801)
				{
					searchInfo += "\r\nFinding Formaldehyde Meters...";
				}
				if (_currentstep == FindProcess.PC3016)
				{
					searchInfo += "\r\nFinding PC-3016 Particulate Meters...";
				}
				if (_currentstep == FindProcess.PC4000)
				{
					searchInfo += "\r\nFinding PC-3000/4000/5000 Particulate Meters...";
				}
			    if (_currentstep == FindProcess.ASRH2)
			    {
			        searchInfo += "\r\nFinding AS-RH2 Temp/RH Probes...";
                }

	


				multiPlatformTextDisplayProbe.Text = searchInfo;
				// _laststep is set under the same lock the worker takes when it changes
				// _currentstep.
				lock(_commandlock)
					_laststep = _currentstep;
			}

		// Reaching Complete closes the dialog with OK once the worker has exited. The probes are
		// initialized here only if the worker did not already initialize them.
		if (_currentstep == FindProcess.Complete)
		{
			if (_workerthread != null && _workerthread.IsAlive)
			{
				timerProcess.Enabled = true;
				return;
			}
			if (!_probesinitialized)
				_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "InitializeProbes", null);
			DialogResult = DialogResult.OK;
			return;
		}


		else
		{
			// Starts the worker on the first tick that is not on Complete. Background status means
			// the thread does not keep the process alive, and _threadrunning blocks a second
			// start.
			if (!_threadrunning)
			{
				_workerthread = new Thread(new ThreadStart(WorkerThread));
				_workerthread.Priority = ThreadPriority.AboveNormal;
				_workerthread.IsBackground = true;
				_workerthread.Start();
				_threadrunning = true;
			}
		}
			timerProcess.Interval = 200; // ms
			timerProcess.Enabled = true;
		}
			

		// stuff in here takes time. It runs in a different thread.
		private void WorkerThread()
		{
			try
			{
			    // Lets Cancel's wait loop see that the worker is still running.
			    _threadalive = true;
				// go until it is done
				do
				{
					// 100 ms pause before each step.
					Thread.Sleep(100);
                    if (_probeticker <= _probestosearch.Count)
                    {
                        lock (_commandlock)
                            _currentstep = (FindProcess)_probestosearch[_probeticker];
                    }
					// A fresh Parameters object per pass, so keys added for one step never reach
					// another step's call.
					Parameters p = new Parameters();
					if (_currentstep == FindProcess.Start)
					{
						// Start goes through Execute, not SafeFunctionCall, to set up the probe
						// ports before any search.
						_actionprocessor.Execute("probe", "setupports", null, null);
					}
					#region DS Find
					if (_currentstep == FindProcess.DS1)
					{
						// On PriredorHH the DS1 step searches with probe id 99 instead of 1.
						if (this._actionprocessor.DevicePlatform == Platform.PriredorHH)
							p.Add("probeid", 99);
						else
							p.Add("probeid", 1);    // VM = 1 direct mk2 =2
						p.Add("type",  0); 
						_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "FindProbes", p);
					}
					if (_currentstep == FindProcess.DSII_Find)
					{
						// DSII_Find differs from the non-PriredorHH DS1 search only in the probe
						// id it sends.
						p.Add("probeid", 13);    // VM = 1 direct mk2 =2
						p.Add("type",  0);
						_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "FindProbes", p);
					}
					if (_currentstep == FindProcess.DSII_Load)
					{
						// LoadProbes gets the empty Parameters created above.
						_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "LoadProbes", p);
					}
					#endregion
					if (_currentstep == FindProcess.AV101)
					{
						// Type-based searches send probe id 0 together with a PROBE_ type code.
						p.Add("probeid", 0);   // obsolete
						p.Add("type",	PROBE_AV101);
						_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "FindProbes", p);
					}
					if (_currentstep == FindProcess.BLE)
					{
						p.Add("probeid", 0);   // obsolete
						p.Add("type",	PROBE_BLEPROBE);
						_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "FindProbes", p);
					}
                    
					if (_currentstep == FindProcess.PC3016)
					{
						p.Add("probeid", 0);   // obsolete
						p.Add("type", PROBE_GW3016);
						_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "FindProbes", p);
					}
					if (_currentstep == FindProcess.PC4000)
					{
						p.Add("probeid", 0);   // obsolete
						p.Add("type", PROBE_GWPC_4000);
						_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "FindProbes", p);
					}
					if (_currentstep == FindProcess.FM801)
					{
						p.Add("probeid", 0);   // obsolete
						p.Add("type", PROBE_FM801);
						_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "FindProbes", p);
					}
                    //Find the as-rh2 temp reh sensor
				    if (_currentstep == FindProcess.ASRH2)
				    {
				        p.Add("probeid", 0); // obsolete
				        p.Add("type", PROBE_HYT271);
				        _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "FindProbes", p);
                    }
					// done
					if (_currentstep == FindProcess.Complete)
					{
						// The worker returns here without clearing _threadrunning; a Cancel pressed
						// meanwhile does not wait for it.
						_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "InitializeProbes", null);
						// Tells the timer that probes are already initialized, so it does not call
						// InitializeProbes again.
						_probesinitialized = true;
						_threadalive = false;
						return;
					}
					// The ticker moves only after the step's call returns, so the timer's label
					// for a step lags by up to one poll.
					_probeticker ++;
				} while (_threadrunning && _currentstep != FindProcess.Complete);
				// Reached when Cancel clears _threadrunning between steps.
				_threadrunning = false;
			    _threadalive = false;
			}
			catch (Exception)
			{
				// On any exception, Complete is forced so the next tick closes with OK. Because
				// _probesinitialized stays false, the timer calls InitializeProbes itself.
				_currentstep = FindProcess.Complete;
				_threadrunning = false;
			}
		}
	

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.multiPlatformTextDisplayInstructs = new com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay();
            this.btnCancel = new System.Windows.Forms.Button();
            this.multiPlatformTextDisplayProbe = new com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay();
            this.timerProcess = new System.Windows.Forms.Timer(this.components);
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplayInstructs);
            this.panelWolfDialog.Controls.Add(this.btnCancel);
            this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplayProbe);
            this.panelWolfDialog.Location = new System.Drawing.Point(12, 14);
            this.panelWolfDialog.Margin = new System.Windows.Forms.Padding(4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(350, 412);
            this.panelWolfDialog.TabIndex = 0;
            // 
            // multiPlatformTextDisplayInstructs
            // 
            this.multiPlatformTextDisplayInstructs.Location = new System.Drawing.Point(40, 151);
            this.multiPlatformTextDisplayInstructs.Name = "multiPlatformTextDisplayInstructs";
            this.multiPlatformTextDisplayInstructs.Size = new System.Drawing.Size(271, 111);
            this.multiPlatformTextDisplayInstructs.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(78, 350);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(94, 36);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // multiPlatformTextDisplayProbe
            // 
            this.multiPlatformTextDisplayProbe.Location = new System.Drawing.Point(40, 45);
            this.multiPlatformTextDisplayProbe.Margin = new System.Windows.Forms.Padding(5);
            this.multiPlatformTextDisplayProbe.Name = "multiPlatformTextDisplayProbe";
            this.multiPlatformTextDisplayProbe.Size = new System.Drawing.Size(271, 111);
            this.multiPlatformTextDisplayProbe.TabIndex = 0;
            // 
            // timerProcess
            // 
            this.timerProcess.Interval = 400;
            this.timerProcess.Tick += new System.EventHandler(this.timerProcess_Tick);
            // 
            // Discovery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(378, 431);
            this.Controls.Add(this.panelWolfDialog);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Discovery";
            this.Text = "Probe Discovery";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion


		#endregion
	}
}
