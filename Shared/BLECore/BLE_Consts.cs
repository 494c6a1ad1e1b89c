/*
 * Collects the constants and data types shared by the BLE code. These are single-byte logger
 * commands, a two-part probe serial number that parses, formats, validates and increments itself,
 * and plain record classes that nest as master, device and sensor. BLEDataSet holds one decoded
 * reading. It splits into probe-level fields, which its copy constructor carries over, and
 * per-sensor fields. It turns numeric power, probe-status and model codes into display text, and
 * hands sensor and unit codes to lookup classes in the Sensors namespace. ProbeSerialNumber and
 * BLEDataSet format serials the same way: two digits, a dash, then four digits.
 */
using System;
using System.Collections.Generic;

namespace com.PrineRex.Shared.BLECore
{
    public class BLE_Consts
    {
        public const int THESETSIZE = 4;

        /// <summary>
        /// Each command is one byte, all commands lie between 0xc0 and 0xcf, and no two share a
        /// value.
        /// </summary>
        public const Byte BLE_LOGGERCOMMAND_STARTDATASEND = 0xc1;
        public const Byte BLE_LOGGERCOMMAND_STOPDATASEND = 0xc2;
        public const Byte BLE_LOGGERCOMMAND_QUERYCLOCK = 0xc3;
        public const Byte BLE_LOGGERCOMMAND_QUERYFILES = 0xc4;
        public const Byte BLE_LOGGERCOMMAND_SETINTERVAL_1 = 0xc5;
        public const Byte BLE_LOGGERCOMMAND_SETINTERVAL_5 = 0xc6;
        public const Byte BLE_LOGGERCOMMAND_SETINTERVAL_15 = 0xc7;
        public const Byte BLE_LOGGERCOMMAND_ERASEALLLOGGERDATA = 0xce;
        public const Byte BLE_LOGGERCOMMAND_SENDNEXTROW = 0xcd;
        public const Byte BLE_LOGGERCOMMAND_SENDROW = 0xcc;
        public const Byte BLE_LOGGERCOMMAND_PING = 0xcb;
        public const Byte BLE_LOGGERCOMMAND_DELETEOLDEST = 0xc0;
        public const Byte BLE_LOGGERCOMMAND_SENDCHUNKS = 0xc8;
        public const Byte BLE_LOGGERCOMMAND_FORMATSPIFFS = 0xc9;
        public const Byte BLE_LOGGERCOMMAND_UNITTEST = 0xcf;


        /// <summary>
        /// Both row markers sit outside the 0xc0 to 0xcf command range, so neither equals a command
        /// byte.
        /// </summary>
        public const Byte BLE_MORE_ROWS = 0x01;
        public const Byte BLE_COMPLETE_ROWS = 0xb0;
    }


    /// <summary>
    /// Keeps the serial as two integers rather than text, so it can be compared, validated and
    /// stepped numerically. A value of -1 in both parts marks a string that failed to parse.
    /// </summary>
    public class ProbeSerialNumber
    {
        /// <summary>
        /// Both parts are public and mutable, and Increment and the constructors write them
        /// directly.
        /// </summary>
        public int _serial1;
        public int _serial2;

        public ProbeSerialNumber(int s1, int s2)
        {
            _serial1 = s1;
            _serial2 = s2;
        }

        /// <summary>
        /// Copies both parts, so later Increment calls on the copy leave the source unchanged. The
        /// argument s must not be null.
        /// </summary>
        public ProbeSerialNumber(ProbeSerialNumber s)
        {
            _serial1 = s._serial1;
            _serial2 = s._serial2;
        }

        /// <summary>
        /// Expects "prefix-postfix", for example "03-0042" giving 3 and 42; the wrong number of
        /// parts or non-numeric text leaves both fields at -1.
        /// </summary>
        public ProbeSerialNumber(String serial)
        {
            _serial1 = -1;
            _serial2 = -1;

            // A null serial throws on Split and is caught, leaving -1 in both parts. Text with one
            // or three parts, such as "03-12-7", returns early with the same -1 values.
            try
            {
                String[] parts = serial.Split(new[] { '-' });
                if (parts == null || parts.Length != 2) return;
                // If the prefix parses but the postfix does not, as in "03-AB", the catch resets
                // the prefix already written, so a half-parsed serial never survives.
                _serial1 = int.Parse(parts[0]);
                _serial2 = int.Parse(parts[1]);
            }
            catch
            {
                _serial1 = -1;
                _serial2 = -1;
            }
        }

        /// <summary>
        /// Does not check validity, so the -1 parts from a failed parse give "-01--0001". ToString
        /// is the guarded form that prints "Invalid" instead.
        /// </summary>
        public String Formatted()
        {
            // Pads to two and four digits, for example 3 and 42 become "03-0042".
            return _serial1.ToString("00") + "-" + _serial2.ToString("0000");
        }

        /// <summary>
        /// The prefix is not capped here: 12-9999 increments to 13-0000, which IsValid rejects on
        /// both parts, since 13 is not below 0xD and the postfix is zero.
        /// </summary>
        public void Increment()
        {
            // Rolls over after 9999: 05-9999 increments to 06-0000, which IsValid then rejects
            // because the postfix is zero.
            _serial2++;
            if (_serial2 > 9999)
            {
                _serial2 = 0;
                _serial1++;
            }
        }

        public bool IsValid()
        {
            // Both parts must be positive, the prefix below 0xD (1 to 12) and the postfix at most
            // 9999, so 00-xxxx and xx-0000 count as invalid.
            return _serial1 > 0 && _serial2 > 0 && _serial1 < 0xD && _serial2 <= 9999;
        }

        public override String ToString()
        {
            if (IsValid()) return Formatted();
            return "Invalid";
        }

        /// <summary>
        /// Compares both parts by value, which == would not do, because the class keeps default
        /// reference equality. Two failed parses compare as the same. The argument sn must not be
        /// null.
        /// </summary>
        public bool IsSame(ProbeSerialNumber sn)
        {
            return sn._serial1 == _serial1 && sn._serial2 == _serial2;
        }
    }


    /// <summary>
    /// Code, unit code, status and id start at -1 as an unset marker. Value starts at 0, so it
    /// cannot show by itself whether a reading was filled in.
    /// </summary>
    public class BLEJsonSensor
    {
        public int code = -1;
        public int unitCode = -1;
        public String sensor = "";
        public int status = -1;
        public String unit = "";
        public float value = 0;
        public long id = -1;
        public bool auxbutton = false;
    }


    /// <summary>
    /// One device record. Its readings go in data, which starts as an empty list rather than null,
    /// so entries can be added straight away. Note that comID defaults to the text "-1", not a
    /// number.
    /// </summary>
    public class BLEJson
    {
        public float version = 1.0f;
        public String generator = "DirectSenseII";
        public String serialNumber = "";
        public String model = "";
        public String comID = "-1";
        public String stationID = "";
        public String token = "";
        public String battery = "";
        public String status = "";
        public String uptime = "";
        public String timeStamp = "";
        public List<BLEJsonSensor> data = new List<BLEJsonSensor>();
    }


    /// <summary>
    /// Top-level record: devices holds BLEJson entries, and each of those holds BLEJsonSensor
    /// entries.
    /// </summary>
    public class BLEMasterJson
    {
        public String dataSource = "";
        public String threadStatus = "";
        public List<BLEJson> devices = new List<BLEJson>();
    }


    public class BLEDataSet
    {
        public const int POWERSTATUS_UNKNOWN = 0;
        public const int POWERSTATUS_OK = 1;
        public const int POWERSTATUS_LOW = 2;
        public const int POWERSTATUS_CRITICAL = 3;
        public const int POWERSTATUS_CHARGING = 4;
        public const int POWERSTATUS_EXTERNAL = 5;

        /// <summary>
        /// Probe status codes start at 1, not 0, and jump from 9 to 15. Codes from 100 up form the
        /// error group, with 100 itself as the base offset and the named errors running from 102 to
        /// 110.
        /// </summary>
        public const int PROBESTATUS_UNKNOWN = 1;
        public const int PROBESTATUS_READY = 2;
        public const int PROBESTATUS_LOGGING = 3;
        public const int PROBESTATUS_SNAPSHOT = 4;
        public const int PROBESTATUS_SHUTTINGDOWN = 5;
        public const int PROBESTATUS_GENERALERROR = 6;
        public const int PROBESTATUS_STABILIZING = 7;
        public const int PROBESTATUS_CHECKCALIBRATION = 8;
        public const int PROBESTATUS_OK = 9;
        public const int PROBESTATUS_HICO_HCHO = 15;  // formaldehyde is influenced by high CO readings
        public const int PROBESTATUS_NOCO_HCHO = 16;  // no CO sensor to detect formaldehyde cross sensitivity
        public const int PROBESTATUS_PUMP_ERROR = 17;
        public const int PROBESTATUS_LASER_ERROR = 18;
        public const int PROBESTATUS_LORH_HCHO = 19;
        public const int PROBESTATUS_LOWRH_VOC = 20;
        public const int PROBESTATUS_HIRH_VOC = 21;

        public const int PROBESTATUS_HEARTBEATERROROFFSET = 100;

        public const int PROBESTATUS_ERROR_BATTERYCRITICAL = 102;
        public const int PROBESTATUS_ERROR_NORHTEMP = 103;
        public const int PROBESTATUS_ERROR_BADRTC = 104;
        public const int PROBESTATUS_ERROR_NOSENSORS = 105;
        public const int PROBESTATUS_ERROR_BADSENSORVOLTAGE = 106;
        public const int PROBESTATUS_ERROR_FANFAULT = 107;
        public const int PROBESTATUS_ERROR_INTERNALTEMP = 108;
        public const int PROBESTATUS_ERROR_WIFIDISCONNECT = 109;
        public const int PROBESTATUS_ERROR_LOWMEMORY = 110;

        /// <summary>
        /// Fields up to NumSensors describe the probe and are what the copy constructor carries.
        /// Fields from Unit onward describe one sensor reading and start at -1 or 0.
        /// </summary>
        public int ProbeSerialPrefix = 0;

        public int Model = 0;
        public int ProbeSerialPostFix = 0;
        public int ProbeStatus = -1;
        public int BatteryStatus = -1;
        public UInt64 ProbeUpTime_Seconds = 0;
        public int NumSensors = 0;

        public int Unit = -1;
        public int Channel = -1;
        public long GWSerialNum = -1;
        public int Sensor = -1;
        public int Status = -1;
        public float Value = 0;
        public int Samples = -1;
        public float STEL = 0;


        public BLEDataSet() { }
        /// <summary>
        /// Copies only the probe-level fields; the per-sensor fields keep their defaults. A null
        /// source gives a default instance.
        /// </summary>
        public BLEDataSet(BLEDataSet src)
        {
            if (src == null) return;
            ProbeSerialPrefix = src.ProbeSerialPrefix;
            Model = src.Model;
            ProbeSerialPostFix = src.ProbeSerialPostFix;
            ProbeStatus = src.ProbeStatus;
            BatteryStatus = src.BatteryStatus;
            ProbeUpTime_Seconds = src.ProbeUpTime_Seconds;
            NumSensors = src.NumSensors;
        }

        public String GetBatteryStatus()
        {
            // Both POWERSTATUS_UNKNOWN and the -1 default fall to the default branch and read
            // "Unknown".
            switch (BatteryStatus)
            {
                case POWERSTATUS_OK: return "OK";
                case POWERSTATUS_LOW: return "Low";
                case POWERSTATUS_CRITICAL: return "Critical";
                case POWERSTATUS_CHARGING: return "Charging";
                case POWERSTATUS_EXTERNAL: return "External";
                default: return "Unknown";
            }
        }

        public String GetProbeStatus()
        {
            // PROBESTATUS_UNKNOWN, the low and high RH VOC codes, 101 and the -1 default have no
            // case and give "Unknown" through the default branch.
            switch (ProbeStatus)
            {
                case PROBESTATUS_READY: return "Ready";
                // Logging and snapshot states deliberately give an empty string, not a label.
                case PROBESTATUS_LOGGING: return "";
                case PROBESTATUS_SNAPSHOT: return "";

                case PROBESTATUS_SHUTTINGDOWN: return "Shutting Down";
                case PROBESTATUS_GENERALERROR: return "Error";
                case PROBESTATUS_STABILIZING: return "Stabilizing";
                case PROBESTATUS_CHECKCALIBRATION: return "Check Calibration";
                case PROBESTATUS_OK: return "OK";

                case PROBESTATUS_NOCO_HCHO: return "No CO sensor to detect cross-sensitivity of Formaldehyde readings.";
                case PROBESTATUS_LORH_HCHO: return "Low levels of % RH(< 20 % RH) will negatively impact HCHO Readings.This sensor is NOT recommended for use in environments with < 20 % RH.";
                case PROBESTATUS_HICO_HCHO: return "Warning: High CO levels (>10ppm) will influence Formaldehyde readings.";
                case PROBESTATUS_PUMP_ERROR: return "Particle Counter Pump Error";
                case PROBESTATUS_LASER_ERROR: return "Particle Counter Laser Error";

                // The bare offset 100 reads as a generic error, the same text as
                // PROBESTATUS_GENERALERROR.
                case PROBESTATUS_HEARTBEATERROROFFSET: return "Error";

                case PROBESTATUS_ERROR_BATTERYCRITICAL: return "Critical Battery";
                case PROBESTATUS_ERROR_NORHTEMP: return "No RH/Temp Sensor";
                case PROBESTATUS_ERROR_BADRTC: return "Bad RTC Clock";
                case PROBESTATUS_ERROR_NOSENSORS: return "No Sensors";
                case PROBESTATUS_ERROR_BADSENSORVOLTAGE: return "Sensor Fault";
                case PROBESTATUS_ERROR_FANFAULT: return "Fan Fault";
                case PROBESTATUS_ERROR_INTERNALTEMP: return "Internal Temperature Warning";
                case PROBESTATUS_ERROR_WIFIDISCONNECT: return "Unable to connect to Wi-Fi";
                case PROBESTATUS_ERROR_LOWMEMORY: return "Low Memory";

                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Uses the same two-and-four-digit layout as ProbeSerialNumber.Formatted but without a
        /// validity check, so a fresh instance gives "00-0000" and prefix 3 with postfix 42 gives
        /// "03-0042".
        /// </summary>
        public String FormatSerialNumber()
        {
            return ProbeSerialPrefix.ToString("D2") + "-" + ProbeSerialPostFix.ToString("D4");
        }

        public String ModelString()
        {
            // Unrecognised model numbers fall back to "DSII", the same label as model 0.
            String type = "DSII";
            switch (Model)
            {
                case 0: type = "DSII"; break;
                case 1: type = "PC"; break;
                case 2: type = "WR"; break;
                case 3: type = "PM"; break;
                default: break;
            }
            return type;
        }

        /// <summary>
        /// Relies on the power-status numbering: charging (4) and external (5) are the only values
        /// at or above POWERSTATUS_CHARGING.
        /// </summary>
        public bool IsExternalPower => BatteryStatus >= POWERSTATUS_CHARGING;

        /// <summary>
        /// Builds a new lookup object on every call and passes the raw Sensor code, which is -1
        /// until set.
        /// </summary>
        public String SensorName()
        {
            Sensors.Sensors sensors = new Sensors.Sensors();
            return sensors.LookupShortSensorName(Sensor);
        }

        /// <summary>
        /// Follows the same pattern as SensorName, passing the Unit code, which is also -1 until
        /// set.
        /// </summary>
        public String UnitName()
        {
            Sensors.Units units = new Sensors.Units();
            return units.LookupUnitName(Unit);
        }
    }
}
