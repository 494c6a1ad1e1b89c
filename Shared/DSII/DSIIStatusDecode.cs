/*
 * Parses one XML status message from a DSII probe into private fields and exposes them through
 * read-only properties. The constructor reads attributes from the root's STATUS child, or from
 * HEARTBEAT when STATUS is absent, then an optional group of temperature, fan and power fields,
 * and hands any Power child to ParsePower. Every exception is caught, so callers must check
 * ParseOK and treat the other fields as defaults or partial values when it is false. The text
 * properties translate stored codes using the SHUTDOWN_, HEARTBEAT_ERROR_ and ProbePowerStatus
 * values in DSIIConstants.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;


namespace com.PrineRex.Shared.DSII
{
    /// <summary>
    /// Decode DSII power and sensor health status commands of the form
    /// The DSII product reads these from the JSON command
    /// 
    /// 
    /// <GWDSII format="v1.0"><HEADER><PRODUCT>DS1 DSII</PRODUCT> 
    /// <SN>1001</SN>
    /// <FWVERSION>1.66</FWVERSION>
    /// <AVAILABLEFLASH>1702400</AVAILABLEFLASH>
    /// <BOARD>UNKNOWN</BOARD>
    /// <IOMODULE>UNKNOWN</IOMODULE>
    /// <PERIPHERAL>Uninstalled</PERIPHERAL></HEADER>
    /// <PINBLE>189210</PINBLE>
    /// <PINWIFI>126948</PINWIFI>
    /// <FEATURES>Unknown</FEATURES>
    /// <SENSORERRORCODE>0</SENSORERRORCODE>
    /// <HEARTBEAT freeram="67344" batterypercent="80" batteryvolts="4.21" powerupseconds="32" sensorvolts="13.65" ext="0" errorcode="0" /> 
    /// <STATUS freeram="67344" batterypercent="80" batteryvolts="4.21" powerupseconds="28" sensorvolts="13.81" errorcode="0" crc="9332" internaltemp1="29.30" internaltemp2="28.93" fantach="2" fanrpm="0" batterytemp="24.37" powerstate="0" batterystate="1" poweroffreason="0" /> </GWDSII>
    /// </summary>
    public class DSIIStatusDecode
    {
        /// <summary>
        /// Set to true only at the end of a successful constructor or ParsePower; any exception
        /// before that point leaves it false.
        /// </summary>
        private bool _parseok = false;
        private int _freeram;
        private int _batterypercent;
        private double _batteryvolts;
        private long _powerupseconds;
        private double _sensorvolts;
        /// <summary>
        /// Stays -1 until the errorcode attribute is parsed.
        /// </summary>
        private int _probeerrorcode = -1;
        private uint _crc;
        private double _internaltemp1;
        private double _internaltemp2;
        private double _batterytemp;
        private int _fantach;
        private int _fanrpm;
        /// <summary>
        /// -1 means the optional powerstate attribute was not read.
        /// </summary>
        private int _powerstate = -1;
        private int _batterypowerstatus;
        private int _poweroffreason;
        private bool _powerRecordValid = false;
        private bool _deadbatterydetected = false;
        /// <summary>
        /// Filled only from a Power child's powerOFFstatus attribute; while it is -1,
        /// PowerStatusText returns "??".
        /// </summary>
        private int _powerOffStatus = -1;
        private string _serialno = "";
        /// <summary>
        /// Public fields that CurrentPowerOn and PreviousPowerOn also return; they stay
        /// DateTime.MinValue unless ParsePower reads them.
        /// </summary>
        public DateTime _currentpoweron = DateTime.MinValue;
        public DateTime _previouspoweron = DateTime.MinValue;
        

        public bool ParseOK { get { return _parseok; } }
        public int FreeRAM { get { return _freeram; } }
        public int BatteryPercent { get { return _batterypercent; } }
        public double BatteryVolts { get { return _batteryvolts; } }
        public long PowerupSeconds { get { return _powerupseconds; } }
        public double SensorVolts { get { return _sensorvolts; } }
        public int ProbeErrorCode { get { return _probeerrorcode; } }
        public string SerialNo { get { return _serialno; } }
        public int BatteryPowerStatus { get { return _batterypowerstatus; } }
        /// <summary>
        /// The Probe Power Status is not sent in the status string so use this to translate the 
        /// next most useful numeric - which is the Battery Power Status.
        /// </summary>
        public string BatteryPowerStatusText
        {
            get
            {
                return BatteryPowerStatusTranslate(_batterypowerstatus);
            }
        }

        /// <summary>
        /// Uses the same 1 to 5 numbering as DSIIConstants.ProbePowerStatus, with 4 shown as
        /// "Charging/Full"; 0, negatives and anything above 5 give "Unknown".
        /// </summary>
        public string BatteryPowerStatusTranslate(int p)
        {
            if (p == 1)
                return "OK";

            if (p == 2)
                return "Low";

            if (p == 4)
                return "Charging/Full";

            if (p == 3)
                return "Critical";

            if (p == 5)
                return "External";

            return "Unknown";

        }

        /// <summary>
        /// Codes with no match fall through to "OK", so 0, 1, unlisted numbers and the -1 left by a
        /// failed parse all read "OK".
        /// </summary>
        public static string ProbeErrorCodeTranslate(int ec)
        {
            string result = "OK";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_BADRTC)
                return "Probe Clock fault";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_BADSENSORVOLTAGE)
                return "Sensor Voltage fault";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_BATTERYCRITICAL)
                return "Probe Battery critical";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_FANFAULT)
                return "Fan Fault detected";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_NORHTEMP)
                return "RH/Temp sensor not found";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_NOSENSORS)
                return "No sensors detected";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_WIFIDISCONNECT)
                return "Wi-Fi disconnected";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_INTERNALTEMP)
                return "Excessive Internal Temperature detected";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_SENSORERROR)
                return "Sensor Error";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_LOWMEMORY)
                return "Low Memory";

            if (ec == DSIIConstants.HEARTBEAT_ERROR_CALERROR)
                return "Cal Error";

            return result;
        }
        public string ProbeErrorCodeText
        {
            get
            {
                
                return ProbeErrorCodeTranslate(_probeerrorcode);
             
            }
        }
        public uint CRC { get { return _crc; } }
        public double InternalTemp1 { get { return _internaltemp1; } }
        public double InternalTemp2 { get { return _internaltemp2; } }
        public double BatteryTemp { get { return _batterytemp; } }
        public int FanTach { get { return _fantach; } }
        public int FanRPM { get { return _fanrpm; } }
        /// <summary>
        /// Device's influence on the sensor measurements:  0=UNKNOWN, 1=FLOATED(sensor reading not influenced by device), 2=DEADPROBE(sensor wont read anything), 3=DEVICEMOVED(sensor is confused)
        /// </summary>
        public int PowerState { get { return _powerstate; } }
        /// <summary>
        /// Returns the same field as BatteryPowerStatus, read from the batterystate attribute.
        /// </summary>
        public int BatteryState { get { return _batterypowerstatus; } }
        public int PowerOffReason { get { return _poweroffreason; } }
        public bool PowerRecordValid  { get { return _powerRecordValid; } }
        public bool DeadBatteryDetected { get { return _deadbatterydetected; } }
        public DateTime CurrentPowerOn {  get { return _currentpoweron; } }
        public DateTime PreviousPowerOn { get { return _previouspoweron; } }

        public string PowerOffReasonText
        {
            get
            {
                // Starting from "Error code N" lets unlisted reasons still show their number, so 9
                // gives "Error code 9"; the ifs test distinct constants, so at most one replaces
                // it, and 2 gives "Sensor Door Opened".
                string s = $"Error code {_poweroffreason}" ;
                if (_poweroffreason == DSIIConstants.SHUTDOWN_NONE)
                    s = "None";

                if (_poweroffreason == DSIIConstants.SHUTDOWN_BATTERYCRITICAL)
                    s = "Battery Power Critical";

                if (_poweroffreason == DSIIConstants.SHUTDOWN_COMMSIDLE)
                    s = "Communications Idle";

                if (_poweroffreason == DSIIConstants.SHUTDOWN_HATCHOPENED)
                    s = "Sensor Door Opened";
                
                if (_poweroffreason == DSIIConstants.SHUTDOWN_SOFTWARECOMMAND)
                    s = "Shut Down by Software";

                if (_poweroffreason == DSIIConstants.SHUTDOWN_TEMPERATUREFAULT)
                    s = "Excessive Internal Temperature";

                if (_poweroffreason == DSIIConstants.SHUTDOWN_USERPOWERBUTTON)
                    s = "User Powered Off";

                return s;


            }
        }

        public int PowerOffStatus
        {
            get
            {
                return _powerOffStatus;
            }
        }

        public string PowerStatusText
        {
            get
            {
                string s = "??";
                // Casting an int to the enum never throws, so an unlisted value simply matches no
                // case; -1 (no Power child) and 0 (ProbePowerStatus.Unknown) both leave "??",
                // while 3 gives "Critical".
                switch ((DSIIConstants.ProbePowerStatus)_powerOffStatus)
                {
                    case DSIIConstants.ProbePowerStatus.OK:
                        s = "OK";
                        break;
                    case DSIIConstants.ProbePowerStatus.Low:
                        s = "Low";
                        break;
                    case DSIIConstants.ProbePowerStatus.Critical:
                        s = "Critical";
                        break;
                    case DSIIConstants.ProbePowerStatus.Charging:
                        s = "Charging";
                        break;
                    case DSIIConstants.ProbePowerStatus.External:
                        s = "External";
                        break;
                }

                return s;
            }
        }


        /// <summary>
        /// Constructor - parses an XML string and extracts features
        /// </summary>
        /// <param name="x">XML string starting with the root node</param>
        public DSIIStatusDecode( string x)
        {
            
            try
            {

                // Reset first, so every early return or caught exception below leaves ParseOK
                // false.
                _parseok = false;

                XmlDocument d = new XmlDocument();

                // Null or empty input returns here with no fields set; malformed XML makes LoadXml
                // throw, and the outer catch swallows the exception.
                if (x!=null && x.Length > 0 )
                    d.LoadXml(x);
                else
                    return;

                // Without a STATUS child, the attributes are read from the HEARTBEAT child.
                XmlElement status = d.DocumentElement["STATUS"];
                if(status == null ) { 
                        // older versions don't include a <STATUS> node - they just populate Heartbeat
                        status = d.DocumentElement["HEARTBEAT"];
                }

                // These attributes are required. A missing one throws NullReferenceException,
                // which the outer catch swallows, leaving ParseOK false with any fields already
                // set. Doubles are parsed with the invariant culture, so "4.21" does not depend on
                // the machine's decimal separator.
                _freeram = Int32.Parse(status.Attributes["freeram"].Value);
                _batterypercent = Int32.Parse(status.Attributes["batterypercent"].Value);
                _batteryvolts = double.Parse(status.Attributes["batteryvolts"].Value, CultureInfo.InvariantCulture);
                // Parsed as a 64-bit value, so uptimes above int.MaxValue seconds still parse.
                _powerupseconds = Int64.Parse(status.Attributes["powerupseconds"].Value);
                _sensorvolts = double.Parse(status.Attributes["sensorvolts"].Value, CultureInfo.InvariantCulture);
                _probeerrorcode = int.Parse(status.Attributes["errorcode"].Value);
                // A heartbeat carries no crc.
                if (status.Attributes["crc"] != null)
                    _crc = UInt32.Parse(status.Attributes["crc"].Value);
                // not sent in heartbeat
                try
                {
                    // The group is parsed in order inside its own try, so the first missing or bad
                    // attribute stops the rest without failing the whole parse; a HEARTBEAT with
                    // no internaltemp1 leaves all eight at their defaults, and a missing fanrpm
                    // leaves powerstate at -1 and the power-off reason and battery state at 0.
                    _internaltemp1 = double.Parse(status.Attributes["internaltemp1"].Value, CultureInfo.InvariantCulture);
                    _internaltemp2 = double.Parse(status.Attributes["internaltemp2"].Value, CultureInfo.InvariantCulture);
                    _batterytemp = double.Parse(status.Attributes["batterytemp"].Value, CultureInfo.InvariantCulture);
                    _fantach = int.Parse(status.Attributes["fantach"].Value);
                    _fanrpm = int.Parse(status.Attributes["fanrpm"].Value);
                    _powerstate = int.Parse(status.Attributes["powerstate"].Value);
                    _poweroffreason = int.Parse(status.Attributes["poweroffreason"].Value);
                    _batterypowerstatus = int.Parse(status.Attributes["batterystate"].Value);
                }
                catch { }

                // The indexer matches the element name exactly, so only a child named "Power" with
                // this capitalisation is passed on.
                XmlNode powerNode  = d.DocumentElement["Power"];
                if (powerNode != null)
                    ParsePower(powerNode);

                // Reached even when ParsePower fails, because ParsePower catches its own
                // exceptions; ParseOK then reflects only the STATUS or HEARTBEAT fields.
                _parseok = true;
            }
            catch (Exception )
            {
                
            }
        }

        /// <summary>
        /// Public, so a caller can also apply a Power node on its own; on success it sets ParseOK
        /// to true even after a failed constructor, and it never sets it back to false.
        /// </summary>
        public void ParsePower(XmlNode powerNode)
        {
            try
            {
                // deadBattery is read before valid, so when deadBattery is missing or not a
                // number, neither flag is updated and both keep their previous values, false by
                // default; the rest of the node is still parsed.
                try
                {
                    int deadbatteryflag = Int32.Parse(powerNode.Attributes["deadBattery"].Value);
                    _powerRecordValid = (Int32.Parse(powerNode.Attributes["valid"].Value) > 0 );
                    _deadbatterydetected = false;
                    if (deadbatteryflag > 0) _deadbatterydetected = true;
                         
                  }
                catch { }
                // These three attributes are required: a failure stops here, leaving the later
                // fields and ParseOK unchanged. DateTime.Parse uses the current culture, so the
                // same date text can parse differently, or fail, under different regional
                // settings.
                _powerOffStatus = Int32.Parse(powerNode.Attributes["powerOFFstatus"].Value);
                _currentpoweron = DateTime.Parse(powerNode.Attributes["currentpoweron"].Value);
                _previouspoweron = DateTime.Parse(powerNode.Attributes["previouspoweron"].Value);

                _parseok = true;
            }
            catch {  }

        }
    }
}
