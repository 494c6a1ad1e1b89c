using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reading the replies of the core: elements by name and attribute values in the invariant
	/// culture, with a default for a missing or unreadable value. Bools are 1/0 or true/false;
	/// dates are yyyy-MM-dd or yyyy-MM-ddTHH:mm:ss.
	/// </summary>
	internal static class DecodeXml
	{
		/// <summary>
		/// The elements of that name at or under node, in document order.
		/// </summary>
		public static List<XmlElement> Elements(XmlNode node, string name)
		{
			List<XmlElement> list = new List<XmlElement>();
			if (node != null)
			{
				if (node.Name == name && node is XmlElement)
				{
					list.Add((XmlElement)node);
				}
				foreach (XmlNode n in node.SelectNodes(".//" + name))
				{
					list.Add((XmlElement)n);
				}
			}
			return list;
		}

		/// <summary>
		/// The document element of a reply text; null when the text is empty or not XML.
		/// </summary>
		public static XmlElement Load(string xml)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(xml);
				return doc.DocumentElement;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static string Str(XmlElement e, string name)
		{
			return e.GetAttribute(name);
		}

		public static int Int(XmlElement e, string name, int def)
		{
			int v;
			return int.TryParse(e.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def;
		}

		public static long Long(XmlElement e, string name, long def)
		{
			long v;
			return long.TryParse(e.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def;
		}

		public static double Double(XmlElement e, string name, double def)
		{
			double v;
			return double.TryParse(e.GetAttribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def;
		}

		public static bool Bool(XmlElement e, string name, bool def)
		{
			string s = e.GetAttribute(name).Trim().ToLower();
			if (s == "1" || s == "true")
			{
				return true;
			}
			if (s == "0" || s == "false")
			{
				return false;
			}
			return def;
		}

		public static DateTime Date(XmlElement e, string name, DateTime def)
		{
			DateTime v;
			return DateTime.TryParse(e.GetAttribute(name), CultureInfo.InvariantCulture, DateTimeStyles.None, out v) ? v : def;
		}

		public static string DateText(DateTime d)
		{
			return d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
