using System;
using System.Globalization;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads numbers and dates from text whatever the culture that wrote them. Text that can not
	/// be read throws FormatException.
	/// </summary>
	public class Parser
	{
		/// <summary>
		/// A number written with either decimal mark and group separators: "12.5", "12,5",
		/// "1,013.25" and "1.013,25" all read. Where both marks appear the last is the decimal
		/// mark; a lone ',' followed by exactly three digits groups thousands ("1,013" is 1013,
		/// "0,125" is 0.125); a lone '.' is always the decimal mark.
		/// </summary>
		public static double AutoSenseDouble(string text)
		{
			string s = text.Trim().Replace(" ", "");
			int comma = s.LastIndexOf(',');
			int dot = s.LastIndexOf('.');
			if (comma >= 0 && dot >= 0)
			{
				char group = comma < dot ? ',' : '.';
				s = s.Replace(group.ToString(), "").Replace(',', '.');
			}
			else if (comma >= 0)
			{
				string whole = s.Substring(0, comma).TrimStart('-', '+');
				bool grouping = s.IndexOf(',') != comma
					|| (s.Length - comma - 1 == 3 && whole.Length > 0 && !whole.StartsWith("0"));
				s = grouping ? s.Replace(",", "") : s.Replace(',', '.');
			}
			else if (dot >= 0 && s.IndexOf('.') != dot)
			{
				s = s.Replace(".", "");
			}
			return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A number as the probe core writes it: invariant, '.' as the decimal mark.
		/// </summary>
		public static double WolfCoreDouble(string text)
		{
			return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A date and time in the form of this machine's culture, the invariant culture (as
		/// StringRelated.FormatDateTime writes it, or "January 1, 2020 12:00PM"), or an OLE
		/// Automation date number.
		/// </summary>
		public static DateTime AutoDate(string text)
		{
			DateTime when;
			if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out when)
				|| DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out when))
			{
				return when;
			}
			double oa;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out oa))
			{
				return DateTime.FromOADate(oa);
			}
			throw new FormatException("Not a date: " + text);
		}

		public static bool StringsAreEqual_IgnoreCase(string a, string b)
		{
			return string.Compare(a, b, StringComparison.OrdinalIgnoreCase) == 0;
		}
	}
}
