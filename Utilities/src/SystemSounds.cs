using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The system's sounds.
	/// </summary>
	public class SystemSounds
	{
		/// <summary>
		/// The short beep that marks a step (a reading taken, a target reached).
		/// </summary>
		public static void MessageBeep()
		{
			try
			{
				global::System.Media.SystemSounds.Beep.Play();
			}
			catch
			{
			}
		}
	}
}
