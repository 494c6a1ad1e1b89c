/*
 * Keeps the radio, WiFi and Bluetooth card states as integers in the "Hardware" registry section,
 * through static properties that read or write the value on every access. Each enum's member order
 * sets the number stored, so reordering members changes what saved values mean. The SetCurrent
 * methods apply per-platform rules: on the DX1400 and DX1200 the card state is forced to
 * NotInstalled, while other platforms keep the stored value. IsWiFiConnected judges connectivity
 * from the first address the host name resolves to.
 */
using System;
using System.Windows.Forms;
using System.Timers;
using com.PrineRex.Utilities;
using System.Net;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WiFiBlueToothCard
	{
		public enum AllRadiosState:int
		{
			RadiosOff,
			RadiosOn
		}

		public static AllRadiosState RadiosState 
		{ 
			get 
			{
				WolfRegistry _registry=new WolfRegistry("Hardware");
				// Reads as RadiosOn when nothing is stored.
				return (AllRadiosState)_registry.GetRegistryItem("wifibtpower",(int)AllRadiosState.RadiosOn);
			}
			set 
			{
				WolfRegistry _registry=new WolfRegistry("Hardware");
				 _registry.WriteRegistryItem("wifibtpower",(int)value);
			}
		}

		public static void SetCurrentRadioState()
		{
		}



		#region WiFi
		public enum WiFiCardState:int
		{
			NotInstalled,
			RadioOff,
			RadioOn,
			BuiltIn
		}

		public static bool IsWiFiConnected()
		{
			try
			{
				string strHostName = System.Net.Dns.GetHostName();
				string myIP = "";
				IPHostEntry IPHost = System.Net.Dns.GetHostEntry(strHostName);
				if (IPHost.AddressList.Length > 0) myIP = IPHost.AddressList[0].ToString();
				// Any first address other than the IPv4 loopback counts as connected. An empty
				// address list leaves myIP empty and also returns true, while any lookup failure
				// returns false.
				return string.Compare(myIP,"127.0.0.1")!=0;
			} 
			catch (Exception)
			{
				return false;
			}
		}

		public static WiFiCardState WiFiSetting 
		{ 
			get 
			{
				WolfRegistry _registry=new WolfRegistry("Hardware");
				// An unset value reads as NotInstalled, whereas an unset Bluetooth value reads as
				// RadioOff.
				return (WiFiCardState)_registry.GetRegistryItem("WifiCardState",(int)WiFiCardState.NotInstalled);
			}
			set 
			{
				WolfRegistry _registry=new WolfRegistry("Hardware");
				_registry.WriteRegistryItem("WifiCardState",(int)value);		
			}
		}

		public enum BlueToothCardState:int
		{
			NotInstalled,
			RadioOff,
			RadioOn,
			BuiltIn
		}
		public static BlueToothCardState BlueToothSetting 
		{ 
			get 
			{
				WolfRegistry _registry=new WolfRegistry("Hardware");
				return (BlueToothCardState)_registry.GetRegistryItem("BluetoothCardState",(int)BlueToothCardState.RadioOff);
			}
			set 
			{
				WolfRegistry _registry=new WolfRegistry("Hardware");
				_registry.WriteRegistryItem("BluetoothCardState",(int)value);		
			}
		}
		#endregion



		public static bool SetCurrentWiFiCardState()   
		{
			// These platforms keep whatever state is stored, and the value read here is not used.
			if (WolfSensePlatform.Platform==Platform.WolfGW1200 || WolfSensePlatform.Platform==Platform.WolfWPC)
			{
				int i=(int)WiFiBlueToothCard.WiFiSetting;
				return true;
			}
			
			if (WolfSensePlatform.Platform==Platform.WolfDX1400)
			{
				
				WiFiSetting=WiFiCardState.NotInstalled;
				return true;
			}
			if (WolfSensePlatform.Platform==Platform.WolfDX1200)
			{
				WiFiSetting=WiFiCardState.NotInstalled;
				return true;
			}
			if (WolfSensePlatform.Platform==Platform.WolfPC)
			{
				return true;
			}
			return true;
		}

		
		public static bool SetCurrentBlueToothCardState()
		{
			if (WolfSensePlatform.Platform==Platform.WolfGW1200 || WolfSensePlatform.Platform==Platform.WolfWPC)
			{
				int i=(int)WiFiBlueToothCard.BlueToothSetting;
				return true;
			}
			
			if (WolfSensePlatform.Platform==Platform.WolfDX1400)
			{
				BlueToothSetting=BlueToothCardState.NotInstalled;
				return true;
			}
			if (WolfSensePlatform.Platform==Platform.WolfDX1200)
			{
				BlueToothSetting=BlueToothCardState.NotInstalled;
				return true;
			}
			
			// Unlike the WiFi version, the PC platforms return false here. Every other unlisted
			// platform returns true.
			if (WolfSensePlatform.Platform==Platform.WolfPC || WolfSensePlatform.Platform==Platform.GenericPC)
			{
				//not supported
				return false;
			}
			return true;
			
		}
		

		public static bool ForceWiFiCardState(WiFiCardState state)
		{
			    return true;
		}

		public static bool ForceBlueToothCardState(BlueToothCardState state)
		{
		return true;
		}
	}
}
