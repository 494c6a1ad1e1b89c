/*
 * Shows the local time and time-zone name, refreshed by a timer, and offers links for changing the
 * time that depend on the device platform. The constructor builds the controls, styles and lays
 * them out through SetupWolfDialog, then picks which links and messages show, in the order:
 * defaults, platform branches, logger check. The timer then rewrites the time label on every tick.
 * The Set Time link checks a password, confirms with a message box, stops the timer and starts the
 * control panel. The Internet Time link and the caption-bar OK button both close the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// System time dialog for WolfSense
	/// </summary>
    public class SystemTime : System.Windows.Forms.Form,IActionDialog,IWolfDialog
    {
        /// <summary>
        /// Set by the constructor or the property; the constructor reads the logger state from it,
        /// and the Set Time link uses it for the password prompt.
        /// </summary>
        private WolfActionProcessor _wolfactionprocessor;
        /// <summary>
        /// Write-only; nothing in this class reads the value back through it.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set { _wolfactionprocessor = value; }
        }
        bool _settimezone = false;
        private WolfCaptionBar _wolfcaptionbar;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.Label labelCurrentTime;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.LinkLabel linkLabelSetTime;
        private System.Windows.Forms.Label labelInformation;
        private System.Windows.Forms.LinkLabel linkLabelInternetTime;

        /// <summary>
        /// Create a system time dialog.
        /// </summary>
        public SystemTime(WolfActionProcessor actionprocessor)
        {
            InitializeComponent();

           SetupWolfDialog();

           // Defaults before the platform checks: both links hidden and no message, so a platform
           // matched by no branch shows only the time.
           linkLabelInternetTime.Visible = false;
           linkLabelInternetTime.Text = "Internet Time Sync";
           linkLabelInternetTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;

           labelCurrentTime.Visible = true;
           linkLabelSetTime.Visible = false;
           labelInformation.Text = "";

           // NinePocket gets fixed positions set here, after the grid layout in SetupWolfDialog,
           // so they replace the grid's. It also gets a white background and manual instructions;
           // the Set Time link stays hidden.
           if (actionprocessor.DevicePlatform == Platform.NinePocket)
           {
               labelInformation.Location = new Point(5, 150);
               labelInformation.Size = new Size(panelWolfDialog.Width-20,120);

               labelCurrentTime.Location = new Point(5,10);
               labelCurrentTime.Size = new Size(panelWolfDialog.Width-20,30);

               this.BackColor = Color.White;
               labelInformation.BackColor = Color.White;
               labelCurrentTime.BackColor = Color.White;

               labelInformation.Text = "Use the START MENU and select Settings, then SYSTEM TAB, then CLOCK to set the system time.";
               linkLabelSetTime.Visible = false;
           }

            // These platforms show the Set Time link and clear any message. The Internet Time link
            // stays hidden unless the next branch also matches.
            if (actionprocessor.DevicePlatform == Platform.Windows||
                actionprocessor.DevicePlatform == Platform.PNA||
                actionprocessor.DevicePlatform == Platform.WindowsMobile5||
                actionprocessor.DevicePlatform == Platform.WindowsCE411 ||
                actionprocessor.DevicePlatform == Platform.WindowsCE60||
                actionprocessor.DevicePlatform == Platform.WindowsMobile2003)
            {
                labelInformation.Text = "";
                linkLabelSetTime.Visible = true;
            }

            // Windows and WindowsMobile5 match both branches, so they show both links. The
            // set-time text here mentions the time zone.
            if (actionprocessor.DevicePlatform == Platform.Windows ||
                actionprocessor.DevicePlatform == Platform.WindowsMobile5)
            {
                linkLabelInternetTime.Visible = true;
                linkLabelSetTime.Text = "Set Time/Date/Time Zone";
                linkLabelSetTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            }

           // Stored before the logger check that reads it.
           _wolfactionprocessor = actionprocessor;
           // This runs after the platform branches, so its message is never cleared by them. The
           // links stay visible but cannot be clicked.
           if (_wolfactionprocessor.LoggerControl.IsLoggerRunning())
           {
               linkLabelInternetTime.Enabled = false;
               linkLabelSetTime.Enabled = false;

               labelInformation.Text = "Can not change time while logging.";
           }



           // 900 ms is under one second, so the label is refreshed about once per wall-clock
           // second.
           timerUpdate.Interval = 900;


            // Until the first tick, the label keeps its designer text "Please Wait...".
            timerUpdate.Enabled = true;
        }


        /// <summary>
        /// Builds the two-line label from the formatted current time and the zone name. The name is
        /// the daylight one while daylight saving applies and the standard one otherwise.
        /// </summary>
        private void timerUpdate_Tick(object sender, System.EventArgs e)
        {
            string strtime = StringRelated.FormatDateTime( System.DateTime.Now);

            string zonename = "";
            TimeZone tz = TimeZone.CurrentTimeZone;
            // This reads DateTime.Now again rather than reusing the formatted value.
            if (tz.IsDaylightSavingTime(System.DateTime.Now))
            {
                zonename = tz.DaylightName;
            }
            else
            {
                zonename = tz.StandardName;
            }

            labelCurrentTime.Text = strtime + "\r\n" + zonename;
        }

        /// <summary>
        /// Applies the dialog style and client size, adds a caption bar with an Ok button, then
        /// places the four controls down an 8-by-3 layout grid.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);	// set the dialog style
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 5);// set working client size for the screen size

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);// create caption bar with "Ok" button

            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(this._wolfcaptionbar_CaptionButtonClicked);

            // create layout grid for contols
            LayoutGrid layoutgrid = new LayoutGrid(this, this.panelWolfDialog, 8, 3);
            // The grid must be created before any PositionControl call. Controls are placed in the
            // order of these calls.
            layoutgrid.CreateLayoutGrid();
            layoutgrid.PositionControl(this.labelCurrentTime, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Leave,LayoutGrid.HorizCenterMode.Center);
            layoutgrid.PositionControl(this.linkLabelInternetTime, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Center);
            layoutgrid.PositionControl(this.linkLabelSetTime, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Center);
            layoutgrid.PositionControl(this.labelInformation, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Center);
        }

        /// <summary>
        /// Runs CheckForTimeZoneChanges, then closes with the result the caption button reports.
        /// </summary>
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            this.CheckForTimeZoneChanges();
            this.DialogResult = arg.result;			// proccess button code			
        }
        private void linkLabelSetTime_Click(object sender, System.EventArgs e)
        {
            // A wrong password writes its message into the time label. The timer is still running
            // here, so the next tick replaces that message.
            if (!_wolfactionprocessor.PromptAndCheckPassword(false, false, false))
            {
                this.labelCurrentTime.Text = "Incorrect password.";
                return;
            }
            
            DialogResult result = MessageBox.Show("To set the System Date, Time and Time Zone, select the Date/Time icon on the following screen. After setting the date, time and time zone information, select OK and then click the X icon in the top right corner to return to WolfSense.",
                "Time Zone", MessageBoxButtons.OKCancel, MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
            // Cancel returns with the timer still running and nothing changed.
            if (result == DialogResult.Cancel)
            {
                return;
            }
            _settimezone = true;
            // The timer is stopped so the next tick does not overwrite "Reset Required.".
            this.timerUpdate.Enabled = false;
            this.labelCurrentTime.Text = "Reset Required.";

            // Starts the control panel as a separate process and leaves this dialog open behind
            // it.
            Process proc = Process.Start("\\Windows\\control.exe", "");
        }
        private void CheckForTimeZoneChanges()
        {
        }

        /// <summary>
        /// Stops the timer and closes with OK without changing the time here.
        /// </summary>
        private void linkLabelInternetTime_Click(object sender, System.EventArgs e)
        {

            this.timerUpdate.Enabled = false;

            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, not on the finalizer path.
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
            this.timerUpdate = new System.Windows.Forms.Timer();
            this.labelCurrentTime = new System.Windows.Forms.Label();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.linkLabelSetTime = new System.Windows.Forms.LinkLabel();
            this.labelInformation = new System.Windows.Forms.Label();
            this.linkLabelInternetTime = new System.Windows.Forms.LinkLabel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerUpdate
            // 
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // labelCurrentTime
            // 
            this.labelCurrentTime.Location = new System.Drawing.Point(3, 8);
            this.labelCurrentTime.Name = "labelCurrentTime";
            this.labelCurrentTime.Size = new System.Drawing.Size(269, 52);
            this.labelCurrentTime.Text = "Please Wait...";
            this.labelCurrentTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelInternetTime);
            this.panelWolfDialog.Controls.Add(this.linkLabelSetTime);
            this.panelWolfDialog.Controls.Add(this.labelCurrentTime);
            this.panelWolfDialog.Controls.Add(this.labelInformation);
            this.panelWolfDialog.Location = new System.Drawing.Point(7, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(275, 171);
            // 
            // linkLabelSetTime
            // 
            this.linkLabelSetTime.Location = new System.Drawing.Point(32, 92);
            this.linkLabelSetTime.Name = "linkLabelSetTime";
            this.linkLabelSetTime.Size = new System.Drawing.Size(211, 20);
            this.linkLabelSetTime.TabIndex = 4;
            this.linkLabelSetTime.Text = "Set Time/Date";
            this.linkLabelSetTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkLabelSetTime.Click += new System.EventHandler(this.linkLabelSetTime_Click);
            // 
            // labelInformation
            // 
            this.labelInformation.Location = new System.Drawing.Point(3, 72);
            this.labelInformation.Name = "labelInformation";
            this.labelInformation.Size = new System.Drawing.Size(272, 99);
            this.labelInformation.Text = "Initializing...";
            this.labelInformation.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // linkLabelInternetTime
            // 
            this.linkLabelInternetTime.Location = new System.Drawing.Point(91, 49);
            this.linkLabelInternetTime.Name = "linkLabelInternetTime";
            this.linkLabelInternetTime.Size = new System.Drawing.Size(100, 20);
            this.linkLabelInternetTime.TabIndex = 7;
            this.linkLabelInternetTime.Text = "Sync to Internet Time";
            this.linkLabelInternetTime.Click += new System.EventHandler(this.linkLabelInternetTime_Click);
            // 
            // SystemTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(293, 188);
            this.Controls.Add(this.panelWolfDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SystemTime";
            this.Text = "System Time";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

	}
}
