using System;
using System.Collections;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Text helpers: location names for display, dates and time spans, arrays.
	/// A location is a file "&lt;root&gt;\&lt;site&gt;\...\&lt;name&gt;.loc"; its site is the folder it is in.
	/// </summary>
	public class StringRelated
	{
		public static string[] ArrayListToStringArray(ArrayList list)
		{
			string[] result = new string[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				result[i] = Convert.ToString(list[i]);
			}
			return result;
		}

		/// <summary>
		/// Both arrays in one, in order; with unique, a value already in it is not added again.
		/// </summary>
		public static string[] MergeArrays(string[] first, string[] second, bool unique)
		{
			ArrayList all = new ArrayList();
			foreach (string[] part in new string[][] { first, second })
			{
				foreach (string s in part ?? new string[0])
				{
					if (!unique || !all.Contains(s))
					{
						all.Add(s);
					}
				}
			}
			return ArrayListToStringArray(all);
		}

		/// <summary>
		/// The text cut into pieces of at most size characters.
		/// </summary>
		public static string[] BreakIntoSections(string text, int size)
		{
			ArrayList parts = new ArrayList();
			for (int i = 0; i < text.Length; i += size)
			{
				parts.Add(text.Substring(i, Math.Min(size, text.Length - i)));
			}
			return ArrayListToStringArray(parts);
		}

		/// <summary>
		/// The bytes cut into byte[] pieces of at most size bytes.
		/// </summary>
		public static ArrayList BreakIntoSections(byte[] data, int size)
		{
			ArrayList parts = new ArrayList();
			for (int i = 0; i < data.Length; i += size)
			{
				byte[] part = new byte[Math.Min(size, data.Length - i)];
				Array.Copy(data, i, part, 0, part.Length);
				parts.Add(part);
			}
			return parts;
		}

		/// <summary>
		/// A location's name for display: "C:\Data\Site1\Location1.loc" gives "Location1".
		/// </summary>
		public static string SensibleLocationName(string path)
		{
			return DirectoryRelated.GetLocationName(path);
		}

		/// <summary>
		/// A location's site and name for display: "C:\Data\Site1\Location1.loc" gives
		/// "Site1\Location1".
		/// </summary>
		public static string SensibleSiteAndLocationName(string path)
		{
			string site = DirectoryRelated.GetLastPath(DirectoryRelated.GetPath(path));
			string name = SensibleLocationName(path);
			return site.Length == 0 ? name : site + "\\" + name;
		}

		/// <summary>
		/// As above, at most maxlength characters: a longer one keeps its end after "...".
		/// </summary>
		public static string SensibleSiteAndLocationName(string path, int maxlength)
		{
			string s = SensibleSiteAndLocationName(path);
			if (s.Length <= maxlength)
			{
				return s;
			}
			return "..." + s.Substring(s.Length - maxlength + 3);
		}

		/// <summary>
		/// The site and name short enough for the status bar (30 characters).
		/// </summary>
		public static string CondensedLocationName(string path)
		{
			return SensibleSiteAndLocationName(path, 30);
		}

		/// <summary>
		/// The path below root: "C:\Data\Site1\Location1.loc" under "C:\Data\" gives
		/// "Site1\Location1.loc".
		/// </summary>
		public static string RemoveRootPath(string path, string root)
		{
			return DirectoryRelated.SubtractPath(path, root);
		}

		/// <summary>
		/// The next location of the site that is not there yet: the number at the end of the name
		/// counts up ("Location1.loc" gives "Location2.loc"; "Outdoor Air.loc" gives
		/// "Outdoor Air 2.loc").
		/// </summary>
		public static string AutoIncrementLocationName(string path)
		{
			string folder = DirectoryRelated.GetPath(path);
			string ext = DirectoryRelated.GetExt(path);
			string name = NextName(SensibleLocationName(path));
			while (File.Exists(folder + name + "." + ext))
			{
				name = NextName(name);
			}
			return folder + name + "." + ext;
		}

		/// <summary>
		/// The name itself when no location under root has it yet, else the next such name in
		/// its sequence (see AutoIncrementLocationName). A null name starts at "Location1".
		/// </summary>
		public static string NextNameInSequence(string root, string name)
		{
			if (name == null || name.Length == 0)
			{
				name = "Location1";
			}
			while (Directory.Exists(root) && Directory.GetFiles(root, name + ".loc", SearchOption.AllDirectories).Length > 0)
			{
				name = NextName(name);
			}
			return name;
		}

		private static string NextName(string name)
		{
			int digits = name.Length;
			while (digits > 0 && char.IsDigit(name[digits - 1]))
			{
				digits--;
			}
			if (digits == name.Length)
			{
				return name + " 2";
			}
			long n = long.Parse(name.Substring(digits)) + 1;
			return name.Substring(0, digits) + n.ToString();
		}

		/// <summary>
		/// A date and time as "2026-12-14 01:42:07": sortable, read back by Parser.AutoDate, and a
		/// file name once its colons are replaced.
		/// </summary>
		public static string FormatDateTime(DateTime when)
		{
			return when.ToString("yyyy-MM-dd HH:mm:ss");
		}

		/// <summary>
		/// A date as "2026-12-14".
		/// </summary>
		public static string FormatDate(DateTime when)
		{
			return when.ToString("yyyy-MM-dd");
		}

		/// <summary>
		/// A span in its largest whole unit: "2 hours", "1 minute", "90 seconds".
		/// </summary>
		public static string FormatEvenSpan(TimeSpan span)
		{
			return EvenSpan(span, " hour", " minute", " second", true);
		}

		/// <summary>
		/// As FormatEvenSpan, short: "2 hr", "1 min", "90 sec".
		/// </summary>
		public static string FormatEvenSpan_short(TimeSpan span)
		{
			return EvenSpan(span, " hr", " min", " sec", false);
		}

		private static string EvenSpan(TimeSpan span, string hour, string minute, string second, bool plural)
		{
			long secs = (long)span.TotalSeconds;
			string unit = second;
			long count = secs;
			if (secs != 0 && secs % 3600 == 0)
			{
				unit = hour;
				count = secs / 3600;
			}
			else if (secs != 0 && secs % 60 == 0)
			{
				unit = minute;
				count = secs / 60;
			}
			return count.ToString() + unit + (plural && count != 1 ? "s" : "");
		}

		/// <summary>
		/// A span in hours and minutes: "1h 05m".
		/// </summary>
		public static string FormatUnEvenSpan_ConciseHM(TimeSpan span)
		{
			return ((int)span.TotalHours).ToString() + "h " + span.Minutes.ToString("00") + "m";
		}

		/// <summary>
		/// A span in its units, from the first that is not zero: "1 hr 5 min 3 sec", "42 sec".
		/// </summary>
		public static string FormatUnEvenSpan_short(TimeSpan span)
		{
			int hours = (int)span.TotalHours;
			if (hours > 0)
			{
				return hours.ToString() + " hr " + span.Minutes.ToString() + " min " + span.Seconds.ToString() + " sec";
			}
			if (span.Minutes > 0)
			{
				return span.Minutes.ToString() + " min " + span.Seconds.ToString() + " sec";
			}
			return span.Seconds.ToString() + " sec";
		}

		/// <summary>
		/// A span as a clock, "4:07" or "1:04:07"; with words, "1 hr 4 min 7 sec".
		/// A negative span counts as zero.
		/// </summary>
		public static string FormatSpan(TimeSpan span, bool words)
		{
			if (span < TimeSpan.Zero)
			{
				span = TimeSpan.Zero;
			}
			if (words)
			{
				return FormatUnEvenSpan_short(span);
			}
			int hours = (int)span.TotalHours;
			if (hours > 0)
			{
				return hours.ToString() + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
			}
			return span.Minutes.ToString() + ":" + span.Seconds.ToString("00");
		}
	}
}
