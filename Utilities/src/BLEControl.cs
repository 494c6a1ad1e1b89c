using System;

namespace com.PrineRex.Shared.BLECore
{
	/// <summary>
	/// The command bytes of the BLE link to a DSII probe.
	/// </summary>
	public class BLEControl
	{
		public enum BLECommands : byte
		{
			DSII_Ping = 0x01,
			Local_Ping = 0x02,
			Power_Down = 0x03,
			Write_Read_Bytes = 0x04,
			Set_To_Idle = 0x05
		}
	}
}
