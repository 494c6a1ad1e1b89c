/*
 * Tracks battery state, charge percentage and voltage by querying the core processor through
 * WolfActionProcessor. The constructor maps the configured HardwareConfig battery type to a
 * chemistry code and sends it to "System.SetBatteryDetails" with the voltage thresholds. It then
 * calls Refresh, which sends "RefreshBatteryInfo" followed by "GetStatus" and parses and clamps
 * the returned values. Any failed call resets state, percent and voltage to Unknown, 0 and 0, and
 * each Refresh raises a flag that callers read and clear in one step.
 */
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class Battery
    {
        private WolfActionProcessor _actionprocessor;
        public enum BatteryStates
        {
            Critical, Low, Medium, Ok, Charging, Unknown
        }
        private BatteryStates _batterystate = BatteryStates.Unknown;
        public BatteryStates BatteryState { get { return _batterystate; } }

        /// <summary>
        /// Charging is worded per platform: "Charging" by default, "AC Power" on Windows, and "Main
        /// Power" when IsAnders is true, which takes precedence.
        /// </summary>
        public string BatteryStateDescription
        {
            get
            {               
                if (_batterystate == BatteryStates.Critical){ return "Critical"; }
                if (_batterystate == BatteryStates.Low) { return "Low"; }
                if (_batterystate == BatteryStates.Medium) { return "Medium"; }
                if (_batterystate == BatteryStates.Ok) { return "Ok"; }
                if (_batterystate == BatteryStates.Charging) 
                {
                    string s = "Charging";
                    if (WolfSensePlatform.Platform == Platform.Windows) { s = "AC Power"; }
                    if (WolfSensePlatform.IsAnders()) { s = "Main Power"; }
                    return s;
                }
                return "Unknown";
            }
        }

        public const int BatteryFullPercent = 90;
        private HardwareConfig _hwconfig = new HardwareConfig();

        /// <summary>
        /// Starts at -1; Refresh runs in the constructor and sets it to 0 or clamps it to 0..100,
        /// unless parsing the response throws.
        /// </summary>
        private int _batterypercent = -1;
        public int BatteryPercent{get{return _batterypercent;}}

        private double _batteryvoltage;
        public double BatteryVoltage { get { return _batteryvoltage; } }

        // poor man's assumption of which battery is in place
        private int _batterychemistry = -1;
        public int BatteryChemistry { get { return _batterychemistry; } }

        /// <summary>
        /// Maps the chemistry code to a short tag; codes without a case, such as 0 (set for
        /// Bricks), give "UNKN".
        /// </summary>
        public string BatteryChemistryABBR
        {
            get 
            {
                switch (_batterychemistry)
                {
                    case 2:
                        return "LEAD";
                    case 1:
                        return "SYS";
                    case 4:
                        return "ADV";
                    case 5:
                        return "SMRT";
                    case 6:
                        return "AVPR";
                    default: 
                        return "UNKN";
                }
            } 
        }

        private bool _batteryinfoupdated = false;
        /// <summary>
        /// Reading returns whether Refresh has run since the last read and resets the flag, so a
        /// second read returns false until the next Refresh.
        /// </summary>
        public bool BatteryInfoUpdated_AndClearStatus { get { bool result = _batteryinfoupdated; _batteryinfoupdated = false; return result; } }

        public Battery(WolfActionProcessor ap)
        {
            _actionprocessor = ap;
            _hwconfig = new HardwareConfig();

            Parameters p = new Parameters();
            // The checks run in sequence, so the matching battery type sets the code and any other
            // type keeps the default 1; Backpack sets 1 as well.
            int chem = 1; // 1 = Sys default
            if (_hwconfig.BatteryType == HardwareConfig.BatteryTypes.AdvancedVentures) { chem = 2; }
            if (_hwconfig.BatteryType == HardwareConfig.BatteryTypes.Backpack) { chem = 1; }
            if (_hwconfig.BatteryType == HardwareConfig.BatteryTypes.Bricks) { chem = 0; }
            if (_hwconfig.BatteryType == HardwareConfig.BatteryTypes.Bricks2) { chem = 4; }
            if (_hwconfig.BatteryType == HardwareConfig.BatteryTypes.AvpRackMountCharge) { chem = 6; }

            _batterychemistry = chem;            
            p.Add("batterychemistry", chem);
            
            p.Add("batteryoffset", _hwconfig.BatteryVoltageOffset);
            p.Add("batterylow", _hwconfig.BatteryLowVoltage);
            p.Add("batterycritical", _hwconfig.BatteryCriticalVoltage);
            
            // Passes the chemistry code, voltage offset and the low and critical voltage
            // thresholds from HardwareConfig to the core processor.
            bool err = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("System", "SetBatteryDetails",p).IsError;

            // Fills state, percent and voltage at construction, so the properties hold queried
            // values before any caller asks.
            Refresh();
        }

        public void Refresh()
        {
            _batteryinfoupdated = true;
            
            // Bricks batteries are never queried and always report Unknown with zero percent and
            // voltage.
            if(_hwconfig.BatteryType == HardwareConfig.BatteryTypes.Bricks)
            {
                _batterystate = BatteryStates.Unknown;
                _batterypercent = 0;
                _batteryvoltage = 0;
                return;
            }
                            
            // RefreshBatteryInfo is sent first and GetStatus second; the values are read only from
            // the GetStatus response.
            string s = Function.Encode("System", "RefreshBatteryInfo", null);
            Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(s);
            if (r.IsError)
            {
                _batterystate = BatteryStates.Unknown;
                _batterypercent = 0;
                _batteryvoltage = 0;
                return;
            }

            s = Function.Encode("System", "GetStatus", null);
            r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(s);
            if (r.IsError)
            {
                _batterystate = BatteryStates.Unknown;
                _batterypercent = 0;
                _batteryvoltage = 0;
                return;
            }

            // int.Parse throws if the response field is missing or not numeric.
            int i = int.Parse(r.GetData("batterystate"));
            _batterypercent = int.Parse(r.GetData("batterypercent"));
            _batteryvoltage = Parser.WolfCoreDouble(r.GetData("batteryvoltage"));

            // Negative voltage becomes 0 and percent is clamped to 0..100, e.g. 105 becomes 100
            // and -3 becomes 0.
            if (_batteryvoltage < 0) { _batteryvoltage = 0; }
            if (_batterypercent < 0) { _batterypercent = 0; }
            if (_batterypercent > 100) { _batterypercent = 100; }
            if (_batterypercent < 0) { _batterypercent = 0; }

            // Off IsAnders, a voltage of 0 or below means Unknown for every type except Backpack,
            // which keeps the reported state even at 0 V.
            if (!WolfSensePlatform.IsAnders() && _hwconfig.BatteryType!=HardwareConfig.BatteryTypes.Backpack && _batteryvoltage <= 0)
            {
                _batterystate = BatteryStates.Unknown;
                return;
            }
            // On IsAnders a voltage of 0 or below always gives Unknown, whatever the battery type.
            if (WolfSensePlatform.IsAnders() && _batteryvoltage <= 0)
            {
                _batterystate = BatteryStates.Unknown;
                return;
            }
            
            // Reported codes map as 0 Critical, 1 Ok, 2 Low, 3 Charging and 9 Unknown; any other
            // code leaves the previous state unchanged.
            if(i == 0){_batterystate = BatteryStates.Critical;}
                if(i == 1){_batterystate = BatteryStates.Ok; }
                if(i == 2){_batterystate = BatteryStates.Low; }
                if(i == 3){_batterystate = BatteryStates.Charging; }
                if (i == 9) { _batterystate = BatteryStates.Unknown; }
            
        }

        



    }
}
