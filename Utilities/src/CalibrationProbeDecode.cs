using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// One probe of the calibration summary (see CalibrationDecode).
	/// </summary>
	public class CalibrationProbeDecode
	{
		public int probeid = -1;
		public string serialnum = "";
		public int probeModel = 0;
		public DateTime factorycaldate = DateTime.MinValue;
		public CalibrationParameterItemDecode[] Parameters = new CalibrationParameterItemDecode[0];
	}
}
