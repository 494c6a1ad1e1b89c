/*
 * Writes chosen ExpDataStore entries to an XML form file, and reads such a file back into the
 * registry. The saved root carries the form name and one item per key, with name, type and unit
 * attributes and the value as text, followed by a "Date Time" item. Loading copies each item's
 * name and text into ExperimentRegistry as strings.
 */
using System;
using com.PrineRex.Utilities;
using System.Xml;

namespace com.PrineRex.Analysis
{
	public class SaveFormXML
	{
		protected const string xml_PrineRex_form = "PrineRex_Form";
		protected const string xml_formname = "formname";
		protected const string xml_item = "item";
		protected const string xml_name = "name";
		protected const string xml_type = "type";
		protected const string xml_unit = "unit";

		public SaveFormXML()
		{
			
		}

		public static bool SaveFormAs(string filename, string formname, ExpDataStore store, string[] keynames)
		{
			try
			{
				XmlDocument xd = new System.Xml.XmlDocument();
				XmlNode rootnode = xd.CreateElement(xml_PrineRex_form);
				XmlAttribute att = xd.CreateAttribute(xml_formname);
				att.Value = formname;
				rootnode.Attributes.Append(att);
				xd.AppendChild(rootnode);

				XmlAttribute att1, att2, att3;
				foreach (string s in keynames)
				{
					XmlNode newnode = xd.CreateElement(xml_item);
					att1 = xd.CreateAttribute(xml_name);
					att2 = xd.CreateAttribute(xml_type);
					att3 = xd.CreateAttribute(xml_unit);
					att1.Value = s;
					string ss, tt, uu;
					int dd;
					// Lookup's result is not checked, so a name missing from the store is written
					// with an empty type and empty text.
					store.Lookup(s, out ss, out tt, out dd, out uu);
					att2.Value = tt;
					newnode.Attributes.Append(att2);
					newnode.Attributes.Append(att3);
					newnode.Attributes.Append(att1);
					// The value is set as InnerText, so markup characters in it are escaped.
					newnode.InnerText = ss;

					rootnode.AppendChild(newnode);
				}

				// The timestamp item is added after the keyed items and is also read back by
				// LoadFormFrom as a registry value named "Date Time".
				XmlNode ti = xd.CreateElement(xml_item);
				att2 = xd.CreateAttribute(xml_type);
				att3 = xd.CreateAttribute(xml_unit);
				att1 = xd.CreateAttribute(xml_name);
				att1.Value="Date Time";
				att2.Value="DateTime";
				att3.Value="dd-MMM-yy hh:mm:ss";
				ti.Attributes.Append(att1);
				ti.Attributes.Append(att2);
				ti.Attributes.Append(att3);
				ti.InnerXml = StringRelated.FormatDateTime(System.DateTime.Now);
				rootnode.AppendChild(ti);

				xd.Save(filename);
				return true;
			}
			catch(Exception e)
			{
			}
			return false;
		}

		public static bool LoadFormFrom(string filename, out string formname)
		{
			formname="";
			try
			{
				XmlDocument xd = new System.Xml.XmlDocument();
				xd.XmlResolver = null;
				xd.Load(filename);
				// formname is assigned before the items are read, so a failure later in the loop
				// returns false with formname already set.
				formname = xd.DocumentElement.Attributes[xml_formname].Value;
				foreach (XmlNode g in xd.DocumentElement.ChildNodes)
				{
					string name = g.Attributes[xml_name].Value;
					string val = g.InnerText;
					// Every item, including "Date Time", is written as a string whatever its saved
					// type; a child without a name attribute throws and stops the load, and the
					// items already written stay in the registry.
					ExperimentRegistry.WriteItem(name, val);
				}
				return true;
			}
			catch
			{
			}
			return false;
		}

	}
}
