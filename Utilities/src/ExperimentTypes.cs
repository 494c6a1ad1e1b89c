namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The experiments. Names that mean one experiment share its value, so any two of them
	/// compare equal: the ventilation tests are 0, 1 and 2 (AddOnSplash treats Vent, Pressure
	/// and Sample as the ventilation group), DuctCal 3 and HoodCal 4.
	/// </summary>
	public enum ExperimentTypes
	{
		/// <summary>VentCal by air ratio, the advanced ventilation test and the VentCal splash.</summary>
		Air_Ratio = 0,
		VentCalAirRatio = Air_Ratio,
		Advanced = Air_Ratio,
		Vent = Air_Ratio,
		/// <summary>VentCal by equilibrium.</summary>
		Equilibrium = 1,
		VentCalEquilibrium = Equilibrium,
		Pressure = Equilibrium,
		/// <summary>VentCal by tracer decay (the vent rate).</summary>
		Tracer_Decay = 2,
		Decay = Tracer_Decay,
		VENT_RATE = Tracer_Decay,
		Sample = Tracer_Decay,
		/// <summary>Duct traverse.</summary>
		DuctCal = 3,
		Duct = DuctCal,
		DUCT = DuctCal,
		/// <summary>Lab hood face velocity.</summary>
		HoodCal = 4,
		Hood = HoodCal,
		HOODED = HoodCal,
		/// <summary>A field form, not an experiment result.</summary>
		Form = 5,
		/// <summary>No experiment chosen.</summary>
		Viewer = 6
	}
}
