/*
 * Describes one BLE characteristic as plain settable data: which fixed kind it is, the string IDs
 * of its descriptor, service and characteristic, and a text description.
 */
using System;

namespace com.PrineRex.Shared.BLECore
{
    public class BLECharacteristic
    {
        public enum Characteristics
        {
            None = 0,
            ProbeStatus = 1,
            Channel = 2,
            SensorStructure = 3,
            SensorValues = 4,
            SensorSTELs = 5,
            CommandExecute = 6,
            CommandResponse = 7,
            LoggerControl = 8,
            LoggerData = 9
        }

        /// <summary>
        /// None is 0, so a new instance's Type starts as None.
        /// </summary>
        public BLECharacteristic.Characteristics Type { get; set; }

        public String DescriptorID { get; set; }
        public String ServiceID { get; set; }
        public String CharacteristicID { get; set; }

        public String Description { get; set; }

    }
}
