using System;
using System.Collections.Generic;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the alarm report (reply of Probe.GetAlarmReport):
	///
	///   &lt;ALARMREPORT set="2" tripped="1"&gt;
	///     &lt;LINE&gt;Carbon Dioxide Hi Alarm 1000 ppm: TRIPPED&lt;/LINE&gt;
	///   &lt;/ALARMREPORT&gt;
	///
	/// set counts the alarm points set, tripped those now tripped; LINE elements are the report.
	/// </summary>
	public class AlarmReportDecode
	{
		private List<string> _report;
		private int _set = 0;
		private int _tripped = 0;

		public AlarmReportDecode(string xml)
		{
			XmlElement root = DecodeXml.Load(xml);
			if (root == null)
			{
				return;
			}
			_set = DecodeXml.Int(root, "set", 0);
			_tripped = DecodeXml.Int(root, "tripped", 0);
			_report = new List<string>();
			foreach (XmlElement e in DecodeXml.Elements(root, "LINE"))
			{
				_report.Add(e.InnerText);
			}
		}

		/// <summary>
		/// The report lines; null when the reply could not be read.
		/// </summary>
		public List<string> Report { get { return _report; } }

		public int NumAlarmsSet { get { return _set; } }

		public int NumAlarmsTripped { get { return _tripped; } }
	}
}
