/*
 * Event data carrying the Windows Forms DialogResult that a caption button reports.
 */
using System;

using System.Windows.Forms;


namespace com.PrineRex.WolfSenseUserInterface
{
	public class CaptionButtonArgs : EventArgs
	{	
		public DialogResult result;
		public CaptionButtonArgs(DialogResult r)
		{
			result = r;
		}
	}
}
