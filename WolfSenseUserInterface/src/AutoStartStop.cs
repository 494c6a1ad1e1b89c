/*
 * Lets the user either schedule an automatic logging run or view and cancel runs that are already
 * pending, and chooses which view to show by counting pending commands when it opens. On OK in the
 * scheduling view it asks for confirmation, then builds a list of timed AutoProcessCommand entries
 * and saves it through AutoProcessList. It can also offer to clear an existing location file. The
 * frequency combo box writes the trend interval straight into the shared WolfSettings, and the
 * location link edits the same object. A one-second timer keeps the clock and location text
 * current until the dialog closes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class AutoStartStop : Form, IWolfDialog
    {
        private WolfErrorLog _errorlog;
        private AutoProcesses _autoprocesses;
        private WolfSettings _settings;
        /// <summary>
        /// Trend interval in seconds as it stood when the dialog opened; the "Use current setting"
        /// choice writes this value back.
        /// </summary>
        private int _currenttrendlogint_secs = 0;
        private WolfCaptionBar _wolfcaptionbar;
        private IContainer components;
        private Panel panelWolfDisplayPanel;
        private Button buttonCancel;
        private Button buttonOK;
        private Label labelLogDuration;
        private Label labelInstructions;
        private DateTimePicker dateTimePicker1;
        private Panel panelNewLog;
        private Panel panelPending;
        private Label labelPendingStatus;
        private LinkLabel linkLabelCancelPending;
        private Label labelInfo;
        /// <summary>
        /// Ticks once a second to refresh labelInfo; it is disabled before the dialog closes
        /// through OK or through cancelling pending runs.
        /// </summary>
        private Timer _updateclock = new Timer();
        private ComboBox comboBoxLogFreq;
        private Label labelLogFreq;
        private LinkLabel linkLabelLoc;
        private Label label1;
        private NumericUpDown numericUpDownDurationHours;

        public AutoStartStop(AutoProcesses aps, WolfErrorLog log, WolfSettings settings)
        {
            _settings = settings;
            _errorlog = log;
            _autoprocesses = aps;
            InitializeComponent();            
            SetupWolfDialog();
            this.Text = "Auto Run";            
            this.linkLabelCancelPending.Text = "Cancel Pending Operations.";
            _updateclock.Interval = 1000;
            _updateclock.Tick += new EventHandler(_updateclock_Tick);
            _updateclock.Enabled = true;
            
            // Must be captured before SelectedIndex is set below, because that assignment raises
            // SelectedIndexChanged, which writes this field back into the settings for index 4.
            _currenttrendlogint_secs = _settings.LoggerSettings.LogIntervalTrend_Secs;
            this.comboBoxLogFreq.DropDownStyle = ComboBoxStyle.DropDownList;
            // Zero hours means no stop command is scheduled, so the log runs until cancelled.
            this.numericUpDownDurationHours.Value = 0;
            this.comboBoxLogFreq.Items.Add("1 minute");
            this.comboBoxLogFreq.Items.Add("5 minutes");
            this.comboBoxLogFreq.Items.Add("15 minutes");
            this.comboBoxLogFreq.Items.Add("30 minutes");
            this.comboBoxLogFreq.Items.Add("Use current setting");
            // Defaults to "Use current setting"; the checks below move the selection to a matching
            // preset, e.g. 300 seconds selects index 1 ("5 minutes"), while an interval such as
            // 120 stays on index 4.
            this.comboBoxLogFreq.SelectedIndex = 4;
            if(_currenttrendlogint_secs == 60) { comboBoxLogFreq.SelectedIndex = 0; }
            if (_currenttrendlogint_secs == 300) { comboBoxLogFreq.SelectedIndex = 1; }
            if (_currenttrendlogint_secs == 900) { comboBoxLogFreq.SelectedIndex = 2; }
            if (_currenttrendlogint_secs == 1800) { comboBoxLogFreq.SelectedIndex = 3; }

            // Both panels sit at the same point and overlap, so only their Visible flags decide
            // which view the user sees.
            panelPending.Location = panelWolfDisplayPanel.Location;
            panelNewLog.Location = panelWolfDisplayPanel.Location;

            // Any pending command switches the dialog to the pending view, which lists the queued
            // details and offers cancellation instead of a new schedule.
            if (_autoprocesses.AutoProcessList.NumPendingCommands() > 0)
            {
                panelNewLog.Visible = false;
                panelPending.Visible = true;
                labelPendingStatus.Text = aps.AutoProcessList.AutoProcessDetails();
            }
            else
            {
                panelNewLog.Visible = true;
                panelPending.Visible = false;
            }
        }

        private void _updateclock_Tick(object sender, EventArgs e)
        {
            UpdateInfo();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {            
            DoOK();                        
        }

        private void DoOK()
        {
            // Only the scheduling view builds commands; in the pending view OK just closes the
            // dialog.
            if (this.panelNewLog.Visible)
            {
                // Declining the confirmation returns without setting DialogResult, so the dialog
                // stays open for further edits.
                if (!ConfirmSettings())
                {
                    return;
                }

                ArrayList list = new ArrayList();
                // The location, interval and start commands all carry the same start time and are
                // added in that order.
                DateTime datetime = dateTimePicker1.Value;

                AutoProcessCommand apc = new AutoProcessCommand(datetime, "Logger.SetLocation.Full." + _settings.LoggerSettings.LocationName, "Set Location Name");
                list.Add(apc);
                // Uses the interval already written into the settings by the frequency combo box,
                // not the combo box text.
                apc = new AutoProcessCommand(datetime, "Logger.SetInterval." + _settings.LoggerSettings.LogIntervalTrend_Secs.ToString(), "Set Log Interval");
                list.Add(apc);
                apc = new AutoProcessCommand(datetime, "Logger.StartTrendLog.NoUI", "Start Logger");
                list.Add(apc);

                // A positive duration adds a stop command at start plus that many hours, e.g.
                // start 08:00 with 3 hours schedules the stop for 11:00.
                int hours = (int)numericUpDownDurationHours.Value;
                if (hours > 0)
                {
                    TimeSpan ts = new TimeSpan(hours, 0, 0);                    
                    apc = new AutoProcessCommand(datetime+ts, "Logger.StopLog", "Stop Logger");
                    list.Add(apc);
                }

                // The schedule is saved before the location file check, so it stands whether or
                // not the user clears the file.
                _autoprocesses.AutoProcessList.SaveFile(list);

                try
                {
                    // Clearing happens only if the file exists, is not empty, and the user answers
                    // Yes to two separate prompts.
                    if (System.IO.File.Exists(_settings.LoggerSettings.LocationName))
                    {
                        if (!FileRelated.IsEmptyFile(_settings.LoggerSettings.LocationName))
                        {
                            string s = "The location selected for Auto-Run logging already exists. " +
                                "Would you like to CLEAR the data from the file before continuing (recommended)?";

                            if (System.Windows.Forms.DialogResult.Yes == WolfMessageBox.DisplayMessage(this, s,
                                "Existing Location", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                            {
                                s = "Confirm removal of all data from location file.";

                                if (System.Windows.Forms.DialogResult.Yes == WolfMessageBox.DisplayMessage(this, s,
                                "Confirm Clear", WolfMessageBox.MessageType.Question,
                                WolfMessageBox.MessageButtons.YesNo, VoiceOver.VoiceOverTypes.PleaseConfirm))
                                {
                                    LocationManager.CleanLocation(_settings.LoggerSettings.LocationName);
                                }
                            }
                        }
                    }

                  
                }
                catch { }
            }
            // Stops the clock before DialogResult closes the form, so no further ticks update its
            // labels.
            _updateclock.Enabled = false;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Sizes and styles the form, then lays out both panels on one LayoutGrid. The controls of
        /// the scheduling panel and the pending panel are positioned in turn, and each panel's
        /// height is set to end just above the button line.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDisplayPanel, 5);
            WolfFormStyles.SetStyle(this);
            // The caption bar's Ok button is routed to DoOK, the same path as the OK button.
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDisplayPanel, true, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
            _wolfcaptionbar.AutoSetControlWidth(dateTimePicker1); // adjust to fit button, whichver is wider.
            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);            
            panelWolfDisplayPanel.Width -= 5; // make dialog a bit smaller on the right
            panelNewLog.Width = panelWolfDisplayPanel.Width;
            panelNewLog.Location = new Point(3, 1);

            LayoutGrid grid = new LayoutGrid(this, panelWolfDisplayPanel, 10, 4);
            grid.Buttons.AddButton(buttonCancel);
            grid.Buttons.AddButton(buttonOK);            
            grid.CreateLayoutGrid();
            // Ends the panel one pixel above the button line so it does not cover the OK and
            // Cancel buttons.
            panelNewLog.Height = grid.Buttons.ButtonLine - 1;
            grid.PositionControl(labelInstructions, LayoutGrid.RowMode.StartRow);
            grid.PositionControl(dateTimePicker1, LayoutGrid.RowMode.NewRow);
            grid.PositionControl(this.labelLogFreq, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.One);
            grid.PositionControl(this.comboBoxLogFreq, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Three);            
            grid.PositionControl(this.labelLogDuration, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);
            grid.PositionControl(this.numericUpDownDurationHours, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two);
            grid.PositionControl(this.label1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.One);
            grid.PositionControl(this.linkLabelLoc, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Three);
            grid.PositionControl(this.labelInfo, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.Fill,
               LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Leave);
            
            panelPending.Width = panelWolfDisplayPanel.Width;
            panelPending.Location = new Point(3, 1);
            panelPending.Height = grid.Buttons.ButtonLine-1;        
            // StartRow restarts placement at the top for the pending panel, since it occupies the
            // same area as the scheduling panel.
            grid.PositionControl(labelPendingStatus, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Sextuple, LayoutGrid.FontSizeMode.Normal);
            grid.PositionControl(this.linkLabelCancelPending, LayoutGrid.RowMode.NewRow);            

        }

        /// <summary>
        /// Caption bar clicks take the same path as the OK button.
        /// </summary>
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            DoOK();
        }

        /// <summary>
        /// On Yes, stops the running auto processes and clears the saved command file. It then
        /// switches back to the scheduling view and closes with OK, so pending commands are gone
        /// before the caller resumes.
        /// </summary>
        private void linkLabelCancelPending_Click(object sender, EventArgs e)
        {

            if (System.Windows.Forms.DialogResult.Yes == WolfMessageBox.DisplayMessage(this, "Are you sure you want to stop all pending operations?", "Stop Auto Run",
                WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
            {
                _autoprocesses.ShutDownProcesses(false);
                _autoprocesses.AutoProcessList.ClearFile();
                this.panelNewLog.Visible = true;
                this.panelPending.Visible = false;
                this.DialogResult = DialogResult.OK;
                _updateclock.Enabled = false;
            }
        }

        /// <summary>
        /// Maps the selection to seconds (60, 300, 900, 1800), or restores the opening value for
        /// index 4. The settings change as soon as the selection changes, not on OK; e.g. choosing
        /// "15 minutes" sets LogIntervalTrend_Secs to 900 at once.
        /// </summary>
        private void comboBoxLogFreq_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBoxLogFreq.SelectedIndex)
            {
                case 0:
                    _settings.LoggerSettings.LogIntervalTrend_Secs = 60; break;
                case 1:
                    _settings.LoggerSettings.LogIntervalTrend_Secs = 300; break;
                case 2:
                    _settings.LoggerSettings.LogIntervalTrend_Secs = 900; break;
                case 3:
                    _settings.LoggerSettings.LogIntervalTrend_Secs = 1800; break;
                case 4:
                    _settings.LoggerSettings.LogIntervalTrend_Secs = _currenttrendlogint_secs; break;
                default: break;
            }
            UpdateInfo();
        }

        /// <summary>
        /// Called by the timer, after a frequency change and after location selection, so the
        /// location link reflects any change SelectLocation made to the shared settings.
        /// </summary>
        private void UpdateInfo()
        {
            string s = "Current Time:" + StringRelated.FormatDateTime(DateTime.Now) + "\r\n" +
                "Use 0 for Duration for Log Until Cancelled.";
            this.labelInfo.Text = s;
            this.linkLabelLoc.Text = StringRelated.SensibleLocationName(_settings.LoggerSettings.LocationName);
        }

        /// <summary>
        /// Builds a summary from the current settings, e.g. 900 seconds becomes a 15-minute
        /// TimeSpan for FormatEvenSpan. "averaged and" is included only when LogAverageTrend is
        /// set. Returns true only on Yes.
        /// </summary>
        private bool ConfirmSettings()
        {
            TimeSpan ts = new TimeSpan(0, 0, _settings.LoggerSettings.LogIntervalTrend_Secs);
            string s1 = "";
            if (_settings.LoggerSettings.LogAverageTrend) { s1 = "averaged and "; }
            string s = "Data will be " + s1 + "logged to '" + StringRelated.SensibleLocationName(_settings.LoggerSettings.LocationName) + "' ";
            s = s + "every " + StringRelated.FormatEvenSpan(ts) + ". ";
            s = s+"\r\n\r\nNOTE: Unit will not start logging until probes have stabilized.";
            s = s + "\r\n\r\nContinue?";

            if (System.Windows.Forms.DialogResult.Yes == WolfMessageBox.DisplayMessage(this, s, "Confirm", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
            {
                return true;
            }
            else
            {
                return false;
            }            
        }

        /// <summary>
        /// SelectLocation receives the same settings object, so the chosen location is visible here
        /// as soon as the dialog returns.
        /// </summary>
        private void linkLabelLoc_Click(object sender, EventArgs e)
        {
            SelectLocation sl = new SelectLocation(_settings);
            sl.ShowDialog();
            this.UpdateInfo();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls with default sizes. The constructor and SetupWolfDialog
        /// later override several of them, including the title, the cancel link text and the panel
        /// layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelWolfDisplayPanel = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelNewLog = new System.Windows.Forms.Panel();
            this.numericUpDownDurationHours = new System.Windows.Forms.NumericUpDown();
            this.linkLabelLoc = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxLogFreq = new System.Windows.Forms.ComboBox();
            this.labelLogFreq = new System.Windows.Forms.Label();
            this.labelInstructions = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.labelLogDuration = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelPending = new System.Windows.Forms.Panel();
            this.linkLabelCancelPending = new System.Windows.Forms.LinkLabel();
            this.labelPendingStatus = new System.Windows.Forms.Label();
            this.panelWolfDisplayPanel.SuspendLayout();
            this.panelNewLog.SuspendLayout();
            this.panelPending.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDisplayPanel
            // 
            this.panelWolfDisplayPanel.Controls.Add(this.buttonCancel);
            this.panelWolfDisplayPanel.Controls.Add(this.buttonOK);
            this.panelWolfDisplayPanel.Controls.Add(this.panelNewLog);
            this.panelWolfDisplayPanel.Controls.Add(this.panelPending);
            this.panelWolfDisplayPanel.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDisplayPanel.Name = "panelWolfDisplayPanel";
            this.panelWolfDisplayPanel.Size = new System.Drawing.Size(235, 285);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(66, 240);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 20);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(144, 240);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 20);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelNewLog
            // 
            this.panelNewLog.Controls.Add(this.numericUpDownDurationHours);
            this.panelNewLog.Controls.Add(this.linkLabelLoc);
            this.panelNewLog.Controls.Add(this.label1);
            this.panelNewLog.Controls.Add(this.comboBoxLogFreq);
            this.panelNewLog.Controls.Add(this.labelLogFreq);
            this.panelNewLog.Controls.Add(this.labelInstructions);
            this.panelNewLog.Controls.Add(this.dateTimePicker1);
            this.panelNewLog.Controls.Add(this.labelLogDuration);
            this.panelNewLog.Controls.Add(this.labelInfo);
            this.panelNewLog.Location = new System.Drawing.Point(0, 2);
            this.panelNewLog.Name = "panelNewLog";
            this.panelNewLog.Size = new System.Drawing.Size(235, 218);
            // 
            // numericUpDownDurationHours
            // 
            this.numericUpDownDurationHours.Location = new System.Drawing.Point(136, 87);
            this.numericUpDownDurationHours.Name = "numericUpDownDurationHours";
            this.numericUpDownDurationHours.Size = new System.Drawing.Size(60, 28);
            this.numericUpDownDurationHours.TabIndex = 22;
            // 
            // linkLabelLoc
            // 
            this.linkLabelLoc.Location = new System.Drawing.Point(96, 115);
            this.linkLabelLoc.Name = "linkLabelLoc";
            this.linkLabelLoc.Size = new System.Drawing.Size(100, 20);
            this.linkLabelLoc.TabIndex = 16;
            this.linkLabelLoc.Text = "Select...";
            this.linkLabelLoc.Click += new System.EventHandler(this.linkLabelLoc_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 115);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 20);
            this.label1.Text = "Location:";
            // 
            // comboBoxLogFreq
            // 
            this.comboBoxLogFreq.Location = new System.Drawing.Point(96, 57);
            this.comboBoxLogFreq.Name = "comboBoxLogFreq";
            this.comboBoxLogFreq.Size = new System.Drawing.Size(130, 27);
            this.comboBoxLogFreq.TabIndex = 9;
            this.comboBoxLogFreq.SelectedIndexChanged += new System.EventHandler(this.comboBoxLogFreq_SelectedIndexChanged);
            // 
            // labelLogFreq
            // 
            this.labelLogFreq.Location = new System.Drawing.Point(6, 58);
            this.labelLogFreq.Name = "labelLogFreq";
            this.labelLogFreq.Size = new System.Drawing.Size(86, 20);
            this.labelLogFreq.Text = "Frequency:";
            // 
            // labelInstructions
            // 
            this.labelInstructions.Location = new System.Drawing.Point(6, 5);
            this.labelInstructions.Name = "labelInstructions";
            this.labelInstructions.Size = new System.Drawing.Size(152, 20);
            this.labelInstructions.Text = "Enter start time of Log:";
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "dd-MMM-yy  hh:mm tt";
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new System.Drawing.Point(6, 26);
            this.dateTimePicker1.MaxDate = new System.DateTime(2100, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker1.MinDate = new System.DateTime(2009, 6, 1, 0, 0, 0, 0);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(222, 28);
            this.dateTimePicker1.TabIndex = 2;
            // 
            // labelLogDuration
            // 
            this.labelLogDuration.Location = new System.Drawing.Point(6, 87);
            this.labelLogDuration.Name = "labelLogDuration";
            this.labelLogDuration.Size = new System.Drawing.Size(132, 20);
            this.labelLogDuration.Text = "Duration (hrs):";
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.labelInfo.Location = new System.Drawing.Point(5, 154);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(225, 58);
            this.labelInfo.Text = "Info";
            // 
            // panelPending
            // 
            this.panelPending.Controls.Add(this.linkLabelCancelPending);
            this.panelPending.Controls.Add(this.labelPendingStatus);
            this.panelPending.Location = new System.Drawing.Point(3, 5);
            this.panelPending.Name = "panelPending";
            this.panelPending.Size = new System.Drawing.Size(229, 218);
            // 
            // linkLabelCancelPending
            // 
            this.linkLabelCancelPending.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelCancelPending.Location = new System.Drawing.Point(8, 161);
            this.linkLabelCancelPending.Name = "linkLabelCancelPending";
            this.linkLabelCancelPending.Size = new System.Drawing.Size(205, 20);
            this.linkLabelCancelPending.TabIndex = 0;
            this.linkLabelCancelPending.Text = "Cancel Pending Log";
            this.linkLabelCancelPending.Click += new System.EventHandler(this.linkLabelCancelPending_Click);
            // 
            // labelPendingStatus
            // 
            this.labelPendingStatus.Location = new System.Drawing.Point(0, 0);
            this.labelPendingStatus.Name = "labelPendingStatus";
            this.labelPendingStatus.Size = new System.Drawing.Size(229, 145);
            this.labelPendingStatus.Text = "label1";
            // 
            // AutoStartStop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(243, 291);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDisplayPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoStartStop";
            this.Text = "AutoStartStop";
            this.panelWolfDisplayPanel.ResumeLayout(false);
            this.panelNewLog.ResumeLayout(false);
            this.panelPending.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
