using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Exports a location for reading outside the program: its data as a CSV file (a header
	/// line "Date/Time" and the column names, then one line per row) and its notes as one
	/// readable text file (text notes, event logs and captions written out, other notes listed).
	/// </summary>
	public class ExportLocationData
	{
		/// <summary>More rows than this are not put in a CSV file (spreadsheet programs stop at 65536 lines).</summary>
		public const int MaxCsvRows = 65535;

		private WolfErrorLog _errorlog;
		private List<string> _exported = new List<string>();

		public ExportLocationData(WolfErrorLog errorlog)
		{
			_errorlog = errorlog;
		}

		/// <summary>The files the last export wrote.</summary>
		public IEnumerable<string> ExportedFiles
		{
			get { return _exported; }
		}

		/// <summary>
		/// Writes "&lt;name&gt;.csv" and "&lt;name&gt; notes.txt": with outputisname, name is output
		/// itself; else they go in the folder output under the location's name. A location too
		/// long for a CSV gets its notes only, with skippedlargefile set. False when the location
		/// can not be read or the files can not be written.
		/// </summary>
		public bool ExportLocationCSVandHumanReadableNotes(string locpath, string output, bool outputisname, out bool skippedlargefile)
		{
			skippedlargefile = false;
			_exported.Clear();
			try
			{
				string name = outputisname ? output : output + Path.GetFileNameWithoutExtension(locpath);
				if (new FileInfo(locpath).Length > 0)
				{
					com.PrineRex.Shared.Location.Location loc = new com.PrineRex.Shared.Location.Location();
					if (loc.PeekNumRows(locpath) > MaxCsvRows)
					{
						skippedlargefile = true;
					}
					else
					{
						DataTable table = loc.SafeReadSingleDataTable(locpath);
						if (table == null)
						{
							Log("Unable to read " + locpath + ": " + loc.ErrorText);
							return false;
						}
						File.WriteAllText(name + ".csv", MakeCsv(table), Encoding.UTF8);
						_exported.Add(name + ".csv");
					}
				}
				File.WriteAllText(name + " notes.txt", MakeReadableNotes(locpath), Encoding.UTF8);
				_exported.Add(name + " notes.txt");
				return true;
			}
			catch (Exception ex)
			{
				Log("Unable to export " + locpath + ": " + ex.Message);
				return false;
			}
		}

		private static string MakeCsv(DataTable table)
		{
			StringBuilder sb = new StringBuilder();
			int[] decimals = new int[table.Columns.Count];
			for (int c = 0; c < table.Columns.Count; c++)
			{
				string dp = table.ExtendedProperties["Decimals_" + table.Columns[c].ColumnName] as string;
				if (dp == null || !int.TryParse(dp, out decimals[c]))
				{
					decimals[c] = -1;
				}
				sb.Append(c > 0 ? "," : "").Append(Quote(table.Columns[c].ColumnName));
			}
			sb.Append("\r\n");
			foreach (DataRow row in table.Rows)
			{
				sb.Append(((DateTime)row[0]).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
				for (int c = 1; c < table.Columns.Count; c++)
				{
					double v = (double)row[c];
					sb.Append(',');
					if (!double.IsNaN(v))
					{
						sb.Append(decimals[c] >= 0 ? v.ToString("F" + decimals[c].ToString(), CultureInfo.InvariantCulture) : v.ToString("R", CultureInfo.InvariantCulture));
					}
				}
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		private static string Quote(string field)
		{
			if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
			{
				return field;
			}
			return "\"" + field.Replace("\"", "\"\"") + "\"";
		}

		private static string MakeReadableNotes(string locpath)
		{
			Notes notes = new Notes(locpath);
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Notes of " + notes.ShortLocationName);
			sb.AppendLine();
			foreach (string f in notes.GetAllNotes())
			{
				string file = Path.GetFileName(f);
				string ext = Path.GetExtension(f).ToLowerInvariant();
				if (ext == ".cap" || f.EndsWith("_thumb.jpg", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				DateTime time;
				string caption = Notes.GetPhotoCaption(f, out time);
				if (ext == "." + Notes.GetExtension(Notes.NoteType.TextNote))
				{
					sb.AppendLine("Text note (" + file + "):");
					sb.AppendLine(File.ReadAllText(f));
				}
				else if (ext == "." + Notes.GetExtension(Notes.NoteType.EventNote))
				{
					sb.AppendLine("Events (" + file + "):");
					foreach (DataRow row in new Events(f).Table.Rows)
					{
						sb.AppendLine(((DateTime)row[0]).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "  " + row[1]);
					}
				}
				else if (caption != null)
				{
					sb.AppendLine(file + ", " + time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + ": " + caption);
				}
				else
				{
					sb.AppendLine(file);
				}
				sb.AppendLine();
			}
			return sb.ToString();
		}

		private void Log(string message)
		{
			if (_errorlog != null)
			{
				_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, message);
			}
		}
	}
}
