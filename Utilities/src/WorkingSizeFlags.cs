using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Which way a dialog's working area may grow to fill the window.
	/// </summary>
	[Flags]
	public enum WorkingSizeFlags
	{
		None = 0,
		ExpandWidth = 1,
		ExpandHeight = 2
	}
}
