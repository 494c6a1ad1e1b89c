/*
 * Holds a modal dialog open until a wait ends, then closes it with DialogResult.OK. It waits
 * either a fixed number of seconds or until the core's probe status reports at least one probe and
 * all probes ready. The constructor chooses the mode and tick interval and makes the first check
 * itself, which is also what starts the timer. Each later tick repeats that check in
 * UpdateInfoText. Cancel closes with DialogResult.Cancel and is hidden in time-delay mode.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;
using static com.PrineRex.Utilities.International;

namespace com.PrineRex.WolfSenseUserInterface
{
public class WaitForEvent : Form , IActionDialog, IWolfDialog
{
	//////////////////
	// Controls
	//////////////////

	private System.ComponentModel.IContainer components = null;
	private System.Windows.Forms.Panel panelWolfDialog;
	private System.Windows.Forms.Button buttonCancel;
	private System.Windows.Forms.Timer timerRefresh;
	private MultiPlatformTextDisplay multiPlatformTextDisplay1;

	//////////////////
	// Enums
	//////////////////
	public enum WaitEvent
	{
		/// <summary>
		/// AttachedProbe and ReadyProbe take the same path: both wait for the full probe status
		/// check.
		/// </summary>
		AttachedProbe = 1,
		ReadyProbe = 2,
		TimeDelay = 3,
	};


	//////////////////
	// DataItems
	//////////////////

	private string _custommessage = "";
	public string CustomMessage
	{
		set
		{ 
			this._custommessage = value;
		}
	}

	/// <summary>
	/// Set in the constructor, so the delay counts from construction, not from when the dialog is
	/// shown.
	/// </summary>
	private DateTime _startedat = DateTime.MinValue;
	private int _timeout_secs = 5;
	public int TimeOutSecs
	{
		set
		{ 
			this._timeout_secs = value;
		}
	}

	WaitEvent _waitevent;
	WolfActionProcessor _processor = null;
	private WolfCaptionBar _wolfcaptionbar;

	public WaitForEvent(WolfActionProcessor ap, WaitForEvent.WaitEvent we)
	{
		this._waitevent = we;
		this._processor = ap;
		InitializeComponent();
		this.SetupWolfDialog();

		_startedat = DateTime.Now;
		if (_waitevent == WaitEvent.TimeDelay)
		{
			this.timerRefresh.Interval = 1000;
			this.buttonCancel.Visible = false;
			this.Text = "Please Wait";
		}
		else
			this.timerRefresh.Interval = 2000;

		// Runs before CustomMessage can be set, so in time-delay mode the message first appears on
		// the first tick, one second later.
		UpdateInfoText();

		this.timerRefresh.Tick += new EventHandler(timerRefresh_Tick);
	}
	private void timerRefresh_Tick(object sender, EventArgs e)
	{
		this.UpdateInfoText();
	}

	public WolfActionProcessor WolfActionProcessor
	{
		set
		{ 
			this._processor = value;
		} 
	}
	 
	public void SetupWolfDialog()
	{
		WolfFormStyles.SetStyle(this);
		WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);
 
		_wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

		WolfFormStyles.SetButtonText(this.buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
 
		WolfButtonLayout wbl = new WolfButtonLayout(this.panelWolfDialog);
		wbl.AddButton(this.buttonCancel);
		wbl.Layout();
	}
	 
	private void UpdateInfoText()
	{
		// Stopped while the check runs and restarted when waiting continues, so each interval is
		// counted from the end of the previous check.
		this.timerRefresh.Enabled = false;

		if (this._waitevent == WaitEvent.TimeDelay)
		{
			this.multiPlatformTextDisplay1.Text = _custommessage;

			this.timerRefresh.Interval = 1000;
			

			// Strictly greater: with the default 5 seconds and 1-second ticks, OK is set on the
			// first tick after more than 5 seconds, usually the sixth.
			if ((DateTime.Now - this._startedat).TotalSeconds > this._timeout_secs)
			{
				this.DialogResult = DialogResult.OK;
			}
			this.timerRefresh.Enabled = true;
			
			return;
		}

		string missingdatamess = "";
		bool operationcomplete = true;

		string ffc = Function.Encode("Probe", "GetStatus", null);
		Response r = this._processor.WolfCoreProcessor.SafeFunctionCall(ffc);
		if (r.IsOK)
		{
			ProbeStatusDecode pdecode = new ProbeStatusDecode(r.StructuredData);
			// When both checks fail, the not-ready message overwrites the no-probes one.
			if (pdecode.NumProbes == 0)
			{
				missingdatamess = Resource.Lookup(GenericMessage.NoProbesFound);
				operationcomplete = false;
			}
			if (!pdecode.AllProbesReady)
			{
				missingdatamess = Resource.Lookup(GenericMessage.OneMoreProbesNotReady);
				operationcomplete = false;
			}
		}
		else
			operationcomplete = false;


		// A failed status call leaves no message, so the text stays unchanged and polling
		// continues.
		if (missingdatamess.Length > 0)
		{
			this.multiPlatformTextDisplay1.Text = missingdatamess + " System will continue when probe are attached and stabilized.";
		}

		if (operationcomplete)
		{
			this.DialogResult = DialogResult.OK;
		}
		else
		{
			this.timerRefresh.Enabled = true;
		}
	}

	#region ControlEvents

	private void buttonCancel_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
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
		this.buttonCancel = new System.Windows.Forms.Button();
		this.timerRefresh = new System.Windows.Forms.Timer();
		this.multiPlatformTextDisplay1 = new MultiPlatformTextDisplay();
		this.panelWolfDialog.SuspendLayout();
		this.SuspendLayout();
		// 
		// panelWolfDialog
		// 
		this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplay1);
		this.panelWolfDialog.Controls.Add(this.buttonCancel);
		this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
		this.panelWolfDialog.Name = "panelWolfDialog";
		this.panelWolfDialog.Size = new System.Drawing.Size(231, 261);
		// 
		// buttonCancel
		// 
		this.buttonCancel.Location = new System.Drawing.Point(129, 201);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.Size = new System.Drawing.Size(72, 44);
		this.buttonCancel.TabIndex = 0;
		this.buttonCancel.Text = "button1";
		this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
		// 
		// multiPlatformTextDisplay1
		// 
		this.multiPlatformTextDisplay1.Location = new System.Drawing.Point(4, 4);
		this.multiPlatformTextDisplay1.Name = "multiPlatformTextDisplay1";
		this.multiPlatformTextDisplay1.Size = new System.Drawing.Size(224, 180);
		this.multiPlatformTextDisplay1.TabIndex = 1;
		// 
		// WaitForEvent
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.AutoScroll = true;
		this.ClientSize = new System.Drawing.Size(237, 268);
		this.Controls.Add(this.panelWolfDialog);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "WaitForEvent";
		this.Text = "Wait For Probe";
		this.panelWolfDialog.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	#endregion
}

} // namespace 
