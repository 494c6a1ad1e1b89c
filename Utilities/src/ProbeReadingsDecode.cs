using System;
using System.Collections.Generic;
using System.Xml;
using com.PrineRex.Shared.DSII;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the readings the core hands out through GWSS_Read, the form that WolfDisplay shows:
	///
	///   &lt;READINGS type="full" discovery="0" portcount="1" probecount="1" alarms="" status="Ready"&gt;
	///     &lt;READING parameter="Carbon Dioxide" shortparameter="CO2" unit="ppm" channel="0"
	///       probeid="9" probename="IQ-610" serial="12345" sensor="4" state="normal"&gt;450&lt;/READING&gt;
	///   &lt;/READINGS&gt;
	///
	/// state is normal, stabilizing, condensation, highhumidity, calwarning, lowbattery, hcho_hico,
	/// hcho_lorh or hcho_noco. A quick update between full ones is
	/// &lt;READINGS type="quick" discovery="0" alarms="-,HA"&gt;450,12.5&lt;/READINGS&gt;: the values and
	/// the alarm states (HA, LA, HW, LW or -) in the order of the last full update.
	/// </summary>
	public class ProbeReadingsDecode
	{
		private List<XmlElement> _readings = new List<XmlElement>();
		private string _status = "";

		/// <summary>
		/// fullreadings: only a full update is read (anything else reads as no readings); false
		/// reads any readings document, as a probe status message is.
		/// </summary>
		public ProbeReadingsDecode(string xml, bool fullreadings)
		{
			XmlElement root = (xml == null) ? null : DecodeXml.Load(xml);
			if (root == null)
			{
				return;
			}
			_status = root.GetAttribute("status");
			if (fullreadings && root.GetAttribute("type") != "full")
			{
				return;
			}
			_readings = DecodeXml.Elements(root, "READING");
		}

		private string[] Attr(string name)
		{
			string[] r = new string[_readings.Count];
			for (int i = 0; i < r.Length; i++)
			{
				r[i] = _readings[i].GetAttribute(name);
			}
			return r;
		}

		public string[] Sensors { get { return Attr("parameter"); } }

		public string[] Units { get { return Attr("unit"); } }

		public string[] ProbeIDs { get { return Attr("probeid"); } }

		public string[] Channels { get { return Attr("channel"); } }

		public string[] Readings
		{
			get
			{
				string[] r = new string[_readings.Count];
				for (int i = 0; i < r.Length; i++)
				{
					r[i] = _readings[i].InnerText;
				}
				return r;
			}
		}

		/// <summary>
		/// True when every reading carries its sensor code.
		/// </summary>
		public bool HasSensorCodes
		{
			get
			{
				foreach (XmlElement e in _readings)
				{
					if (DecodeXml.Int(e, "sensor", -1) < 0)
					{
						return false;
					}
				}
				return _readings.Count > 0;
			}
		}

		public int[] SensorCodes
		{
			get
			{
				int[] r = new int[_readings.Count];
				for (int i = 0; i < r.Length; i++)
				{
					r[i] = DecodeXml.Int(_readings[i], "sensor", -1);
				}
				return r;
			}
		}

		/// <summary>
		/// One line per reading: "Carbon Dioxide: 450 ppm (IQ-610)".
		/// </summary>
		public string[] FriendlyReadings
		{
			get
			{
				string[] r = new string[_readings.Count];
				for (int i = 0; i < r.Length; i++)
				{
					XmlElement e = _readings[i];
					r[i] = e.GetAttribute("parameter") + ": " + e.InnerText.Trim() + " " + e.GetAttribute("unit") + " (" + e.GetAttribute("probename") + ")";
				}
				return r;
			}
		}

		/// <summary>
		/// One entry per probe, in order of first reading: "IQ-610 12345".
		/// </summary>
		public IEnumerable<string> ProbeInfo
		{
			get
			{
				List<string> ids = new List<string>();
				List<string> info = new List<string>();
				foreach (XmlElement e in _readings)
				{
					string id = e.GetAttribute("probeid");
					if (!ids.Contains(id))
					{
						ids.Add(id);
						info.Add((e.GetAttribute("probename") + " " + e.GetAttribute("serial")).Trim());
					}
				}
				return info;
			}
		}

		public bool IsSensorInList(string sensor)
		{
			foreach (string s in Sensors)
			{
				if (string.Compare(s, sensor, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}

		public bool ProbesAttached { get { return _readings.Count > 0; } }

		public bool ProbesStabilizing
		{
			get
			{
				foreach (XmlElement e in _readings)
				{
					if (string.Compare(e.GetAttribute("state"), "stabilizing", StringComparison.OrdinalIgnoreCase) == 0)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool DSIIProbeAttached
		{
			get
			{
				foreach (XmlElement e in _readings)
				{
					if (DSIIConstants.IsDSIIProbeID(DecodeXml.Int(e, "probeid", -1)))
					{
						return true;
					}
				}
				return false;
			}
		}

		public string StatusMessage { get { return _status; } }
	}
}
