/*
 * Shows a dialog with three calibration reminder checkboxes, loads each one's state from
 * CalibrationReminders when the dialog is built, and writes all three back when the user confirms.
 * SetupWolfDialog applies the shared Wolf styling and caption bar after the designer controls
 * exist, then sizes the controls and lays out the OK button. The OK button and the caption bar
 * button both call SaveSettings first. If it returns false, DialogResult is left unset and the
 * dialog stays open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for CalReminderOptions.
	/// </summary>
	public class CalReminderOptions : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
		/// <summary>
		/// Assigned by the constructor and by the WolfActionProcessor setter.
		/// </summary>
		private WolfActionProcessor _actionprocessor;
		/// <summary>
		/// Created in SetupWolfDialog; clicks on its button go to
		/// _wolfcaptionbar_CaptionButtonClicked.
		/// </summary>
		private WolfCaptionBar _wolfcaptionbar;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.CheckBox checkBoxWarningOnLog;
		private System.Windows.Forms.CheckBox checkBoxIconOnDueSoon;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxIconOnUserCal;
		private System.Windows.Forms.Label labelService;
		private System.Windows.Forms.Label labelLogging;
		private TransparentIconHolder transparentIconHolder1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button buttonOK;

		public CalReminderOptions(WolfActionProcessor ap)
		{
			try
			{
				_actionprocessor = ap;
				// InitializeComponent must run first, because SetupWolfDialog and the lines below
				// use the controls it creates.
				InitializeComponent();
				SetupWolfDialog();
				this.labelLogging.Font = FontManager.GetBoldFont(FontManager.FontSize.Regular);
				this.labelService.Font = FontManager.GetBoldFont(FontManager.FontSize.Regular);
				// Replaces the designer text "Service Icon".
				this.labelService.Text = "Service Icon/ Status Bar";
				// Each checkbox starts from its stored setting: IconAndWarnings sets the
				// errors/warnings box, UserCalNeeded sets the user cal box, and FactoryOverOnLog
				// sets the logging box.
				this.checkBoxIconOnDueSoon.Checked = CalibrationReminders.CalibrationReminderEnabled(CalibrationReminders.CalReminderType.IconAndWarnings);
				this.checkBoxIconOnUserCal.Checked = CalibrationReminders.CalibrationReminderEnabled(CalibrationReminders.CalReminderType.UserCalNeeded);
				this.checkBoxWarningOnLog.Checked = CalibrationReminders.CalibrationReminderEnabled(CalibrationReminders.CalReminderType.FactoryOverOnLog);
				this.checkBoxIconOnDueSoon.Text = "Show Calibration Errors/ Warnings";
				// imageList1 is filled with two resource images in InitializeComponent; the first
				// one is shown.
				transparentIconHolder1.Image = imageList1.Images[0];
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// To Set the Actionprocessor associated with this Dialog
		/// </summary>
		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_actionprocessor = value;
			}
		}

		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);
			_wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);

			// Each checkbox and label is resized by the caption bar helper after the working
			// client size has been set.
			this._wolfcaptionbar.AutoSetControlWidth(this.checkBoxIconOnDueSoon);
			this._wolfcaptionbar.AutoSetControlWidth(this.checkBoxIconOnUserCal);
			this._wolfcaptionbar.AutoSetControlWidth(this.checkBoxWarningOnLog);
			this._wolfcaptionbar.AutoSetControlWidth(this.labelLogging);
			this._wolfcaptionbar.AutoSetControlWidth(this.labelService);
			this._wolfcaptionbar.AutoSetControlWidth(this.label1);
			// Keeps the designer Y but puts the icon 32 pixels in from the panel's right edge; for
			// a panel 241 wide, X becomes 209.
			this.transparentIconHolder1.Location = new Point(this.panelWolfDialog.Width - 32, this.transparentIconHolder1.Location.Y);
			// Puts the icon above any control it overlaps, so it is drawn on top.
			this.transparentIconHolder1.BringToFront();

			// Add OK Button to the button layout
			WolfButtonLayout wolfbuttonlayout = new WolfButtonLayout(panelWolfDialog);
			wolfbuttonlayout.AddButton(buttonOK);
			// Layout runs after every button has been added.
			wolfbuttonlayout.Layout();

		}

		/// <summary>
		/// Closes the dialog with the result carried in the caption bar arguments, but only after
		/// the settings have been saved.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			if (!SaveSettings())
				return;

			// Setting DialogResult on a modal form closes it.
			this.DialogResult = arg.result;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (!SaveSettings())
				return;

			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Returns false and stores nothing if the errors/warnings box is cleared and the user
		/// answers No. Otherwise it stores all three settings and returns true.
		/// </summary>
		private bool SaveSettings()
		{
			// The confirmation only appears when that box is unchecked; a checked box goes
			// straight to saving.
			if (!this.checkBoxIconOnDueSoon.Checked &&
				DialogResult.No == WolfMessageBox.DisplayMessage(this, "You are about to disable Calibration warnings. Preventing the calibration icon from appearing when a Factory Cal is due is not recommended! Are you sure?", "Disable Warnings", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
				return false;

			// All three settings are written, even ones the user did not change.
			CalibrationReminders.SetCalibrationReminderEnabled(CalibrationReminders.CalReminderType.IconAndWarnings, this.checkBoxIconOnDueSoon.Checked);
			CalibrationReminders.SetCalibrationReminderEnabled(CalibrationReminders.CalReminderType.UserCalNeeded, this.checkBoxIconOnUserCal.Checked);
			CalibrationReminders.SetCalibrationReminderEnabled(CalibrationReminders.CalReminderType.FactoryOverOnLog, this.checkBoxWarningOnLog.Checked);
			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalReminderOptions));
			panelWolfDialog = new Panel();
			buttonOK = new Button();
			checkBoxIconOnUserCal = new CheckBox();
			labelService = new Label();
			labelLogging = new Label();
			transparentIconHolder1 = new TransparentIconHolder();
			label1 = new Label();
			checkBoxWarningOnLog = new CheckBox();
			checkBoxIconOnDueSoon = new CheckBox();
			imageList1 = new ImageList();
			panelWolfDialog.SuspendLayout();
			SuspendLayout();
			// 
			// panelWolfDialog
			// 
			panelWolfDialog.Controls.Add(buttonOK);
			panelWolfDialog.Controls.Add(checkBoxIconOnUserCal);
			panelWolfDialog.Controls.Add(labelService);
			panelWolfDialog.Controls.Add(labelLogging);
			panelWolfDialog.Controls.Add(transparentIconHolder1);
			panelWolfDialog.Controls.Add(label1);
			panelWolfDialog.Controls.Add(checkBoxWarningOnLog);
			panelWolfDialog.Controls.Add(checkBoxIconOnDueSoon);
			panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			panelWolfDialog.Name = "panelWolfDialog";
			panelWolfDialog.Size = new System.Drawing.Size(241, 291);
			// 
			// buttonOK
			// 
			buttonOK.Location = new System.Drawing.Point(154, 236);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(72, 40);
			buttonOK.TabIndex = 12;
			buttonOK.Text = "OK";
			buttonOK.Click += new System.EventHandler(buttonOK_Click);
			// 
			// checkBoxIconOnUserCal
			// 
			checkBoxIconOnUserCal.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			checkBoxIconOnUserCal.Location = new System.Drawing.Point(9, 96);
			checkBoxIconOnUserCal.Name = "checkBoxIconOnUserCal";
			checkBoxIconOnUserCal.Size = new System.Drawing.Size(221, 20);
			checkBoxIconOnUserCal.TabIndex = 8;
			checkBoxIconOnUserCal.Text = "Warn when User Cal is needed.";
			// 
			// labelService
			// 
			labelService.Location = new System.Drawing.Point(14, 144);
			labelService.Name = "labelService";
			labelService.Size = new System.Drawing.Size(100, 20);
			labelService.Text = "Service Icon";
			// 
			// labelLogging
			// 
			labelLogging.Location = new System.Drawing.Point(14, 10);
			labelLogging.Name = "labelLogging";
			labelLogging.Size = new System.Drawing.Size(100, 20);
			labelLogging.Text = "Logging";
			// 
			// transparentIconHolder1
			// 
			transparentIconHolder1.Location = new System.Drawing.Point(145, 144);
			transparentIconHolder1.Name = "transparentIconHolder1";
			transparentIconHolder1.Size = new System.Drawing.Size(16, 16);
			transparentIconHolder1.TabIndex = 4;
			// 
			// label1
			// 
			label1.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			label1.Location = new System.Drawing.Point(14, 34);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(212, 33);
			label1.Text = "When log is initiated, warnings can be shown when Factory Cal is out of date:";
			// 
			// checkBoxWarningOnLog
			// 
			checkBoxWarningOnLog.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			checkBoxWarningOnLog.Location = new System.Drawing.Point(9, 70);
			checkBoxWarningOnLog.Name = "checkBoxWarningOnLog";
			checkBoxWarningOnLog.Size = new System.Drawing.Size(224, 20);
			checkBoxWarningOnLog.TabIndex = 1;
			checkBoxWarningOnLog.Text = "Warn when Calibrations are overdue.";
			// 
			// checkBoxIconOnDueSoon
			// 
			checkBoxIconOnDueSoon.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			checkBoxIconOnDueSoon.Location = new System.Drawing.Point(9, 175);
			checkBoxIconOnDueSoon.Name = "checkBoxIconOnDueSoon";
			checkBoxIconOnDueSoon.Size = new System.Drawing.Size(221, 20);
			checkBoxIconOnDueSoon.TabIndex = 0;
			checkBoxIconOnDueSoon.Text = "Show Calibration Errors/ Warnings";
			// 
			// imageList1
			// 
			imageList1.Images.Clear();
			imageList1.Images.Add((Image)resources.GetObject("resource"));
			imageList1.Images.Add((Image)resources.GetObject("resource1"));
			// 
			// CalReminderOptions
			// 
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			AutoScroll = true;
			ClientSize = new System.Drawing.Size(248, 298);
			ControlBox = false;
			Controls.Add(panelWolfDialog);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CalReminderOptions";
			Text = "Calibration Reminders";
			panelWolfDialog.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion
	}
}
