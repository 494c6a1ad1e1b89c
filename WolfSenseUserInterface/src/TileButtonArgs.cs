/*
 * Event data carrying a tile button's command string and its id string.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class TileButtonArgs : EventArgs
	{
		public string command;
		public string id;
		public TileButtonArgs(string cmd, string i)
		{
			command = cmd;
			id = i;
		}
	}
}
