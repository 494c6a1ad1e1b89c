using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Unit codes as the core and the probes exchange them. Units gives their names.
	/// </summary>
	public class UnitsLib
	{
		public const int UTFAH = 1;		// °F
		public const int UHPCT = 3;		// %RH
		public const int UTCMPS = 5;	// m/s
		public const int UTFPM = 6;		// ft/min
		public const int UCFM = 8;
		public const int UCMPS = 11;	// m³/s
		public const int UTCFPM = 47;	// ft/s
		public const int ULCM = 52;		// cm
		public const int ULIN = 53;		// in
		public const int USINHG = 58;	// inHg
	}
}
