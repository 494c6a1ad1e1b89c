namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class PrineRexLive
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
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrineRexLive));
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.buttonConfigure = new System.Windows.Forms.Button();
            this.checkBoxWiFiPower = new System.Windows.Forms.CheckBox();
            this.lnkRegister = new System.Windows.Forms.LinkLabel();
            this.checkBoxRemoteControl = new System.Windows.Forms.CheckBox();
            this.linkLabelReset = new System.Windows.Forms.LinkLabel();
            this.multiPlatformTextDisplay1 = new MultiPlatformTextDisplay();
            this.checkBoxSendData = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.timerRefresh = new System.Windows.Forms.Timer();
            this.imageListWiFi = new System.Windows.Forms.ImageList();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelHelp);
            this.panelWolfDialog.Controls.Add(this.buttonConfigure);
            this.panelWolfDialog.Controls.Add(this.checkBoxWiFiPower);
            this.panelWolfDialog.Controls.Add(this.lnkRegister);
            this.panelWolfDialog.Controls.Add(this.checkBoxRemoteControl);
            this.panelWolfDialog.Controls.Add(this.linkLabelReset);
            this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplay1);
            this.panelWolfDialog.Controls.Add(this.checkBoxSendData);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
            // 
            // linkLabelHelp
            // 
            this.linkLabelHelp.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelHelp.Location = new System.Drawing.Point(126, 207);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.Size = new System.Drawing.Size(45, 20);
            this.linkLabelHelp.TabIndex = 20;
            this.linkLabelHelp.Text = "Help";
            this.linkLabelHelp.Click += new System.EventHandler(this.linkLabelHelp_Click);
            // 
            // buttonConfigure
            // 
            this.buttonConfigure.Location = new System.Drawing.Point(10, 165);
            this.buttonConfigure.Name = "buttonConfigure";
            this.buttonConfigure.Size = new System.Drawing.Size(214, 31);
            this.buttonConfigure.TabIndex = 19;
            this.buttonConfigure.Text = "Configure Wi-Fi ";
            this.buttonConfigure.Click += new System.EventHandler(this.buttonConfigure_Click);
            // 
            // checkBoxWiFiPower
            // 
            this.checkBoxWiFiPower.Location = new System.Drawing.Point(3, 4);
            this.checkBoxWiFiPower.Name = "checkBoxWiFiPower";
            this.checkBoxWiFiPower.Size = new System.Drawing.Size(223, 20);
            this.checkBoxWiFiPower.TabIndex = 17;
            this.checkBoxWiFiPower.Text = "Wi-Fi Card On";
            this.checkBoxWiFiPower.CheckStateChanged += new System.EventHandler(this.checkBoxWiFiPower_CheckStateChanged);
            // 
            // lnkRegister
            // 
            this.lnkRegister.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.lnkRegister.Location = new System.Drawing.Point(59, 208);
            this.lnkRegister.Name = "lnkRegister";
            this.lnkRegister.Size = new System.Drawing.Size(61, 20);
            this.lnkRegister.TabIndex = 15;
            this.lnkRegister.Text = "Register";
            this.lnkRegister.Click += new System.EventHandler(this.lnkRegister_Click);
            // 
            // checkBoxRemoteControl
            // 
            this.checkBoxRemoteControl.Location = new System.Drawing.Point(3, 48);
            this.checkBoxRemoteControl.Name = "checkBoxRemoteControl";
            this.checkBoxRemoteControl.Size = new System.Drawing.Size(235, 20);
            this.checkBoxRemoteControl.TabIndex = 14;
            this.checkBoxRemoteControl.Text = "Live Readings && Remote Control";
            // 
            // linkLabelReset
            // 
            this.linkLabelReset.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelReset.Location = new System.Drawing.Point(10, 207);
            this.linkLabelReset.Name = "linkLabelReset";
            this.linkLabelReset.Size = new System.Drawing.Size(47, 20);
            this.linkLabelReset.TabIndex = 11;
            this.linkLabelReset.Text = "Clear";
            this.linkLabelReset.Click += new System.EventHandler(this.linkLabelReset_Click);
            // 
            // multiPlatformTextDisplay1
            // 
            this.multiPlatformTextDisplay1.Location = new System.Drawing.Point(10, 71);
            this.multiPlatformTextDisplay1.Name = "multiPlatformTextDisplay1";
            this.multiPlatformTextDisplay1.Size = new System.Drawing.Size(209, 90);
            this.multiPlatformTextDisplay1.TabIndex = 7;
            // 
            // checkBoxSendData
            // 
            this.checkBoxSendData.Location = new System.Drawing.Point(3, 26);
            this.checkBoxSendData.Name = "checkBoxSendData";
            this.checkBoxSendData.Size = new System.Drawing.Size(223, 20);
            this.checkBoxSendData.TabIndex = 3;
            this.checkBoxSendData.Text = "Send data to PrineRex Live";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(68, 229);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 53);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(149, 229);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 53);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 15000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // imageListWiFi
            // 
            this.imageListWiFi.Images.Clear();
            this.imageListWiFi.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
            this.imageListWiFi.Images.Add((System.Drawing.Image)resources.GetObject("resource1"));
            // 
            // PrineRexLive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 298);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrineRexLive";
            this.Text = "PrineRex Live";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.CheckBox checkBoxSendData;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Timer timerRefresh;
        private MultiPlatformTextDisplay multiPlatformTextDisplay1;
        private System.Windows.Forms.LinkLabel linkLabelReset;
        private System.Windows.Forms.LinkLabel lnkRegister;
        private System.Windows.Forms.CheckBox checkBoxRemoteControl;
        private System.Windows.Forms.CheckBox checkBoxWiFiPower;
        private System.Windows.Forms.Button buttonConfigure;
        private System.Windows.Forms.ImageList imageListWiFi;
        private System.Windows.Forms.LinkLabel linkLabelHelp;
    }
}
