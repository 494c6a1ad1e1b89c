/*
 * Event data carrying the integer ID of a picture button.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class PictureButtonArgs : EventArgs
	{	
		public int buttonID;
		public PictureButtonArgs(int ID)
		{
			buttonID = ID;
		}
	}
}
