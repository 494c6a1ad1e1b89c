using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The passcode that unlocks the interface ("1234" until the user changes it), kept
	/// enciphered in the registry section "UI". The service passwords (development, exit to the
	/// system, browser, radio, debug logging, service menu) are not part of this source, and none
	/// is made up: those checks refuse every value.
	/// </summary>
	public class WolfPassword
	{
		public static string Password
		{
			get { return new WolfRegistry("UI").GetEncryptedRegistryItem("Passcode", "1234"); }
			set { new WolfRegistry("UI").WriteEncryptedRegistryItem("Passcode", value); }
		}

		public static bool CheckPassword(string value)
		{
			return value == Password;
		}

		public static bool CheckServicePassword(string value)
		{
			return false;
		}

		public static bool CheckDevelopmentPassword(string value)
		{
			return false;
		}

		public static bool CheckDevTestPassword(string value)
		{
			return false;
		}

		public static bool CheckExitToOSPassword(string value)
		{
			return false;
		}

		public static bool CheckIEPassword(string value)
		{
			return false;
		}

		public static bool CheckKillRadioPassword(string value)
		{
			return false;
		}

		public static bool CheckDebugLoggingPassword(string value)
		{
			return false;
		}
	}
}
