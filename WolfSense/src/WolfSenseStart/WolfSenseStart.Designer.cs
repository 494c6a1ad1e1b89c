namespace com.PrineRex.WolfSenseStart
{
    partial class WolfSenseStart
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WolfSenseStart));
            this.panelRunningWolf = new System.Windows.Forms.Panel();
            this.timerInitialize = new System.Windows.Forms.Timer(this.components);
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.timerLaunchApp = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();

            this.panelRunningWolf.BackColor = System.Drawing.Color.Transparent;
            this.panelRunningWolf.Location = new System.Drawing.Point(34, 230);
            this.panelRunningWolf.Name = "panelRunningWolf";
            this.panelRunningWolf.Size = new System.Drawing.Size(525, 44);
            this.panelRunningWolf.TabIndex = 0;

            this.timerInitialize.Tick += new System.EventHandler(this.timerInitialize_Tick_1);

            this.labelStatus.BackColor = System.Drawing.Color.Transparent;
            this.labelStatus.Location = new System.Drawing.Point(34, 301);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(356, 23);
            this.labelStatus.TabIndex = 3;
            this.labelStatus.Text = "label1";
            
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Location = new System.Drawing.Point(33, 279);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(357, 20);
            this.labelVersion.TabIndex = 4;
            this.labelVersion.Text = "label1";
            
            this.timerLaunchApp.Tick += new System.EventHandler(this.timerLaunchApp_Tick);
            
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(589, 354);
            this.ControlBox = false;
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.panelRunningWolf);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WolfSenseStart";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Click += new System.EventHandler(this.WolfSenseStart_Click);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WolfSenseStart_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelRunningWolf;
        private System.Windows.Forms.Timer timerInitialize;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Timer timerLaunchApp;
    }
}
