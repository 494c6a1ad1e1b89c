using System;
using System.Data;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// An event note: a table of time-stamped events ("Date/Time", "Event"), kept in its file as
	/// the DataSet XML of that table.
	/// </summary>
	public class Events
	{
		private string _path;
		private DataTable _table;

		/// <summary>Loads the events of the file; a missing or unreadable file gives no events.</summary>
		public Events(string path)
		{
			_path = path;
			_table = new DataTable("Events");
			_table.Columns.Add("Date/Time", typeof(DateTime));
			_table.Columns.Add("Event", typeof(string));
			if (File.Exists(path) && new FileInfo(path).Length > 0)
			{
				try
				{
					_table.ReadXml(path);
				}
				catch
				{
					_table.Rows.Clear();
				}
			}
		}

		public DataTable Table
		{
			get { return _table; }
		}

		public void AddItem(DateTime time, string text)
		{
			_table.Rows.Add(new object[] { time, text });
		}

		public void Save()
		{
			_table.WriteXml(_path, XmlWriteMode.WriteSchema);
		}
	}
}
