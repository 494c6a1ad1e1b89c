using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The output units a probe channel can be switched to with Probe.ChangeUnit.
	/// </summary>
	public class SensorUnits
	{
		public enum UnitsOut
		{
			ppm = 4,
			ppb = 51,
			ug_m3 = 7
		}
	}
}
