namespace com.PrineRex.WolfSenseUserInterface
{
    partial class DSIIControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.linkLabelBLEINFO = new System.Windows.Forms.LinkLabel();
            this.txtBLEpin = new System.Windows.Forms.TextBox();
            this.chkBLEpin = new System.Windows.Forms.CheckBox();
            this.chkBLE = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableLOGbutton = new System.Windows.Forms.CheckBox();
            this.comboBoxCommand = new System.Windows.Forms.ComboBox();
            this.labelCommand = new System.Windows.Forms.Label();
            this.comboBoxFanSet = new System.Windows.Forms.ComboBox();
            this.labelFan = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelOK = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.checkBoxWiFiState = new System.Windows.Forms.CheckBox();
            this.linkLabelInternalLogger = new System.Windows.Forms.LinkLabel();
            this.checkBoxSyncRTC = new System.Windows.Forms.CheckBox();
            this.linkLabelWiFi = new System.Windows.Forms.LinkLabel();
            this.checkBoxBT = new System.Windows.Forms.CheckBox();
            this.linkLabelSetName = new System.Windows.Forms.LinkLabel();
            this.labelName = new System.Windows.Forms.Label();
            this.timerInit = new System.Windows.Forms.Timer(this.components);
            this.timerClearStatus = new System.Windows.Forms.Timer(this.components);
            this.timerSetName = new System.Windows.Forms.Timer(this.components);
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelBLEINFO);
            this.panelWolfDialog.Controls.Add(this.txtBLEpin);
            this.panelWolfDialog.Controls.Add(this.chkBLEpin);
            this.panelWolfDialog.Controls.Add(this.chkBLE);
            this.panelWolfDialog.Controls.Add(this.checkBoxEnableLOGbutton);
            this.panelWolfDialog.Controls.Add(this.comboBoxCommand);
            this.panelWolfDialog.Controls.Add(this.labelCommand);
            this.panelWolfDialog.Controls.Add(this.comboBoxFanSet);
            this.panelWolfDialog.Controls.Add(this.labelFan);
            this.panelWolfDialog.Controls.Add(this.labelInfo);
            this.panelWolfDialog.Controls.Add(this.labelOK);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Controls.Add(this.checkBoxWiFiState);
            this.panelWolfDialog.Controls.Add(this.linkLabelInternalLogger);
            this.panelWolfDialog.Controls.Add(this.checkBoxSyncRTC);
            this.panelWolfDialog.Controls.Add(this.linkLabelWiFi);
            this.panelWolfDialog.Controls.Add(this.checkBoxBT);
            this.panelWolfDialog.Controls.Add(this.linkLabelSetName);
            this.panelWolfDialog.Controls.Add(this.labelName);
            this.panelWolfDialog.Location = new System.Drawing.Point(8, 8);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(470, 581);
            this.panelWolfDialog.TabIndex = 0;
            // 
            // linkLabelBLEINFO
            // 
            this.linkLabelBLEINFO.AutoSize = true;
            this.linkLabelBLEINFO.Location = new System.Drawing.Point(272, 295);
            this.linkLabelBLEINFO.Name = "linkLabelBLEINFO";
            this.linkLabelBLEINFO.Size = new System.Drawing.Size(31, 17);
            this.linkLabelBLEINFO.TabIndex = 19;
            this.linkLabelBLEINFO.TabStop = true;
            this.linkLabelBLEINFO.Text = "Info";
            this.linkLabelBLEINFO.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBLEINFO_LinkClicked);
            // 
            // txtBLEpin
            // 
            this.txtBLEpin.Location = new System.Drawing.Point(263, 243);
            this.txtBLEpin.MaxLength = 6;
            this.txtBLEpin.Name = "txtBLEpin";
            this.txtBLEpin.Size = new System.Drawing.Size(100, 22);
            this.txtBLEpin.TabIndex = 9;
            // 
            // chkBLEpin
            // 
            this.chkBLEpin.Location = new System.Drawing.Point(38, 240);
            this.chkBLEpin.Name = "chkBLEpin";
            this.chkBLEpin.Size = new System.Drawing.Size(143, 39);
            this.chkBLEpin.TabIndex = 8;
            this.chkBLEpin.Text = "BLE Pincode";
            this.chkBLEpin.CheckedChanged += new System.EventHandler(this.chkBLEpin_CheckedChanged);
            // 
            // chkBLE
            // 
            this.chkBLE.Location = new System.Drawing.Point(38, 217);
            this.chkBLE.Name = "chkBLE";
            this.chkBLE.Size = new System.Drawing.Size(274, 39);
            this.chkBLE.TabIndex = 7;
            this.chkBLE.Text = "Bluetooth Low Energy (BLE) On";
            // 
            // checkBoxEnableLOGbutton
            // 
            this.checkBoxEnableLOGbutton.Location = new System.Drawing.Point(38, 271);
            this.checkBoxEnableLOGbutton.Name = "checkBoxEnableLOGbutton";
            this.checkBoxEnableLOGbutton.Size = new System.Drawing.Size(408, 39);
            this.checkBoxEnableLOGbutton.TabIndex = 10;
            this.checkBoxEnableLOGbutton.Text = "Snap Log from LOG button";
            // 
            // comboBoxCommand
            // 
            this.comboBoxCommand.Location = new System.Drawing.Point(192, 425);
            this.comboBoxCommand.Name = "comboBoxCommand";
            this.comboBoxCommand.Size = new System.Drawing.Size(218, 24);
            this.comboBoxCommand.TabIndex = 15;
            // 
            // labelCommand
            // 
            this.labelCommand.Location = new System.Drawing.Point(25, 430);
            this.labelCommand.Name = "labelCommand";
            this.labelCommand.Size = new System.Drawing.Size(156, 31);
            this.labelCommand.TabIndex = 14;
            this.labelCommand.Text = "Command:";
            // 
            // comboBoxFanSet
            // 
            this.comboBoxFanSet.Location = new System.Drawing.Point(205, 118);
            this.comboBoxFanSet.Name = "comboBoxFanSet";
            this.comboBoxFanSet.Size = new System.Drawing.Size(154, 24);
            this.comboBoxFanSet.TabIndex = 4;
            // 
            // labelFan
            // 
            this.labelFan.Location = new System.Drawing.Point(38, 122);
            this.labelFan.Name = "labelFan";
            this.labelFan.Size = new System.Drawing.Size(156, 31);
            this.labelFan.TabIndex = 3;
            this.labelFan.Text = "Fan";
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(25, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(420, 75);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "Standby....";
            // 
            // labelOK
            // 
            this.labelOK.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelOK.ForeColor = System.Drawing.Color.ForestGreen;
            this.labelOK.Location = new System.Drawing.Point(25, 475);
            this.labelOK.Name = "labelOK";
            this.labelOK.Size = new System.Drawing.Size(420, 31);
            this.labelOK.TabIndex = 16;
            this.labelOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(174, 519);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(140, 62);
            this.buttonCancel.TabIndex = 17;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(326, 525);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(140, 56);
            this.buttonOK.TabIndex = 18;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // checkBoxWiFiState
            // 
            this.checkBoxWiFiState.Location = new System.Drawing.Point(38, 158);
            this.checkBoxWiFiState.Name = "checkBoxWiFiState";
            this.checkBoxWiFiState.Size = new System.Drawing.Size(372, 39);
            this.checkBoxWiFiState.TabIndex = 5;
            this.checkBoxWiFiState.Text = "Wi-Fi On (turn off when not using to save battery)";
            this.checkBoxWiFiState.CheckedChanged += new System.EventHandler(this.checkBoxWiFiState_CheckedChanged);
            // 
            // linkLabelInternalLogger
            // 
            this.linkLabelInternalLogger.Location = new System.Drawing.Point(19, 382);
            this.linkLabelInternalLogger.Name = "linkLabelInternalLogger";
            this.linkLabelInternalLogger.Size = new System.Drawing.Size(305, 39);
            this.linkLabelInternalLogger.TabIndex = 13;
            this.linkLabelInternalLogger.TabStop = true;
            this.linkLabelInternalLogger.Text = "Internal Logger";
            this.linkLabelInternalLogger.Click += new System.EventHandler(this.linkLabelInternalLogger_Click);
            // 
            // checkBoxSyncRTC
            // 
            this.checkBoxSyncRTC.Location = new System.Drawing.Point(38, 295);
            this.checkBoxSyncRTC.Name = "checkBoxSyncRTC";
            this.checkBoxSyncRTC.Size = new System.Drawing.Size(325, 39);
            this.checkBoxSyncRTC.TabIndex = 11;
            this.checkBoxSyncRTC.Text = "Auto Sync Clock";
            // 
            // linkLabelWiFi
            // 
            this.linkLabelWiFi.Location = new System.Drawing.Point(19, 338);
            this.linkLabelWiFi.Name = "linkLabelWiFi";
            this.linkLabelWiFi.Size = new System.Drawing.Size(305, 39);
            this.linkLabelWiFi.TabIndex = 12;
            this.linkLabelWiFi.TabStop = true;
            this.linkLabelWiFi.Text = "Wi-Fi Settings";
            this.linkLabelWiFi.Click += new System.EventHandler(this.linkLabelWiFi_Click);
            // 
            // checkBoxBT
            // 
            this.checkBoxBT.Location = new System.Drawing.Point(38, 186);
            this.checkBoxBT.Name = "checkBoxBT";
            this.checkBoxBT.Size = new System.Drawing.Size(274, 39);
            this.checkBoxBT.TabIndex = 6;
            this.checkBoxBT.Text = "Bluetooth Classic On";
            this.checkBoxBT.CheckedChanged += new System.EventHandler(this.checkBoxBT_CheckedChanged);
            // 
            // linkLabelSetName
            // 
            this.linkLabelSetName.Location = new System.Drawing.Point(174, 74);
            this.linkLabelSetName.Name = "linkLabelSetName";
            this.linkLabelSetName.Size = new System.Drawing.Size(290, 39);
            this.linkLabelSetName.TabIndex = 2;
            this.linkLabelSetName.TabStop = true;
            this.linkLabelSetName.Text = "SET";
            this.linkLabelSetName.Click += new System.EventHandler(this.linkLabelSetName_Click);
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(25, 74);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(138, 39);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Name:";
            // 
            // timerInit
            // 
            this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
            // 
            // timerClearStatus
            // 
            this.timerClearStatus.Interval = 2000;
            this.timerClearStatus.Tick += new System.EventHandler(this.timerClearStatus_Tick);
            // 
            // timerSetName
            // 
            this.timerSetName.Interval = 300;
            this.timerSetName.Tick += new System.EventHandler(this.timerSetName_Tick);
            // 
            // DSIIControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(485, 595);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSIIControl";
            this.Text = "DSII Probe";
            this.panelWolfDialog.ResumeLayout(false);
            this.panelWolfDialog.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timerWriteWiFi;
        public enum FeaturesMode { Basic=0, WiFi=2, Logging=4, Commands=8 };
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.LinkLabel linkLabelSetName;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.LinkLabel linkLabelWiFi;
        private System.Windows.Forms.CheckBox checkBoxBT;
        private System.Windows.Forms.LinkLabel linkLabelInternalLogger;
        private System.Windows.Forms.CheckBox checkBoxSyncRTC;
        private System.Windows.Forms.CheckBox checkBoxWiFiState;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Timer timerInit;
        private System.Windows.Forms.Label labelOK;
        private System.Windows.Forms.Timer timerClearStatus;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Label labelCommand;
        private System.Windows.Forms.ComboBox comboBoxFanSet;
        private System.Windows.Forms.Label labelFan;
        private System.Windows.Forms.ComboBox comboBoxCommand;
        private System.Windows.Forms.CheckBox checkBoxEnableLOGbutton;
        private System.Windows.Forms.Timer timerSetName;
        private System.Windows.Forms.CheckBox chkBLE;
        private System.Windows.Forms.TextBox txtBLEpin;
        private System.Windows.Forms.CheckBox chkBLEpin;
        private System.Windows.Forms.LinkLabel linkLabelBLEINFO;
    }
}
