using System;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// A reseller's (OEM's) own look of the program: the folder "OEM" in the install folder holds
	/// its splash (splash.bmp), its modes (Modes\), and its version and contact text
	/// (version.txt, contact.txt). Without that folder the program is not an OEM one.
	/// </summary>
	public class OEMManager
	{
		private string _folder = new WolfPaths().ApplicationFolder + "OEM\\";

		public bool IsOEM
		{
			get { return Directory.Exists(_folder); }
		}

		public string OEMModesFolder
		{
			get { return _folder + "Modes\\"; }
		}

		public string AlternateSplashPath
		{
			get { return _folder + "splash.bmp"; }
		}

		public string VersionInfo
		{
			get { return FileRelated.ReadTextFromFile(_folder + "version.txt") ?? ""; }
		}

		public string ContactInfo
		{
			get { return FileRelated.ReadTextFromFile(_folder + "contact.txt") ?? ""; }
		}
	}
}
