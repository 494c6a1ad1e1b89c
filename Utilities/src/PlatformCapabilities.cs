using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// What the device lets the user do. Every capability is allowed until the program turns
	/// one off (for example the radio and the camera when there is no such hardware).
	/// </summary>
	public class PlatformCapabilities
	{
		public static bool AlarmsAllowed = true;
		public static bool AudioAllowed = true;
		public static bool BarometricAllowed = true;
		public static bool CameraAllowed = true;
		public static bool ExternalProbesAllowed = true;
		public static bool FieldFormAllowed = true;
		public static bool LogOptionsAllowed = true;
		public static bool RadioAllowed = true;
		public static bool SensorTipsAllowed = true;
		public static bool VideoAllowed = true;
		public static bool VOCCompoundsAllowed = true;
		public static bool WelcomeTipsAllowed = true;
		public static bool WolfSafeAllowed = true;

		/// <summary>
		/// Records the device type in the registry section "OS" (DeviceType). True when it differs
		/// from the one recorded before, so that the program asks for a restart.
		/// </summary>
		public static bool InitFromDeviceType(Platform platform)
		{
			WolfRegistry os = new WolfRegistry("OS");
			int before = (int)os.GetRegistryItem("DeviceType", -1);
			os.WriteRegistryItem("DeviceType", (int)platform);
			return before != -1 && before != (int)platform;
		}
	}
}
