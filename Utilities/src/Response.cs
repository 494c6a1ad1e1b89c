using System;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The reply of the native core to one command (see Function). The reply is one XML element,
	/// with no declaration:
	///
	///   &lt;REPLY result="ok"&gt;
	///     &lt;DATA name="batterypercent"&gt;80&lt;/DATA&gt;        any number, read by GetData(name)
	///     &lt;CSV&gt;ppm,ppb,mg/m3&lt;/CSV&gt;                   at most one, read by CSVData
	///     &lt;STRUCT&gt;&lt;PROBESTATUS ...&gt;...&lt;/PROBESTATUS&gt;&lt;/STRUCT&gt;   at most one, holding one element
	///   &lt;/REPLY&gt;
	///
	///   &lt;REPLY result="error" message="No probe on port 3" /&gt;
	///
	/// result is ok or error (any other value, an empty or unreadable reply count as an error).
	/// DATA values and CSV items are plain text (invariant culture: 12.5, true, 80). STRUCT holds
	/// one element that a decoder reads: StructuredData is the STRUCT element itself, so its
	/// first child is that element, and StructuredDataText is the text of that element. The
	/// element each command answers with is described at the top of its decoder
	/// (ProbeStatusDecode, ProbeChannelsDecode, CalibrationDecode, ...).
	/// </summary>
	public class Response : WolfFunctionReply
	{
		private XmlElement _reply;
		private XmlElement _struct;

		/// <summary>
		/// A reply that never came (the call failed): an error with no data.
		/// </summary>
		public Response()
		{
			_errormessage = "No reply from the core.";
		}

		public Response(string reply)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(reply);
				_reply = doc.DocumentElement;
				_struct = _reply["STRUCT"];
				_isok = string.Compare(_reply.GetAttribute("result"), "ok", StringComparison.OrdinalIgnoreCase) == 0;
				if (!_isok)
				{
					_errormessage = _reply.GetAttribute("message");
				}
			}
			catch (Exception)
			{
				_isok = false;
				_errormessage = "Unreadable reply from the core.";
			}
		}

		/// <summary>
		/// A reply made here rather than by the core: an error with the message, or done.
		/// </summary>
		public Response(string message, bool iserror)
		{
			_isok = !iserror;
			_errormessage = iserror ? message : "";
		}

		public static Response GenericOKResponse(string function)
		{
			return new Response(function, false);
		}

		/// <summary>
		/// The value of the DATA element with that name; "" when there is none.
		/// </summary>
		public string GetData(string name)
		{
			if (_reply != null)
			{
				foreach (XmlNode n in _reply.ChildNodes)
				{
					XmlElement e = n as XmlElement;
					if (e != null && e.Name == "DATA" && e.GetAttribute("name") == name)
					{
						return e.InnerText;
					}
				}
			}
			return "";
		}

		/// <summary>
		/// The comma-separated items of the CSV element; empty when there is none.
		/// </summary>
		public string[] CSVData
		{
			get
			{
				XmlElement csv = (_reply == null) ? null : _reply["CSV"];
				if (csv == null || csv.InnerText.Length == 0)
				{
					return new string[0];
				}
				return csv.InnerText.Split(',');
			}
		}

		/// <summary>
		/// The STRUCT element, or null when the reply has none.
		/// </summary>
		public XmlNode StructuredData { get { return _struct; } }

		/// <summary>
		/// The element inside STRUCT as text (a document of its own); "" when there is none.
		/// </summary>
		public string StructuredDataText { get { return (_struct == null) ? "" : _struct.InnerXml; } }
	}
}
