using System;
using System.Collections.Generic;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the calibration summary (reply of Calibration.GetCalibrationSummary):
	///
	///   &lt;CALSUMMARY&gt;
	///     &lt;PROBE probeid="9" name="IQ-610" serialnum="12345" model="0" factorycaldate="2026-01-05"&gt;
	///       &lt;PARAM sensornum="4" sensorname="Carbon Dioxide" unitcode="4" low="0" high="1000"
	///         lastcaldate="2026-02-01T10:30:00" stabtime="60" gwserial="10001" /&gt;
	///     &lt;/PROBE&gt;
	///   &lt;/CALSUMMARY&gt;
	///
	/// low and high are the calibration points, stabtime the seconds a point needs to settle.
	/// </summary>
	public class CalibrationDecode
	{
		private XmlElement _root;
		private CalibrationProbeDecode[] _probes;

		public CalibrationDecode(string xml)
		{
			_root = DecodeXml.Load(xml);
			List<XmlElement> probes = DecodeXml.Elements(_root, "PROBE");
			_probes = new CalibrationProbeDecode[probes.Count];
			for (int i = 0; i < probes.Count; i++)
			{
				XmlElement e = probes[i];
				CalibrationProbeDecode p = new CalibrationProbeDecode();
				p.probeid = DecodeXml.Int(e, "probeid", -1);
				p.serialnum = e.GetAttribute("serialnum");
				p.probeModel = DecodeXml.Int(e, "model", 0);
				p.factorycaldate = DecodeXml.Date(e, "factorycaldate", DateTime.MinValue);
				List<XmlElement> parms = DecodeXml.Elements(e, "PARAM");
				p.Parameters = new CalibrationParameterItemDecode[parms.Count];
				for (int j = 0; j < parms.Count; j++)
				{
					XmlElement c = parms[j];
					CalibrationParameterItemDecode d = new CalibrationParameterItemDecode();
					d.sensornum = DecodeXml.Int(c, "sensornum", -1);
					d.sensorname = c.GetAttribute("sensorname");
					d.unitcode = DecodeXml.Int(c, "unitcode", -1);
					d.low = DecodeXml.Double(c, "low", 0);
					d.high = DecodeXml.Double(c, "high", 0);
					d.lastcaldate = DecodeXml.Date(c, "lastcaldate", DateTime.MinValue);
					d.stabtime = DecodeXml.Int(c, "stabtime", 0);
					d.gwserial = DecodeXml.Int(c, "gwserial", 0);
					p.Parameters[j] = d;
				}
				_probes[i] = p;
			}
		}

		/// <summary>
		/// The summary as read; null when it was not XML.
		/// </summary>
		internal XmlElement Root { get { return _root; } }

		public CalibrationProbeDecode[] Probes { get { return _probes; } }

		/// <summary>
		/// null when the summary has no such probe.
		/// </summary>
		public CalibrationProbeDecode GetProbeByID(int probeid)
		{
			foreach (CalibrationProbeDecode p in _probes)
			{
				if (p.probeid == probeid)
				{
					return p;
				}
			}
			return null;
		}
	}
}
