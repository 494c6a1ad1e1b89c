/*
 * Shows a borderless, topmost board of tiles that closes itself once a tile is clicked or once the
 * tile holder reports that its idle time has elapsed. The tiles are built on the first tick of a
 * one-shot timer rather than in the constructor. Closing also raises HideTileBoardClicked, and
 * Restart starts the idle timer and the holder again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class TileBoard : Form,IActionDialog
    {
        public TileBoard()
        {
            InitializeComponent();
            
            timerSetup.Interval = 50;
            timerSetup.Enabled = true;

            tileHolder1.SetBKColor(Color.FromArgb(0, 25, 64));
            timerIdleTimeout.Enabled = true;
            
            WolfRegistry reg = new WolfRegistry("UI");
            // The idle timeout comes from the "UI" registry area and defaults to 60.
            tileHolder1.TileBoardTimeOut=(int)reg.GetRegistryItem("TileBoardTimeOut", 60);
        }

        void timerSetup_Tick(object sender, EventArgs e)
        {
            // Turned off first so the tiles are built and the click handler subscribed only once.
            timerSetup.Enabled = false;
            this.tileHolder1.SetupTiles();
            tileHolder1.TileButtonClicked += new TileButtonClickedHandler(tileHolder1_TileButtonClicked);
        }

        void tileHolder1_TileButtonClicked(object sender, TileButtonArgs arg)
        {
            timerIdleTimeout.Enabled = false;
            DoClose();
        }

        #region IActionDialog Members

        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                tileHolder1.WolfActionProcessor = value;
            }
        }

        #endregion

        public void Restart()
        {
            timerIdleTimeout.Enabled = true;
            tileHolder1.Restart();
        }

        private void timerIdleTimeout_Tick(object sender, EventArgs e)
        {
            // Every 2000 ms tick asks the tile holder whether its timeout has passed.
            if (tileHolder1.IsElapsed)
            {
                timerIdleTimeout.Enabled = false;                
                DoClose();
            }
        }

        void DoClose()
        {            
            this.Close();
            if (HideTileBoardClicked != null)
            {
                HideTileBoardClicked.Invoke(this, null);
            }
        }
    }
}
