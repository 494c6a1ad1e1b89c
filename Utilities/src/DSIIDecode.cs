using System;
using System.Collections.Generic;
using System.Xml;
using com.PrineRex.Shared.DSII;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the GWDSII element of a DSII probe in the probe status (see ProbeStatusDecode): the
	/// probe's own status, in the form DSIIStatusDecode reads, and one SENSOR element per smart
	/// sensor:
	///
	///   &lt;GWDSII format="v1.0"&gt;&lt;HEADER&gt;&lt;SN&gt;1001&lt;/SN&gt;&lt;FWVERSION&gt;1.66&lt;/FWVERSION&gt;&lt;/HEADER&gt;
	///     &lt;STATUS freeram="67344" batterypercent="80" batteryvolts="4.21" powerupseconds="28"
	///       sensorvolts="13.81" errorcode="0" crc="9332" ... /&gt;
	///     &lt;SENSOR serial="5001" name="Carbon Monoxide" warmup="120" expired="0" /&gt;
	///   &lt;/GWDSII&gt;
	///
	/// warmup is the seconds the sensor still needs to stabilize (0 when ready).
	/// </summary>
	public class DSIIDecode
	{
		private XmlElement _e;
		private List<XmlElement> _sensors;

		internal DSIIDecode(XmlElement gwdsii)
		{
			_e = gwdsii;
			_sensors = DecodeXml.Elements(gwdsii, "SENSOR");
		}

		private XmlElement Sensor(long serial)
		{
			foreach (XmlElement s in _sensors)
			{
				if (DecodeXml.Long(s, "serial", -1) == serial)
				{
					return s;
				}
			}
			return null;
		}

		public long[] Serials
		{
			get
			{
				long[] r = new long[_sensors.Count];
				for (int i = 0; i < r.Length; i++)
				{
					r[i] = DecodeXml.Long(_sensors[i], "serial", -1);
				}
				return r;
			}
		}

		public string ProbeSerial
		{
			get
			{
				XmlElement header = _e["HEADER"];
				return (header == null || header["SN"] == null) ? "" : header["SN"].InnerText;
			}
		}

		public string SensorName(long serial)
		{
			XmlElement s = Sensor(serial);
			return (s == null) ? "" : s.GetAttribute("name");
		}

		/// <summary>
		/// Seconds the sensor still needs to warm up; 0 for an unknown serial.
		/// </summary>
		public int WarmUpRequired(long serial)
		{
			XmlElement s = Sensor(serial);
			return (s == null) ? 0 : DecodeXml.Int(s, "warmup", 0);
		}

		public bool HasAnyExpiredSensors
		{
			get
			{
				foreach (XmlElement s in _sensors)
				{
					if (DecodeXml.Bool(s, "expired", false))
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// "Carbon Monoxide (5001): stabilizing, 120 s" or "... ready", with ", EXPIRED" added.
		/// </summary>
		public string SensorLine(long serial)
		{
			XmlElement s = Sensor(serial);
			if (s == null)
			{
				return "";
			}
			int warmup = DecodeXml.Int(s, "warmup", 0);
			string line = s.GetAttribute("name") + " (" + serial.ToString() + "): " + (warmup > 0 ? "stabilizing, " + warmup.ToString() + " s" : "ready");
			if (DecodeXml.Bool(s, "expired", false))
			{
				line += ", EXPIRED";
			}
			return line;
		}

		/// <summary>
		/// The probe's serial, firmware, battery and status as lines of text.
		/// </summary>
		public string Info
		{
			get
			{
				XmlElement header = _e["HEADER"];
				string fw = (header == null || header["FWVERSION"] == null) ? "" : header["FWVERSION"].InnerText;
				string r = "Serial: " + ProbeSerial + "\r\nFirmware: " + fw + "\r\n";
				DSIIStatusDecode status = new DSIIStatusDecode(_e.OuterXml);
				if (status.ParseOK)
				{
					r += "Battery: " + status.BatteryPercent.ToString() + "% " + status.BatteryVolts.ToString() + " V (" + status.BatteryPowerStatusText + ")\r\n";
					r += "Probe status: " + status.ProbeErrorCodeText + "\r\n";
				}
				return r;
			}
		}
	}
}
