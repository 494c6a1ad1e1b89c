namespace com.PrineRex.WolfSenseUserInterface
{
    partial class GetAveragedReadings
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
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.multiPlatformTextDisplay1 = new com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay();
            this.runWolfRun1 = new com.PrineRex.WolfSenseUserInterface.RunWolfRun();
            this.timerGo = new System.Windows.Forms.Timer();
            this.timerClose = new System.Windows.Forms.Timer();
            this.timerCountdown = new System.Windows.Forms.Timer();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplay1);
            this.panelWolfDialog.Controls.Add(this.runWolfRun1);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(208, 215);
            // 
            // multiPlatformTextDisplay1
            // 
            this.multiPlatformTextDisplay1.Location = new System.Drawing.Point(3, 3);
            this.multiPlatformTextDisplay1.Name = "multiPlatformTextDisplay1";
            this.multiPlatformTextDisplay1.Size = new System.Drawing.Size(202, 87);
            this.multiPlatformTextDisplay1.TabIndex = 4;


            // 
            // runWolfRun1
            // 
            this.runWolfRun1.Location = new System.Drawing.Point(64, 96);
            this.runWolfRun1.Name = "runWolfRun1";
            this.runWolfRun1.Size = new System.Drawing.Size(80, 38);
            this.runWolfRun1.TabIndex = 3;
            // 
            // timerGo
            // 
            this.timerGo.Interval = 200;
            this.timerGo.Tick += new System.EventHandler(this.timerGo_Tick);
            // 
            // timerClose
            // 
            this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick_1);
            // 
            // timerCountdown
            // 
            this.timerCountdown.Interval = 500;
            this.timerCountdown.Tick += new System.EventHandler(this.timerCountdown_Tick);
            // 
            // GetAveragedReadings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(212, 219);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.Name = "GetAveragedReadings";
            this.Text = "Execute";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Timer timerGo;
        private RunWolfRun runWolfRun1;
        private MultiPlatformTextDisplay multiPlatformTextDisplay1;
        private System.Windows.Forms.Timer timerClose;
        private System.Windows.Forms.Timer timerCountdown;

    }
}
