/*
 * Drives one Bluetooth LE connection to a probe: it scans, connects, discovers characteristics,
 * reads probe status and per-channel sensor data, and sends short command frames. Control moves
 * through client events. FindDSIIProbe starts a scan, and Client_OnAdvertisement connects to a
 * connectable device that advertises the probe or sensor service and whose server ID is not yet
 * registered. Client_OnConnected registers that ID and starts discovery, and Client_OnDiscovered
 * fills _discovered with the characteristics it recognises. Reads and writes then look up a
 * characteristic in _discovered by type, and GetData parses the bytes into BLEDataSet records
 * cached per channel under _lock. GenerateJSON turns the cached records into a BLEJson snapshot,
 * and the channel query arrays give an order for polling the cached channels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace com.PrineRex.Shared.BLECore
{
    /// <summary>
    /// Instances order by the probe serial from their last status packet; see CompareTo.
    /// </summary>
    public class DSIIBLE : IComparable
    {
        /// <summary>
        /// GenerateJSON returns null until this is true, and it sets this back to false when the
        /// probe reports zero sensors.
        /// </summary>
        public bool StructuredDiscovered { get; set; } = false;
        public int NumberOfSensors { get; set; } = -1;
        /// <summary>
        /// Holds the characteristics recognised during discovery, as BLECharacteristic items. Every
        /// read and write uses the first entry of the wanted type, and the entry count drives
        /// HasDiscoveredDSIIProbe.
        /// </summary>
        ArrayList _discovered = new ArrayList();
        /// <summary>
        /// Last command ID issued. The constructor seeds it at random, and LookForCommandResponse
        /// compares responses against it.
        /// </summary>
        ushort _commandID = 0;
        /// <summary>
        /// Cycles within 32–127; see GetNextLoggerControlID.
        /// </summary>
        byte _LoggerControlID = 32;
        /// <summary>
        /// Counts consecutive failed reads in GetDataBytes. A successful read resets it, and more
        /// than 15 failures mark the connection dead.
        /// </summary>
        int _connectFailCount = 0;
        bool _isconnected = false;
        /// <summary>
        /// Latched from bit 7 of a sensor-value packet and cleared when IsButtonPushed is read.
        /// </summary>
        bool _buttonpush = false;

        /// <summary>
        /// Created by FindDSIIProbe and null until then, which StopSearching and ShutDown check
        /// before using it.
        /// </summary>
        com.PrineRex.Shared.BLEShim.Bleclient client = null;

        public ProbeSerialNumber SerialNumber { get; set; } = null;
        /// <summary>
        /// _foundServerID holds the ID passed to Connect. On a successful connection it is copied
        /// here and added to the found-ID registry.
        /// </summary>
        string _serverID = "";
        string _foundServerID = "";

        /// <summary>
        /// Latest BLEDataSet for each channel, indexed by channel number 0–29. StoreForLater fills
        /// it, and _lock guards it together with ProbeDataSet.
        /// </summary>
        private BLEDataSet[] ChannelDataSet = new BLEDataSet[MAXBLECHANNELS];
        /// <summary>
        /// Created on the first probe-status read and updated in place on each later one. It also
        /// supplies the serial that CompareTo uses.
        /// </summary>
        private BLEDataSet ProbeDataSet = null;
        /// <summary>
        /// GetData requires these exact packet lengths for the probe-status, sensor-structure and
        /// sensor-value/STEL characteristics. A packet of any other length fails the read.
        /// </summary>
        int PROBESTATUSBYTELEN = 10;
        int SENSORDATABYTELEN = 9;
        int SENSORVALUEBYTELEN = 5;

        /// <summary>
        /// Client_OnAdvertisement matches service UUIDs against lowercased advertisement text, so
        /// these constants must stay lowercase.
        /// </summary>
        public const string BLE_UUID_PROBE_SERVICE = "5adcfa03-1ae1-4b75-9667-d56bbad13008";
        public const string BLE_UUID_SENSOR_SERVICE = "24cfd5b2-4663-435f-9634-52b08834c61b";
        public const string BLE_UUID_PROBECONTROL_SERVICE = "cb016d8a-3d97-11ec-9bbc-0242ac130002";

        public const string BLE_UUID_DATALOGGER_SERVICE = "92a667c6-b74f-49f3-80e2-9e7fa66b015d";

        /// <summary>
        /// Client_OnDiscovered matches characteristic UUIDs after lowercasing them, so these
        /// constants must also stay lowercase.
        /// </summary>
        public const string BLE_UUID_PROBE_DATA = "e0803ded-165e-44e9-9848-9b2c385ba66c";
        public const string BLE_UUID_SENSOR_STRUCTURE = "bcf8341b-ae61-4f9c-a6aa-7107a0694be6";
        public const string BLE_UUID_SENSOR_VALUES = "70659e6a-e8a4-4ddd-b173-a6bf8781de1d";
        public const string BLE_UUID_SENSOR_STELS = "6bf1c0ad-588e-45d2-bf24-18b60b955427";
        public const string BLE_UUID_SENSOR_CHANNEL = "ce16df8f-90cf-405d-b276-2941f5a036aa"; // write

        public const string BLE_UUID_COMMAND_EXECUTE = "c96dea66-4967-4fed-a49e-82726f2aee70";
        public const string BLE_UUID_COMMAND_RESPONSE = "bc538110-4539-4e37-bc9f-abe6e39a6654";

        public const string BLE_UUID_LOGGER_CONTROL = "ee22f597-65b5-4c1e-93bd-4c55136bd226";
        public const string BLE_UUID_LOGGER_DATA = "f3d24294-cfc7-4afd-a1f2-01fbe3eb4238";



        /// <summary>
        /// Sets the size of ChannelDataSet and the upper bound on channel numbers in StoreForLater
        /// and GetChannelData.
        /// </summary>
        public const int MAXBLECHANNELS = 30;

        /// <summary>
        /// Command frames are 15 bytes: two ID bytes, one command byte and up to 11 payload bytes.
        /// SendCommand's length check keeps the last byte zero.
        /// </summary>
        public const int BLE_SIZE_COMMAND_EXECUTE = 15;
        public const int BLE_SIZE_COMMAND_RESPONSE = 15;

        /// <summary>
        /// A logger control frame is command, control ID and index. GetLoggerData accepts only
        /// logger packets of exactly 40 bytes.
        /// </summary>
        public const int BLE_SIZE_LOGGER_COMMAND = 3;
        public const int BLE_SIZE_LOGGER_DATA = 40;


        /// <summary>
        /// Advances the ID before returning it, so LookForCommandResponse compares against the most
        /// recent command. A value past 32768 restarts at 1: 32768 becomes 32769, which is then
        /// replaced by 1.
        /// </summary>
        protected ushort GetNextCommandID()
        {
            _commandID++;
            if (_commandID > 32768) _commandID = 1;
            return _commandID;
        }
        /// <summary>
        /// Returns values in 32–127. From 127 the increment gives 128, which is over the limit and
        /// resets to 32. The initial 32 is therefore handed out only after a wrap.
        /// </summary>
        public byte GetNextLoggerControlID()
        {
            _LoggerControlID++;
            if (_LoggerControlID > 127) _LoggerControlID = 32;
            return _LoggerControlID;

        }
        /// <summary>
        /// Returns the last value handed out without advancing it.
        /// </summary>
        public byte GetCurrentLoggerControlID()
        {
            return _LoggerControlID;
        }
        /// <summary>
        /// Returns -1 when not connected, which tells that case apart from a connected device with
        /// nothing recognised yet.
        /// </summary>
        public int DiscoveredCharacteristics
        {
            get
            {
                if (!_isconnected) return -1;
                else return _discovered.Count;
            }
        }
        /// <summary>
        /// Five or more recognised characteristics count as a discovered probe. Each discovery
        /// event appends an entry, so repeated events also raise the count.
        /// </summary>
        public bool HasDiscoveredDSIIProbe { get { return DiscoveredCharacteristics >= 5; } }

        /// <summary>
        /// FindDSIIProbe sets this before it starts scanning. While it is true, further
        /// FindDSIIProbe calls do nothing.
        /// </summary>
        public bool IsDiscoverable { get; set; } = false;


        public bool IsConnected { get { return _isconnected; } }
        /// <summary>
        /// Reading the property clears the latch, so after a press one read returns true and later
        /// reads return false until another press packet arrives.
        /// </summary>
        public bool IsButtonPushed { 
            get { 
                bool copy = _buttonpush;
                _buttonpush = false;
                return copy; 
            } 
        }

        /// <summary>
        /// Set when connection setup throws or when more than 15 consecutive reads fail.
        /// </summary>
        public bool IsDeadConnection { get; set; } = false;

        public bool CleanUpRequested { get; set; } = false;

        public string FoundServerID { get { return _foundServerID; } }
        /// <summary>
        /// Registry of connected server IDs. Client_OnAdvertisement skips IDs already in it, and
        /// Client_OnConnected adds to it.
        /// </summary>
        BLEFoundIDS _foundids = null;

        /// <summary>
        /// Collects client log and error lines, each ended with CRLF.
        /// </summary>
        string Log = "";

        /// <summary>
        /// Keeps the passed-in found-ID registry. It seeds _commandID from a random int cast to
        /// ushort, which keeps the low 16 bits. GetData replaces the (0,0) serial from a status
        /// packet whenever IsValid() reports false.
        /// </summary>
        public DSIIBLE(ref BLEFoundIDS found)
        {
            _foundids = found;
            IsDiscoverable = false;
            IsDeadConnection = false;
            CleanUpRequested = false;
            SerialNumber = new ProbeSerialNumber(0, 0);
            Random random = new Random();
            _commandID = (ushort)random.Next();
        }
        /// <summary>
        /// Guards ProbeDataSet and ChannelDataSet, which GetData and StoreForLater write and
        /// GenerateJSON reads.
        /// </summary>
        private object _lock = new object();
        /// <summary>
        /// Builds a polling order of channel indices in which CO2 and PID channels recur most
        /// often, then caches it in _TheChannelQueryArray. Once that cache is set, every create
        /// method returns it unchanged. Channels are keyed by GWSerialNum times Sensor code and
        /// sorted into CO2/PID, EC and other lists.
        /// </summary>
        public int[] CreateChannelQueryArray()
        {
            if (_TheChannelQueryArray != null) return _TheChannelQueryArray;

            List<long> co2ids = new List<long>();
            List<long> ecids = new List<long>();
            List<long> otherids = new List<long>();

            for(int i=0;i<ChannelDataSet.Length;i++)
            {
                if (ChannelDataSet[i] != null)
                {
                    long gwserNum = ChannelDataSet[i].GWSerialNum;
                    int sensor = ChannelDataSet[i].Sensor;
                    // The key is the gateway serial multiplied by the sensor code. The final loop
                    // recomputes the same product to map keys back to channel indices.
                    long theID = gwserNum*sensor;
                    if (Sensors.Sensors.IsCO2(sensor) || Sensors.Sensors.IsPID(sensor))
                        co2ids.Add(theID);
                    else if (Sensors.Sensors.IsEC(sensor))
                        ecids.Add(theID);
                    else
                        otherids.Add(theID);
                }
            }
            int countEC = 0;
            int countCO2 = 0;
            int countOther = 0;
            List<long> newList = new List<long>();
            bool doneCO2 = false;
            bool doneOther = false;
            bool doneEC = false;
            // Each pass takes one CO2/PID key, a second one if there are several, then one EC key
            // and one other key. A list that runs out restarts from its beginning, and the loop
            // ends once every list has run out at least once, so shorter lists repeat. Example
            // with CO2 key A and other keys X and Y: A,X, then Y, then A (the length reaches four,
            // so that pass stops), then A again when the other list runs out, giving A,X,Y,A,A.
            while(doneCO2==false || doneOther==false || doneEC==false)
            {
                long co2Item = -1;
                long ecItem = -1;
                long otherItem = -1;
                if (co2ids.Count > 0)
                {
                    if (countCO2 < co2ids.Count)
                        co2Item = co2ids[countCO2++];
                    else
                    {
                        countCO2 = 0;
                        doneCO2 = true;
                    }
                    if (co2Item >= 0)
                        newList.Add(co2Item);
                }
                else
                    doneCO2 = true;
                // Ending the pass when the length reaches a multiple of four sends the next key
                // back to the CO2/PID list.
                if (co2ids.Count > 0 && (newList.Count % 4) == 0)
                    continue;
                // A second CO2/PID key is taken only when there are at least two, so a single key
                // is not queued twice in one pass.
                if (co2ids.Count > 1)
                {
                    co2Item = -1;
                    if (countCO2 < co2ids.Count)
                        co2Item = co2ids[countCO2++];
                    else
                    {
                        countCO2 = 0;
                        doneCO2 = true;
                    }
                    if (co2Item >= 0)
                        newList.Add(co2Item);
                }
                if (co2ids.Count > 0 && (newList.Count % 4) == 0)
                    continue;

                if (ecids.Count > 0)
                {
                    if (countEC < ecids.Count)
                        ecItem = ecids[countEC++];
                    else
                    {
                        countEC = 0;
                        doneEC = true;
                    }
                    if (ecItem >= 0)
                        newList.Add(ecItem);
                }
                else
                    doneEC = true;
                if (ecItem >= 0 && (newList.Count % 4) == 0)
                    continue;

                if (otherids.Count > 0)
                {
                    if (countOther < otherids.Count)
                        otherItem = otherids[countOther++];
                    else
                    {
                        countOther = 0;
                        doneOther = true;
                    }
                    if (otherItem >= 0)
                        newList.Add(otherItem);
                }
                else
                    doneOther = true;
                if (doneCO2 && doneOther && doneEC) break;
            }
            // Each key maps to every channel whose product equals it, in queue order. A key queued
            // several times therefore yields its channel several times.
            List<int> result = new List<int>();
            for (int j = 0; j < newList.Count; j++)
            {
                for (int i = 0; i < ChannelDataSet.Length; i++)
                {
                    if (ChannelDataSet[i] != null)
                    {
                        long gwserNum = ChannelDataSet[i].GWSerialNum;
                        int sensor = ChannelDataSet[i].Sensor;
                        long theID = gwserNum * sensor;
                        if (theID == newList[j])
                        { 
                            result.Add(i); 
                        }

                    }
                }
            }
            _TheChannelQueryArray = result.ToArray();
            return _TheChannelQueryArray;
        }
        /// <summary>
        /// Returns the occupied channel indices in ascending order. This order shares the same
        /// cache and also fills it.
        /// </summary>
        public int[] CreateChannelQueryArrayStraight()
        {
            if (_TheChannelQueryArray != null) return _TheChannelQueryArray;


            List<int> theArray = new List<int>();

            for (int i = 0; i < ChannelDataSet.Length; i++)
            {
                if (ChannelDataSet[i] != null)
                {
                    theArray.Add(i);
                }
            }
            _TheChannelQueryArray = theArray.ToArray();
            return _TheChannelQueryArray;
        }
        /// <summary>
        /// Block size for CreateChannelQueryArrayV2. That method takes a second CO2/PID key per
        /// pass only when this value is above 3.
        /// </summary>
        int _ThePacketsPerSample = 4;
        /// <summary>
        /// Uses the same interleaving as CreateChannelQueryArray, but takes its block size from
        /// _ThePacketsPerSample and stops after 500 passes. When the cap is hit, the plain
        /// ascending order from CreateChannelQueryArrayStraight is used instead.
        /// </summary>
        public int[] CreateChannelQueryArrayV2()
        {
            if (_TheChannelQueryArray != null) return _TheChannelQueryArray;


            List<long> co2ids = new List<long>();
            List<long> ecids = new List<long>();
            List<long> otherids = new List<long>();

            for (int i = 0; i < ChannelDataSet.Length; i++)
            {
                if (ChannelDataSet[i] != null)
                {
                    long gwserNum = ChannelDataSet[i].GWSerialNum;
                    int sensor = ChannelDataSet[i].Sensor;
                    long theID = gwserNum * sensor;
                    if (Sensors.Sensors.IsCO2(sensor) || Sensors.Sensors.IsPID(sensor))
                        co2ids.Add(theID);
                    else if (Sensors.Sensors.IsEC(sensor))
                        ecids.Add(theID);
                    else
                        otherids.Add(theID);
                }
            }
            int countEC = 0;
            int countCO2 = 0;
            int countOther = 0;
            List<long> newList = new List<long>();
            bool doneCO2 = false;
            bool doneOther = false;
            bool doneEC = false;

            int ThePacketsPerSample = _ThePacketsPerSample;
            int counter = 0;
            while (doneCO2 == false || doneOther == false || doneEC == false)
            {
                counter++;
                // Only this break can leave counter at 501. The check after the loop uses that to
                // choose the straight order.
                if (counter > 500) break;
                long co2Item = -1;
                long ecItem = -1;
                long otherItem = -1;
                if (co2ids.Count > 0)
                {
                    if (countCO2 < co2ids.Count)
                        co2Item = co2ids[countCO2++];
                    else
                    {
                        countCO2 = 0;
                        doneCO2 = true;
                    }
                    if (co2Item >= 0)
                        newList.Add(co2Item);
                }
                else
                    doneCO2 = true;
                // This check does not require any CO2/PID keys. With none, the list stays empty,
                // every pass continues here, and the 500-pass cap selects the straight order.
                if ((newList.Count % ThePacketsPerSample) == 0)
                    continue;

                if (ThePacketsPerSample > 3)
                {
                    if (co2ids.Count > 1)
                    {
                        co2Item = -1;
                        if (countCO2 < co2ids.Count)
                            co2Item = co2ids[countCO2++];
                        else
                        {
                            countCO2 = 0;
                            doneCO2 = true;
                        }
                        if (co2Item >= 0)
                            newList.Add(co2Item);
                    }
                }
                if ((newList.Count % ThePacketsPerSample) == 0)
                    continue;
                if (ecids.Count > 0)
                {
                    if (countEC < ecids.Count)
                        ecItem = ecids[countEC++];
                    else
                    {
                        countEC = 0;
                        doneEC = true;
                    }
                    if (ecItem >= 0)
                        newList.Add(ecItem);
                }
                else
                    doneEC = true;
                if ((newList.Count % ThePacketsPerSample) == 0)
                    continue;
                // doneOther is set only when a non-empty other list runs out. With no other
                // channels it stays false, so the loop runs to the cap and the straight order is
                // returned.
                if (otherids.Count > 0)
                {
                    if (countOther < otherids.Count)
                        otherItem = otherids[countOther++];
                    else
                    {
                        countOther = 0;
                        doneOther = true;
                    }
                    if (otherItem >= 0)
                        newList.Add(otherItem);
                }

                if (doneCO2 && doneOther && doneEC) break;
            }
            // The cache is still empty at this point, so CreateChannelQueryArrayStraight builds
            // the ascending order, and that order becomes the cached result.
            if(counter> 500)
            {
                _TheChannelQueryArray = CreateChannelQueryArrayStraight();
                return _TheChannelQueryArray;
            }
            List<int> result = new List<int>();
            for (int j = 0; j < newList.Count; j++)
            {
                for (int i = 0; i < ChannelDataSet.Length; i++)
                {
                    if (ChannelDataSet[i] != null)
                    {
                        long gwserNum = ChannelDataSet[i].GWSerialNum;
                        int sensor = ChannelDataSet[i].Sensor;
                        long theID = gwserNum * sensor;
                        if (theID == newList[j])
                        {
                            result.Add(i);
                        }

                    }
                }
            }
            _TheChannelQueryArray = result.ToArray();
            return _TheChannelQueryArray;
        }
        /// <summary>
        /// Cached query order shared by all three create methods. Nothing in this class resets it,
        /// so later calls return the first order built.
        /// </summary>
        int[] _TheChannelQueryArray = null;
        /// <summary>
        /// Compares a serial computed as prefix × 10000 + postfix; for example, prefix 3 and
        /// postfix 1234 give 31234. A side without ProbeDataSet, or a null argument, counts as 0.
        /// An argument that is not a DSIIBLE makes the cast throw, which is swallowed and reported
        /// as equal.
        /// </summary>
        public int CompareTo(object x)
        {
            try
            {
                long myserialprefix = 0;
                long myserialpostfix = 0;
                long mserial = 0;
                if (ProbeDataSet != null)
                {
                    myserialprefix = ProbeDataSet.ProbeSerialPrefix * 10000L;
                    myserialpostfix = ProbeDataSet.ProbeSerialPostFix;
                    mserial = myserialprefix + myserialpostfix;
                }
                long theserialprefix = 0;
                long theserialpostfix = 0;
                long roserial = 0;
                
                if (x != null)
                {
                    DSIIBLE item = (DSIIBLE)x;
                    if (item.ProbeDataSet != null)
                    {
                        theserialprefix = item.ProbeDataSet.ProbeSerialPrefix * 10000L;
                        theserialpostfix = item.ProbeDataSet.ProbeSerialPostFix;
                        roserial = theserialprefix + theserialpostfix;
                    }
                }
                if (mserial < roserial)
                    return -1;
                if (mserial > roserial)
                    return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Clears cached channel data, creates a new client with its event handlers, and starts an
        /// active scan with an empty filter; the handlers then move the connection forward.
        /// ShutDown never clears IsDiscoverable, so this method runs again only after
        /// Client_OnConnected's failure path resets that flag.
        /// </summary>
        public void FindDSIIProbe()
        {
            if (IsDiscoverable) return;
            for (int i = 0; i < MAXBLECHANNELS; i++)
                ChannelDataSet[i] = null;

            client = new com.PrineRex.Shared.BLEShim.Bleclient();
            client.RuntimeLicense = "YOUR_RUNTIME_LICENSE";
            client.Config("LogLevel=3");
            client.OnAdvertisement += Client_OnAdvertisement;
            client.OnConnected += Client_OnConnected;
            client.OnDiscovered += Client_OnDiscovered;
            client.OnDisconnected += Client_OnDisconnected;
            client.OnError += Client_OnError;
            client.OnLog += Client_OnLog;
            client.OnWriteResponse += Client_OnWriteResponse;

            IsDiscoverable = true;
            client.ActiveScanning = true;

            client.StartScanning("");
        }

        /// <summary>
        /// Write responses are ignored here; WriteValue and PostValue calls report success only by
        /// not throwing.
        /// </summary>
        private void Client_OnWriteResponse(object? sender, com.PrineRex.Shared.BLEShim.BleclientWriteResponseEventArgs e)
        {
        }

        /// <summary>
        /// Appends each client log message to Log on its own line.
        /// </summary>
        private void Client_OnLog(object? sender, com.PrineRex.Shared.BLEShim.BleclientLogEventArgs e)
        {
            Log += e.Message.ToString();
            Log += "\r\n";

        }

        /// <summary>
        /// Error lines go into the same Log, prefixed with ERROR and the error code.
        /// </summary>
        private void Client_OnError(object? sender, com.PrineRex.Shared.BLEShim.BleclientErrorEventArgs e)
        {
            Log += "ERROR:" + e.ErrorCode.ToString() + " " + e.Description.ToString();
            Log += "\r\n";

        }

        /// <summary>
        /// Only clears the flag. _discovered keeps its entries, and Client_OnAdvertisement may
        /// connect again once the flag is false.
        /// </summary>
        private void Client_OnDisconnected(object? sender, com.PrineRex.Shared.BLEShim.BleclientDisconnectedEventArgs e)
        {
            _isconnected = false;
        }

        /// <summary>
        /// Stops scanning without disconnecting, and swallows any error from the client.
        /// </summary>
        public void StopSearching()
        {
            try
            {
                if (client == null) return;
                client.StopScanning();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disconnects only when marked connected, then stops scanning and requests cleanup. Errors
        /// are swallowed, and IsDiscoverable stays as it was.
        /// </summary>
        public void ShutDown()
        {
            try
            {
                if (client == null) return;
                if (_isconnected) 
                    client.Disconnect();
                _isconnected = false;
                client.StopScanning();
                CleanUpRequested = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// A status of 0 counts as success: the pending server ID is recorded and registered,
        /// discovery of everything starts with the client timeout set to 100, and the connection is
        /// marked live only after Discover returns. An exception marks the connection dead,
        /// requests cleanup and clears IsDiscoverable so FindDSIIProbe can run again. A non-zero
        /// status is ignored.
        /// </summary>
        private void Client_OnConnected(object? sender, com.PrineRex.Shared.BLEShim.BleclientConnectedEventArgs e)
        {
            if (e.StatusCode == 0)
            {
                try
                {
                    _serverID = _foundServerID;

                    _foundids.AddID(_foundServerID);

                    if (client != null)
                    {
                        client.Timeout = 100;
                        client.Discover("", "", true, "");
                        _isconnected = true;
                        
                    }

                }
                catch (Exception y)
                {
                    IsDeadConnection = true;
                    CleanUpRequested = true;
                    IsDiscoverable = false;
                }   
            }


        }



        /// <summary>
        /// Connects only to connectable devices whose lowercased service UUID list contains the
        /// probe or sensor service. It also requires that nothing is connected yet and that the
        /// server ID is not registered. Contains already covers the exact-match comparisons.
        /// </summary>
        private void Client_OnAdvertisement(object? sender, com.PrineRex.Shared.BLEShim.BleclientAdvertisementEventArgs e)
        {
            if (e.ServiceUuids.ToLower().Contains(BLE_UUID_PROBE_SERVICE) || e.ServiceUuids.ToLower().CompareTo(BLE_UUID_PROBE_SERVICE) == 0 ||
                e.ServiceUuids.ToLower().Contains(BLE_UUID_SENSOR_SERVICE) || e.ServiceUuids.ToLower().CompareTo(BLE_UUID_SENSOR_SERVICE) == 0)
            {

                if (e.IsConnectable)
                {
                    
                    if (client != null && _isconnected == false)
                    {
                        if(_foundids.IsFound(e.ServerId)==false)
                        {
                            // Saved so Client_OnConnected can register the ID this connection was
                            // made to.
                            _foundServerID = e.ServerId;
                            client.Connect(e.ServerId);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Maps the lowercased UUID of a discovered characteristic to its type and stores the
        /// service, characteristic and descriptor IDs. Unrecognised UUIDs are dropped, and each
        /// recognised event appends a new entry.
        /// </summary>
        private void Client_OnDiscovered(object? sender, com.PrineRex.Shared.BLEShim.BleclientDiscoveredEventArgs e)
        {
            BLECharacteristic.Characteristics type = BLECharacteristic.Characteristics.None;
            if (e.Uuid.ToLower().CompareTo(BLE_UUID_PROBE_DATA) == 0)
            {
                type = BLECharacteristic.Characteristics.ProbeStatus;
            }
            if (e.Uuid.ToLower().CompareTo(BLE_UUID_SENSOR_CHANNEL) == 0)
            {
                type = BLECharacteristic.Characteristics.Channel;
            }
            if (e.Uuid.ToLower().CompareTo(BLE_UUID_SENSOR_STRUCTURE) == 0)
            {
                type = BLECharacteristic.Characteristics.SensorStructure;
            }
            if (e.Uuid.ToLower().CompareTo(BLE_UUID_SENSOR_VALUES) == 0)
            {
                type = BLECharacteristic.Characteristics.SensorValues;
            }
            if (e.Uuid.ToLower().CompareTo(BLE_UUID_SENSOR_STELS) == 0)
            {
                type = BLECharacteristic.Characteristics.SensorSTELs;
            }
            if (e.Uuid.ToLower().CompareTo(BLE_UUID_COMMAND_EXECUTE) == 0)
            {
                type = BLECharacteristic.Characteristics.CommandExecute;
            }
            if (e.Uuid.ToLower().CompareTo(BLE_UUID_COMMAND_RESPONSE) == 0)
            {
                type = BLECharacteristic.Characteristics.CommandResponse;
            }
            if (e.Uuid.ToLower().CompareTo(BLE_UUID_LOGGER_CONTROL) == 0)
            {
                type = BLECharacteristic.Characteristics.LoggerControl;
            }
            if (e.Uuid.ToLower().CompareTo(BLE_UUID_LOGGER_DATA) == 0)
            {
                type = BLECharacteristic.Characteristics.LoggerData;
            }

            if (type != BLECharacteristic.Characteristics.None)
            {
                BLECharacteristic item = new BLECharacteristic();

                item.Type = type;

                item.CharacteristicID = e.CharacteristicId;
                item.ServiceID = e.ServiceId;
                item.DescriptorID = e.DescriptorId;
                item.Description = e.Description;
                _discovered.Add(item);
            }
        }

        /// <summary>
        /// Reads the first entry of the wanted type that returns data. A null result or an
        /// exception counts as a failure, and the next matching entry is tried; a successful read
        /// resets the failure count. The 16th consecutive failure drops the connection and flags it
        /// dead. Returns null when no entry matches or every read fails.
        /// </summary>
        private byte[] GetDataBytes(BLECharacteristic.Characteristics target)
        {
            try
            {
                for (int i = 0; i < _discovered.Count; i++)
                {
                    {
                        BLECharacteristic tgt = (BLECharacteristic)_discovered[i];
                        if (tgt.Type == target)
                        {
                            try
                            {
                                byte[] bytes = client.ReadValue(tgt.ServiceID, tgt.CharacteristicID, tgt.DescriptorID);
                                if (bytes == null)
                                {
                                    _connectFailCount++;
                                }
                                else
                                {
                                    _connectFailCount = 0;
                                    return bytes;
                                }
                            }
                            catch (Exception ex)
                            {
                                _connectFailCount++;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            if (_connectFailCount > 15)
            {
                _isconnected = false;
                client.Disconnect();
                IsDeadConnection = true;
                CleanUpRequested = true;
            }
            return null;
        }

        /// <summary>
        /// Selects the channel that later structure, value and STEL reads report on.
        /// </summary>
        private bool ChangeChannel(int channel)
        {
            return WriteChannelInt(BLECharacteristic.Characteristics.Channel, channel);
        }
        /// <summary>
        /// Writes a single byte through WriteValue with the descriptor ID to the first
        /// characteristic of the type. Returns false when none is discovered or the write throws.
        /// </summary>
        private bool WriteDataByte(BLECharacteristic.Characteristics target, byte b)
        {
            try
            {
                for (int i = 0; i < _discovered.Count; i++)
                {
                    {
                        BLECharacteristic tgt = (BLECharacteristic)_discovered[i];
                        if (tgt.Type == target)
                        {
                            byte[] bytes = { b };
                            try
                            {
                                client.WriteValue(tgt.ServiceID, tgt.CharacteristicID, tgt.DescriptorID, bytes);

                                return true;
                            }
                            catch (Exception ex)
                            {
                            }
                            return false;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Writes the channel number as ASCII decimal digits to the first Channel characteristic.
        /// For example, 7 becomes {55} and 12 becomes {49, 50}. Channels 0–39 are encoded this way,
        /// and 99 or above is sent as the two digits 99.
        /// </summary>
        private bool WriteChannelInt(BLECharacteristic.Characteristics target, int channel)
        {
            try
            {
                for (int i = 0; i < _discovered.Count; i++)
                {
                    {
                        BLECharacteristic tgt = (BLECharacteristic)_discovered[i];
                        if (tgt.Type == target)
                        {

                            byte[] bytes = new byte[1];
                            if (channel < 10) bytes = new Byte[] { (byte)(channel + 48) };
                            if (channel >= 10 && channel < 20) bytes = new Byte[] { 49, (byte)(channel - 10 + 48) };
                            if (channel >= 20 && channel < 30) bytes = new Byte[] { 50, (byte)(channel - 20 + 48) };
                            if (channel >= 30 && channel < 40) bytes = new Byte[] { 51, (byte)(channel - 30 + 48) };
                            if (channel >= 99)
                            {
                                bytes = new Byte[] { 57, 57 };
                            }

                            try
                            {
                                client.WriteValue(tgt.ServiceID, tgt.CharacteristicID, tgt.DescriptorID, bytes);
                                return true;
                            }
                            catch (Exception ex)
                            {
                            }
                            return false;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Posts the bytes with PostValue, without a descriptor ID, to the first characteristic of
        /// the type. Returns false when none is discovered or the post throws.
        /// </summary>
        private bool WriteBytes(BLECharacteristic.Characteristics target, byte[] bytes)
        {
            try
            {
                for (int i = 0; i < _discovered.Count; i++)
                {
                    {
                        BLECharacteristic tgt = (BLECharacteristic)_discovered[i];
                        if (tgt.Type == target)
                        {
                            try
                            {
                                client.PostValue(tgt.ServiceID, tgt.CharacteristicID, bytes);

                                return true;
                            }
                            catch (Exception ex)
                            {
                            }
                            return false;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Splits a 16-bit value with the high byte first; for example, 0x1234 gives h = 0x12 and l
        /// = 0x34.
        /// </summary>
        void ToBytes(ushort number, out byte h, out byte l)
        {
            h = (byte)(number >> 8);
            l = (byte)(number & 0xFF);

        }
        /// <summary>
        /// The frame is ID high byte, ID low byte and command, followed by twelve zero bytes,
        /// posted to CommandExecute.
        /// </summary>
        private bool SendSimpleCommand(byte command, ushort commandid)
        {
            byte[] one_command = new byte[BLE_SIZE_COMMAND_EXECUTE];
            for (int i = 0; i < BLE_SIZE_COMMAND_EXECUTE; i++)
            {
                one_command[i] = 0;
            }

            ToBytes(commandid, out one_command[0], out one_command[1]);
            one_command[2] = command;
            return WriteBytes(BLECharacteristic.Characteristics.CommandExecute, one_command);

        }
        /// <summary>
        /// Builds a three-byte logger frame of command, control ID and index. The caller supplies
        /// the control ID, for example from GetNextLoggerControlID.
        /// </summary>
        public bool SendSimpleLoggerCommand(byte command, byte commandid, byte index)
        {
            byte[] one_command = new byte[BLE_SIZE_LOGGER_COMMAND];
            one_command[0] = command;
            one_command[1] = commandid;
            one_command[2] = index;
            return WriteBytes(BLECharacteristic.Characteristics.LoggerControl, one_command);
        }
        /// <summary>
        /// Works like SendSimpleCommand but copies the payload after the command byte. Payload
        /// length plus 3 must stay below 15, so 11 bytes fit and 12 return false before any write.
        /// A null payload sends a plain command.
        /// </summary>
        private bool SendCommand(byte command, ushort commandid, byte[] payload)
        {
            byte[] one_command = new byte[BLE_SIZE_COMMAND_EXECUTE];
            for (int i = 0; i < BLE_SIZE_COMMAND_EXECUTE; i++)
            {
                one_command[i] = 0;
            }

            int curr = 0;
            // Arguments are evaluated left to right, so the high byte lands at index 0 and the low
            // byte at 1, leaving curr at 2.
            ToBytes(commandid, out one_command[curr++], out one_command[curr++]);
            one_command[curr++] = command;
            if (payload != null)
            {
                if ((payload.Length + curr) >= BLE_SIZE_COMMAND_EXECUTE)
                    return false;
                for (int j = 0; j < payload.Length; j++)
                    one_command[curr++] = payload[j];
            }
            return WriteBytes(BLECharacteristic.Characteristics.CommandExecute, one_command);

        }

        /// <summary>
        /// Turns each byte into two ASCII decimal digits, tens first; for example, 47 gives {52,
        /// 55}. Only values 0–99 produce two digit characters. The ArrayList holds ints, which are
        /// parsed back into bytes through their strings.
        /// </summary>
        private byte[] BytesToAsciiCharBytes(byte[] input)
        {
            ArrayList arr = new ArrayList();
            for (int i = 0; i < input.Length; i++)
            {
                byte byteOne = (byte)(input[i] / 10);
                byte byteTwo = (byte)(input[i] % 10);
                arr.Add(48 + byteOne);
                arr.Add(48 + byteTwo);
            }
            byte[] ba = new byte[arr.Count];
            for (int i = 0; i < arr.Count; i++)
            {
                ba[i] = byte.Parse(arr[i].ToString());
            }
            return ba;
        }


        /// <summary>
        /// Reads the response characteristic and returns its status byte at index 2, but only when
        /// bytes 0–1 match the most recently issued command ID; otherwise it returns 0. Byte 3
        /// gives a payload length, and lengths 1–15 are copied from index 4 into data even when the
        /// ID does not match.
        /// </summary>
        public byte LookForCommandResponse(out byte[] data)
        {
            data = null;
            ushort commandValue = _commandID;
            byte commandIDHigh = (byte)(commandValue >> 8);
            byte commandIDLow = (byte)(commandValue & 0xFF);

            byte[] response = GetDataBytes(BLECharacteristic.Characteristics.CommandResponse);
            if (response != null && response.Length >= 3)
            {
                int length = response[3];
                if (length > 0 && length <= 15)
                {
                    data = new byte[length];
                    for (int i = 0; i < length; i++)
                        data[i] = response[4 + i];
                }

                if (response[0] == commandIDHigh && response[1] == commandIDLow)
                {
                    return response[2];
                }
            }
            return 0;
        }

        /// <summary>
        /// Succeeds only for a packet of exactly 40 bytes, which it returns as a new array.
        /// </summary>
        public bool GetLoggerData(out byte[] data)
        {
            data = null;
            byte[] response = GetDataBytes(BLECharacteristic.Characteristics.LoggerData);
            if (response != null && response.Length == BLE_SIZE_LOGGER_DATA)
            {
                data = new byte[BLE_SIZE_LOGGER_DATA];
                for (int i = 0; i < BLE_SIZE_LOGGER_DATA; i++)
                    data[i] = response[i];
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts a packet of any length, including zero, as long as the read returned data.
        /// </summary>
        public bool GetChunkLoggerData(out byte[] data)
        {
            data = null;
            byte[] response = GetDataBytes(BLECharacteristic.Characteristics.LoggerData);
            if (response != null)
            {
                int length = response.Length;
                data = new byte[length];
                for (int i = 0; i < length; i++)
                    data[i] = response[i];
                return true;
            }
            return false;
        }


        /// <summary>
        /// Each ping and power-down takes a fresh command ID so LookForCommandResponse can match
        /// its response.
        /// </summary>
        public bool DSIIPing()
        {
            byte command = (byte)BLEControl.BLECommands.DSII_Ping;
            return SendSimpleCommand(command, GetNextCommandID());
        }
        public bool LocalPing()
        {
            byte command = (byte)BLEControl.BLECommands.Local_Ping;
            return SendSimpleCommand(command, GetNextCommandID());
        }
        public bool PowerDown()
        {
            byte command = (byte)BLEControl.BLECommands.Power_Down;
            return SendSimpleCommand(command, GetNextCommandID());
        }

        /// <summary>
        /// Sends the bytes as the payload of a Write_Read_Bytes command. More than 11 bytes returns
        /// false without writing.
        /// </summary>
        public bool ReadBytes(byte[] bytes)
        {

            byte command = (byte)BLEControl.BLECommands.Write_Read_Bytes;
            return SendCommand(command, GetNextCommandID(), bytes);
        }
        /// <summary>
        /// Sends with ID 0 and leaves _commandID unchanged, so LookForCommandResponse still
        /// compares against the previous command.
        /// </summary>
        public bool SetToIdle()
        {

            byte command = (byte)BLEControl.BLECommands.Set_To_Idle;
            return SendSimpleCommand(command, 0);
        }
        /// <summary>
        /// For channel ≥ 0, first writes the channel number. It then waits 5 ms and polls the
        /// target for up to 1.5 s until a packet for that channel parses. A null read, a wrong
        /// length or an exception returns false at once, while a packet for another channel
        /// triggers another read. Probe status ignores the channel. Values and STELs need a
        /// structure record already stored for the channel.
        /// </summary>
        public bool GetData(BLECharacteristic.Characteristics target, int channel, out BLEDataSet data)
        {
            data = null;
            try
            {
                bool timedout = false;
                DateTime start = DateTime.UtcNow;
                if (_isconnected == false) return false;

                if (channel >= 0)
                {
                    ChangeChannel(channel);
                }
                Thread.Sleep(5);
                do
                {
                    byte[] bytes = GetDataBytes(target);
                    if (bytes == null)
                    {
                        return false;
                    }
                    if (target == BLECharacteristic.Characteristics.ProbeStatus)
                    {
                        if (bytes.Length != PROBESTATUSBYTELEN) return false;
                        lock (_lock)
                        {
                            if (ProbeDataSet == null)
                                ProbeDataSet = new BLEDataSet();
                            // Byte 0 holds the serial prefix in its low 5 bits and the model in
                            // its top 3; for example, 0x43 gives prefix 3 and model 2. Bytes 1–2
                            // carry the postfix high byte first and are reversed for BitConverter
                            // on a little-endian host.
                            ProbeDataSet.ProbeSerialPrefix = bytes[0] & 0b00011111;
                            int model = bytes[0] >> 5;
                            ProbeDataSet.Model = model;
                            byte[] b2 = { bytes[2], bytes[1] };
                            ProbeDataSet.ProbeSerialPostFix = BitConverter.ToUInt16(b2, 0);

                            // Only a status packet read while SerialNumber is invalid sets it.
                            // Later packets update ProbeDataSet but leave SerialNumber as it is.
                            if (SerialNumber.IsValid() == false)
                            {
                                SerialNumber = new ProbeSerialNumber(ProbeDataSet.ProbeSerialPrefix, ProbeDataSet.ProbeSerialPostFix);
                            }

                            ProbeDataSet.ProbeStatus = bytes[3];
                            ProbeDataSet.BatteryStatus = bytes[4];
                            ProbeDataSet.NumSensors = bytes[5];

                            // Bytes 6–9 hold the uptime in seconds, high byte first. They are
                            // reversed the same way and read as a signed 32-bit value.
                            byte[] b4 = { bytes[9], bytes[8], bytes[7], bytes[6] };
                            ProbeDataSet.ProbeUpTime_Seconds = (ulong)BitConverter.ToInt32(b4, 0);

                            // The caller gets a new BLEDataSet constructed from ProbeDataSet, not
                            // ProbeDataSet itself.
                            data = new BLEDataSet(ProbeDataSet);

                        }
                        return true;
                    }
                    if (target == BLECharacteristic.Characteristics.SensorStructure)
                    {
                        if (bytes.Length != SENSORDATABYTELEN) return false;
                        // The low 6 bits of byte 0 give the channel; for example, 0x45 gives 5.
                        // With channel -1 no packet can match, so the call polls until the 1.5 s
                        // timeout.
                        int chantemp = bytes[0] & 0b00111111;
                        if (chantemp == channel)
                        {
                            // The gateway serial in bytes 5–8 and the sensor code in bytes 1–2 are
                            // high byte first; byte 3 is the unit and byte 4 the status. The
                            // record is stored per channel so later value and STEL reads can fill
                            // it in.
                            byte[] b4 = { bytes[8], bytes[7], bytes[6], bytes[5] };
                            byte[] b2 = { bytes[2], bytes[1] };
                            data = new BLEDataSet(ProbeDataSet);
                            data.Channel = bytes[0] & 0b00111111;
                            data.GWSerialNum = BitConverter.ToUInt32(b4, 0);
                            data.Unit = bytes[3];
                            data.Sensor = BitConverter.ToUInt16(b2, 0);
                            data.Status = bytes[4];
                            StoreForLater(channel, data);
                            return true;
                        }
                    }
                    if (target == BLECharacteristic.Characteristics.SensorValues)
                    {
                        if (bytes.Length != SENSORVALUEBYTELEN) return false;

                        int chantemp = bytes[0] & 0b00111111;
                        // Bit 7 of byte 0 flags a button press. It is latched even when the packet
                        // is for another channel.
                        int buttonpushed = bytes[0] & 0b10000000;
                        {
                            if(buttonpushed>0)
                            {
                                _buttonpush = true;
                            }
                            if (chantemp == channel)
                            {
                                // Updates the stored structure record in place. If this channel
                                // has no stored record, the loop keeps polling until the timeout.
                                data = GetChannelData(channel);
                                if (data != null)
                                {


                                    // Reads the float from bytes 1–4 in host byte order, without
                                    // the reversal used for the other fields.
                                    data.Value = BitConverter.ToSingle(bytes, 1);
                                    StoreForLater(channel, data);
                                    return true;
                                }
                            }
                        }
                    }
                    if (target == BLECharacteristic.Characteristics.SensorSTELs)
                    {
                        if (bytes.Length != SENSORVALUEBYTELEN) return false;
                        int chantemp = bytes[0] & 0b00111111;
                        if (chantemp == channel)
                        {
                            // Byte 1 is the sample count, stored alongside the STEL.
                            int samples = bytes[1];
                            data = GetChannelData(channel);
                            if (data != null)
                            {


                                data.STEL = BitConverter.ToSingle(bytes, 2);
                                data.Samples = samples;
                                StoreForLater(channel, data);
                                return true;
                            }
                        }
                    }
                    // Only packets that did not complete a read reach this point. After 1500 ms
                    // the loop ends and the call returns false.
                    TimeSpan duration = DateTime.UtcNow - start;
                    if (duration.TotalMilliseconds > 1500)
                        timedout = true;
                } while (timedout == false);
            }
            catch(Exception ex)
            {
            }
            return false;
        }


        /// <summary>
        /// Ignores null data and channels outside 0–29.
        /// </summary>
        private void StoreForLater(int channel, BLEDataSet data)
        {
            if (data == null) return;
            if (channel >= 0 && channel < MAXBLECHANNELS)
            {
                lock (_lock)
                {
                    ChannelDataSet[channel] = data;
                }
            }
        }
        /// <summary>
        /// Returns the stored record itself, or null for an empty slot or an out-of-range channel.
        /// GetData modifies the returned record directly.
        /// </summary>
        public BLEDataSet GetChannelData(int channel)
        {
            if (channel >= 0 && channel < MAXBLECHANNELS)
            {
                lock (_lock)
                {
                    return ChannelDataSet[channel];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the device is connected, StructuredDiscovered is set and at least
        /// five characteristics are known. It also returns null when no status packet has been
        /// parsed or anything throws. Otherwise it builds the probe fields from ProbeDataSet, plus
        /// one sensor entry per stored channel below NumSensors, all under _lock.
        /// </summary>
        public BLEJson GenerateJSON()
        {
            if(IsConnected==false) return null;
            if (StructuredDiscovered == false) return null;
            if (HasDiscoveredDSIIProbe == false) return null;

            try
            {
                lock (_lock)
                {
                    if (ProbeDataSet == null)
                       return null;
                    BLEJson json = new BLEJson();
                    json.battery = ProbeDataSet.GetBatteryStatus();
                    json.serialNumber = ProbeDataSet.FormatSerialNumber();
                    json.stationID = "";
                    json.model = ProbeDataSet.ModelString();
                    // Round-trip ISO 8601 UTC time of building this snapshot, not of the readings.
                    json.timeStamp = DateTime.UtcNow.ToString("o");
                    json.status = ProbeDataSet.GetProbeStatus();
                    json.uptime = ProbeDataSet.ProbeUpTime_Seconds.ToString();
                    // A probe that reports zero sensors clears StructuredDiscovered, so later
                    // calls return null until the flag is set again.
                    if (ProbeDataSet.NumSensors == 0)
                        StructuredDiscovered = false;
                    // The button latch is read once, which clears it, and the same flag goes on
                    // every sensor entry.
                    bool button = IsButtonPushed;
                    // Channels without a stored record are skipped, so the list can be shorter
                    // than NumSensors.
                    for (int i = 0; i < ProbeDataSet.NumSensors; i++)
                    {
                        BLEDataSet? data = GetChannelData(i);
                        if (data != null)
                        {
                            BLEJsonSensor sensor = new BLEJsonSensor();
                            sensor.id = data.GWSerialNum;
                            sensor.sensor = data.SensorName();
                            sensor.unit = data.UnitName();
                            sensor.unitCode = data.Unit;
                            sensor.code = data.Sensor;
                            sensor.value = data.Value;
                            sensor.status = data.Status;
                            sensor.auxbutton = button;
                            json.data.Add(sensor);
                        }
                    }
                    return json;
                }
            }
            catch
            {
                return null;
            }

        }


    }
}
