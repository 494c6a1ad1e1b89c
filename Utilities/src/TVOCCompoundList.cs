using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The TVOC compounds of tvoc.csv: one compound a line, "short name,sensor code,response
	/// factor,detail" (the detail last, so it may hold commas); a first line whose factor is not
	/// a number is a header. The four lists keep the file's order.
	/// </summary>
	public class TVOCCompoundList
	{
		private List<string> _shortname = null;
		private List<int> _sensornum = null;
		private List<double> _data = null;
		private List<string> _detail = null;

		/// <summary>Reads the file; when it is missing or unreadable every list is null.</summary>
		public TVOCCompoundList(string filepath)
		{
			if (!File.Exists(filepath))
			{
				return;
			}
			try
			{
				List<string> shortname = new List<string>();
				List<int> sensornum = new List<int>();
				List<double> data = new List<double>();
				List<string> detail = new List<string>();
				foreach (string line in File.ReadAllLines(filepath))
				{
					string[] f = line.Split(new char[] { ',' }, 4);
					double factor;
					int sensor;
					if (f.Length < 3 || !double.TryParse(f[2].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out factor)
						|| !int.TryParse(f[1].Trim(), out sensor))
					{
						continue;
					}
					shortname.Add(f[0].Trim());
					sensornum.Add(sensor);
					data.Add(factor);
					detail.Add(f.Length > 3 ? f[3].Trim() : "");
				}
				_shortname = shortname;
				_sensornum = sensornum;
				_data = data;
				_detail = detail;
			}
			catch
			{
			}
		}

		public List<string> ShortName
		{
			get { return _shortname; }
		}

		public List<int> SensorNum
		{
			get { return _sensornum; }
		}

		/// <summary>The response factor of each compound.</summary>
		public List<double> Data
		{
			get { return _data; }
		}

		public List<string> Detail
		{
			get { return _detail; }
		}
	}
}
