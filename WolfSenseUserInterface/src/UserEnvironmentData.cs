/*
 * Loads three ambient readings from the "UserEnvironmentValues" registry key when constructed,
 * turns them into numbers through SetFromStrings, and writes them back as text in Save. Callers
 * read and change the public fields between those two steps.
 */
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class UserEnvironmentData
	{
        /// <summary>
        /// These starting values are the same as the registry defaults and the parse fallbacks, so
        /// all three paths agree on 20.0, 36.0 and 1013.25.
        /// </summary>
        public double Temperature = 20.0;
        public double Humidity = 36.0;
        public double Barometric = 1013.25;

        public UserEnvironmentData()
        {
            WolfRegistry r = new WolfRegistry("UserEnvironmentValues");
            string stemp = (string)r.GetRegistryItem("temperature", "20.0");
            string shumidity = (string)r.GetRegistryItem("humidity", "36.0");
            string sbarometric = (string)r.GetRegistryItem("barometric", "1013.25");
            SetFromStrings(stemp, shumidity, sbarometric);
        }

        /// <summary>
        /// Each value is parsed in its own try block, so a string whose parse throws resets only
        /// that one field to its default and leaves the other two as parsed.
        /// </summary>
        public void SetFromStrings(string stemp, string shumidity, string sbarometric)
        {
            try
            {
                Temperature = Parser.AutoSenseDouble(stemp);
            }
            catch
            {
                Temperature = 20.0;
            }

            try
            {
                Humidity = Parser.AutoSenseDouble(shumidity);
            }
            catch
            {
                Humidity = 36.0;
            }

            try
            {
                Barometric = Parser.AutoSenseDouble(sbarometric);
            }
            catch
            {
                Barometric = 1013.25;
            }
        }

        public void Save()
        {
            WolfRegistry r = new WolfRegistry("UserEnvironmentValues");
            // N2 writes two decimals, so 20 is stored as "20.00", and the constructor later reads
            // it back as text.
            r.WriteRegistryItem("temperature", Temperature.ToString("N2"));
            r.WriteRegistryItem("humidity", Humidity.ToString("N2"));
            r.WriteRegistryItem("barometric", Barometric.ToString("N2"));
        }
	}
}
