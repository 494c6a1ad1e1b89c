/*
 * Event data carrying the ProbeHelpAction chosen from a probe help selection.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class ProbeHelpSelectedArgs : EventArgs
	{
		public ProbeHelpAction action;
		public ProbeHelpSelectedArgs(ProbeHelpAction ha)
		{
			action = ha;
		}
	}
}
