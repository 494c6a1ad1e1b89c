/*
 * Event data naming which picture button, by integer ID, was swiped and in which direction.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class PictureButtonSwipedArgs: EventArgs
	{
			
		public int buttonID;
		public PictureButtonSwipeDirection Swipe;
		public PictureButtonSwipedArgs(int ID, PictureButtonSwipeDirection sw)
		{
			Swipe = sw;
			buttonID = ID;
		}

	}
}
