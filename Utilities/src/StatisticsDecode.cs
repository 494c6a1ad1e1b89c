using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the running averages (reply of Statistics.GetAverages):
	///
	///   &lt;STATISTICS count="12" error=""&gt;
	///     &lt;STAT parameter="Carbon Dioxide" unit="ppm" probeid="9" sensor="4" min="410"
	///       max="480" average="445.5" /&gt;
	///   &lt;/STATISTICS&gt;
	///
	/// count is the number of samples taken. Each STAT becomes a row of Table with one column per
	/// attribute, in the order of the first STAT; error says why there are no rows.
	/// </summary>
	public class StatisticsDecode
	{
		private DataTable _table;
		private int _count = 0;
		private string _error = "";

		public StatisticsDecode(XmlNode node)
		{
			List<XmlElement> roots = DecodeXml.Elements(node, "STATISTICS");
			if (roots.Count == 0)
			{
				_error = "No statistics available.";
				return;
			}
			_count = DecodeXml.Int(roots[0], "count", 0);
			_error = roots[0].GetAttribute("error");
			List<XmlElement> stats = DecodeXml.Elements(roots[0], "STAT");
			if (stats.Count == 0)
			{
				if (_error.Length == 0)
				{
					_error = "No statistics available.";
				}
				return;
			}
			_table = new DataTable("STATISTICS");
			foreach (XmlAttribute a in stats[0].Attributes)
			{
				_table.Columns.Add(a.Name, typeof(string));
			}
			foreach (XmlElement s in stats)
			{
				DataRow row = _table.NewRow();
				foreach (DataColumn c in _table.Columns)
				{
					row[c] = s.GetAttribute(c.ColumnName);
				}
				_table.Rows.Add(row);
			}
		}

		/// <summary>
		/// null when there are no statistics (see ErrorMessage).
		/// </summary>
		public DataTable Table { get { return _table; } }

		public int Count { get { return _count; } }

		public string ErrorMessage { get { return _error; } }
	}
}
