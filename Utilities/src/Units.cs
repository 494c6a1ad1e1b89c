using System;
using System.Collections.Generic;
using com.PrineRex.Utilities;

namespace com.PrineRex.Shared.Sensors
{
	/// <summary>
	/// Names of the unit codes of UnitsLib, as the readings show them. Lookups by name ignore
	/// case.
	/// </summary>
	public class Units
	{
		private SensorUnitLookupTable _table = new SensorUnitLookupTable();

		public Units()
		{
			_table.Add(0, "°C");
			_table.Add(UnitsLib.UTFAH, "°F");
			_table.Add(2, "%");
			_table.Add(UnitsLib.UHPCT, "%RH");
			_table.Add(4, "ppm");
			_table.Add(UnitsLib.UTCMPS, "m/s");
			_table.Add(UnitsLib.UTFPM, "ft/min");
			_table.Add(7, "µg/m³");
			_table.Add(UnitsLib.UCFM, "cfm");
			_table.Add(9, "m³/h");
			_table.Add(UnitsLib.UCMPS, "m³/s");
			_table.Add(12, "L/s");
			_table.Add(23, "mg/m³");
			_table.Add(UnitsLib.UTCFPM, "ft/s");
			_table.Add(51, "ppb");
			_table.Add(UnitsLib.ULCM, "cm");
			_table.Add(UnitsLib.ULIN, "in");
			_table.Add(55, "hPa");
			_table.Add(UnitsLib.USINHG, "inHg");
			_table.Add(60, "Pa");
			_table.Add(61, "inH2O");
			_table.Add(70, "#/L");
		}

		/// <summary>
		/// "" for a code not in the table.
		/// </summary>
		public string LookupUnitName(int code)
		{
			SensorUnitLookupObject o = _table.FindByCode(code);
			return (o == null) ? "" : o.Name;
		}

		/// <summary>
		/// -1 for a name not in the table. The plain form of a name (see FlattenUnits) is found too.
		/// </summary>
		public int LookupUnitCode(string name)
		{
			SensorUnitLookupObject o = _table.FindByName(name, true);
			if (o == null)
			{
				string flat = FlattenUnits(name).ToLower();
				foreach (int code in _table.Codes)
				{
					if (FlattenUnits(LookupUnitName(code)).ToLower() == flat)
					{
						return code;
					}
				}
				return -1;
			}
			return o.Code;
		}

		public IEnumerable<string> UnitNames { get { return _table.Names; } }

		/// <summary>
		/// The unit in plain ASCII: "µg/m³" gives "ug/m3", "°C" gives "C".
		/// </summary>
		public static string FlattenUnits(string unit)
		{
			return unit.Replace("°", "").Replace("µ", "u").Replace("³", "3").Replace("²", "2").Trim();
		}
	}
}
