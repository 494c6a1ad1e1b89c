/*
 * Keeps the fan mode as an integer "FanState" value in the "Hardware" registry section. Setting
 * reads it with OnWhileLogging as the default when nothing is stored, and writes the enum's
 * integer back.
 */
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class WolfPackFan
    {
        public WolfPackFan()
        {
        }

        /// <summary>
        /// The values are fixed because they are stored as integers. Renumbering would change how
        /// saved settings read back.
        /// </summary>
        public enum WolfPackFanState
        {
            AlwaysOff = 0,
            AlwaysOn = 1,
            OnWhileLogging = 2
        }

        public static bool SetCurrentFanMode(bool islogging)
        {
            return true;
        }

        public static WolfPackFanState Setting
        {
            get
            {
                WolfRegistry wr = new WolfRegistry("Hardware");
                return (WolfPackFanState)wr.GetRegistryItem("FanState", (int)WolfPackFanState.OnWhileLogging);
            }
            set
            {
                WolfRegistry wr = new WolfRegistry("Hardware");
                wr.WriteRegistryItem("FanState", (int)value);
            }
        }
    }
}
