using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The probe settings of WolfSettings, kept in the registry section "Probe".
	/// </summary>
	public class WolfProbeSettings
	{
		private WolfRegistry _registry = new WolfRegistry("Probe");

		/// <summary>
		/// The kind of external (particle) probe searched for; 0 for none.
		/// </summary>
		public int SearchExternalProbes
		{
			get { return (int)_registry.GetRegistryItem("SearchExternalProbes", 0); }
			set { _registry.WriteRegistryItem("SearchExternalProbes", value); }
		}

		/// <summary>
		/// The kind of formaldehyde probe searched for; 0 for none.
		/// </summary>
		public int SearchHCHOProbes
		{
			get { return (int)_registry.GetRegistryItem("SearchHCHOProbes", 0); }
			set { _registry.WriteRegistryItem("SearchHCHOProbes", value); }
		}

		public bool BarometricCompensationEnabled
		{
			get { return _registry.GetRegistryBool("BarometricCompensation", false); }
			set { _registry.WriteRegistryItem("BarometricCompensation", value); }
		}
	}
}
