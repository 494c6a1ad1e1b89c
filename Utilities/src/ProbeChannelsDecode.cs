using System;
using System.Collections.Generic;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the channels of the attached probes (reply of Probe.GetAllPossibleReadings):
	///
	///   &lt;CHANNELS&gt;
	///     &lt;CHANNEL probeid="9" probename="IQ-610" channel="0" parameter="Carbon Dioxide"
	///       sensor="4" unit="ppm" unitcode="4" baseunit="4" enabled="1" /&gt;
	///   &lt;/CHANNELS&gt;
	///
	/// unit and unitcode are the unit the channel reads in now, baseunit the sensor's own unit.
	/// All arrays run in the same order, one entry per channel.
	/// </summary>
	public class ProbeChannelsDecode
	{
		private List<XmlElement> _channels = new List<XmlElement>();

		/// <summary>
		/// all: every channel; false: only the enabled ones.
		/// </summary>
		public ProbeChannelsDecode(XmlNode node, bool all)
		{
			foreach (XmlElement e in DecodeXml.Elements(node, "CHANNEL"))
			{
				if (all || DecodeXml.Bool(e, "enabled", true))
				{
					_channels.Add(e);
				}
			}
		}

		private int[] Ints(string name)
		{
			int[] r = new int[_channels.Count];
			for (int i = 0; i < r.Length; i++)
			{
				r[i] = DecodeXml.Int(_channels[i], name, -1);
			}
			return r;
		}

		private string[] Strings(string name)
		{
			string[] r = new string[_channels.Count];
			for (int i = 0; i < r.Length; i++)
			{
				r[i] = _channels[i].GetAttribute(name);
			}
			return r;
		}

		public int[] Ids { get { return Ints("probeid"); } }

		public int[] Channels { get { return Ints("channel"); } }

		public int[] SensorNums { get { return Ints("sensor"); } }

		public int[] UnitCodes { get { return Ints("unitcode"); } }

		public int[] BaseUnits { get { return Ints("baseunit"); } }

		public string[] ProbeNames { get { return Strings("probename"); } }

		public string[] Parameters { get { return Strings("parameter"); } }

		public string[] Units { get { return Strings("unit"); } }

		public bool[] Enabled
		{
			get
			{
				bool[] r = new bool[_channels.Count];
				for (int i = 0; i < r.Length; i++)
				{
					r[i] = DecodeXml.Bool(_channels[i], "enabled", true);
				}
				return r;
			}
		}
	}
}
