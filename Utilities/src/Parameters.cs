using System;
using System.Collections.Generic;
using System.Globalization;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The named arguments of one core command, in the order added. Function.Encode writes them;
	/// the header of Function gives their form.
	/// </summary>
	public class Parameters
	{
		internal class Item
		{
			public string Name;
			public string Type;
			public string Value;
		}

		private List<Item> _items = new List<Item>();

		internal IEnumerable<Item> Items { get { return _items; } }

		/// <summary>
		/// Whole numbers go as int, fractions as double, bools as bool; anything else (a string,
		/// an enum, null) goes as its text.
		/// </summary>
		public void Add(string name, object value)
		{
			Item item = new Item();
			item.Name = name;
			if (value is int || value is long || value is short || value is byte || value is uint)
			{
				item.Type = "int";
				item.Value = Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
			}
			else if (value is double || value is float || value is decimal)
			{
				item.Type = "double";
				item.Value = Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture);
			}
			else if (value is bool)
			{
				item.Type = "bool";
				item.Value = (bool)value ? "true" : "false";
			}
			else
			{
				item.Type = "string";
				item.Value = (value == null) ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			_items.Add(item);
		}
	}
}
