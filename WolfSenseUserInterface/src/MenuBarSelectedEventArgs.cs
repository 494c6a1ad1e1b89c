/*
 * Event data naming the MenuBarAction that a menu bar selection asks for.
 */
using System;
using System.Windows.Forms; 

namespace com.PrineRex.WolfSenseUserInterface
{
	public class MenuBarSelectedEventArgs : EventArgs
	{
		public MenuBarAction action;
		public MenuBarSelectedEventArgs(MenuBarAction a)
		{
			action = a;
		}

	}
}
