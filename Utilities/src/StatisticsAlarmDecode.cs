using System;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the averages the average-based alarms use (reply of Statistics.GetAlarmAverages):
	///
	///   &lt;ALARMAVERAGES&gt;
	///     &lt;AVG sensor="4" probeid="9" eighthour="455.2" fifteenmin="470.1" /&gt;
	///   &lt;/ALARMAVERAGES&gt;
	/// </summary>
	public class StatisticsAlarmDecode
	{
		public enum AlarmType
		{
			EightHour,
			FifteenMin
		}

		/// <summary>
		/// The average of that sensor on that probe; double.MinValue when the document has none.
		/// </summary>
		public static double GetAlarm(XmlDocument doc, int sensor, int probeid, AlarmType type)
		{
			string name = (type == AlarmType.EightHour) ? "eighthour" : "fifteenmin";
			foreach (XmlElement e in DecodeXml.Elements(doc.DocumentElement, "AVG"))
			{
				if (DecodeXml.Int(e, "sensor", -1) == sensor && DecodeXml.Int(e, "probeid", -1) == probeid)
				{
					return DecodeXml.Double(e, name, double.MinValue);
				}
			}
			return double.MinValue;
		}
	}
}
