/*
 * Holds the fixed numbers and text keys for DSII probes: command and operation-mode codes,
 * peripheral, power, shutdown and heartbeat error codes, probe header byte offsets, case model IDs
 * and firmware version milestones. Every member is a const or an enum, so there is no state and no
 * call order to respect. The four static methods only test or name an integer against these
 * constants. DSIIStatusDecode turns received codes into text through the SHUTDOWN_,
 * HEARTBEAT_ERROR_ and ProbePowerStatus values defined here.
 */
using static com.PrineRex.Shared.Sensors.Sensors;
using System;
using System.Linq;

namespace com.PrineRex.Shared.DSII
{
    public class DSIIConstants
    {
        /// <summary>
        /// Probe ID Enums as read from the Product ID in the HAtch case
        /// </summary>
       
        public const int DSIIMIN = 13;
        /// <summary>
        /// Both bounds are inclusive in IsDSIIProbeID, so 13 and 25 are DSII IDs while 12 and 26
        /// are not.
        /// </summary>
        public const int DSIIMAX = 25;
        public const long SMART_SERIALNUM_MIN = 1000;
        public const long SMART_SERIALNUM_MAX = 50000;
        
        // arduino system commands - each command is prepended with 0x21
        public enum ProbeCommands
        {
            /// <summary>
            /// The values mix decimal and hex: SoftResetProbe and ReloadProbe are decimal 10 and 11
            /// (0x0A and 0x0B), and PowerDown is 9, while the rest are written in hex.
            /// </summary>
            SoftResetProbe = 10,
            ReloadProbe = 11,
            ProgramBlueTooth = 0xd0,
            FactoryMode = 0xd1,
            StartCalMode = 0xd2,
            EndCalMode = 0xd3,
            PowerDown = 0x9,
            /// <summary>
            /// RebootToOEMJSON and RebootToOEMADDump share their values, 0xb0 and 0xc0, with
            /// OEM_JSONmode and OEM_ADDumpMode, so each pair compares equal once both are cast to
            /// int.
            /// </summary>
            RebootToOEMJSON = 0xb0,
            RebootToOEMADDump = 0xc0,
            UpdateEEPROMChecksum = 0xdc,
            Ping = 0xE0
        };

        public enum ProbeOperationMode
        {
            /// <summary>
            /// Only this member is 0, so a default or zeroed ProbeOperationMode reads as
            /// NoramlDSII.
            /// </summary>
            NoramlDSII = 0,
            OEM_JSONmode = 0xb0,
            OEM_ADDumpMode = 0xc0

        }
   
        /// <summary>
        /// Current State of Peripheral Device
        /// </summary>
        public enum DSIIPeripheralState { UNINSTALLED = 0x00, DISABLED = 0x10, ENABLED = 0x11 };
        public const int FANSTATE_OFF = 0;
        public const int FAN_SPEED_MULTIPLER = 100;
        public const int FAN_SPEED_RPM_HIGH = 6400;
        public const int FAN_SPEED_RPM_NORMAL = 6000;
        
        // probe power Status - null -> unknown -> to be printed on hatch
        public enum ProbePowerStatus
        {
            Unknown = 0, // note this is the NULL value so the database is populated with a valid entry
            /// <summary>
            /// The unnumbered members count up from Unknown, so OK is 1 and External is 5, the same
            /// numbers as the POWERSTATUS_ constants; DSIIStatusDecode.PowerStatusText casts its
            /// integer straight to this enum.
            /// </summary>
            OK,
            Low,
            Critical,
            Charging,
            External
        };

        public const int POWERSOURCE_BATTERY = 0;
        public const int POWERSOURCE_EXTERNAL = 1;
        public const string CLOCKUTCNOW = "CLOCKUTCNOW";
        public const string PERIPHERAL    = "PERIPHERAL";
        public const string GETPERIPHERAL = "GETPERIPHERAL";
        
        // these are only set in version v1.70 for DSII
        public const string STATIONID = "STATIONID";
        public const string TOKEN = "TOKEN";
        public const string GETSTATIONID = "GETSTATIONID";
        public const string POWERDOWN = "POWERDOWN";
        public const string REBOOTOEM = "REBOOTOEM";
        public const string REBOOT = "REBOOT";
        public const string SSID = "SSID";
        public const string WIFIPASS = "WIFIPASS";
        public const string URL = "URL";
        public const string RADIUSID = "RADIUSID";
        public const string RADIUSPASSWORD = "RADIUSPASSWORD";
        public const string RADIUSANONYMOUS = "RADIUSANONYMOUS";
        public const string DSIISETHEADERBYTE = "DSIISETHEADERBYTE";
        public const string GETWIFIHEADERDATA = "GETWIFIHEADERDATA";
        public const string UPDATEWIFICHECKSUM = "UPDATEWIFICHECKSUM";
        /// <summary>
        /// Unlike the keys above, whose values equal their constant names, this group drops the
        /// DSII_NAME_ prefix, and DSII_NAME_PINBLE holds "PIN-BLE" with a hyphen; comparing with ==
        /// is exact and case-sensitive.
        /// </summary>
        public const string DSII_NAME_BLUETOOTH = "BLUETOOTH";
        public const string DSII_NAME_BLE = "BLE";
        public const string DSII_NAME_WIFI = "WIFI";
        public const string DSII_NAME_FAN = "FAN";
        public const string DSII_NAME_FWVERSION = "FWVERSION";
        public const string DSII_NAME_PINBLE = "PIN-BLE";

        public const string STARTCALMODE = "STARTCALMODE";
        public const string ENDCALMODE = "ENDCALMODE";
        public const string SENDFEEDBACK = "SENDFEEDBACK";

        /// <summary>
        /// Same 0 to 3 numbering as the meanings listed on DSIIStatusDecode.PowerState.
        /// </summary>
        public const int SENSORPOWERSTATUS_UNKNOWN = 0;
        public const int SENSORPOWERSTATUS_FLOATED = 1;
        public const int SENSORPOWERSTATUS_DEADPROBE = 2;
        public const int SENSORPOWERSTATUS_MOVED = 3;

        public const int PROBEHEADER_BLEPINCODE_MSB     =  176;
        public const int PROBEHEADER_WOLFRADIOCHECKSUM_HIBYTE = 172;
        public const int PROBEHEADER_WIFI_UPDATE_POLLING_SECS = 171;
        public const int PROBEHEADER_WIFI_PORT          =  826;   // 3 BYTES
        public const int PROBEHEADER_WIFI_SCHEMA       = 828;
        public const int PROBEHEADER_WIFI_SCHEMA2       = 829;
        /// <summary>
        /// The RADIUS fields sit PROBEHEADER_WIFI_RADIUSLEN (128) bytes apart: 830 + 128 = 958 for
        /// the password and 958 + 128 = 1086 for RADIUSUSECERT, with RADIUSANONYMOUS in the next
        /// byte at 1087.
        /// </summary>
        public const int PROBEHEADER_WIFI_RADIUSID    = 830;
        // max size of 128 bytes, but has a leading lenght byte so total len is 129 bytes // used len as of v1.75 is 10
        public const int PROBEHEADER_WIFI_RADIUSPASS = 958;
        public const int PROBEHEADER_WIFI_RADIUSUSECERT = 1086;
        public const int PROBEHEADER_WIFI_RADIUSANONYMOUS = 1087;
        public const int PROBEHEADER_WIFI_SCHEMA_RADIUSIDPWD = 2;
        public const int PROBEHEADER_WIFI_RADIUSLEN = 128;

        
        /// <summary>
        /// Power Status from the DSII Device (not the same as Battery Status)
        /// </summary>
        public const int POWERSTATUS_UNKNOWN = 0;
        /// <summary>
        /// With POWERSTATUS_UNKNOWN these run 0 to 5 in the same order as ProbePowerStatus, and
        /// DSIIStatusDecode.BatteryPowerStatusTranslate maps the same 1 to 5 to text.
        /// </summary>
        public const int POWERSTATUS_OK = 1;
        public const int POWERSTATUS_LOW = 2;
        public const int POWERSTATUS_CRITICAL = 3;
        public const int POWERSTATUS_CHARGING = 4;
        public const int POWERSTATUS_EXTERNAL = 5;
        
        /// <summary>
        /// Memory u_8 LOADPROBEMEMORYTEXT types
        /// </summary>
        public const int MEMORYTEXTTYPE_STATIONID = 1;
        public const int MEMORYTEXTTYPE_WIFI_SSID = 2;
        public const int MEMORYTEXTTYPE_WIFI_PWD = 3;
        public const int MEMORYTEXTTYPE_WIFI_TOKEN = 4;
        public const int MEMORYTEXTTYPE_WIFI_URL = 5;

        /// <summary>
        /// DSIIStatusDecode.PowerOffReasonText turns each of these 0 to 6 into text; any other
        /// reason is shown as "Error code" plus the number, so 7 gives "Error code 7".
        /// </summary>
        public const int SHUTDOWN_NONE = 0;
        public const int SHUTDOWN_USERPOWERBUTTON = 1;
        public const int SHUTDOWN_HATCHOPENED = 2;
        public const int SHUTDOWN_BATTERYCRITICAL = 3;
        public const int SHUTDOWN_TEMPERATUREFAULT = 4;
        public const int SHUTDOWN_SOFTWARECOMMAND = 5;
        public const int SHUTDOWN_COMMSIDLE = 6;

        /// <summary>
        /// DSIIStatusDecode.ProbeErrorCodeTranslate maps these codes to text.
        /// </summary>
        public const int HEARTBEAT_ERROR_BATTERYCRITICAL = 2;
        /// <summary>
        /// The codes run 2 to 9 and then 16 to 18; any other value, including 0, 1, 10 to 15 and
        /// -1, is translated as "OK".
        /// </summary>
        public const int HEARTBEAT_ERROR_NORHTEMP = 3;
        public const int HEARTBEAT_ERROR_BADRTC = 4;
        public const int HEARTBEAT_ERROR_NOSENSORS = 5;
        public const int HEARTBEAT_ERROR_BADSENSORVOLTAGE = 6;
        public const int HEARTBEAT_ERROR_FANFAULT = 7;
        public const int HEARTBEAT_ERROR_INTERNALTEMP = 8;
        public const int HEARTBEAT_ERROR_WIFIDISCONNECT = 9;
        public const int HEARTBEAT_ERROR_LOWMEMORY = 16;
        public const int HEARTBEAT_ERROR_SENSORERROR = 17;
        public const int HEARTBEAT_ERROR_CALERROR = 18;

        /// <summary>
        /// BoardName returns "DSII" only for this value; every other board number gives "Unknown".
        /// </summary>
        public const int BOARDTYPE_SMART_DSII = 20; // not really an Enum - but the firmware is looking for 20 

        // ------ CASE IDS ---------------
        public const int PROBE_DSII_START = 50; // used to indicate an unspecified DSII
        /// <summary>
        /// The two BLE case IDs sit just below PROBE_DSII_START; IsBLEProbe tests exactly these
        /// two, and ModelName returns "Unknown" for both.
        /// </summary>
        public const int PROBE_BLEPROBE = 48;
        public const int PROBE_BLEXMPROBE =49;

        /// <summary>
        /// ModelName names each ID from 50 to 58; PROBE_DSII_END (59) has no case there and comes
        /// back "Unknown".
        /// </summary>
        public const int PROBE_DSII_8   = 51;
        public const int PROBE_DSII_5   = 52;
        public const int PROBE_DSII_3   = 53;
        public const int PROBE_DSII_7   = 54;
        public const int PROBE_DSXM_8   = 55;
        public const int PROBE_DSXM_5   = 56;
        public const int PROBE_DSXM_3   = 57;
        public const int PROBE_DSII_RHT_7 = 58;
        public const int PROBE_DSII_END = 59; // used to indicate an unspecified DSII
        
        /// <summary>
        /// Indicates whether an ID falls within the DSII ID range
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// 
        public static bool IsDSIIProbeID(int id)
        {
            // Returns true only within DSIIMIN to DSIIMAX; the case IDs 48 to 59 declared below
            // all lie outside that range, so for example 54 gives false.
            bool r = false;
            if (id >= DSIIMIN && id <= DSIIMAX)
                r = true;
            return r;
        }

        public const int DSII_MAX_CHANNELS = 8;
        public static string BoardName(int boardint)
        {
            string r = "Unknown";
            if (boardint == BOARDTYPE_SMART_DSII)
                r = "DSII";

            return r;
        }

        public static string ModelName( int modelint)
        {
            // Each test is a separate if over distinct constants, so at most one assigns and their
            // order does not matter; 54 matches PROBE_DSII_7 and returns "DSII-7", while 48
            // matches none and keeps "Unknown".
            string r = "Unknown";
            if (modelint == PROBE_DSII_START)
                r = "DSII Generic";


            if (modelint == PROBE_DSII_3)
                r = "DSII-3";

            if (modelint == PROBE_DSII_5)
                r = "DSII-5";

            if (modelint == PROBE_DSII_7)
                r = "DSII-7";

            if (modelint == PROBE_DSII_8)
                r = "DSII-8";

            if (modelint == PROBE_DSII_RHT_7)
                r = "DSII-RHT7";

            if (modelint == PROBE_DSXM_3)
                r = "DSXM-3";

            if (modelint == PROBE_DSXM_5)
                r = "DSXM-5";

            if (modelint == PROBE_DSXM_8)
                r = "DSXM-8";

            return r;
        }

        public static bool IsBLEProbe(int model)
        {
           // True for 48 and 49 only.
           return (model == PROBE_BLEPROBE)||(model == PROBE_BLEXMPROBE);
        }

        // these are the version numbers where functionality was added
        public const float MILESTONE_BLE_IMPLEMENTED = (float)1.88;
        /// <summary>
        /// Stored as float: (float)1.93 widened back to double is not exactly 1.93, so these should
        /// be compared against float version values rather than doubles.
        /// </summary>
        public const float MILESTONE_WOLFRADIO_PROBE_FIRMWARE_VERSION = (float)1.93;
        public const float MILESTONE_3RDPOLY_PROBE_FIRMWARE_VERSION = (float)1.96;
        public const float MILESTONE_BLE_SECURITY = (float)1.97;
        public const float MILESTONE_HCHOSENSOR = (float)2.0;

       
    }
}
