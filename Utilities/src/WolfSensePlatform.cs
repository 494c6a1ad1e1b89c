using System;
using System.Windows.Forms;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The platform the program runs on (set by the main window at start), its brand and the
	/// kind of screen.
	/// </summary>
	public class WolfSensePlatform
	{
		/// <summary>
		/// The kinds of screen the layouts are made for.
		/// </summary>
		public enum ScreenResolution
		{
			NOTEBOOK, // 1024 pixels wide or more
			TABLET, // 800 or more
			HANDHELD,
			HighDef,
			HVGA,
			L_320x385,
			L_800x640,
			Laptop,
			Mobile,
			QVGA,
			S_240x225,
			Square,
			VGA,
			WQVGA
		}

		private static Platform _platform = Platform.Desktop;

		public static Platform Platform
		{
			get { return _platform; }
			set { _platform = value; }
		}

		/// <summary>
		/// The platform's name as the user sees it ("Probe(s) are powered by the ...").
		/// </summary>
		public static string PlatformName
		{
			get { return _platform.ToString(); }
		}

		/// <summary>
		/// The brand, a setting of the registry section "OS" (WolfSensePC unless set).
		/// </summary>
		public static Brand Brand
		{
			get { return (Brand)(int)new WolfRegistry("OS").GetRegistryItem("Brand", (int)Brand.WolfSensePC); }
		}

		/// <summary>
		/// The kind of screen, by the width of the primary screen.
		/// </summary>
		public static ScreenResolution ScreenType
		{
			get
			{
				int width = Screen.PrimaryScreen.Bounds.Width;
				if (width >= 1024)
				{
					return ScreenResolution.NOTEBOOK;
				}
				return width >= 800 ? ScreenResolution.TABLET : ScreenResolution.HANDHELD;
			}
		}

		public static bool IsAdvancedSense()
		{
			return IsAdvancedSense(_platform);
		}

		public static bool IsAdvancedSense(Platform p)
		{
			return p == Platform.AdvancedSense || p == Platform.AdvancedSense3 || p == Platform.AdvancedSense51
				|| p == Platform.AdvancedSensePro || p == Platform.AdvancedSensePro_SMT || p == Platform.WolfSenseAdvancedSense;
		}

		public static bool IsWolfPack()
		{
			return IsWolfPack(_platform);
		}

		public static bool IsWolfPack(Platform p)
		{
			return p == Platform.WolfPack || p == Platform.WOLFPACK || p == Platform.WOLFPACK2 || p == Platform.WOLFPACKLE
				|| p == Platform.WOLFPACK_WAP1020 || p == Platform.WolfPackPro;
		}

		public static bool IsAnders()
		{
			return _platform == Platform.ANDERS || _platform == Platform.ANDERS2;
		}

		public static bool IsFT4()
		{
			return _platform == Platform.FT4 || _platform == Platform.WolfSenseFT4;
		}

		/// <summary>
		/// True on the Windows CE and Windows Mobile devices.
		/// </summary>
		public static bool IsWinCE()
		{
			return _platform == Platform.WindowsCE411 || _platform == Platform.WindowsCE60 || _platform == Platform.WolfSenseCE
				|| _platform == Platform.Pocket_PC || _platform == Platform.WindowsMobile
				|| _platform == Platform.WindowsMobile2003 || _platform == Platform.WindowsMobile5;
		}
	}
}
