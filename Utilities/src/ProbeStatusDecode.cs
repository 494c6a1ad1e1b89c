using System;
using System.Collections.Generic;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the probe status (reply of Probe.GetStatus):
	///
	///   &lt;PROBESTATUS status="1 probe attached" selectedchannels="5"&gt;
	///     &lt;PROBE id="13" name="DSII-8" serial="1001" model="51" ready="0" simulated="0"
	///       batteryok="1" batterypercent="80" batterystatus="OK"&gt;
	///       &lt;GWDSII&gt;...&lt;/GWDSII&gt;         only for a DSII probe, see DSIIDecode
	///     &lt;/PROBE&gt;
	///     &lt;PORT name="COM3" description="USB Serial Port" /&gt;   see PortStatusDecode
	///   &lt;/PROBESTATUS&gt;
	///
	/// selectedchannels counts the channels enabled for display and logging.
	/// </summary>
	public class ProbeStatusDecode
	{
		private XmlElement _root;
		private ProbeInfo[] _probes;
		private DSIIDecode[] _dsii;

		public ProbeStatusDecode(XmlNode node)
		{
			List<XmlElement> roots = DecodeXml.Elements(node, "PROBESTATUS");
			_root = (roots.Count > 0) ? roots[0] : null;
			List<XmlElement> probes = DecodeXml.Elements(_root, "PROBE");
			_probes = new ProbeInfo[probes.Count];
			_dsii = new DSIIDecode[probes.Count];
			for (int i = 0; i < probes.Count; i++)
			{
				XmlElement e = probes[i];
				ProbeInfo p = new ProbeInfo();
				p.id = DecodeXml.Int(e, "id", -1);
				p.name = e.GetAttribute("name");
				p.serial = e.GetAttribute("serial");
				p.probemodelnum = DecodeXml.Int(e, "model", 0);
				p.ready = DecodeXml.Bool(e, "ready", false);
				p.simulated = DecodeXml.Bool(e, "simulated", false);
				p.batteryok = DecodeXml.Bool(e, "batteryok", true);
				p.batterypercent = DecodeXml.Int(e, "batterypercent", 0);
				p.batterystatus = e.GetAttribute("batterystatus");
				_probes[i] = p;
				if (e["GWDSII"] != null)
				{
					_dsii[i] = new DSIIDecode(e["GWDSII"]);
				}
			}
		}

		public ProbeInfo[] Probes { get { return _probes; } }

		public int NumProbes { get { return _probes.Length; } }

		public bool ProbesAttached { get { return _probes.Length > 0; } }

		/// <summary>
		/// The DSII part of each probe, by the same index as Probes; null for other probes.
		/// </summary>
		public DSIIDecode[] DSIIDecode { get { return _dsii; } }

		public int NumSelectedChannels { get { return (_root == null) ? 0 : DecodeXml.Int(_root, "selectedchannels", 0); } }

		public string Status { get { return (_root == null) ? "" : _root.GetAttribute("status"); } }

		public bool AllProbesReady
		{
			get
			{
				foreach (ProbeInfo p in _probes)
				{
					if (!p.ready)
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool AllProbesBatteryOK
		{
			get
			{
				foreach (ProbeInfo p in _probes)
				{
					if (!p.batteryok)
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool AnyProbeSimulated
		{
			get
			{
				foreach (ProbeInfo p in _probes)
				{
					if (p.simulated)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Lines of text for the probe info screen: one block per probe.
		/// </summary>
		public string AllInfo
		{
			get
			{
				string r = "";
				foreach (ProbeInfo p in _probes)
				{
					r += p.name + " (ID " + p.id.ToString() + ", serial " + p.serial + ")" + (p.simulated ? " simulated" : "") + "\r\n";
					r += "  " + (p.ready ? "Ready" : "Stabilizing") + ", battery " + p.batterypercent.ToString() + "% " + p.batterystatus + "\r\n";
				}
				if (r.Length == 0)
				{
					r = "No probes attached.\r\n";
				}
				return r;
			}
		}
	}
}
