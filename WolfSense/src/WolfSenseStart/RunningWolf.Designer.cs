namespace com.PrineRex.WolfSenseStart
{
    partial class RunningWolf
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
            this.timerAnimation = new System.Windows.Forms.Timer();
            this.transparentIconHolder1 = new com.PrineRex.WolfSenseUserInterface.TransparentIconHolder();
            this.SuspendLayout();
            timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
            transparentIconHolder1.BackColor = System.Drawing.Color.Transparent;
            transparentIconHolder1.Location = new System.Drawing.Point(6, 4);
            ((System.Windows.Forms.Control)(this.transparentIconHolder1)).Name = "transparentIconHolder1";
            transparentIconHolder1.Size = new System.Drawing.Size(80, 38);
            ((System.Windows.Forms.Control)(this.transparentIconHolder1)).TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.transparentIconHolder1);
            this.Name = "RunningWolf";
            this.Size = new System.Drawing.Size(732, 49);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timerAnimation;
        private com.PrineRex.WolfSenseUserInterface.TransparentIconHolder transparentIconHolder1;
    }
}
