using System;
using System.Collections.Generic;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The hardware of this unit as set up at install: battery pack and probe ports. Read from
	/// HKCU\SOFTWARE\PrineRex\WolfSense20XX\Hardware when made; a value not set there takes the
	/// default given below.
	/// </summary>
	public class HardwareConfig
	{
		public enum BatteryTypes
		{
			Backpack = 0,
			Bricks = 1,
			Bricks2 = 2,
			AdvancedVentures = 3,
			AvpRackMountCharge = 4
		}

		public enum PortMode
		{
			AutoDetect = 0,
			Manual = 1
		}

		private const string RegistryKey = "SOFTWARE\\PrineRex\\WolfSense20XX\\Hardware";

		private BatteryTypes _batterytype;
		private double _batteryoffset;
		private double _batterylow;
		private double _batterycritical;
		private PortMode _mode;
		private string _drivers;
		private bool _portsharing;
		private int _addsingleport;
		private int[] _portlist;
		private int[] _externalports;
		private bool _av101;

		public HardwareConfig()
		{
			_batterytype = (BatteryTypes)Get("BatteryType", (int)BatteryTypes.Backpack);
			_batteryoffset = Get("BatteryVoltageOffset", 0.0);
			_batterylow = Get("BatteryLowVoltage", 7.0);
			_batterycritical = Get("BatteryCriticalVoltage", 6.6);
			_mode = (PortMode)Get("PortMode", (int)PortMode.AutoDetect);
			_drivers = Get("SerialPortDrivers", "usbser");
			_portsharing = Get("PortSharing", false);
			_addsingleport = Get("AddSinglePort", 0);
			_portlist = Ports(Get("PortList", ""));
			_externalports = Ports(Get("ExternalPorts", ""));
			_av101 = Get("AV101", false);
		}

		private static T Get<T>(string name, T def)
		{
			return (T)RegistryRelated.GetRegistryItem(RegistryKey, name, def);
		}

		/// <summary>
		/// "1,3,4" gives 1, 3 and 4; items that are not numbers are left out.
		/// </summary>
		private static int[] Ports(string list)
		{
			List<int> r = new List<int>();
			foreach (string s in list.Split(','))
			{
				int n;
				if (int.TryParse(s.Trim(), out n))
				{
					r.Add(n);
				}
			}
			return r.ToArray();
		}

		public BatteryTypes BatteryType { get { return _batterytype; } }

		public double BatteryVoltageOffset { get { return _batteryoffset; } }

		public double BatteryLowVoltage { get { return _batterylow; } }

		public double BatteryCriticalVoltage { get { return _batterycritical; } }

		public PortMode Mode { get { return _mode; } }

		/// <summary>
		/// Comma-separated driver names whose ports AutoAddPorts takes.
		/// </summary>
		public string SerialPortDrivers { get { return _drivers; } }

		public bool PortSharing { get { return _portsharing; } }

		/// <summary>
		/// One more port to add in AutoDetect mode; 0 for none.
		/// </summary>
		public int AddSinglePort { get { return _addsingleport; } }

		/// <summary>
		/// The ports to add in Manual mode (registry value PortList).
		/// </summary>
		public int[] PortList { get { return _portlist; } }

		/// <summary>
		/// True for a port listed in the registry value ExternalPorts.
		/// </summary>
		public bool IsAnExteralPort(int port)
		{
			return Array.IndexOf(_externalports, port) >= 0;
		}

		/// <summary>
		/// An internal AV101 air velocity probe is fitted.
		/// </summary>
		public bool AV101 { get { return _av101; } }
	}
}
