/*
 * Groups one experiment's results into five ExpDataStore sections (heading, setup, summary,
 * detail, warnings) with a title and timestamp, and serialises them. GetResultsXML and
 * WriteResultCSV walk each section's Keys in insertion order and render entries through the
 * store's XMLData or FormattedData. ExtractData goes the other way: it parses an XML document
 * whose root children carry name, type and unit attributes into a new store.
 */
using System;
using System.Collections;

namespace com.PrineRex.Analysis
{
	public class ExperimentData
	{
		private DateTime _timestamp = System.DateTime.Now;
		private string _title = "";

		public enum UnitType {Imperial, Metric};
		/// <summary>
		/// Never set in this class, so it holds Imperial, the enum's first value, until a caller
		/// assigns it.
		/// </summary>
		private UnitType _unittype;

		public DateTime TimeStamp{get{return _timestamp;} set{_timestamp=value;}}
		public string Title{get{return _title;}set{_title=value;}}

		public ExpDataStore HeadingData = new ExpDataStore();
		public ExpDataStore SetupData = new ExpDataStore();
		public ExpDataStore ResultsSummary = new ExpDataStore();
		public ExpDataStore ResultsDetail = new ExpDataStore();
		public ExpDataStore Warnings = new ExpDataStore();

		public ExperimentData()
		{
			
		}

		public UnitType Units{get{return _unittype;} set{_unittype=value;}}

		public string GetResultsXML()
		{
			// The title is escaped for the attribute; entry values go into the markup as XMLData returns them.
			string xml = "<results desc=\"" + System.Security.SecurityElement.Escape(Title) + "\" datetime=\"" + TimeStamp.ToShortTimeString() + " " + TimeStamp.ToShortDateString() + "\">";
			// Summary and details are always written, even when empty, while heading and warnings
			// are written only when they hold entries; setup data is never written. The output
			// order is heading, summary, details, warnings.
			string summary = "<summary desc=\"Summary\">";
			for (int i=0; i<ResultsSummary.Keys.Count; i++)
			{
				string n = (string) ResultsSummary.Keys[i];
				string d = ResultsSummary.XMLData(n);
				summary = summary + d;
			}
			summary = summary + "</summary>";
			string details = "<details desc=\"Detail\">";
			for (int i=0; i<ResultsDetail.Keys.Count; i++)
			{
				string n = (string) ResultsDetail.Keys[i];
				string d = ResultsDetail.XMLData(n);
				details = details + d;
			}
			details = details + "</details>";
			string warning = "";
			if (Warnings.Keys.Count>0)
			{
				warning = "<warnings desc=\"Warnings and Errors\">";
				for (int i=0; i<Warnings.Keys.Count; i++)
				{
					string n = (string) Warnings.Keys[i];
					string d = Warnings.XMLData(n);
					warning = warning + d;
				}
				warning = warning + "</warnings>";
			}
			string head = "";
			if (HeadingData.Keys.Count>0)
			{
				head = "<heading desc=\"Heading\">";
				for (int i=0; i<HeadingData.Keys.Count; i++)
				{
					string n = (string) HeadingData.Keys[i];
					string d = HeadingData.XMLData(n);
					head = head + d;
				}
				head = head + "</heading>";
			}
			xml = xml + head;
			xml = xml + summary;
			xml = xml + details;
			xml = xml + warning;
			xml = xml + "</results>";
			return xml;
		}

		public bool WriteResultCSV(string destname)
		{
			// Each entry becomes a line of the form "name",data,"unit". The section order here is
			// summary, details, warnings and then heading under "Operator Data", which differs
			// from the XML order. Any exception during building or writing returns false.
			ArrayList root = new ArrayList();
			try
			{
				string data = "";
				root.Add("\"VentCal Results\"");
				root.Add("");
				root.Add("\"Summary\"");

				for (int i=0; i<ResultsSummary.Keys.Count; i++)
				{
					string n = (string) ResultsSummary.Keys[i];
					string c = ResultsSummary.FormattedData(n, true);
					data = "\"" + n + "\",";
					data = data + c;
					root.Add(data);
				}
				root.Add("");
				root.Add("\"Details\"");
				for (int i=0; i<ResultsDetail.Keys.Count; i++)
				{
					string n = (string) ResultsDetail.Keys[i];
					string c = ResultsDetail.FormattedData(n, true);
					data = "\"" + n + "\",";
					data = data + c;
					root.Add(data);
				}
				root.Add("");

				if (Warnings.Keys.Count>0)
				{
					root.Add("\"Warnings and Errors\"");
					for (int i=0; i<Warnings.Keys.Count; i++)
					{
						string n = (string) Warnings.Keys[i];
						string c = Warnings.FormattedData(n, true);
						data = "\"" + n + "\",";
						data = data + c;
						root.Add(data);
					}
				}
				root.Add("");

				if (HeadingData.Keys.Count>0)
				{
					root.Add("\"Operator Data\"");
					for (int i=0; i<HeadingData.Keys.Count; i++)
					{
						string n = (string) HeadingData.Keys[i];
						string c = HeadingData.FormattedData(n, true);
						data = "\"" + n + "\",";
						data = data + c;
						root.Add(data);
					}
				}

				string[] srs = new string[root.Count];
				for (int i=0; i<root.Count; i++) srs[i] = (string)root[i];
				Utilities.FileRelated.WriteTextFile(destname, srs, false);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static ExpDataStore ExtractData(string xml)
		{
			ExpDataStore d = new ExpDataStore();
			try
			{
				System.Xml.XmlDocument dom = new System.Xml.XmlDocument();
				// With no resolver, external DTDs and entities are not fetched while parsing.
				dom.XmlResolver = null;
				dom.LoadXml(xml);

				foreach(System.Xml.XmlNode item in dom.DocumentElement.ChildNodes)
				{
					// Every child of the root must carry name, type and unit attributes; a missing
					// one throws and the whole call returns null rather than a partial store.
					string n = item.Attributes["name"].Value;
					string t = item.Attributes["type"].Value;
					string u = item.Attributes["unit"].Value;
					string v = item.InnerText;
					// Children with an empty name are skipped; -1 decimals means doubles are later
					// rendered with plain ToString.
					if (n.Length>0)
					{
						d.ConvertAndAdd(n, v, t, u, -1);
					}
				}
				return d;
			}
			catch(Exception e)
			{
			}
			return null;
		}
	}
}
