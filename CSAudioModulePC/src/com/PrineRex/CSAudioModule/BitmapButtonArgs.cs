/*
 * Event data and handler signature for a button click, carrying the clicked button's integer
 * identifier.
 */
namespace com.PrineRex.CSAudioModule
{
    using System;

    public class BitmapButtonArgs : EventArgs
    {
        public int buttonID;

        public BitmapButtonArgs(int ID)
        {
            this.buttonID = ID;
        }
    }

    public delegate void BitmapButtonClickedHandler(object sender, BitmapButtonArgs arg);
}
