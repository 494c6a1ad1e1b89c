/*
 * Animated strip that cycles through eight frames on a timer while sliding the picture to the
 * right. Each tick sets the frame for the current counter, advances the counter with wrap-around,
 * and moves the image holder by a fixed step. Stop ends the timer for good.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace com.PrineRex.WolfSenseStart
{
    public partial class RunningWolf : UserControl
    {
        private int _animcount;


        public RunningWolf()
        {
            InitializeComponent();
            transparentIconHolder1.TransparancyColor = System.Drawing.Color.White;
            transparentIconHolder1.Image = com.PrineRex.WolfSense.Animation.ANIM1;
            // Ticks every 180 ms, so a full eight-frame cycle takes 1.44 s.
            timerAnimation.Interval = 180;
            timerAnimation.Enabled = true;
        }


        public void Stop()
        {
            timerAnimation.Enabled = false;
            // The timer is disposed here, so the animation cannot be restarted on this instance.
            timerAnimation.Dispose();
        }

        private void timerAnimation_Tick(object sender, EventArgs e)
        {
            if (_animcount == 0)
            {
                transparentIconHolder1.Image = com.PrineRex.WolfSense.Animation.ANIM1;
            }
            if (_animcount == 1)
            {
                transparentIconHolder1.Image = com.PrineRex.WolfSense.Animation.ANIM2;
            }
            if (_animcount == 2)
            {
                transparentIconHolder1.Image = com.PrineRex.WolfSense.Animation.ANIM3;
            }
            if (_animcount == 3)
            {
                transparentIconHolder1.Image = com.PrineRex.WolfSense.Animation.ANIM4;
            }
            if (_animcount == 4)
            {
                transparentIconHolder1.Image = com.PrineRex.WolfSense.Animation.ANIM5;
            }
            if (_animcount == 5)
            {
                transparentIconHolder1.Image = com.PrineRex.WolfSense.Animation.ANIM6;
            }
            if (_animcount == 6)
            {
                transparentIconHolder1.Image = com.PrineRex.WolfSense.Animation.ANIM7;
            }
            if (_animcount == 7)
            {
                transparentIconHolder1.Image = com.PrineRex.WolfSense.Animation.ANIM8;
            }

            _animcount++;
            // Keeps the counter between 0 and 7, so exactly one branch above matches on each tick.
            if (_animcount > 7)
            {
                _animcount = 0;
            }

            Point p = transparentIconHolder1.Location;
            // Moves 7 pixels per tick, so one eight-frame cycle shifts the picture 56 pixels to
            // the right.
            p.Offset(7, 0);
            transparentIconHolder1.Location = p;




        }

    }
}
