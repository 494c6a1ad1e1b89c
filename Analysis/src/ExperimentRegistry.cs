/*
 * Reads, writes and deletes named values under one per-user registry key, creating the key path on
 * demand in GetKey. GetItem also writes its default back when a value is absent, so the first read
 * stores that default. Every public method catches its own exceptions, reporting failure as null,
 * the default, or no effect.
 */
using Microsoft.Win32;
using com.PrineRex.Utilities;

namespace com.PrineRex.Analysis
{
	public class ExperimentRegistry
	{
		public ExperimentRegistry()
		{

		}

		/// <summary>
		/// Opens, creating as needed, SOFTWARE\PrineRex\WolfSense20XX\Experiment under the current
		/// user with write access; gives null if any step fails.
		/// </summary>
		public static RegistryKey GetKey()
		{
			try
			{
				RegistryKey b_software = Registry.CurrentUser.OpenSubKey(@"SOFTWARE", true); 
				RegistryKey b_prinerex = b_software.OpenSubKey(@"PrineRex", true);
				if (b_prinerex == null)
				{
					b_software.CreateSubKey(@"PrineRex"); 
					b_prinerex = b_software.OpenSubKey(@"PrineRex",true);
				}
				RegistryKey b_wolf = b_prinerex.OpenSubKey(@"WolfSense20XX", true);
				if (b_wolf == null)
				{
					b_prinerex.CreateSubKey(@"WolfSense20XX"); 
					b_wolf = b_prinerex.OpenSubKey(@"WolfSense20XX",true);
				}
				RegistryKey b_product = b_wolf.OpenSubKey(@"Experiment", true);
				if (b_product == null)
				{
					b_wolf.CreateSubKey(@"Experiment"); 
					b_product = b_wolf.OpenSubKey(@"Experiment",true);
				}
				return b_product;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// When the value is absent the default is stored and returned; with a null default
		/// SetValue throws, and the catch returns null.
		/// </summary>
		public static object GetItem(string name, object def)
		{
			try
			{
				RegistryKey reg = GetKey();
				if (reg!=null)
				{
					object obj = reg.GetValue(name);
					if (obj==null) 
					{
						reg.SetValue(name, def);
						return def;
					}
					return obj;
				}
			}
			catch
			{
				return def;
			}
			return def;
		}

		public static void WriteItem(string name, object val)
		{
			try
			{
				RegistryKey reg = GetKey();
				if (reg!=null)
				{
					reg.SetValue(name, val);
				}
			}
			catch {}

		}

		/// <summary>
		/// Deleting a name that does not exist throws inside DeleteValue and is silently ignored.
		/// </summary>
		public static void DeleteItem(string name)
		{
			try
			{
				RegistryKey reg = GetKey();
				if (reg!=null)
				{
					reg.DeleteValue(name);
				}
			}
			catch {}
		}
	}
}
