/*
 * Edits four alarm set points for one sensor and unit pair, with one AlarmEntry row per alarm
 * channel. The constructor loads an AlarmDetails for each channel, binds each one to an entry row,
 * and shows the alarm disclaimers only while a registry flag is still set. Both the OK button and
 * the caption bar's OK button save through DoSave, which saves each entry and sends it to the
 * probe as a SetAlarmPoint call on the action processor. The caption bar's input mode starts when
 * an entry asks for a keyboard and ends before saving or closing.
 */
using com.PrineRex.Utilities;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class AddAlarm : Form, IWolfDialog, IActionDialog
	{
		private WolfActionProcessor _actionprocessor;

		private WolfCaptionBar _wolfcaptionbar;

		/// <summary>
		/// Parallel arrays: index i of _alarmdetails is the Details object shown by
		/// _alarmentries[i], so DoSave can walk either one with the same index.
		/// </summary>
		public AlarmDetails[] _alarmdetails = new AlarmDetails[4];

		public AlarmEntry[] _alarmentries = new AlarmEntry[4];

		private IContainer components;

		private Panel panelWolfDialog;

		private Label labelInformation;

		private Button buttonCancel;

		private Button buttonOK;

		private AlarmEntry alarmEntry4;

		private AlarmEntry alarmEntry3;

		private AlarmEntry alarmEntry2;

		private AlarmEntry alarmEntry1;

		private LinkLabel linkLabelHelp;

		private LinkLabel linkLabelRemoveAll;

		private LinkLabel linkLabelOptions;

		/// <summary>
		/// Write-only; it replaces the processor given to the constructor, and DoSave checks it for
		/// null before use.
		/// </summary>
		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				this._actionprocessor = value;
			}
		}

		/// <summary>
		/// InitializeComponent must run before SetupWolfDialog and before the loop, because both
		/// use the entry controls it creates.
		/// </summary>
		public AddAlarm(WolfActionProcessor ap, int sensor, int unit)
		{
			this._actionprocessor = ap;
			this.InitializeComponent();
			this.SetupWolfDialog();
			string str = (new com.PrineRex.Shared.Sensors.Sensors()).LookupSensorName(sensor);
			string str1 = (new com.PrineRex.Shared.Sensors.Units()).LookupUnitName(unit);
			this.labelInformation.Text = string.Concat("Alarms for ", str, " ", str1);
			for (int i = 0; i < 4; i++)
			{
				this._alarmdetails[i] = new AlarmDetails()
				{
					Sensor = sensor,
					Unit = unit
				};
				// The channel order is not the row order: index 0 gets Channel4, 1 gets Channel2,
				// 2 gets Channel3 and 3 gets Channel1. So the top row, alarmEntry1, edits
				// Channel4.
				if (i == 0)
				{
					this._alarmdetails[i].Channel = AlarmDetails.AlarmChannel.Channel4;
				}
				if (i == 1)
				{
					this._alarmdetails[i].Channel = AlarmDetails.AlarmChannel.Channel2;
				}
				if (i == 2)
				{
					this._alarmdetails[i].Channel = AlarmDetails.AlarmChannel.Channel3;
				}
				if (i == 3)
				{
					this._alarmdetails[i].Channel = AlarmDetails.AlarmChannel.Channel1;
				}
				// Load runs before the details are bound to an entry, so each row opens showing
				// the stored values for its channel.
				this._alarmdetails[i].Load();
				if (i == 0)
				{
					this._alarmentries[i] = this.alarmEntry1;
				}
				if (i == 1)
				{
					this._alarmentries[i] = this.alarmEntry2;
				}
				if (i == 2)
				{
					this._alarmentries[i] = this.alarmEntry3;
				}
				if (i == 3)
				{
					this._alarmentries[i] = this.alarmEntry4;
				}
				this._alarmentries[i].Details = this._alarmdetails[i];
			}
			// All four rows share one handler, since any of them needing text input only has to
			// switch the caption bar into input mode.
			this.alarmEntry1.NeedsKeyboard += new EventHandler(this.alarmEntry_NeedsKeyboard);
			this.alarmEntry2.NeedsKeyboard += new EventHandler(this.alarmEntry_NeedsKeyboard);
			this.alarmEntry3.NeedsKeyboard += new EventHandler(this.alarmEntry_NeedsKeyboard);
			this.alarmEntry4.NeedsKeyboard += new EventHandler(this.alarmEntry_NeedsKeyboard);
			WolfRegistry wolfRegistry = new WolfRegistry("AlarmSettings");
			// The value defaults to 1 when the item is missing, so the two notes appear on the
			// first opening.
			if ((int)wolfRegistry.GetRegistryItem("Disclaimer", 1) > 0)
			{
				WolfMessageBox.DisplayMessage(this, "IMPORTANT: The alarm feature in WolfSense is meant to be informational only, for interpretation by an educated professional. It is not intended to be relied upon for use as a personal safety monitor.", "Alarm", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
				WolfMessageBox.DisplayMessage(this, "STABILIZATION NOTE: Alarms will not start to give warnings for a parameter until ALL readings on a probe have stabilized. Of particular note is the 15 minute stabilization time for the PID sensor.", "Alarm", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
			}
			// The flag is written as 0 every time, so the notes are not shown again once it has
			// been stored.
			wolfRegistry.WriteRegistryItem("Disclaimer", 0);
		}

		/// <summary>
		/// The caption bar's OK button follows the same save path as buttonOK.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			this.DoSave();
		}

		/// <summary>
		/// Ends caption bar input whenever the form closes, including after Cancel, so input mode
		/// does not outlive the dialog.
		/// </summary>
		private void AddAlarm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this._wolfcaptionbar.EndInput();
		}

		private void alarmEntry_NeedsKeyboard(object sender, System.EventArgs e)
		{
			this._wolfcaptionbar.StartInput();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.DoSave();
		}

		/// <summary>
		/// Input mode is ended before any entry is read. With no action processor, the method only
		/// shows an error, and the dialog stays open.
		/// </summary>
		private void DoSave()
		{
			this._wolfcaptionbar.EndInput();
			if (this._actionprocessor == null)
			{
				WolfMessageBox.DisplayMessage(this, "Unable to set alarm values!", "Error", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK, VoiceOver.VoiceOverTypes.Error);
			}
			else
			{
				// Set if any of the four entries reports a change; it only controls whether the
				// averages prompt appears.
				bool changed = false;
				for (int i = 0; i < 4; i++)
				{
					AlarmDetails details = this._alarmentries[i].Details;
					if (this._alarmentries[i].Changed)
					{
						changed = true;
					}
					// double.MinValue marks an entry that could not be read as a value. The method
					// returns at the first such entry, so entries at lower indexes have already
					// been saved and sent. For example, if index 2 is invalid, indexes 0 and 1 are
					// saved and sent.
					if (details.Value == double.MinValue)
					{
						WolfMessageBox.DisplayMessage(this, "Invalid entry in alarm values!", "Error", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK, VoiceOver.VoiceOverTypes.Error);
						return;
					}
					// Each entry is saved, then sent to the probe with its sensor, unit, value,
					// alarm type and channel, even if it did not change.
					details.Save();
					Parameters parameter = new Parameters();
					parameter.Add("sensor", details.Sensor);
					parameter.Add("unit", details.Unit);
					parameter.Add("value", details.Value);
					parameter.Add("type", details.AlarmType);
					parameter.Add("channel", details.Channel);
					this._actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "SetAlarmPoint", parameter);
				}
				// InitializeAlarms is sent only when something changed and the user presses OK.
				// After Cancel, the values stay saved and the dialog still closes with OK.
				if (changed && DialogResult.OK == WolfMessageBox.DisplayMessage(this, "Changing alarm settings will reset all averages used to calculate average-based alarms. Press OK to continue or select CANCEL to save the changes but not apply them until the program is restarted.", "Clear Averages", WolfMessageBox.MessageType.Warning, WolfMessageBox.MessageButtons.CancelOK, VoiceOver.VoiceOverTypes.PleaseConfirm))
				{
					this._actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "InitializeAlarms", null);
				}
				this.DialogResult = DialogResult.OK;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The placeholder texts "button1", "button2" and "Help" are replaced later by
		/// SetButtonText in SetupWolfDialog.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.linkLabelOptions = new System.Windows.Forms.LinkLabel();
			this.linkLabelRemoveAll = new System.Windows.Forms.LinkLabel();
			this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.alarmEntry4 = new AlarmEntry();
			this.alarmEntry3 = new AlarmEntry();
			this.alarmEntry2 = new AlarmEntry();
			this.alarmEntry1 = new AlarmEntry();
			this.labelInformation = new System.Windows.Forms.Label();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			this.panelWolfDialog.Controls.Add(this.linkLabelOptions);
			this.panelWolfDialog.Controls.Add(this.linkLabelRemoveAll);
			this.panelWolfDialog.Controls.Add(this.linkLabelHelp);
			this.panelWolfDialog.Controls.Add(this.buttonCancel);
			this.panelWolfDialog.Controls.Add(this.buttonOK);
			this.panelWolfDialog.Controls.Add(this.alarmEntry4);
			this.panelWolfDialog.Controls.Add(this.alarmEntry3);
			this.panelWolfDialog.Controls.Add(this.alarmEntry2);
			this.panelWolfDialog.Controls.Add(this.alarmEntry1);
			this.panelWolfDialog.Controls.Add(this.labelInformation);
			this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
			this.linkLabelOptions.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Underline);
			this.linkLabelOptions.Location = new System.Drawing.Point(12, 212);
			this.linkLabelOptions.Name = "linkLabelOptions";
			this.linkLabelOptions.Size = new System.Drawing.Size(93, 18);
			this.linkLabelOptions.TabIndex = 18;
			this.linkLabelOptions.Text = "Options";
			this.linkLabelOptions.Click += new System.EventHandler(this.linkLabel1_Click);
			this.linkLabelRemoveAll.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Underline);
			this.linkLabelRemoveAll.Location = new System.Drawing.Point(111, 212);
			this.linkLabelRemoveAll.Name = "linkLabelRemoveAll";
			this.linkLabelRemoveAll.Size = new System.Drawing.Size(120, 18);
			this.linkLabelRemoveAll.TabIndex = 16;
			this.linkLabelRemoveAll.Text = "Remove all Alarms";
			this.linkLabelRemoveAll.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.linkLabelRemoveAll.Click += new System.EventHandler(this.linkLabelRemoveAll_Click);
			this.linkLabelHelp.Location = new System.Drawing.Point(35, 259);
			this.linkLabelHelp.Name = "linkLabelHelp";
			this.linkLabelHelp.Size = new System.Drawing.Size(40, 20);
			this.linkLabelHelp.TabIndex = 14;
			this.linkLabelHelp.Text = "Help";
			this.linkLabelHelp.Click += new System.EventHandler(this.linkLabelHelp_Click);
			this.buttonCancel.Location = new System.Drawing.Point(81, 250);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 38);
			this.buttonCancel.TabIndex = 12;
			this.buttonCancel.Text = "button2";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			this.buttonOK.Location = new System.Drawing.Point(159, 250);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 38);
			this.buttonOK.TabIndex = 11;
			this.buttonOK.Text = "button1";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.alarmEntry4.Location = new System.Drawing.Point(12, 166);
			this.alarmEntry4.Name = "alarmEntry4";
			this.alarmEntry4.Size = new System.Drawing.Size(219, 44);
			this.alarmEntry4.TabIndex = 10;
			this.alarmEntry3.Location = new System.Drawing.Point(12, 120);
			this.alarmEntry3.Name = "alarmEntry3";
			this.alarmEntry3.Size = new System.Drawing.Size(219, 44);
			this.alarmEntry3.TabIndex = 9;
			this.alarmEntry2.Location = new System.Drawing.Point(12, 74);
			this.alarmEntry2.Name = "alarmEntry2";
			this.alarmEntry2.Size = new System.Drawing.Size(219, 44);
			this.alarmEntry2.TabIndex = 8;
			this.alarmEntry1.Location = new System.Drawing.Point(12, 28);
			this.alarmEntry1.Name = "alarmEntry1";
			this.alarmEntry1.Size = new System.Drawing.Size(219, 44);
			this.alarmEntry1.TabIndex = 7;
			this.labelInformation.Location = new System.Drawing.Point(12, 4);
			this.labelInformation.Name = "labelInformation";
			this.labelInformation.Size = new System.Drawing.Size(100, 20);
			this.labelInformation.Text = "label1";
			this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(248, 298);
			this.ControlBox = false;
			base.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "AddAlarm";
			this.Text = "Alarms";
			base.Closing += new System.ComponentModel.CancelEventHandler(this.AddAlarm_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void linkLabelHelp_Click(object sender, System.EventArgs e)
		{
			Help.Show("alarmentry", this);
		}

		private void linkLabelRemoveAll_Click(object sender, System.EventArgs e)
		{
			// Both confirmations must be answered Yes; a No at either one leaves everything
			// untouched.
			if (WolfMessageBox.DisplayMessage(this, "Are you sure you would like to clear ALL ALARM SET POINTS for ALL PARAMETERS from the system? Continue?", "Erase All Alarms", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo, VoiceOver.VoiceOverTypes.PleaseConfirm) == DialogResult.Yes && WolfMessageBox.DisplayMessage(this, "This will remove alarm set points for this parameter plus all other parameters! This can not be undone! Continue?", "Erase All Alarms", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo, VoiceOver.VoiceOverTypes.PleaseConfirm) == DialogResult.Yes)
			{
				// The registry entries under "Alarms" are deleted and the alarms re-initialized
				// only after the probe reports that ClearAllAlarms succeeded. On failure, the
				// dialog shows an error and stays open.
				if (this._actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "ClearAllAlarms", null).IsOK)
				{
					(new WolfRegistry("Alarms")).DeleteAllEntries();
					this._actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "InitializeAlarms", null);
					this.DialogResult = DialogResult.OK;
					return;
				}
				WolfMessageBox.DisplayMessage(this, "Unable to remove alarm data!", "Erase All Alarms", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK, VoiceOver.VoiceOverTypes.Error);
			}
		}

		/// <summary>
		/// Opens the options dialog modally, passing it the same action processor.
		/// </summary>
		private void linkLabel1_Click(object sender, System.EventArgs e)
		{
			AlarmOptions alarmOption = new AlarmOptions(this._actionprocessor);
			alarmOption.ShowDialog();
		}

		/// <summary>
		/// The caption bar is created only here, so SetupWolfDialog has to run before any handler
		/// that calls StartInput or EndInput. The layout grid reserves a button row for Help,
		/// Cancel and OK, then stacks the label and the four entry rows. Options takes one column
		/// and Remove all takes two columns on the last row.
		/// </summary>
		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);
			this._wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
			this._wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(this._wolfcaptionbar_CaptionButtonClicked);
			WolfFormStyles.SetButtonText(this.buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
			WolfFormStyles.SetButtonText(this.buttonOK, WolfFormStyles.ButtonText.Ok, false);
			WolfFormStyles.SetButtonText(this.linkLabelHelp, WolfFormStyles.ButtonText.Help, false);
			LayoutGrid layoutGrid = new LayoutGrid(this, this.panelWolfDialog, 7, 3);
			layoutGrid.Buttons.AddButton(this.linkLabelHelp);
			layoutGrid.Buttons.AddButton(this.buttonCancel);
			layoutGrid.Buttons.AddButton(this.buttonOK);
			layoutGrid.CreateLayoutGrid();
			layoutGrid.PositionControl(this.labelInformation, LayoutGrid.RowMode.StartRow);
			layoutGrid.PositionControl(this.alarmEntry1, LayoutGrid.RowMode.NewRow);
			layoutGrid.PositionControl(this.alarmEntry2, LayoutGrid.RowMode.NewRow);
			layoutGrid.PositionControl(this.alarmEntry3, LayoutGrid.RowMode.NewRow);
			layoutGrid.PositionControl(this.alarmEntry4, LayoutGrid.RowMode.NewRow);
			layoutGrid.PositionControl(this.linkLabelOptions, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.One);
			layoutGrid.PositionControl(this.linkLabelRemoveAll, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two);
			// Each entry lays out its inner controls only after the grid has given it its final
			// position and size.
			this.alarmEntry1.Layout();
			this.alarmEntry2.Layout();
			this.alarmEntry3.Layout();
			this.alarmEntry4.Layout();
		}
	}
}
