using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The external meters the core can set up (particlecountertype of Probe.setupexternalmeters).
	/// </summary>
	public class WolfExternalProbes
	{
		public static class ExternalProbeCodes
		{
			public const int None = 0;
			public const int GW3016 = 4;
			public const int PDR1500 = 5;
			public const int ThermoPDR = 6;
			public const int PC3500 = 7;
			public const int PC4000 = 8;
		}
	}
}
