using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The wallpaper (theme) behind the readings and the colours that go with it. A theme is a
	/// picture named "&lt;name&gt;_&lt;RRGGBB&gt;_&lt;light|dark&gt;.bmp": RRGGBB is the colour of the menu and
	/// message area, light or dark the wallpaper's brightness, which sets the text colours.
	/// The chosen one is kept in the registry section "Themes" (livebackground, alignment).
	/// </summary>
	public class ThemeManager
	{
		/// <summary>
		/// How the wallpaper is placed (the registry value "alignment").
		/// </summary>
		public enum BackgroundAlign
		{
			TopLeft = 1,
			BottomRightX10 = 2 // at the bottom right, on the solid background colour
		}

		private WolfRegistry _registry = new WolfRegistry("Themes");

		/// <summary>
		/// The wallpaper's path; "" for none.
		/// </summary>
		public string LiveBackground
		{
			get { return ((string)_registry.GetRegistryItem("livebackground", "")).Replace('\\', Path.DirectorySeparatorChar); }
		}

		public bool ThemeActive
		{
			get { return LiveBackground.Length > 0 && File.Exists(LiveBackground); }
		}

		public BackgroundAlign Alignment
		{
			get { return (BackgroundAlign)(int)_registry.GetRegistryItem("alignment", (int)BackgroundAlign.TopLeft); }
		}

		private string[] NameParts
		{
			get { return ThemeActive ? Path.GetFileNameWithoutExtension(LiveBackground).Split('_') : new string[0]; }
		}

		private bool Dark
		{
			get { string[] p = NameParts; return p.Length >= 3 && p[p.Length - 1].ToLower() == "dark"; }
		}

		/// <summary>
		/// The menu and message area colour: the theme's, else white.
		/// </summary>
		public Color SolidBackground
		{
			get
			{
				string[] p = NameParts;
				int rgb;
				if (p.Length >= 3 && int.TryParse(p[p.Length - 2], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
				{
					return Color.FromArgb(255, Color.FromArgb(rgb));
				}
				return Color.White;
			}
		}

		public Color ReadingColor
		{
			get { return Dark ? Color.White : Color.Black; }
		}

		public Color ReadingWarningColor
		{
			get { return Dark ? Color.Yellow : Color.Red; }
		}

		public Color WarningColor
		{
			get { return Color.Orange; }
		}

		public Color AlarmColor
		{
			get { return Color.Red; }
		}

		public Color LowBatteryColor
		{
			get { return Color.Red; }
		}

		public Color StabilizingColor
		{
			get { return Color.Orange; }
		}

		public Color NoteBarColor
		{
			get { return SolidBackground; }
		}

		public Color WolfCaptionColor
		{
			get { return Color.FromArgb(0x00, 0x4A, 0x82); }
		}

		/// <summary>
		/// The theme pictures of the install folder (Themes\) and the user's (imported) ones, as
		/// paths that System.Drawing opens (the form SelectTheme stores an import in).
		/// </summary>
		public IEnumerable<string> AvailableThemePaths()
		{
			List<string> paths = new List<string>();
			WolfPaths wp = new WolfPaths();
			foreach (string folder in new string[] { wp.ApplicationFolder + "Themes\\", wp.ThemeFolder })
			{
				if (Directory.Exists(folder))
				{
					paths.AddRange(Directory.GetFiles(folder.Replace('\\', Path.DirectorySeparatorChar), "*.bmp"));
				}
			}
			return paths;
		}

		/// <summary>
		/// The theme's name for the list ("Forest_FFFFFF_light.bmp" gives "Forest"); "" for a
		/// file not named as a theme.
		/// </summary>
		public static string FriendlyThemeName(string path)
		{
			string[] p = Path.GetFileNameWithoutExtension(path).Split('_');
			string brightness = p[p.Length - 1].ToLower();
			if (p.Length < 3 || (brightness != "light" && brightness != "dark"))
			{
				return "";
			}
			return string.Join(" ", p, 0, p.Length - 2);
		}
	}
}
