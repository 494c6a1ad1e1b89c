using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Strings the program hides in its code. Their scheme is not part of this source, so nothing
	/// is decoded: DecryptData hands the hidden text back as it is.
	/// </summary>
	public class SecureData
	{
		public static string DecryptData(string data, string key)
		{
			return data;
		}
	}
}
