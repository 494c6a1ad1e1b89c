/*
 * Runs a timed trend log, or only shows live readings, from a modal dialog driven by
 * timerUpdate_Tick. In StartLog mode the ticks check once that a location exists and wait until
 * the probe status check passes. They then start the logger and show elapsed time and readings
 * until the target length passes, then stop the log. DisplayReadingsOnly mode only shows the
 * header, elapsed time and readings. The dialog ends with OK when the log stops or the user
 * finishes, Cancel on a failed location check or a switch to manual, and Abort when a started
 * logger is no longer running.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;
using static com.PrineRex.Utilities.International;

namespace com.PrineRex.WolfSenseUserInterface
{
public class WaitWhileLogging : Form, IWolfDialog, IActionDialog
{
	//////////////////
	// Controls
	//////////////////

	private System.ComponentModel.IContainer components = null;
	private System.Windows.Forms.Panel panelWolfDialog;
	private System.Windows.Forms.Timer timerUpdate;
	private MultiPlatformTextDisplay multiPlatformTextDisplay1;
	private System.Windows.Forms.LinkLabel linkLabelManual;
	private System.Windows.Forms.LinkLabel linkLabelAbort;


	//////////////////
	// Enums
	//////////////////

	public enum OpMode
	{
		StartLog = 0,
		DisplayReadingsOnly = 1
	};


	//////////////////
	// Data Items
	//////////////////

	OpMode _opmode;

	string _headmessage = "";
	/// <summary>
	/// Left unset it stays TimeSpan.Zero, so a running log is stopped on the first tick that finds
	/// it running.
	/// </summary>
	TimeSpan _targetlength;
	/// <summary>
	/// Reset when the logger start command succeeds, so in StartLog mode elapsed time counts from
	/// that moment.
	/// </summary>
	DateTime _startedate = DateTime.Now;

	private WolfCaptionBar _wolfcaptionbar;

	WolfActionProcessor _actionprocessor = null;
	public WolfActionProcessor WolfActionProcessor
	{
		set
		{ 
			this._actionprocessor = value;
		} 
	}

	/// <summary>
	/// _loggercommandsent tells a logger not yet started from one that was started and has stopped;
	/// _onetimelocationcheck limits the location check to the first tick.
	/// </summary>
	bool _loggercommandsent = false;
	bool _onetimelocationcheck = false;


	/// <summary>
	/// Takes whole seconds as text, e.g. "90" gives 00:01:30; any parse failure sets one hour.
	/// </summary>
	public string TargetLength_secs
	{
		set
		{
			try
			{
				int s = Int32.Parse(value);
				this._targetlength = new System.TimeSpan(0, 0, s);
			}
			catch
			{
				this._targetlength = new System.TimeSpan(1, 0, 0);
			}
		}
	}

	/// <summary>
	/// Constructor will trigger logging if op mode == StartLog.
	/// </summary>
	public WaitWhileLogging(WolfActionProcessor ap, OpMode opmode, string mess)
	{
		this._headmessage = mess;
		_opmode = opmode;
		_actionprocessor = ap;
		InitializeComponent();

		// The later SetupWolfDialog replaces the Manual link text, and the mode checks below
		// replace "Cancel" with "Stop" or "Next >>".
		linkLabelAbort.Text = "Cancel";
		linkLabelManual.Text = "Manual";

		this.SetupWolfDialog();

		// Kept hidden until the logger start command succeeds in a tick.
		linkLabelManual.Visible = false;
		if (opmode == OpMode.StartLog)
			linkLabelAbort.Text = "Stop";

		if (opmode == OpMode.StartLog)
		{
			this.multiPlatformTextDisplay1.Text = "Please wait while logger initializes.";
		}
		else
		{
			this.multiPlatformTextDisplay1.Text = "Please wait while readings initialize.";
			linkLabelAbort.Text = "Next >>";
			linkLabelManual.Visible = false;
		}

		// First tick after 3 seconds; ticks that show readings switch to 10 seconds.
		int refreshint = 3000;
		this.timerUpdate.Interval = refreshint;
		this.timerUpdate.Enabled = true;
	}

	public void SetupWolfDialog()
	{
		WolfFormStyles.SetStyle(this);
		WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
		WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);

		_wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

		// Places the text display across the full width on its own row, then the Manual link on
		// the left and the Abort link on the right of the next row.
		LayoutGrid lg = new LayoutGrid(this, this.panelWolfDialog, 9, 8);
		lg.CreateLayoutGrid();
		lg.PositionControl(this.multiPlatformTextDisplay1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Sextuple, LayoutGrid.FontSizeMode.Normal);
		lg.PositionControl(this.linkLabelManual, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Six, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Left);
		lg.PositionControl(this.linkLabelAbort, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Right);

		this.linkLabelManual.Text = "Switch to Manual Log";
	}
 

	/// <summary>
	/// Wired to Closing in InitializeComponent so no tick runs once the dialog is closing.
	/// </summary>
	private void LEEDTest_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		this.timerUpdate.Enabled = false;
	}

	private void timerUpdate_Tick(object sender, EventArgs e)
	{
		// Disabled on entry and re-enabled only at the end; every branch that sets a DialogResult
		// returns first, leaving the timer off.
		this.timerUpdate.Enabled = false;

		System.TimeSpan elapsedtime = System.DateTime.Now - _startedate;
		
		//
		// start log
		//
		if (_opmode == OpMode.StartLog)
		{
			string missingdatamess = "";

			// check location just once.
			if (!_onetimelocationcheck)
			{
				_onetimelocationcheck = true;
				if (!this._actionprocessor.LoggerControl.CheckLocationExists(true, StartLogMode.Trend, out missingdatamess))
				{
					timerUpdate.Enabled = false;
					this.multiPlatformTextDisplay1.Text = "Logging has been cancelled.";
					linkLabelManual.Enabled = false;
					this.DialogResult = DialogResult.Cancel;
					return;
				}
			}
            
			// The probe check comes before any logger check, so while probes are not stable the
			// waiting text and readings show even if the logger is already running.
			if (this._actionprocessor.LoggerControl.CheckProbeStatus(false, true, out missingdatamess) == false)
			{
				this.multiPlatformTextDisplay1.Text = "Logging will start when all parameters are stabilized.\r\n\r\n" + GetReadings();
			}
			else if (!this._actionprocessor.LoggerControl.IsLoggerRunning() && this._loggercommandsent == true)
			{
				// logger error
				timerUpdate.Enabled = false;
				this.multiPlatformTextDisplay1.Text = "The logger has stopped due to an error.";
				linkLabelManual.Enabled = false;
				this.DialogResult = DialogResult.Abort;
				return;
			}
			else if (this._actionprocessor.LoggerControl.IsLoggerRunning())
			{
				//logger is running
				if ((elapsedtime.TotalSeconds > this._targetlength.TotalSeconds))
				{
					// time has already been reached. send stop...
					if (this._actionprocessor.StopLog() == true)
					{
						// Reached once logging has run past the target, e.g. after 3600 seconds
						// for a one-hour target, and StopLog succeeded.
						timerUpdate.Enabled = false;
						this.DialogResult = DialogResult.OK;
						return;
					}
					else
					{
						// unable to stop?
						string tmessdd = this._headmessage + "\r\nElapsed time = " + StringRelated.FormatUnEvenSpan_ConciseHM(elapsedtime) + ".\r\nTarget is " + StringRelated.FormatEvenSpan_short(this._targetlength) + ".\r\n\r\n";
						string exdata = GetReadings(); 
						this.multiPlatformTextDisplay1.Text = tmessdd + exdata;
						// When StopLog fails the normal running text is shown and the stop is
						// retried on every 10-second tick.
						this.timerUpdate.Interval = 10000;
					}
				}
				else
				{
					// normal sensor reading... 
					string tmessd = this._headmessage + "\r\nElapsed time = " + StringRelated.FormatUnEvenSpan_ConciseHM(elapsedtime) + ".\r\nTarget is " + StringRelated.FormatEvenSpan_short(this._targetlength) + ".\r\n\r\n";
					string exd = GetReadings();
					this.multiPlatformTextDisplay1.Text = tmessd + exd;
					this.timerUpdate.Interval = 10000;
				}
			}
			else
			{
				// On failure the interval is unchanged, so the start is retried on the next tick.
				if (this._actionprocessor.Execute("logger", "starttrendlog", "checkandexecute", "") == true)
				{
					this._startedate = DateTime.Now;
					this.multiPlatformTextDisplay1.Text = "Logger started.";
					linkLabelManual.Visible = true;
					// From here a logger that is no longer running is treated as an error and ends
					// the dialog with Abort.
					this._loggercommandsent = true;
				}
				else
				{
					this.multiPlatformTextDisplay1.Text = "Unable to start logger.";

				}
			}
		}
		//
		// just display readings, no logging commands...
		//
		else
		{
			// Same display as a running log, without the target line.
			string tmmess = this._headmessage + "\r\nElapsed time = " + StringRelated.FormatUnEvenSpan_ConciseHM(elapsedtime) +  ".\r\n\r\n";
			string exdata = GetReadings();
			this.multiPlatformTextDisplay1.Text = tmmess + exdata;
			this.timerUpdate.Interval = 10000;
		}
		
		this.timerUpdate.Enabled = true;
	}

	/// <summary>
	/// Asks the core for full readings, then joins the decoded friendly readings one per line with
	/// a trailing line break; any exception gives an empty string, so the header is shown alone.
	/// </summary>
	string GetReadings()
	{
		string data = "";
		try
		{
			this._actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "RequestFullReadings", null);
			ProbeReadingsDecode probereadings = new ProbeReadingsDecode(this._actionprocessor.GetReadingThreadData_MostRecentFull(), true); // important: only the MostRecentFull is as it was requested this method...
			string[] displayReadings = probereadings.FriendlyReadings;
			foreach (string r in displayReadings)
			{
				data += r;
				data += "\r\n";
			}
		}
		catch
		{
			data = "";
		}
		return data;
	}


	private void DoAbort()
	{
		// In StartLog mode nothing happens unless the user confirms; on Yes the timer stops, a
		// running logger is stopped and the dialog closes with OK whatever StopLog returns.
		if (this._opmode == OpMode.StartLog)
		{
			DialogResult res = WolfMessageBox.DisplayMessage(this, "Are you sure you want to stop the logger?", "Cancel", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
			if (res == DialogResult.Yes)
			{
				timerUpdate.Enabled = false;
				if (this._actionprocessor.LoggerControl.IsLoggerRunning())
				{
					this._actionprocessor.StopLog();
				}
				this.DialogResult = DialogResult.OK;
			}
		}
		else
		{
			timerUpdate.Enabled = false;
			this.DialogResult = DialogResult.OK;
		}
	}

	#region ControlEvents

	private void linkLabelAbort_Click(object sender, EventArgs e)
	{
		this.DoAbort();
	}

	private void linkLabelManual_Click(object sender, EventArgs e)
	{
		// Switching to manual closes with Cancel without stopping the logger, so logging continues
		// after the dialog.
		if (this._opmode == OpMode.StartLog)
		{
			 DialogResult res = WolfMessageBox.DisplayMessage(this, "If you exit the test, logging will continue and will not automatically stop. You will also have to manually re-enable hidden parameters using the Select Parameter menu. Are you sure you want to switch to manual logging mode?", "Manual", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
			if (res == DialogResult.Yes)
			{
				timerUpdate.Enabled = false;
				this.DialogResult = DialogResult.Cancel;
			}
		}
		else
		{
			timerUpdate.Enabled = false;
			this.DialogResult = DialogResult.OK;
		}
	}

	#endregion

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	private void InitializeComponent()
	{
		this.panelWolfDialog = new System.Windows.Forms.Panel();
		this.multiPlatformTextDisplay1 = new MultiPlatformTextDisplay();
		this.timerUpdate = new System.Windows.Forms.Timer();
		this.linkLabelAbort = new System.Windows.Forms.LinkLabel();
		this.linkLabelManual = new System.Windows.Forms.LinkLabel();
		this.panelWolfDialog.SuspendLayout();
		this.SuspendLayout();
		// 
		// panelWolfDialog
		// 
		this.panelWolfDialog.Controls.Add(this.linkLabelManual);
		this.panelWolfDialog.Controls.Add(this.linkLabelAbort);
		this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplay1);
		this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
		this.panelWolfDialog.Name = "panelWolfDialog";
		this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
		// 
		// multiPlatformTextDisplay1
		// 
		this.multiPlatformTextDisplay1.Location = new System.Drawing.Point(3, 3);
		this.multiPlatformTextDisplay1.Name = "multiPlatformTextDisplay1";
		this.multiPlatformTextDisplay1.Size = new System.Drawing.Size(235, 213);
		this.multiPlatformTextDisplay1.TabIndex = 1;
		// 
		// timerUpdate
		// 
		this.timerUpdate.Interval = 5000;
		this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
		// 
		// linkLabelAbort
		// 
		this.linkLabelAbort.Location = new System.Drawing.Point(39, 241);
		this.linkLabelAbort.Name = "linkLabelAbort";
		this.linkLabelAbort.Size = new System.Drawing.Size(53, 20);
		this.linkLabelAbort.TabIndex = 2;
		this.linkLabelAbort.Text = "Abort";
		this.linkLabelAbort.Click += new System.EventHandler(this.linkLabelAbort_Click);
		// 
		// linkLabelManual
		// 
		this.linkLabelManual.Location = new System.Drawing.Point(98, 241);
		this.linkLabelManual.Name = "linkLabelManual";
		this.linkLabelManual.Size = new System.Drawing.Size(140, 20);
		this.linkLabelManual.TabIndex = 3;
		this.linkLabelManual.Text = "Switch to Manual Log";
		this.linkLabelManual.Click += new System.EventHandler(this.linkLabelManual_Click);
		// 
		// WaitWhileLogging
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.AutoScroll = true;
		this.ClientSize = new System.Drawing.Size(248, 298);
		this.ControlBox = false;
		this.Controls.Add(this.panelWolfDialog);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "WaitWhileLogging";
		this.Text = "Logging";
		this.Closing += new System.ComponentModel.CancelEventHandler(this.LEEDTest_Closing);
		this.panelWolfDialog.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	#endregion
}

} // namespace
