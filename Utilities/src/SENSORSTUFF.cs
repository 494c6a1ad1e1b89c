using System;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Sensor codes under the names the analysis code uses; the codes are those of Sensors.
	/// </summary>
	public class SENSORSTUFF
	{
		public enum CODES
		{
			CO2 = (int)Sensors.ParamOut.Carbon_Dioxide,
			CO2_PASSTHROUGH = (int)Sensors.ParamOut.Carbon_Dioxide_Passthrough
		}
	}
}
