using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The brand the program shows itself as.
	/// </summary>
	public enum Brand
	{
		WolfSensePC,
		Somo14
	}
}
