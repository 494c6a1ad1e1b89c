using System;
using System.Globalization;
using Microsoft.Win32;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Static helpers for values under HKEY_CURRENT_USER, addressed by their full key path
	/// (for example SOFTWARE\PrineRex\WolfSense20XX\OS).
	/// </summary>
	public class RegistryRelated
	{
		/// <summary>
		/// Reads a value. A missing key or value gives the default; a value stored in another form
		/// than the default (a double kept as text, a bool kept as a number) is given back in the
		/// default's type.
		/// </summary>
		public static object GetRegistryItem(string keyPath, string name, object defaultValue)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
				{
					object value = (key == null) ? null : key.GetValue(name);
					if (value == null)
					{
						return defaultValue;
					}
					if (defaultValue != null && value.GetType() != defaultValue.GetType())
					{
						return Convert.ChangeType(value, defaultValue.GetType(), CultureInfo.InvariantCulture);
					}
					return value;
				}
			}
			catch
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Writes a value, creating the key. Numbers and bools are stored as DWORDs (a bool as 0 or 1),
		/// everything else as invariant text (a double in the round-trip form).
		/// </summary>
		public static void WriteRegistryItem(string keyPath, string name, object value)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
			{
				if (value is int || value is bool)
				{
					key.SetValue(name, Convert.ToInt32(value), RegistryValueKind.DWord);
				}
				else if (value is double)
				{
					key.SetValue(name, ((double)value).ToString("R", CultureInfo.InvariantCulture), RegistryValueKind.String);
				}
				else
				{
					key.SetValue(name, Convert.ToString(value, CultureInfo.InvariantCulture), RegistryValueKind.String);
				}
			}
		}

		/// <summary>
		/// Creates the key (and the keys above it) when it is not there yet.
		/// </summary>
		public static void CreateKey(string keyPath)
		{
			try
			{
				Registry.CurrentUser.CreateSubKey(keyPath).Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// True when the key exists.
		/// </summary>
		public static bool TestForKey(string keyPath)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
				{
					return key != null;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// True when the key holds a value of that name.
		/// </summary>
		public static bool TestForEntry(string keyPath, string name)
		{
			return GetRegistryItem(keyPath, name, null) != null;
		}
	}
}
