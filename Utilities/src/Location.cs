using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace com.PrineRex.Shared.Location
{
	/// <summary>
	/// The .loc log file: one table of readings, a time column and one column per logged
	/// parameter. The writers (CreateNewLocationFile, CreateHeaderPart1, WriteColumnHeader per
	/// column, CreateHeaderPart2, SerialWrite per row) define the file; SafeReadSingleDataTable
	/// reads it back.
	///
	/// File format, version 1. Plain UTF-8 text, one item a line, lines end in "\n" ("\r\n" is
	/// read too). A file of zero bytes is an empty location (no data logged yet).
	///
	///   WOLFSENSE LOCATION 1
	///   FIRST 2026-12-14 08:30:00.000       time of the first row, local time
	///   ROWS 120                            rows known when the header was written (a hint)
	///   COLUMNS 2                           value columns that follow
	///   COLUMN code,unit,decimals,flags,title
	///   COLUMN ...                          one line per value column, in row order
	///   DATA
	///   0,21.5,412
	///   30.5,21.25,NaN                      one line per row, appended until the log ends
	///
	/// COLUMN fields: code is the sensor code joined with the probe id (Sensors.EncodeSensorCode),
	/// unit the unit code, decimals the decimal places to show, flags 0 (kept as written), and
	/// title the column name, as "sensor unit(probe)"; the title is last and may hold commas.
	/// A row is the seconds since FIRST, then one value per column, all with '.' as decimal
	/// point and ',' between fields; a missing reading is NaN ("nan" and "inf" as C's printf
	/// writes them are read too). Rows may be appended to a finished file at any time: readers
	/// count the rows after DATA and do not rely on ROWS.
	///
	/// The table read back has column 0 "Date/Time" (DateTime) and one double column per
	/// COLUMN line named by its title, and its ExtendedProperties hold, per column name,
	/// "Sensor_name" (the sensor of the code, Sensors.NormalizeSensorCode), "ProbeID_name" (the
	/// probe in brackets at the end of the title, or -1), "Unit_name" and "Decimals_name", each
	/// as a string.
	/// </summary>
	public class Location
	{
		public const string Signature = "WOLFSENSE LOCATION 1";
		private const string TimeFormat = "yyyy-MM-dd HH:mm:ss.fff";

		private int _numcolumns = 0;
		private int _numrows = 0;
		private string _errortext = "";
		private StreamReader _reader = null;

		public Location()
		{
		}

		/// <summary>Columns of the last file read or peeked, the time column included.</summary>
		public int NumColumns
		{
			get { return _numcolumns; }
		}

		/// <summary>Rows of the last file read or peeked.</summary>
		public int NumRows
		{
			get { return _numrows; }
		}

		/// <summary>Why the last read gave null; empty after a good read.</summary>
		public string ErrorText
		{
			get { return _errortext; }
		}

		#region Writing

		/// <summary>
		/// Creates (or replaces) the file and opens a writer on it. False when it can not be
		/// created.
		/// </summary>
		public static bool CreateNewLocationFile(string name, ref Stream s, ref BinaryWriter fs)
		{
			try
			{
				string dir = Path.GetDirectoryName(name);
				if (dir != null && dir.Length > 0)
				{
					Directory.CreateDirectory(dir);
				}
				s = new FileStream(name, FileMode.Create, FileAccess.Write, FileShare.Read);
				fs = new BinaryWriter(s, new UTF8Encoding(false));
				return true;
			}
			catch
			{
				s = null;
				fs = null;
				return false;
			}
		}

		public void CreateHeaderPart1(BinaryWriter fs, long rows, DateTime firsttime)
		{
			WriteLine(fs, Signature);
			WriteLine(fs, "FIRST " + firsttime.ToString(TimeFormat, CultureInfo.InvariantCulture));
			WriteLine(fs, "ROWS " + rows.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// One column's header line; the first column also writes the column count.
		/// </summary>
		public void WriteColumnHeader(BinaryWriter fs, bool first, int numcolumns, int code, int unit, int decimals, int flags, string title)
		{
			if (first)
			{
				WriteLine(fs, "COLUMNS " + numcolumns.ToString(CultureInfo.InvariantCulture));
			}
			WriteLine(fs, "COLUMN " + code.ToString(CultureInfo.InvariantCulture) + "," + unit.ToString(CultureInfo.InvariantCulture) + ","
				+ decimals.ToString(CultureInfo.InvariantCulture) + "," + flags.ToString(CultureInfo.InvariantCulture) + ","
				+ title.Replace("\r", " ").Replace("\n", " "));
		}

		public void CreateHeaderPart2(BinaryWriter fs)
		{
			WriteLine(fs, "DATA");
		}

		/// <summary>One row: its time as seconds after the first row's time, then the values.</summary>
		public void SerialWrite(BinaryWriter fs, DateTime firsttime, DateTime time, double[] values)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append((time - firsttime).TotalSeconds.ToString("0.###", CultureInfo.InvariantCulture));
			foreach (double v in values)
			{
				sb.Append(',');
				sb.Append(v.ToString("R", CultureInfo.InvariantCulture));
			}
			WriteLine(fs, sb.ToString());
		}

		private static void WriteLine(BinaryWriter fs, string line)
		{
			fs.Write(Encoding.UTF8.GetBytes(line + "\n"));
		}

		#endregion

		#region Reading

		/// <summary>
		/// Counts the rows without building the table; -1 when the file can not be read.
		/// NumColumns and NumRows are set as well.
		/// </summary>
		public int PeekNumRows(string filename)
		{
			_numrows = -1;
			_numcolumns = 0;
			try
			{
				using (StreamReader sr = new StreamReader(filename, Encoding.UTF8))
				{
					if (ReadHeader(sr, null) == null)
					{
						return -1;
					}
					int rows = 0;
					string line;
					while ((line = sr.ReadLine()) != null)
					{
						if (line.Trim().Length > 0)
						{
							rows++;
						}
					}
					_numrows = rows;
				}
			}
			catch (Exception ex)
			{
				_errortext = ex.Message;
			}
			return _numrows;
		}

		/// <summary>
		/// Reads the whole file into a table; null when it is empty or can not be read, with the
		/// reason in ErrorText. A last row cut short (a log still being written) is left out.
		/// </summary>
		public DataTable SafeReadSingleDataTable(string filename)
		{
			_errortext = "";
			_numrows = 0;
			_numcolumns = 0;
			try
			{
				_reader = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8);
				DataTable table = new DataTable(filename);
				table.Columns.Add("Date/Time", typeof(DateTime));
				object first = ReadHeader(_reader, table);
				if (first == null)
				{
					Close();
					return null;
				}
				DateTime firsttime = (DateTime)first;
				int ncols = table.Columns.Count;
				string line;
				while ((line = _reader.ReadLine()) != null)
				{
					string[] parts = line.Split(',');
					if (line.Trim().Length == 0 || parts.Length != ncols)
					{
						continue;
					}
					object[] values = new object[ncols];
					values[0] = firsttime.AddSeconds(ParseValue(parts[0]));
					for (int c = 1; c < ncols; c++)
					{
						values[c] = ParseValue(parts[c]);
					}
					table.Rows.Add(values);
				}
				Close();
				_numcolumns = ncols;
				_numrows = table.Rows.Count;
				return table;
			}
			catch (Exception ex)
			{
				_errortext = ex.Message;
				Close();
				return null;
			}
		}

		/// <summary>Closes the file if a read left it open.</summary>
		public void Close()
		{
			if (_reader != null)
			{
				_reader.Close();
				_reader = null;
			}
		}

		/// <summary>
		/// Reads the header up to DATA, adding the columns to table when one is given. Returns
		/// the first time, or null (with ErrorText) when the file is empty or not a location.
		/// </summary>
		private object ReadHeader(StreamReader sr, DataTable table)
		{
			string line = sr.ReadLine();
			if (line == null)
			{
				_errortext = "The location is empty.";
				return null;
			}
			if (line.Trim() != Signature)
			{
				_errortext = "Not a location file.";
				return null;
			}
			DateTime first = DateTime.MinValue;
			int columns = 1;
			while ((line = sr.ReadLine()) != null)
			{
				if (line.StartsWith("FIRST "))
				{
					first = DateTime.ParseExact(line.Substring(6).Trim(), TimeFormat, CultureInfo.InvariantCulture);
				}
				else if (line.StartsWith("COLUMN "))
				{
					columns++;
					if (table != null)
					{
						AddColumn(table, line.Substring(7).Split(new char[] { ',' }, 5));
					}
				}
				else if (line.Trim() == "DATA")
				{
					_numcolumns = columns;
					return first;
				}
			}
			_errortext = "The location header is incomplete.";
			return null;
		}

		private static void AddColumn(DataTable table, string[] fields)
		{
			string title = fields.Length > 4 ? fields[4].Trim() : "";
			string name = title.Length > 0 ? title : "Column " + table.Columns.Count.ToString();
			string unique = name;
			for (int n = 2; table.Columns.Contains(unique); n++)
			{
				unique = name + " " + n.ToString();
			}
			table.Columns.Add(unique, typeof(double));

			string probe = "-1";
			int open = title.LastIndexOf('(');
			if (title.EndsWith(")") && open >= 0)
			{
				probe = title.Substring(open + 1, title.Length - open - 2).Trim();
			}
			int code;
			table.ExtendedProperties["Sensor_" + unique] = int.TryParse(fields[0].Trim(), out code) ? Sensors.Sensors.NormalizeSensorCode(code).ToString() : "-1";
			table.ExtendedProperties["ProbeID_" + unique] = probe;
			table.ExtendedProperties["Unit_" + unique] = fields.Length > 1 ? fields[1].Trim() : "-1";
			table.ExtendedProperties["Decimals_" + unique] = fields.Length > 2 ? fields[2].Trim() : "0";
		}

		private static double ParseValue(string text)
		{
			string t = text.Trim().ToLowerInvariant();
			if (t == "nan" || t == "-nan")
			{
				return double.NaN;
			}
			if (t == "inf" || t == "infinity")
			{
				return double.PositiveInfinity;
			}
			if (t == "-inf" || t == "-infinity")
			{
				return double.NegativeInfinity;
			}
			return double.Parse(t, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The statistics of a table read from a location ("File Statistics"): a row per
		/// parameter column with its name (Data), average, minimum and maximum, shown with the
		/// column's decimals, the probe (ID), and the times of the minimum and maximum. Empty
		/// cells (NaN) are left out; a column without values shows blanks.
		/// </summary>
		public static DataTable LocationStatistics(DataTable table)
		{
			DataTable stats = new DataTable("File Statistics");
			foreach (string name in new string[] { "Data", "Avg", "Min", "Max", "ID", "Min Time", "Max Time" })
			{
				stats.Columns.Add(name, typeof(string));
			}
			for (int c = 1; c < table.Columns.Count; c++)
			{
				string column = table.Columns[c].ColumnName;
				int decimals;
				int.TryParse(Convert.ToString(table.ExtendedProperties["Decimals_" + column]), out decimals);
				string format = "F" + Math.Max(0, decimals).ToString();
				double sum = 0, min = double.MaxValue, max = double.MinValue;
				int count = 0;
				DateTime mintime = DateTime.MinValue, maxtime = DateTime.MinValue;
				foreach (DataRow row in table.Rows)
				{
					if (row[c] == DBNull.Value || double.IsNaN((double)row[c]))
					{
						continue;
					}
					double v = (double)row[c];
					sum += v;
					count++;
					if (v < min) { min = v; mintime = (DateTime)row[0]; }
					if (v > max) { max = v; maxtime = (DateTime)row[0]; }
				}
				string probe = Convert.ToString(table.ExtendedProperties["ProbeID_" + column]);
				if (count == 0)
				{
					stats.Rows.Add(column, "", "", "", probe, "", "");
					continue;
				}
				stats.Rows.Add(column, (sum / count).ToString(format), min.ToString(format), max.ToString(format), probe, mintime.ToString(), maxtime.ToString());
			}
			return stats;
		}

		#endregion
	}
}
