using System;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Builds the command string that the native core (WolfCorePC.dll, GWSS_Call) takes. The
	/// command is one XML element, with no declaration:
	///
	///   &lt;CALL system="Probe" method="AddSimulatedProbe"&gt;
	///     &lt;P name="Type" type="string"&gt;DSII-8&lt;/P&gt;
	///     &lt;P name="probeid" type="int"&gt;9&lt;/P&gt;
	///     &lt;P name="value" type="double"&gt;12.5&lt;/P&gt;
	///     &lt;P name="noexternals" type="bool"&gt;false&lt;/P&gt;
	///   &lt;/CALL&gt;
	///
	/// One P element per Parameters.Add, in the order added; a call without parameters is
	/// &lt;CALL system="..." method="..." /&gt;. type is one of string, int, double, bool. Values are
	/// written in the invariant culture: int as decimal digits (64-bit range), double in the
	/// round-trip form with a '.' separator, bool as true or false. Text is XML-escaped
	/// (&amp;amp; &amp;lt; &amp;gt; &amp;quot;). The core answers with a Response string.
	/// </summary>
	public class Function
	{
		public static string Encode(string system, string method, Parameters p = null)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement call = doc.CreateElement("CALL");
			call.SetAttribute("system", system);
			call.SetAttribute("method", method);
			if (p != null)
			{
				foreach (Parameters.Item item in p.Items)
				{
					XmlElement e = doc.CreateElement("P");
					e.SetAttribute("name", item.Name);
					e.SetAttribute("type", item.Type);
					e.InnerText = item.Value;
					call.AppendChild(e);
				}
			}
			doc.AppendChild(call);
			return doc.OuterXml;
		}
	}
}
