/*
 * Lets the user pick a sound level from 0 to 5 on a track bar. Each chosen level is saved under
 * "Volume" in the "UI" registry section and sent to the core as a "System" "SetVolumeLevel" call.
 * Each track bar change runs DoSetVolume and then SetVolText, so saving, sending and the audible
 * confirmation happen together. The static GetVolume and SetVolume also keep CachedVolume in step
 * and work without the dialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;
using static com.PrineRex.Utilities.International;

namespace com.PrineRex.WolfSenseUserInterface
{
public class VolumeControl : Form, IWolfDialog , IActionDialog
{
	//////////////////
	// Controls
	//////////////////

	private System.ComponentModel.IContainer components = null;
	private System.Windows.Forms.Panel panelWolfDialog;
	private System.Windows.Forms.Label labelSet;
	private System.Windows.Forms.TrackBar trackBarVol;
	private System.Windows.Forms.Button buttonOK;
	private System.Windows.Forms.Button buttonTest;


	//////////////////
	// Data Items
	//////////////////

	private WolfActionProcessor _actionprocessor = null;
	private WolfCaptionBar _wolfcaptionbar;

	public VolumeControl(WolfActionProcessor ap)
	{
		InitializeComponent();

		// Set before the track bar below, so the change event raised by that assignment can
		// already send the level.
		this._actionprocessor = ap;
		this.SetupWolfDialog();

		int rvol = GetVolume();
		// A stored level other than 0 raises ValueChanged here, so it is saved, sent and confirmed
		// before the call below confirms it again; a value outside 0 to 5 makes TrackBar throw.
		trackBarVol.Value = rvol;
		SetVolText(true);
	}

	public WolfActionProcessor WolfActionProcessor
	{
		set
		{ 
			this._actionprocessor = value;
		} 
	}

	public void SetupWolfDialog()
	{
		WolfFormStyles.SetStyle(this);
		WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);
		_wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
		_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

		WolfFormStyles.SetButtonText(this.buttonOK, WolfFormStyles.ButtonText.Ok, false);

		_wolfcaptionbar.AutoSetControlWidth(this.labelSet);
		_wolfcaptionbar.AutoSetControlWidth(this.trackBarVol);
	}

	private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
	{
		this.DialogResult = arg.result; 
	}


	/// <summary>
	/// Last level read or written by GetVolume or SetVolume; -1 until either of them runs.
	/// </summary>
	public static int CachedVolume = -1;	

	public static int GetVolume()
	{
		WolfRegistry wreg = new WolfRegistry("UI");
		// Reads "Volume" from the "UI" section, passing 5 as the default.
		int? r = (int?)wreg.GetRegistryItem("Volume", 5);
		VolumeControl.CachedVolume = (int)r;
		return (int)r;
	}

	/// <summary>
	/// With a null ap nothing is written. Otherwise the registry and the cache change before the
	/// core call, so they keep the new level even when that call fails and false is returned.
	/// </summary>
	public static bool SetVolume(int level, ref WolfActionProcessor ap)
	{
		if (ap != null)
		{
			WolfRegistry wreg = new WolfRegistry("UI");
			wreg.WriteRegistryItem("Volume", level);
			VolumeControl.CachedVolume = level;

			Parameters p = new Parameters();
			p.Add("level", level);

			Response r = ap.WolfCoreProcessor.SafeFunctionCall("System", "SetVolumeLevel", p);
			if (r.IsOK)
			{
				return true;
			}
		}
		

		return false;
	}

	private bool DoSetVolume()
	{
		// A disabled track bar or a missing processor gives false, which SetVolText shows as an
		// error.
		if (this.trackBarVol.Enabled == true)
		{
			int pos = this.trackBarVol.Value;

			if (this._actionprocessor != null)
			{
				return VolumeControl.SetVolume(pos, ref this._actionprocessor);
			}
		}
		return false;
	}

	private void SetVolText(bool status)
	{
		
		string tag = "Error";
		// Any value outside 0 to 5 keeps "Error".
		switch (this.trackBarVol.Value)
		{
			case 0:
				tag = "Mute";
				break;
			case 1:
				tag = "Quiet";
				break;
			case 2:
				tag = "Low";
				break;
			case 3:
				tag = "Medium";
				break;
			case 4:
				tag = "Medium to Loud";
				break;
			case 5:
				tag = "Loudest";
				break;
		}

		if (status == true)
		{
			this.labelSet.Text = "Volume : " + tag;
		}
		else
		{
			this.labelSet.Text = "Error Setting Volume: " + tag;
		}
		// Each label update is confirmed: a beep in mute mode, otherwise the confirmed voice-over.
		if (VoiceOver.CurrentVoiceOverMode == VoiceOver.VoiceOverMode.Mute)
		{
			VoiceOver.Beep();
		}
		else
		{
			VoiceOver.Play(VoiceOver.VoiceOverTypes.Confirmed, true);
		}
	}

	#region ControlEvents

	private void trackBarVol_ValueChanged(object sender, EventArgs e)
	{
		bool b = DoSetVolume();
		SetVolText(b);
	}

	private void buttonOK_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.OK;
	}

	private void buttonTest_Click(object sender, EventArgs e)
	{

		VoiceOver.Play(VoiceOver.VoiceOverTypes.Confirmed, false);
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
		this.buttonOK = new System.Windows.Forms.Button();
		this.trackBarVol = new System.Windows.Forms.TrackBar();
		this.labelSet = new System.Windows.Forms.Label();
		this.buttonTest = new System.Windows.Forms.Button();
		this.panelWolfDialog.SuspendLayout();
		this.SuspendLayout();
		// 
		// panelWolfDialog
		// 
		this.panelWolfDialog.Controls.Add(this.buttonTest);
		this.panelWolfDialog.Controls.Add(this.buttonOK);
		this.panelWolfDialog.Controls.Add(this.trackBarVol);
		this.panelWolfDialog.Controls.Add(this.labelSet);
		this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
		this.panelWolfDialog.Name = "panelWolfDialog";
		this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
		// 
		// buttonOK
		// 
		this.buttonOK.Location = new System.Drawing.Point(136, 229);
		this.buttonOK.Name = "buttonOK";
		this.buttonOK.Size = new System.Drawing.Size(81, 39);
		this.buttonOK.TabIndex = 3;
		this.buttonOK.Text = "OK";
		this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
		// 
		// trackBarVol
		// 
		this.trackBarVol.LargeChange = 1;
		this.trackBarVol.Location = new System.Drawing.Point(22, 53);
		this.trackBarVol.Maximum = 5;
		this.trackBarVol.Name = "trackBarVol";
		this.trackBarVol.Size = new System.Drawing.Size(100, 45);
		this.trackBarVol.TabIndex = 1;
		this.trackBarVol.ValueChanged += new System.EventHandler(this.trackBarVol_ValueChanged);
		// 
		// labelSet
		// 
		this.labelSet.Location = new System.Drawing.Point(22, 19);
		this.labelSet.Name = "labelSet";
		this.labelSet.Size = new System.Drawing.Size(154, 20);
		this.labelSet.Text = "Volume Level";
		// 
		// buttonTest
		// 
		this.buttonTest.Location = new System.Drawing.Point(77, 119);
		this.buttonTest.Name = "buttonTest";
		this.buttonTest.Size = new System.Drawing.Size(74, 49);
		this.buttonTest.TabIndex = 5;
		this.buttonTest.Text = "Test";
		this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
		// 
		// VolumeControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.AutoScroll = true;
		this.ClientSize = new System.Drawing.Size(248, 298);
		this.ControlBox = false;
		this.Controls.Add(this.panelWolfDialog);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "VolumeControl";
		this.Text = "Volume Control";
		this.panelWolfDialog.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	#endregion
}

} // namespace 
