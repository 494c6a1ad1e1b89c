/*
 * Event data carrying a single command string to its handlers.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WolfCommandArgs : EventArgs
	{
		public string command;
		public WolfCommandArgs(string c)
		{
			command = c;
		}
	}
}
