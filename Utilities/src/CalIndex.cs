using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The calibration point of a sensor, as sent in the index parameter: 0 the zero (low)
	/// point, 1 the span (high) point.
	/// </summary>
	public enum CalIndex
	{
		Calibrate0 = 0,
		Calibrate1 = 1,
		Low = Calibrate0,
		High = Calibrate1
	}
}
