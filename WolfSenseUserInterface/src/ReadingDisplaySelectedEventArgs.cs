/*
 * Event data for a reading display selection: the chosen action item, a string payload and a
 * System.Drawing.Point location.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class ReadingDisplaySelectedEventArgs : EventArgs
	{
		public ReadingDisplayActionItem action;
		public string data = "";
		public System.Drawing.Point point;
		public ReadingDisplaySelectedEventArgs(ReadingDisplayActionItem rai, string d, System.Drawing.Point pt)
		{
			point = pt;
			action = rai;
			data = d;
		}
	}
}
