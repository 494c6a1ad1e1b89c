using System;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The program's name and its registration. The product's registration key scheme is not
	/// part of this source and none is made up: ValidateRegistrationCode, ValidSerial and
	/// CheckSerialNumber refuse every code. The app info file (&lt;SettingsFolder&gt;appconfig.sxm,
	/// an enciphered XML file) holds the registration code given.
	/// </summary>
	public class WolfApplicationInfo
	{
		private string AppInfoFile
		{
			get { return new WolfPaths().SettingsFolder + "appconfig.sxm"; }
		}

		public string AppName
		{
			get { return "WolfSense"; }
		}

		/// <summary>
		/// This computer's name.
		/// </summary>
		public string DeviceName
		{
			get { return Environment.MachineName; }
		}

		/// <summary>
		/// The serial number (the registration code) of the app info file; "" when there is none.
		/// </summary>
		public string SerialNum
		{
			get
			{
				XmlDocument doc = SecureXML.Decrypt(AppInfoFile);
				return doc == null ? "" : doc.DocumentElement.GetAttribute("serial");
			}
		}

		/// <summary>
		/// The registration line of the program's information.
		/// </summary>
		public string Notification
		{
			get { return ValidSerial() ? "Registered: " + SerialNum : "This copy is not registered."; }
		}

		/// <summary>
		/// Refuses every code (see the class).
		/// </summary>
		public bool ValidateRegistrationCode(string code, Platform platform)
		{
			return false;
		}

		/// <summary>
		/// Refuses every serial number (see the class).
		/// </summary>
		public bool ValidSerial()
		{
			return false;
		}

		/// <summary>
		/// Whether a serial number licenses a module: refuses every serial number (see the class).
		/// </summary>
		public bool CheckSerialNumber(string serial, ExperimentTypes module)
		{
			return false;
		}

		/// <summary>
		/// Writes the app info file for the code. False when it can not be written.
		/// </summary>
		public bool ProduceAppInfoFile(string code)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				XmlElement root = doc.CreateElement("appinfo");
				root.SetAttribute("serial", code);
				root.SetAttribute("device", DeviceName);
				doc.AppendChild(root);
				DirectoryRelated.CreateDirectory(new WolfPaths().SettingsFolder);
				SecureXML.Encrypt(AppInfoFile, doc);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
