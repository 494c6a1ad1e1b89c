using System;
using System.IO;
using System.Text;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The Logger Info text of a log file.
	/// </summary>
	public class LoggerInfo
	{
		/// <summary>
		/// Lists the file, its rows and columns, the time it spans and its last reading. Rows
		/// below zero mean nothing could be read, and the text is then empty.
		/// </summary>
		public static StringBuilder BuildDisplayScreen(string filename, int rows, int columns, TimeSpan span, DateTime last)
		{
			StringBuilder sb = new StringBuilder();
			if (rows < 0)
			{
				return sb;
			}
			sb.AppendLine("Location: " + Path.GetFileNameWithoutExtension(filename));
			sb.AppendLine("Folder: " + Path.GetDirectoryName(filename));
			sb.AppendLine("Rows: " + rows.ToString());
			sb.AppendLine("Columns: " + columns.ToString());
			sb.AppendLine("Time span: " + ((int)span.TotalDays).ToString() + "d " + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00"));
			if (last > DateTime.MinValue)
			{
				sb.AppendLine("Last reading: " + last.ToString("d-MMM-yyyy HH:mm:ss"));
			}
			return sb;
		}
	}
}
