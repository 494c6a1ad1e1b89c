using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Use for anything wanting to move the window to another tab.
	/// </summary>
	public class WindowTabSelectedArgs : EventArgs
	{
		/// <summary>
		/// The tab number to move to, as chosen by the sender.
		/// </summary>
		public int buttonID;
		public WindowTabSelectedArgs(int ID)
		{
			this.buttonID = ID;
		}
	}

	/// <summary>
	/// For anything that cares about a direct window button being pressed.
	/// </summary>
	public class WindowButtonEventArgs : EventArgs
	{

		/// <summary>
		/// Stays -1 only if code changes the field later; the constructor always sets it.
		/// </summary>
		public int ID = -1;	

		public WindowButtonEventArgs(int id)
		{
			this.ID = id;			
		}
	}

	public class ReadingEnableStateChangedArgs : EventArgs
	{
		public bool enabled = false;
		public int chan = -1;
		public int id = -1;

		/// <summary>
		/// The arguments run channel, id, enabled, which is not the order the fields are declared
		/// in.
		/// </summary>
		public ReadingEnableStateChangedArgs(int c, int i, bool e)
		{
			chan = c;
			id = i;
			enabled = e;
		}
	}

	/// <summary>
	/// Used for displaying the value of the probe status.
	/// </summary>
	public class ProbeStateChangedArgs : EventArgs
	{
		/// <summary>
		/// Carries the whole probe status text unparsed, so each listener reads out the parts it
		/// needs.
		/// </summary>
		public string fullxml = "";

		public ProbeStateChangedArgs(string x)
		{
			fullxml = x;
		}
	}

	/// <summary>
	/// This is used to send info from the sensor tip factory to whatever may care.
	/// </summary>
	public class SensorTipSelectedArgs : EventArgs
	{
		public bool isTVOClist = false;
		public bool isDisclaimer = false;

		public string sensorLongName = "";
		public string HTML = "";

		/// <summary>
		/// String used as the title for formatting purposes.
		/// </summary>
		public string TipTitle = "";

		/// <summary>
		/// Create SensorTipSelectedArgs
		/// </summary>
		public SensorTipSelectedArgs(string html, string longname, string tiptitle, bool isdisclaimer)
		{
			TipTitle = tiptitle;
			sensorLongName = longname;
			HTML = html;
			isDisclaimer = isdisclaimer;
		}
	}

	/// <summary>
	/// Used for finding out which top panel menu bar menu and item combination is calling the item.
	/// </summary>
	public class ActivateMenuArgs : EventArgs
	{
		public string menu_name = "";

		public ActivateMenuArgs(string name)
		{			
			menu_name = name;			
		}
	}

	/// <summary>
	/// Used for locking and unlocking the user interface.
	/// Controlling objects might call lock, and then unlock, and then lock, etc., until they are totally done.
	/// This code must be tollerent of a totally random mixes of locks and unlocks.
	/// </summary>
	public class InterfaceLockedArgs : EventArgs
	{
		public bool locked;

		public InterfaceLockedArgs(bool lck)
		{
			locked = lck;
		}
	}

	public class BroadcastMessageArgs : EventArgs
	{
		public int Message;

		public BroadcastMessageArgs(int a)
		{
			Message = a;
		}
	}

	/// <summary>
	/// For WolfMessage processing.
	/// </summary>
	public class AutoProcessArgs : EventArgs
	{
		public AutoProcessCommand apc;

		/// <summary>
		/// Stores the value passed in, and the field is what listeners read.
		/// </summary>
		public AutoProcessArgs(ref AutoProcessCommand rapc)
		{
			apc = rapc;
		}
	}

	/// <summary>
	/// For WolfMessage processing.
	/// </summary>
	public class WolfWindowMessageArgs : EventArgs
	{
		public object data = null;

		public WolfWindowMessageArgs()
		{
		}
	}

	/// <summary>
	/// For opening and closing a soft keyboard on devices without one.
	/// </summary>
	public class KeyboardRequestedArgs : EventArgs
	{
		public bool visible = false;

		public KeyboardRequestedArgs(bool v)
		{
			visible = v;
		}
	}
}
