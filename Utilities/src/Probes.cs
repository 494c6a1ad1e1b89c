using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Probe search settings and fixed probe ids, as the core takes them.
	/// </summary>
	public class Probes
	{
		/// <summary>
		/// Probe ids the core gives built-in probes.
		/// </summary>
		public enum InternalIds
		{
			WolfPID = 12
		}

		/// <summary>
		/// How the core looks for external probes.
		/// </summary>
		public enum SearchExternalProbes
		{
			None = 0,
			ExternalProbes = 1,
			ExternalProbesNoAutoConfig = 2
		}

		/// <summary>
		/// How the core looks for formaldehyde meters.
		/// </summary>
		public enum SearchHCHOProbes
		{
			None = 0,
			AutoConfigineFM801 = 1
		}
	}
}
