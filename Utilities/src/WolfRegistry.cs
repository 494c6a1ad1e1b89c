using System;
using System.Globalization;
using Microsoft.Win32;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// One section of the program's settings: HKEY_CURRENT_USER\SOFTWARE\PrineRex\WolfSense20XX\&lt;section&gt;.
	/// Values are kept the way RegistryRelated keeps them, so programs that read a full key path
	/// (WolfLogPolice) see the same values.
	/// </summary>
	public class WolfRegistry
	{
		private const string PrineRexKey = "SOFTWARE\\PrineRex\\";
		private const string ProductKey = "WolfSense20XX";

		private string _section;
		private string _product = ProductKey;

		public WolfRegistry(string section)
		{
			_section = section;
		}

		/// <summary>
		/// Replaces WolfSense20XX in the key path, for the settings of another program.
		/// </summary>
		public string OverrideKey
		{
			set { _product = value; }
		}

		private string KeyPath
		{
			get { return PrineRexKey + _product + "\\" + _section; }
		}

		/// <summary>
		/// The value, in the type of the default; the default when it is missing.
		/// </summary>
		public object GetRegistryItem(string name, object defaultValue)
		{
			return RegistryRelated.GetRegistryItem(KeyPath, name, defaultValue);
		}

		/// <summary>
		/// Writes a value; an enum is kept as its number.
		/// </summary>
		public void WriteRegistryItem(string name, object value)
		{
			if (value is Enum)
			{
				value = Convert.ToInt32(value);
			}
			RegistryRelated.WriteRegistryItem(KeyPath, name, value);
		}

		public bool GetRegistryBool(string name, bool defaultValue)
		{
			return (bool)GetRegistryItem(name, defaultValue);
		}

		public double GetRegistryDouble(string name, double defaultValue)
		{
			return (double)GetRegistryItem(name, defaultValue);
		}

		public void WriteRegistryDouble(string name, double value)
		{
			WriteRegistryItem(name, value);
		}

		/// <summary>
		/// Dates are kept as OLE Automation dates (a double), as WolfLogPolice writes them.
		/// </summary>
		public DateTime ReadRegistryDate(string name, DateTime defaultValue)
		{
			try
			{
				object value = GetRegistryItem(name, null);
				if (value == null)
				{
					return defaultValue;
				}
				double date = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				// DateTime.MinValue is written as 0, and read back as such.
				return date == 0 ? DateTime.MinValue : DateTime.FromOADate(date);
			}
			catch
			{
				return defaultValue;
			}
		}

		public void WriteRegistryDate(string name, DateTime value)
		{
			WriteRegistryDouble(name, value.ToOADate());
		}

		/// <summary>
		/// Writes text enciphered the way SecureXML enciphers its files.
		/// </summary>
		public void WriteEncryptedRegistryItem(string name, string value)
		{
			WriteRegistryItem(name, SecureXML.EncryptText(value));
		}

		/// <summary>
		/// Reads text written by WriteEncryptedRegistryItem; the default when it is missing or
		/// can not be read.
		/// </summary>
		public string GetEncryptedRegistryItem(string name, string defaultValue)
		{
			string stored = (string)GetRegistryItem(name, "");
			if (stored.Length == 0)
			{
				return defaultValue;
			}
			try
			{
				return SecureXML.DecryptText(stored);
			}
			catch
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Removes one value. False when it could not be removed.
		/// </summary>
		public bool DeleteEntry(string name)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath, true))
				{
					if (key != null)
					{
						key.DeleteValue(name, false);
					}
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Removes the whole section, its values and the keys under it.
		/// </summary>
		public void DeleteAllEntries()
		{
			try
			{
				Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
			}
			catch
			{
			}
		}

		/// <summary>
		/// True when the section exists.
		/// </summary>
		public bool TestForKey()
		{
			return RegistryRelated.TestForKey(KeyPath);
		}

		/// <summary>
		/// Removes every setting of the program: the user's (HKEY_CURRENT_USER) or the
		/// machine's (HKEY_LOCAL_MACHINE). False when they could not be removed.
		/// </summary>
		public static bool DestroyRegistry(bool user)
		{
			try
			{
				RegistryKey root = user ? Registry.CurrentUser : Registry.LocalMachine;
				root.DeleteSubKeyTree(PrineRexKey + ProductKey, false);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
