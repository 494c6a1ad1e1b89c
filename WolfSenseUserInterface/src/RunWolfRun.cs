/*
 * Animated strip that shows frames ANIM0 through ANIM7 from the animation resources, changing
 * frame every 180 ms. Unless RunInPlace is set, each tick also slides the image 7 pixels right and
 * wraps it back in from the left. The constructor starts the timer at once, so the animation runs
 * from creation until Kill or Dispose stops it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class RunWolfRun : UserControl
    {
        private bool _runinplace = false;
        private WolfSenseResources _animation = new WolfSenseResources(WolfSenseResources.ResourceSystem.Animations);

        private int _animcount = 0;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerAnimation;
        private TransparentIconHolder transparentIconHolder1;

        public RunWolfRun()
        {
            InitializeComponent();

            this.transparentIconHolder1.TransparancyColor = Color.White;
            // ANIM1 is shown first; the first tick then shows ANIM0, and the cycle runs 0 to 7.
            transparentIconHolder1.Image = _animation.GetBitmap("ANIM1");

            timerAnimation.Interval = 180;
            timerAnimation.Enabled = true;
        }

        public void Kill()
		{
			timerAnimation.Enabled = false;
            // The timer is created without a container, so Dispose(bool) releases it by hand. Kill
            // stops it first so no Tick touches the disposed holder.
            timerAnimation.Dispose();
            transparentIconHolder1.Dispose();
        }

        public bool RunInPlace
        {
            // Read on every tick, so a change takes effect at the next frame; in-place mode leaves
            // the image where it last stopped.
            set { _runinplace = value; }
        }

        public Color ControlBackgroundColor
        {
            set
            {
                BackColor = value;
                if (transparentIconHolder1 != null)
                    transparentIconHolder1.BackColor = value;
            }
        }
        
        #region Timer Support
        //
        // Timer Support
        //
        private void timerAnimation_Tick(object sender, System.EventArgs e)
        {
            // _animcount stays between 0 and 7, so "N0" yields a single digit and the names ANIM0
            // to ANIM7.
            transparentIconHolder1.Image = _animation.GetBitmap("ANIM" + _animcount.ToString("N0"));
            ++_animcount;
            if (_animcount > 7)
                _animcount = 0;

            Point pt = transparentIconHolder1.Location;
            if (_runinplace == false)
            {
                // Once the image passes the control width, it moves back to just left of the
                // control and runs in again.
                pt.Offset(7, 0);
                // E.g. with the designer width 732 and holder width 80, once X passes 732 it jumps
                // to -80, fully outside the left edge.
                if (pt.X > Width)
                    pt.X = -transparentIconHolder1.Width;
                transparentIconHolder1.Location = pt;
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (timerAnimation != null)
                {
                    timerAnimation.Enabled = false;
                    timerAnimation.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.timerAnimation = new System.Windows.Forms.Timer();
            this.transparentIconHolder1 = new TransparentIconHolder();
            this.SuspendLayout();
            // 
            // timerAnimation
            // 
            this.timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
            // 
            // transparentIconHolder1
            // 
            this.transparentIconHolder1.BackColor = System.Drawing.Color.Transparent;
            this.transparentIconHolder1.Location = new System.Drawing.Point(6, 4);
            this.transparentIconHolder1.Name = "transparentIconHolder1";
            this.transparentIconHolder1.Size = new System.Drawing.Size(80, 38);
            this.transparentIconHolder1.TabIndex = 1;
            // 
            // RunningWolf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.transparentIconHolder1);
            this.Name = "RunningWolf";
            this.Size = new System.Drawing.Size(732, 49);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
