using System;
using System.Data;
using System.Globalization;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Helpers for a location's data table: column 0 holds the time of each row (DateTime), the
	/// other columns the readings (double); the table's extended property "Sensor_&lt;column&gt;"
	/// holds a column's sensor code.
	/// </summary>
	public class DataRelated
	{
		/// <summary>
		/// The index of the first column of that sensor; -1 when there is none.
		/// </summary>
		public static int FindColumnBySensorCode(DataTable table, int code)
		{
			for (int i = 0; i < table.Columns.Count; i++)
			{
				object s = table.ExtendedProperties["Sensor_" + table.Columns[i].ColumnName];
				int found;
				if (s != null && int.TryParse(s.ToString(), out found) && found == code)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// A copy of the table with only those columns, in that order (and its extended properties).
		/// </summary>
		public static DataTable SubDataTable(DataTable table, int[] columns)
		{
			DataTable sub = new DataTable(table.TableName);
			foreach (int c in columns)
			{
				sub.Columns.Add(table.Columns[c].ColumnName, table.Columns[c].DataType);
			}
			foreach (object key in table.ExtendedProperties.Keys)
			{
				sub.ExtendedProperties[key] = table.ExtendedProperties[key];
			}
			foreach (DataRow row in table.Rows)
			{
				object[] values = new object[columns.Length];
				for (int i = 0; i < columns.Length; i++)
				{
					values[i] = row[columns[i]];
				}
				sub.Rows.Add(values);
			}
			return sub;
		}

		/// <summary>
		/// The time of the first and the last row and the mean time between rows; MinValue and
		/// zero for a table without rows.
		/// </summary>
		public static void TableDateAndSpan(DataTable table, out DateTime start, out DateTime end, out TimeSpan span)
		{
			start = DateTime.MinValue;
			end = DateTime.MinValue;
			span = TimeSpan.Zero;
			int n = table.Rows.Count;
			if (n == 0)
			{
				return;
			}
			start = (DateTime)table.Rows[0][0];
			end = (DateTime)table.Rows[n - 1][0];
			if (n > 1)
			{
				span = new TimeSpan((end - start).Ticks / (n - 1));
			}
		}

		/// <summary>
		/// The lowest, highest and mean value of the column. False when it holds no number.
		/// </summary>
		public static bool TableMinMax(DataTable table, int column, ref double min, ref double max, ref double average)
		{
			int count = 0;
			double sum = 0;
			foreach (DataRow row in table.Rows)
			{
				if (row.IsNull(column))
				{
					continue;
				}
				double v = Convert.ToDouble(row[column], CultureInfo.InvariantCulture);
				min = count == 0 ? v : Math.Min(min, v);
				max = count == 0 ? v : Math.Max(max, v);
				sum += v;
				count++;
			}
			if (count == 0)
			{
				return false;
			}
			average = sum / count;
			return true;
		}

		/// <summary>
		/// A copy of the table with every value as text for display (times by
		/// StringRelated.FormatDateTime); stats tells the rows and the time they cover.
		/// </summary>
		public static DataTable FormatTableDataAsStrings(DataTable table, out string stats)
		{
			DataTable text = new DataTable(table.TableName);
			foreach (DataColumn c in table.Columns)
			{
				text.Columns.Add(c.ColumnName, typeof(string));
			}
			foreach (DataRow row in table.Rows)
			{
				object[] values = new object[table.Columns.Count];
				for (int i = 0; i < values.Length; i++)
				{
					object v = row[i];
					values[i] = v is DateTime ? StringRelated.FormatDateTime((DateTime)v) : Convert.ToString(v);
				}
				text.Rows.Add(values);
			}
			DateTime start, end;
			TimeSpan span;
			TableDateAndSpan(table, out start, out end, out span);
			stats = table.Rows.Count.ToString() + " rows";
			if (table.Rows.Count > 0)
			{
				stats += ", " + StringRelated.FormatDateTime(start) + " to " + StringRelated.FormatDateTime(end);
			}
			return text;
		}
	}
}
