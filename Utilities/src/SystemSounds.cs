using System;
using System.Runtime.InteropServices;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The system's sounds.
	/// </summary>
	public class SystemSounds
	{
		[DllImport("User32.dll", EntryPoint = "MessageBeep")]
		private static extern bool UserMessageBeep(uint type);

		/// <summary>
		/// The short beep that marks a step (a reading taken, a target reached), user32's
		/// MessageBeep with the default sound.
		/// </summary>
		public static void MessageBeep()
		{
			try
			{
				UserMessageBeep(0);
			}
			catch
			{
			}
		}
	}
}
