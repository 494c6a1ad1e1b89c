namespace com.PrineRex.WolfSenseUserInterface
{
    using com.PrineRex.Utilities;

    partial class TileBoard
    {
        public delegate void HideTileBoard(object sender, System.EventArgs e);
        public event HideTileBoard HideTileBoardClicked;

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
            this.timerIdleTimeout = new System.Windows.Forms.Timer();
            this.tileHolder1 = new com.PrineRex.WolfSenseUserInterface.TileHolder();
            this.timerSetup = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // timerIdleTimeout
            // 
            this.timerIdleTimeout.Interval = 2000;
            this.timerIdleTimeout.Tick += new System.EventHandler(this.timerIdleTimeout_Tick);
            // 
            // tileHolder1
            // 
            this.tileHolder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tileHolder1.Location = new System.Drawing.Point(0, 0);
            this.tileHolder1.Name = "tileHolder1";
            this.tileHolder1.Size = new System.Drawing.Size(320, 480);
            this.tileHolder1.TabIndex = 0;
            // 
            // timerSetup
            // 
            this.timerSetup.Interval = 120;
            this.timerSetup.Tick += new System.EventHandler(this.timerSetup_Tick);
            // 
            // TileBoard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(320, 480);
            this.ControlBox = false;
            this.Controls.Add(this.tileHolder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TileBoard";
            this.Text = "TileBoard";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timerIdleTimeout;
        private TileHolder tileHolder1;
        private WolfActionProcessor _actionprocessor;
        private System.Windows.Forms.Timer timerSetup;
    }
}
