namespace com.PrineRex.WolfSenseUserInterface
{
    partial class Tile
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ccTransparentIconHolder1 = new com.PrineRex.WolfSenseUserInterface.CcTransparentIconHolder();
            this.timerFeedback = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // ccTransparentIconHolder1
            // 
            this.ccTransparentIconHolder1.Location = new System.Drawing.Point(33, 8);
            this.ccTransparentIconHolder1.Name = "ccTransparentIconHolder1";
            this.ccTransparentIconHolder1.Size = new System.Drawing.Size(32, 32);
            this.ccTransparentIconHolder1.TabIndex = 1;
            this.ccTransparentIconHolder1.Text = "ccTransparentIconHolder1";
            this.ccTransparentIconHolder1.Click += new System.EventHandler(this.ccTransparentIconHolder1_Click);
            // 
            // timerFeedback
            // 
            this.timerFeedback.Tick += new System.EventHandler(this.timerFeedback_Tick);
            // 
            // Tile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;            
            this.Controls.Add(this.ccTransparentIconHolder1);
            this.Name = "Tile";
            this.Size = new System.Drawing.Size(100, 100);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Tile_Paint);
            this.Click += new System.EventHandler(this.Tile_Click);
            this.ResumeLayout(false);

        }

        #endregion

        private CcTransparentIconHolder ccTransparentIconHolder1;
        private System.Windows.Forms.Timer timerFeedback;
    }
}
