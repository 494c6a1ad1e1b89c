using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// One calibrated sensor of a probe in the calibration summary (see CalibrationDecode).
	/// </summary>
	public class CalibrationParameterItemDecode
	{
		public int sensornum = -1;
		public string sensorname = "";
		public int unitcode = -1;
		public double low = 0;
		public double high = 0;
		public DateTime lastcaldate = DateTime.MinValue;
		public int stabtime = 0;
		public int gwserial = 0;
	}
}
