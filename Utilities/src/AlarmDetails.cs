using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// One alarm point of a sensor in a unit: which of the four points it is, how it is judged,
	/// and the limit. Kept under HKCU\SOFTWARE\PrineRex\WolfSense20XX\Alarms, one value
	/// pair per sensor, unit and point.
	/// </summary>
	public class AlarmDetails
	{
		/// <summary>
		/// The four points of a sensor; the numbers go to the core as the channel parameter.
		/// </summary>
		public static class AlarmChannel
		{
			public const int LowAlarm = 1;
			public const int HiWarn = 2;
			public const int LowWarn = 3;
			public const int HiAlarm = 4;
			public const int Channel1 = LowAlarm;
			public const int Channel2 = HiWarn;
			public const int Channel3 = LowWarn;
			public const int Channel4 = HiAlarm;
		}

		/// <summary>
		/// What the limit is compared with; the numbers go to the core as the type parameter.
		/// </summary>
		public static class AlarmTypes
		{
			public const int Disabled = 0;
			public const int Readings = 1;
			public const int Min15 = 2;
			public const int Hour8 = 3;
		}

		private const string RegistryKey = "SOFTWARE\\PrineRex\\WolfSense20XX\\Alarms";

		public int Sensor = -1;
		public int Unit = -1;
		public int Channel = AlarmChannel.Channel1;
		public int AlarmType = AlarmTypes.Disabled;
		public double Value = 0;

		private string Name
		{
			get { return "Alarm_" + Sensor.ToString() + "_" + Unit.ToString() + "_" + Channel.ToString(); }
		}

		/// <summary>
		/// Reads the point for Sensor, Unit and Channel; one never saved is disabled at 0.
		/// </summary>
		public void Load()
		{
			AlarmType = (int)RegistryRelated.GetRegistryItem(RegistryKey, Name + "_Type", AlarmTypes.Disabled);
			Value = (double)RegistryRelated.GetRegistryItem(RegistryKey, Name + "_Value", 0.0);
		}

		public void Save()
		{
			RegistryRelated.WriteRegistryItem(RegistryKey, Name + "_Type", AlarmType);
			RegistryRelated.WriteRegistryItem(RegistryKey, Name + "_Value", Value);
		}
	}
}
