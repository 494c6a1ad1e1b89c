using System;
using System.Globalization;
using System.Xml;
using Microsoft.Win32;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The program's settings: the logger's, the probes' and the selected site or location.
	/// They live in the registry (HKEY_CURRENT_USER\SOFTWARE\PrineRex\WolfSense20XX); Save
	/// keeps a copy of every section in an XML file (registry.xml) and Load puts such a copy back.
	/// </summary>
	public class WolfSettings
	{
		private const string ProductKey = "SOFTWARE\\PrineRex\\WolfSense20XX";

		private WolfLoggerSettings _logger = new WolfLoggerSettings();
		private WolfProbeSettings _probe = new WolfProbeSettings();
		private LocationSelectionInfo _selection = new LocationSelectionInfo();

		public WolfSettings()
		{
			_selection.Path = _logger.LocationName;
		}

		public WolfLoggerSettings LoggerSettings
		{
			get { return _logger; }
		}

		public WolfProbeSettings ProbeSettings
		{
			get { return _probe; }
		}

		public LocationSelectionInfo LocationSelectionInfo
		{
			get { return _selection; }
		}

		/// <summary>
		/// The copy Save writes at shut down and the start reads back.
		/// </summary>
		public string DefaultRegistryBackupFile
		{
			get { return new WolfPaths().DefaultRegistryBackupFile; }
		}

		/// <summary>
		/// True when the registry holds the settings (the logger's section exists); false on a
		/// new or wiped machine.
		/// </summary>
		public bool TestRegistry()
		{
			return new WolfRegistry("Logger").TestForKey();
		}

		/// <summary>
		/// Writes every section and value to the file:
		/// &lt;registry&gt;&lt;key name="Logger"&gt;&lt;value name="IntervalTrend" kind="DWord"&gt;60&lt;/value&gt;...
		/// </summary>
		public void Save(string filename)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("registry");
			doc.AppendChild(root);
			using (RegistryKey product = Registry.CurrentUser.OpenSubKey(ProductKey))
			{
				if (product != null)
				{
					SaveKey(product, "", root);
				}
			}
			doc.Save(filename);
		}

		private static void SaveKey(RegistryKey key, string name, XmlElement parent)
		{
			foreach (string sub in key.GetSubKeyNames())
			{
				using (RegistryKey child = key.OpenSubKey(sub))
				{
					string path = name.Length == 0 ? sub : name + "\\" + sub;
					XmlElement k = parent.OwnerDocument.CreateElement("key");
					k.SetAttribute("name", path);
					foreach (string v in child.GetValueNames())
					{
						XmlElement e = parent.OwnerDocument.CreateElement("value");
						e.SetAttribute("name", v);
						e.SetAttribute("kind", child.GetValueKind(v) == RegistryValueKind.DWord ? "DWord" : "String");
						e.InnerText = Convert.ToString(child.GetValue(v), CultureInfo.InvariantCulture);
						k.AppendChild(e);
					}
					parent.AppendChild(k);
					SaveKey(child, path, parent);
				}
			}
		}

		/// <summary>
		/// Puts the values of a file written by Save into the registry and reads the settings
		/// again.
		/// </summary>
		public void Load(string filename)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(filename);
			foreach (XmlElement k in doc.DocumentElement.SelectNodes("key"))
			{
				string keypath = ProductKey + "\\" + k.GetAttribute("name");
				RegistryRelated.CreateKey(keypath);
				foreach (XmlElement v in k.SelectNodes("value"))
				{
					object value = v.InnerText;
					if (v.GetAttribute("kind") == "DWord")
					{
						value = int.Parse(v.InnerText, CultureInfo.InvariantCulture);
					}
					RegistryRelated.WriteRegistryItem(keypath, v.GetAttribute("name"), value);
				}
			}
			_logger = new WolfLoggerSettings();
			_selection.Path = _logger.LocationName;
		}
	}
}
