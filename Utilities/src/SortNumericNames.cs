using System;
using System.Collections;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Orders file paths by the number their names (without extension) make: "9.cmd" before
	/// "10.cmd" when ascending. A name that is not a number throws FormatException.
	/// </summary>
	public class SortNumericNames : IComparer
	{
		private bool _ascending;

		public SortNumericNames(bool ascending)
		{
			_ascending = ascending;
		}

		public int Compare(object x, object y)
		{
			long a = long.Parse(Path.GetFileNameWithoutExtension((string)x));
			long b = long.Parse(Path.GetFileNameWithoutExtension((string)y));
			return _ascending ? a.CompareTo(b) : b.CompareTo(a);
		}
	}
}
