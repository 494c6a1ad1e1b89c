/*
 * Holds named values of mixed type in parallel hashtables (value, type name, unit, decimal
 * places), with a list that keeps insertion order. Each Add overload fills the tables that apply
 * to it. ConvertAndAdd parses incoming text by its declared type, and the getters check the stored
 * type name before returning a value, falling back to a sentinel otherwise. XMLData and
 * FormattedData render one entry as an XML data element, as a CSV fragment or as name=value text,
 * and callers walk Keys to output everything in the order it was added.
 */
using System;
using System.Collections;

namespace com.PrineRex.Analysis
{
	public class ExpDataStore
	{
		public ExpDataStore()
		{
			
		}

		/// <summary>
		/// Names are appended here before the Hashtable.Add calls, and those calls throw on a
		/// repeated name, so each name may be added only once per store.
		/// </summary>
		private ArrayList _keys = new ArrayList();
		Hashtable _values = new Hashtable();
		Hashtable _units = new Hashtable();
		Hashtable _types = new Hashtable();
		Hashtable _decimals = new Hashtable();
		/// <summary>
		/// One counter shared by all labels, so the first Error and then a Warning become "Error#1"
		/// and "Warning#2"; ClearStore does not reset it.
		/// </summary>
		int _warning = 1;


		public enum WarningLabels {Error, Warning, Fatal};

		/// <summary>
		/// Returns false with empty outputs when the name is absent or its type entry is missing;
		/// units and decimals are optional and default to "" and 0.
		/// </summary>
		public bool Lookup(string key, out string value, out string type, out int decimals, out string units)
		{
			value = "";
			type = "";
			decimals = 0;
			units = "";
			try
			{
				if (_values.ContainsKey(key) == false) return false;
				value = _values[key].ToString();
				type = _types[key].ToString();
				if (_decimals.ContainsKey(key))
					decimals = (int)_decimals[key];
				if (_units.ContainsKey(key))
					units = _units[key].ToString();
				return true;
			}
			catch
			{
				value = "";
				type = "";
				decimals = 0;
				units = "";
				return false;
			}
		}

		public void ClearStore()
		{
			_keys.Clear();
			_values.Clear();
			_units.Clear();
			_types.Clear();
			_decimals.Clear();
		}

		public void Add(string name, double d, string unit, int dec)
		{
			_keys.Add(name);
			_values.Add(name, d);
			_units.Add(name, unit);
			_types.Add(name, "double");
			_decimals.Add(name, dec);
		}

		public void Add(string name, int i, string unit)
		{
			_keys.Add(name);
			_values.Add(name, i);
			_units.Add(name, unit);
			_types.Add(name, "int");
		}

		public void Add(string name, double d, int dec)
		{
			_keys.Add(name);
			_values.Add(name, d);
			_types.Add(name, "double");
			_decimals.Add(name, dec);
		}

		public void Add(string name, int i)
		{
			_keys.Add(name);
			_values.Add(name, i);
			_types.Add(name, "int");
		}

		public void Add(string name, string s)
		{
			_keys.Add(name);
			_values.Add(name, s);
			_types.Add(name, "string");
		}

		public void AddWarning(WarningLabels wl, string s)
		{
			string label = "Unknown";
			if (wl==WarningLabels.Error) label="Error";
			if (wl==WarningLabels.Fatal) label="Fatal";
			if (wl==WarningLabels.Warning) label="Warning";
			label = label + "#" + _warning.ToString();
			_keys.Add(label);
			_values.Add(label, s);
			_types.Add(label, "string");
			_warning++;
		}

		/// <summary>
		/// The type is matched without regard to case. "double" and any type starting with
		/// "measure" are parsed as numbers and stored with type "double", so the original measure
		/// type name is not kept. "int" uses int.Parse, which throws on bad text. Empty text stores
		/// double.MinValue or int.MinValue. Any other type keeps the raw text with its given type
		/// and unit, and no decimals.
		/// </summary>
		public void ConvertAndAdd(string name, string s, string type, string unit, int dec)
		{
			
			if (type.ToLower().CompareTo("double")==0)
			{
				double d = double.MinValue;
				if (s.Length>0) d = com.PrineRex.Utilities.Parser.AutoSenseDouble(s);
				Add(name, d, unit, dec);
				return;
			}
			if (type.ToLower().CompareTo("int")==0)
			{
				int i = int.MinValue;
				if (s.Length>0) i = int.Parse(s);
				Add(name, i, unit);
				return;
			}
			if (type.ToLower().IndexOf("measure")==0)
			{
				double d = double.MinValue;
				if (s.Length>0) d = com.PrineRex.Utilities.Parser.AutoSenseDouble(s);
				Add(name, d, unit, dec);
				return;
			}
			_keys.Add(name);
			_values.Add(name, s);
			_units.Add(name, unit);
			_types.Add(name, type);
		}

		/// <summary>
		/// Only a missing name adds an error and gives "". A present entry whose type is not
		/// string, location or experimentstore, or whose value is not a string, gives null without
		/// adding an error.
		/// </summary>
		public string GetString(string name, ref ArrayList errors)
		{
			try
			{
				if (_values.ContainsKey(name)==false) 
				{
					errors.Add("Missing required parameter [" + name + "]");
					return "";
				}
				string v = (string)_values[name];
				string g = (string)_types[name];
				if (g.ToLower().CompareTo("string")==0) return v;
				if (g.ToLower().CompareTo("location")==0) return v;
				if (g.ToLower().CompareTo("experimentstore")==0) return v;
			}
			catch {}
			return null;
		}

		public int GetInt(string name, ref ArrayList errors)
		{
			try
			{
				// A missing name unboxes null and throws, so it ends in the same int.MinValue that
				// ConvertAndAdd stores for empty text; the two cases cannot be told apart here.
				int v = (int)_values[name];
				string g = (string)_types[name];
				if (g.ToLower().CompareTo("int")==0) return v;
			}
			catch {}
			return int.MinValue;
		}

		public double GetDouble(string name, ref ArrayList errors)
		{
			try
			{
				// As in GetInt, a missing name, a non-double value and a non-numeric type all end
				// in double.MinValue without touching errors.
				double v = (double)_values[name];
				string g = (string)_types[name];
				if (g.ToLower().CompareTo("double")==0) return v;
				if (g.ToLower().IndexOf("measure")==0) return v;
			}
			catch (Exception ee) 
			{
			}
			return double.MinValue;
		}

		/// <summary>
		/// Gives "" for entries added without a unit, such as plain strings and warnings.
		/// </summary>
		public string GetUnit(string name)
		{
			try
			{
				if (_units.ContainsKey(name)) return (string) _units[name];
				return "";
			}
			catch {}
			return null;
		}

		public ArrayList Keys{get{return _keys;}}
		/// <summary>
		/// Name, type, unit and text are XML-escaped; any failure leaves "error" in the
		/// data and, if it happened before the type was read, in the type as well.
		/// </summary>
		public string XMLData(string name)
		{
			string unit = "";
			string data = "error";
			string type = "error";
			try
			{
				if (_units.ContainsKey(name)) unit = (string)_units[name];

				object o = _values[name];
				type = (string)_types[name];
				int decs = -1;
				if (_decimals.ContainsKey(name))decs = (int)_decimals[name];

				// A double with decimals set uses the "N" format in the current culture, so 1234.5
				// with 2 decimals becomes "1,234.50" with group separators. A type other than
				// double, int or string leaves the data as "error" even when nothing failed.
				if (type.ToLower().CompareTo("double")==0)
				{
					double d = (double)o;
					if (decs>=0)
					{
						data = d.ToString("N" + decs.ToString());
					}
					else
						data = d.ToString();
				}
				if (type.ToLower().CompareTo("int")==0)
				{
					data = ((int)o).ToString();
				}
				if (type.ToLower().CompareTo("string")==0)
				{
					data = (string)o;
				}
			}
			catch {}
			return "<data name=\"" + System.Security.SecurityElement.Escape(name) + "\" type=\"" + System.Security.SecurityElement.Escape(type) + "\" unit=\"" + System.Security.SecurityElement.Escape(unit) + "\">"+System.Security.SecurityElement.Escape(data)+"</data>";
		}

		public string FormattedData(string name, bool forcsv)
		{
			string unit = "";
			string data = "error";
			try
			{
				if (_units.ContainsKey(name)) unit = (string)_units[name];

				object o = _values[name];
				string t = (string)_types[name];
				int decs = -1;
				if (_decimals.ContainsKey(name))decs = (int)_decimals[name];

				if (t.ToLower().CompareTo("double")==0)
				{
					double d = (double)o;
					if (decs>=0)
					{
						// For CSV the invariant culture is used, so the decimal point is always
						// '.', and the group commas from "N" are stripped below, turning 1234.5
						// with 2 decimals into "1234.50".
						data = d.ToString("N" + decs.ToString(), forcsv ? System.Globalization.CultureInfo.InvariantCulture : System.Globalization.CultureInfo.CurrentCulture);
					}
					else
						data = d.ToString(forcsv ? System.Globalization.CultureInfo.InvariantCulture : System.Globalization.CultureInfo.CurrentCulture);
				}
				if (t.ToLower().CompareTo("int")==0)
				{
					data = ((int)o).ToString();
				}
				if (t.ToLower().CompareTo("string")==0)
				{
					data = (string)o;
				}
			}
			catch {}
			string info = "";
			// The CSV form removes every comma from data and unit and quotes the unit, giving for
			// example 1234.50,"cfm"; the other form gives name=data unit.
			if (forcsv)
			{
				while (data.IndexOf(',')>=0) data = data.Remove(data.IndexOf(','), 1);
				while (unit.IndexOf(',')>=0) unit = unit.Remove(unit.IndexOf(','), 1);
				info = data + ",\"" + unit + "\"";
			}
			else
			{
				info = name + "=" + data + " " + unit;
			}
			return info;
		}
	}
}
