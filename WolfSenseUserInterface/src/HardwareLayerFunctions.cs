/*
 * Collects static hardware hooks for battery, keyboard, touch calibration, backlight, power and
 * GPIO in one class. The backlight level the user chose is kept in the UI registry section. The
 * parameterless SetBacklight feeds that stored level into the int overload.
 */
using Microsoft.Win32;
using com.PrineRex.Utilities;
using System.Threading;


namespace com.PrineRex.WolfSenseUserInterface
{
    public class HardwareLayerFunctions
    {
        private WolfErrorLog _errorlogger;
        private Thread _broadcastthread;
        private bool _broadcastthreadrunning = false;

        /// <summary>
        /// Levels span 0 for FullOff to 100 for Full.
        /// </summary>
        public enum BackLightState
        {
            FullOff = 0, PowerSave = 1,
            Dim = 15,
            Low = 25, Med = 50, MedBright = 75, Full = 100
        }

        public WolfErrorLog ErrorLogger
        {
            set
            {
                _errorlogger = value;
            }
        }

        #region Battery Voltages

        /// <summary>
        /// Both outs are set to zero first, so callers see 0 and 0 whenever it returns false.
        /// </summary>
        public static bool GetBatteryVoltage(out double v, out double c)
        {
            v = 0;
            c = 0;

            v = 0;
            c = 0;

            return false;
        }

        #endregion Battery Voltages

        #region Keyboard Support

        public static void SendEscapeKey()
        {
            
        }

        #endregion

        #region Touch Screen Calibration

        public static void DoTouchCalibrate()
        {
            
        }

        #endregion

        #region Stand,By,Off (Shutdown)

        /// <summary>
        /// Stored as BacklightLevel in the UI registry section; a read falls back to 100 when
        /// nothing is stored, and each access opens a new WolfRegistry.
        /// </summary>
        public static int UserSelectedBacklightLevel
        {
            get
            {
                WolfRegistry wr = new WolfRegistry("UI");
                return (int)wr.GetRegistryItem("BacklightLevel", 100);
            }

            set
            {
                WolfRegistry wr = new WolfRegistry("UI");
                wr.WriteRegistryItem("BacklightLevel", value);
            }
        }

        public static bool SetBacklight(BackLightState state)
        {
            return false;
        }

        public static bool SetBacklight()
        {
            // The property is an int, so overload resolution picks SetBacklight(int) rather than
            // the BackLightState version.
            return SetBacklight(HardwareLayerFunctions.UserSelectedBacklightLevel);
        }

        public static bool SetBacklight(int per)
        {
            return false;
        }

        public static void PowerOffBoard(bool delay)
        {
            
        }

        public static void PowerStandBy()
        {
            
        }

        public static void Reboot()
        {
            
        }

        #endregion

        #region GPIO

        public static int GetGPIOState(int gpio)
        {
            try
            {
                return 0;
            }
            catch
            { /* dont care */
            }
            return -1;
        }

        public static bool SetGPIOState(int gpiopin, bool state)
        {
            return false;
        }

        #endregion GPIO

        #region Class LifeCyle

        ~HardwareLayerFunctions()
        {
        }

        #endregion
    }
}
