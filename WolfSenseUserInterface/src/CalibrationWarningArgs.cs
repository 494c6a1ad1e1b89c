/*
 * Event data carrying a calibration warning level, chosen from the nested None, Nudge or Over
 * enum.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class CalibrationWarningArgs : EventArgs
	{
		public CalibrationWarningType warningtype;
		public CalibrationWarningArgs(CalibrationWarningType ty)
		{
			warningtype = ty;
		}

		public enum CalibrationWarningType
		{
			None,
			Nudge,
			Over
		}

	}
}
