using System;
using System.Collections.Generic;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the OEM calibration constants of a DSII probe (reply of Calibration.GetOEMConstants):
	///
	///   &lt;OEM&gt;
	///     &lt;POINT name="CO2 span" value="1.02" expected="1.00" pass="1" /&gt;
	///   &lt;/OEM&gt;
	/// </summary>
	public class OEMDecode
	{
		private List<XmlElement> _points;

		public OEMDecode(string xml)
		{
			_points = DecodeXml.Elements(DecodeXml.Load(xml), "POINT");
		}

		/// <summary>
		/// False when any point failed, or when there are no points.
		/// </summary>
		public bool AllOEMPointsPassed()
		{
			foreach (XmlElement p in _points)
			{
				if (!DecodeXml.Bool(p, "pass", false))
				{
					return false;
				}
			}
			return _points.Count > 0;
		}

		/// <summary>
		/// One line per failed point: "CO2 span: 1.02 (expected 1.00)".
		/// </summary>
		public string OEMPointsFail()
		{
			string r = "";
			foreach (XmlElement p in _points)
			{
				if (!DecodeXml.Bool(p, "pass", false))
				{
					r += p.GetAttribute("name") + ": " + p.GetAttribute("value") + " (expected " + p.GetAttribute("expected") + ")\r\n";
				}
			}
			return r;
		}
	}
}
