using System;
using Microsoft.Win32;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Writes the program's registry settings through to the store, so that they survive a power
	/// loss.
	/// </summary>
	public class FlushRegistry
	{
		private const string PrineRexKey = "SOFTWARE\\PrineRex";

		/// <summary>
		/// Flushes the user's settings.
		/// </summary>
		public static void FlushUserRegistryKeys()
		{
			Flush(Registry.CurrentUser);
		}

		/// <summary>
		/// Flushes the user's and the machine's settings.
		/// </summary>
		public static void FlushALLRegistryKeys()
		{
			Flush(Registry.CurrentUser);
			Flush(Registry.LocalMachine);
		}

		private static void Flush(RegistryKey root)
		{
			try
			{
				using (RegistryKey key = root.OpenSubKey(PrineRexKey))
				{
					if (key != null)
					{
						key.Flush();
					}
				}
			}
			catch
			{
			}
		}
	}
}
