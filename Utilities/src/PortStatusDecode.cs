using System;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the PORT elements of the probe status (see ProbeStatusDecode): the serial ports the
	/// core found.
	/// </summary>
	public class PortStatusDecode
	{
		private string _allinfo = "";

		public PortStatusDecode(XmlNode node)
		{
			foreach (XmlElement e in DecodeXml.Elements(node, "PORT"))
			{
				_allinfo += e.GetAttribute("name") + ": " + e.GetAttribute("description") + "\r\n";
			}
		}

		/// <summary>
		/// One line per port, "COM3: USB Serial Port"; "" when there are none.
		/// </summary>
		public string AllInfo { get { return _allinfo; } }
	}
}
