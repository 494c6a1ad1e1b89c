using com.PrineRex.Shared;
using com.PrineRex.Shared.DSII;
using com.PrineRex.SensorTipsWeb;
using com.PrineRex.Shared.Sensors;

using Newtonsoft.Json.Linq;


namespace com.PrineRex.Shared
{
    /// <summary>
    /// Values shared by the JSON messages of every product.
    /// </summary>
    public class JSONAttributesGeneral
    {
        /// <summary>
        /// Battery state as stored in gwlloggerbattery; the same order as the main program's
        /// Battery.BatteryStates, so 5 is Unknown.
        /// </summary>
        public enum BatteryStates
        {
            Critical, Low, Medium, Ok, Charging, Unknown
        }
    }
}
