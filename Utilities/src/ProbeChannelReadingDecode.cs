using System;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads one READING element of the readings (see ProbeReadingsDecode), as a display line
	/// keeps it.
	/// </summary>
	public class ProbeChannelReadingDecode
	{
		private XmlElement _e;

		public ProbeChannelReadingDecode(string readingxml)
		{
			_e = DecodeXml.Load(readingxml);
			if (_e == null)
			{
				_e = new XmlDocument().CreateElement("READING");
			}
		}

		public int id { get { return DecodeXml.Int(_e, "probeid", -1); } }

		public int channel { get { return DecodeXml.Int(_e, "channel", -1); } }

		public string paramname { get { return _e.GetAttribute("parameter"); } }

		public string probename { get { return _e.GetAttribute("probename"); } }

		public string serial { get { return _e.GetAttribute("serial"); } }

		public string state { get { return _e.GetAttribute("state"); } }
	}
}
