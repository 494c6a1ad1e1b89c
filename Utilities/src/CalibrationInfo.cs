using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The calibration record kept beside a log (.clx) and per probe serial: the probes of a
	/// calibration summary (see CalibrationDecode) and a history of earlier records and factory
	/// resets. The file is
	///
	///   &lt;CALINFO saved="2026-03-01T10:00:00"&gt;
	///     &lt;PROBE ...&gt;&lt;PARAM ... /&gt;&lt;/PROBE&gt;            as in the summary
	///     &lt;HISTORY&gt;
	///       &lt;STAMP label="..." saved="..."&gt;&lt;PROBE ...&gt;...&lt;/PROBE&gt;&lt;/STAMP&gt;
	///       &lt;RESET probeid="9" sensornum="4" factory="1" when="..." unit="2" /&gt;
	///     &lt;/HISTORY&gt;
	///   &lt;/CALINFO&gt;
	/// </summary>
	public class CalibrationInfo
	{
		private XmlDocument _doc = new XmlDocument();

		/// <summary>
		/// Reads a saved record; a missing or unreadable file gives an empty one.
		/// </summary>
		public CalibrationInfo(string filename)
		{
			try
			{
				_doc.Load(filename);
				if (_doc.DocumentElement == null || _doc.DocumentElement.Name != "CALINFO")
				{
					throw new XmlException("Not a calibration record.");
				}
			}
			catch (Exception)
			{
				_doc = new XmlDocument();
				_doc.AppendChild(_doc.CreateElement("CALINFO"));
			}
			History();
		}

		/// <summary>
		/// The probes of the summary: all of them for probeid -1, else only that probe.
		/// </summary>
		public CalibrationInfo(CalibrationDecode decode, int probeid)
		{
			_doc.AppendChild(_doc.CreateElement("CALINFO"));
			foreach (XmlElement p in DecodeXml.Elements(decode.Root, "PROBE"))
			{
				if (probeid == -1 || DecodeXml.Int(p, "probeid", -1) == probeid)
				{
					_doc.DocumentElement.AppendChild(_doc.ImportNode(p, true));
				}
			}
			History();
		}

		private XmlElement History()
		{
			XmlElement h = _doc.DocumentElement["HISTORY"];
			if (h == null)
			{
				h = _doc.CreateElement("HISTORY");
				_doc.DocumentElement.AppendChild(h);
			}
			return h;
		}

		private List<XmlElement> Probes()
		{
			List<XmlElement> r = new List<XmlElement>();
			foreach (XmlNode n in _doc.DocumentElement.ChildNodes)
			{
				if (n.Name == "PROBE")
				{
					r.Add((XmlElement)n);
				}
			}
			return r;
		}

		/// <summary>
		/// Takes in a saved record as history: its own history first, then its probes under a
		/// stamp with the label (or none), before this record's history. An unreadable file adds
		/// nothing.
		/// </summary>
		public void ConsolidateWith(string filename, string label)
		{
			CalibrationInfo old = new CalibrationInfo(filename);
			XmlElement history = History();
			XmlNode first = history.FirstChild;
			foreach (XmlNode n in old.History().ChildNodes)
			{
				history.InsertBefore(_doc.ImportNode(n, true), first);
			}
			List<XmlElement> oldprobes = old.Probes();
			if (oldprobes.Count > 0)
			{
				XmlElement stamp = _doc.CreateElement("STAMP");
				stamp.SetAttribute("label", label ?? "");
				stamp.SetAttribute("saved", old._doc.DocumentElement.GetAttribute("saved"));
				foreach (XmlElement p in oldprobes)
				{
					stamp.AppendChild(_doc.ImportNode(p, true));
				}
				history.InsertBefore(stamp, first);
			}
		}

		public void AddFactoryReset(int probeid, int sensornum, bool factory, DateTime when, int unit)
		{
			XmlElement r = _doc.CreateElement("RESET");
			r.SetAttribute("probeid", probeid.ToString());
			r.SetAttribute("sensornum", sensornum.ToString());
			r.SetAttribute("factory", factory ? "1" : "0");
			r.SetAttribute("when", DecodeXml.DateText(when));
			r.SetAttribute("unit", unit.ToString());
			History().AppendChild(r);
		}

		public void Save(string filename)
		{
			_doc.DocumentElement.SetAttribute("saved", DecodeXml.DateText(DateTime.Now));
			_doc.Save(filename);
		}

		/// <summary>
		/// Fills the combo with "name (id) serial" per probe and the array with the same probes.
		/// </summary>
		public void PopulateProbeDropDown(ref ComboBox combo, ref ProbeInfo[] probes)
		{
			List<XmlElement> list = Probes();
			probes = new ProbeInfo[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				ProbeInfo p = new ProbeInfo();
				p.id = DecodeXml.Int(list[i], "probeid", -1);
				p.name = list[i].GetAttribute("name");
				p.serial = list[i].GetAttribute("serialnum");
				p.probemodelnum = DecodeXml.Int(list[i], "model", 0);
				probes[i] = p;
				combo.Items.Add(p.name + " (" + p.id.ToString() + ") " + p.serial);
			}
		}

		/// <summary>
		/// Shows the calibration of one probe, with its history.
		/// </summary>
		public void PopulateTextControl(TextBox text, int probeid, int model)
		{
			string r = "";
			foreach (XmlElement p in Probes())
			{
				if (DecodeXml.Int(p, "probeid", -1) == probeid)
				{
					r += ProbeReport(p);
				}
			}
			if (r.Length == 0)
			{
				r = "No calibration information for probe " + probeid.ToString() + ".\r\n";
			}
			text.Text = r + HistoryReport(probeid);
		}

		/// <summary>
		/// All probes as text; with history, the earlier records and resets follow.
		/// </summary>
		public string ExportFullCalibrationReport(bool includehistory)
		{
			string r = "Calibration Information\r\n";
			foreach (XmlElement p in Probes())
			{
				r += ProbeReport(p);
			}
			if (includehistory)
			{
				r += HistoryReport(-1);
			}
			return r;
		}

		private static string ProbeReport(XmlElement p)
		{
			Units units = new Units();
			string r = p.GetAttribute("name") + " (ID " + p.GetAttribute("probeid") + ") serial " + p.GetAttribute("serialnum") + "\r\n";
			r += "Factory calibration: " + p.GetAttribute("factorycaldate") + "\r\n";
			foreach (XmlElement c in DecodeXml.Elements(p, "PARAM"))
			{
				string unit = units.LookupUnitName(DecodeXml.Int(c, "unitcode", -1));
				r += "  " + c.GetAttribute("sensorname") + ": low " + c.GetAttribute("low") + ", high " + c.GetAttribute("high") + " " + unit + ", calibrated " + c.GetAttribute("lastcaldate") + "\r\n";
			}
			return r;
		}

		private string HistoryReport(int probeid)
		{
			string r = "";
			foreach (XmlNode n in History().ChildNodes)
			{
				XmlElement e = (XmlElement)n;
				if (e.Name == "RESET" && (probeid == -1 || DecodeXml.Int(e, "probeid", -1) == probeid))
				{
					r += "  " + e.GetAttribute("when") + (DecodeXml.Bool(e, "factory", false) ? " factory reset" : " reset") + " of sensor " + e.GetAttribute("sensornum") + " on probe " + e.GetAttribute("probeid") + "\r\n";
				}
				if (e.Name == "STAMP")
				{
					r += "  Record " + e.GetAttribute("label") + " saved " + e.GetAttribute("saved") + "\r\n";
				}
			}
			return (r.Length == 0) ? "" : "History:\r\n" + r;
		}
	}
}
