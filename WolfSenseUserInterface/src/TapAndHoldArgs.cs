/*
 * Tap-and-hold event data; duration_secs stays zero unless assigned after construction.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class TapAndHoldArgs : EventArgs
	{	
		public int duration_secs;
		public TapAndHoldArgs()
		{
		}
	}
}
