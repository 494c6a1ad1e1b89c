/*
 * Event data carrying the boolean state reported by a SIP button.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class SIPButtonArgs : EventArgs
	{	
		public bool SIPstate;
		public SIPButtonArgs(bool state)
		{
			SIPstate = state;
		}
	}
}
