using System;
using System.Threading;
using System.Collections.Generic;

//ADD NUGET PACKAGE Newtonsoft.Json
using Newtonsoft.Json;

namespace com.PrineRex.Shared.BLECore
{
	/// <summary>
	/// Owns a fixed-size pool of DSIIBLE links on one worker thread; public methods only set
	/// command fields or read snapshots, and the worker loop does the actual sending, polling and
	/// cleanup.
	/// </summary>
	public class DSII_BLEManager
	{
		public const int TIMEOUTMINS = 5;
		/// <summary>
		/// The pool size: the worker creates this many DSIIBLE objects at start and only adds while
		/// the count is below it, and each cleanup removes one and adds one, so the count stays at
		/// this value.
		/// </summary>
		public const int NUMPROBESTOLOOKFOR = 3;

		//communication characters
		public const int ACK = 6;
		public const int NAK = 21;
		/// <summary>
		/// A reply of this type carries data; the worker maps it to ACKnDATA and copies its
		/// payload.
		/// </summary>
		const int STX = 2;

		//create a property to get the version of the BLEManager
		public const float BLEManagerVersion = 1.2f;

		public float GetBLEManagerVersion()
		{
			return BLEManagerVersion;
		}

		public string GetBLEManagerVersionString()
		{
			return BLEManagerVersion.ToString();
		}//GetBLEManagerVersionString


		//list of Device Objects
		public List<DSIIBLE> _devices = new List<DSIIBLE>();

		//thread'ing things
		Thread _workerthread;
		bool _threadrunning = false;
		//list of found IDs
		BLEFoundIDS _foundIDs = new BLEFoundIDS();

		//lock to protect shared state
		object _lock = new object();

		bool _isSimulated = false;

		//reset the connected device list every once in a while
		int _connectedDeviceListReset = 50;

		//command control and processing
		enum CommandMode
		{
			Idle,
			Sending,
			WaitingForResponse,
			ResponseReceived
		}
		/// <summary>
		/// Cycles Idle -&gt; Sending -&gt; WaitingForResponse -&gt; ResponseReceived -&gt; Idle.
		/// While it is not Idle the worker skips JSON generation, so TheJSON keeps its last value.
		/// </summary>
		CommandMode _commandMode = CommandMode.Idle;
		public enum OutboundCommandType : int { None = 0, LocalPing, DSIIPing, PowerDown, ReadBytes, WriteBytes };
		OutboundCommandType _outboundCommand = OutboundCommandType.None;

		byte[] _commandPayload = null;
		byte[] _ResponsePayload = null;
		/// <summary>
		/// Matched against FoundServerID, not the serial number, so a command goes to the link that
		/// was connected when the command was set.
		/// </summary>
		string _CommandServerID = "";

		public enum CommandResponseType { None = 0, NAK, ACK, ACKnDATA, Timeout, Error };
		CommandResponseType _CommandResponse = CommandResponseType.None;

		/// <summary>
		/// Set in DoExecuteCommand; the 8100 ms response timeout is measured from here.
		/// </summary>
		DateTime _commandSentAt = DateTime.Now;

		/// <summary>
		/// Reset by ResetSearching; after TIMEOUTMINS from here, the worker stops searching and
		/// drops links that never fully connected.
		/// </summary>
		DateTime _started = DateTime.UtcNow;

		public DSII_BLEManager()
		{
			ThreadStatus = ThreadStatusTypes.Stopped;
			TheJSON = "";
			TheConnectedDeviceList = "";
		}//DSII_BLEManager

		public string TheConnectedDeviceList { get; set; }

		public string TheJSON { get; set; }

		public string GetThreadSafeConnectedList()
		{
			// Reads under the same lock the worker uses when appending to the list, so a caller
			// never sees a half-built string.
			lock (_lock)
			{
				string Result = TheConnectedDeviceList;
				// A newline is added only when the list is non-empty, so an empty list stays "".
				if (Result.Length > 0) Result += "\n";
				return Result;
			}
		}//GetThreadSafeConnectedList

		public string GetThreadSafeJSON()
		{
			//this will generate TheJSON
			if (_isSimulated)
			{
				// In simulation each call advances the fake values one step, so how often this is
				// polled sets how fast the simulated readings rise.
				lock (_lock)
				{
					GeneratedSimulatedJSON();
				}
			}//_simulated

			lock (_lock)
			{
				return TheJSON;
			}
		}//GetThreadSafeJSON

		public void Stop()
		{
			// Only clears the flag; the worker finishes its current pass before it exits and sets
			// ThreadStatus to Stopped.
			_threadrunning = false;
		}


		public ThreadStatusTypes ThreadStatus { get; set; }


		public void SetOutboundCommand(OutboundCommandType c, string serverID)
		{
			//send a command to the device server
			_CommandServerID = serverID;
			_outboundCommand = c;
			_commandMode = CommandMode.Sending;
			_CommandResponse = CommandResponseType.None;

			//if the search is on, move out of that mode and into running mode
			if (ThreadStatus == ThreadStatusTypes.Searching) ThreadStatus = ThreadStatusTypes.Running;
		}//SetOutboundCommand


		//which operating mode is the thread in?
		public enum ThreadStatusTypes : int { Stopped = 0, Searching, Running, Error };

		public CommandResponseType CommandResponse { get { return _CommandResponse; } }

		public void Start()
		{
			// Calling Start twice would launch a second worker on the same device list.
			_workerthread = new Thread(WorkerThread);
			_threadrunning = true;
			_workerthread.Start();
		}//Start

		//simulate probe data for GUI or API work
		public void StartSimulation()
		{
			// Only changes what GetThreadSafeJSON returns; the worker and real links keep running.
			_isSimulated = true;
		}//



		void WorkerThread()
		{
			// Keyed by FoundServerID: loopcounts holds each link's position in its query array,
			// queryarrays holds that array, built once per server ID.
			System.Collections.Hashtable loopcounts = new System.Collections.Hashtable();
			System.Collections.Hashtable queryarrays = new System.Collections.Hashtable();
			//create a specified number of device structures, that will last the app lifetime
			for (int i = 0; i < NUMPROBESTOLOOKFOR; i++)
			{
				// Passing _foundIDs by ref gives every link the same found-ID list, so two links
				// should not take the same server.
				_devices.Add(new DSIIBLE(ref _foundIDs));
			}

			//the first device will look for a server, after that, 
			//every disconnection will trigger it again, and each
			//successful connect to a server will create a new device entry
			_devices[0].FindDSIIProbe();

			ThreadStatus = ThreadStatusTypes.Searching;

			//used to limit options for data query
			DateTime lastRefreshSensorcodeQuery = DateTime.UtcNow;
			DateTime lastRefreshAll = DateTime.UtcNow;

			//do some testing on data retrieval
			DateTime timeLastDataRequest = DateTime.Now;
			double totalSeconds = 0.0;
			int totalCount = 0;

			// Only readings with this sensor code go into the timing statistics below.
			int lastReportedValueCode = 177;//177 is the sensor code for temperature USA
			DateTime timeLastChangeReport = DateTime.Now;
			double totalSeconds2 = 0.0;
			int totalCount2 = 0;
			double mintime = double.MaxValue, maxtime = double.MinValue;

			DateTime lastUniqueReport = DateTime.Now;
			double totalSecondsUnique = 0.0;
			int totalCountUnique = 0;
			double lastUniqueValue = 0.0;
			double firstUniqueValue = 0.0;
			DateTime resetTotalsStamp = DateTime.MinValue;
			int lastConnectedCount = 0;
			do
			{
				bool requestCleanUp = false;
				try
				{
					//see if we need to spawn another probe server to search for a sensor
					if (ThreadStatus == ThreadStatusTypes.Searching)
					{
						// While searching, refills the pool if cleanup or an error left it short.
						if (_devices.Count < NUMPROBESTOLOOKFOR)
						{
							//this creates another device object
							DSIIBLE NewProbe = new DSIIBLE(ref _foundIDs);
							//add a new probe server to look for a sensor connection
							_devices.Add(NewProbe);
							//dont start the search, until later
						}
					}//Searching for a sensor connection


					//this needs to run every turn
					foreach (DSIIBLE d in _devices)
					{
						// A link counts as a probe only once all three flags are true; until then
						// it is skipped for data and JSON.
						if ((d.IsDiscoverable) && (d.IsConnected) && (d.HasDiscoveredDSIIProbe))
						{
							//a probe has been found, start the next unconnected device searching
							if (ThreadStatus == ThreadStatusTypes.Searching)
							{
								foreach (DSIIBLE other in _devices)
								{
									// Starts just one idle link per connected probe on each pass,
									// so searches are staggered.
									if (other.IsConnected == false)
									{
										other.FindDSIIProbe();
										break;
									}
								}
							}//searching

							//find sensor structure data, once per probe
							if (d.StructuredDiscovered == false)
							{
								//if we havent fully discovered the structure, get that
								PrineRex.Shared.BLECore.BLEDataSet ds;
								if (d.GetData(BLECharacteristic.Characteristics.ProbeStatus, -1, out ds))
								{
									int ns = ds.NumSensors;
									// A count of zero is not stored, so NumberOfSensors keeps its
									// old value and the structure is asked for again next pass.
									if (ns > 0) d.NumberOfSensors = ns;
									bool error = false;
									for (int i = 0; i < ns; i++)
									{
										if (!d.GetData(BLECharacteristic.Characteristics.SensorStructure, i, out ds))
										{
											//couldnt get the data
											//try one more time before failing
											Thread.Sleep(50);
											// One retry after 50 ms; a second failure leaves
											// StructuredDiscovered false, so the whole structure
											// is fetched again next pass.
											if (!d.GetData(BLECharacteristic.Characteristics.SensorStructure, i, out ds)) error = true;
										}
									}//ns processing
									if ((error == false) && (ns > 0)) d.StructuredDiscovered = true;
								}//probe  status data available
							}//discovered all structure
						}//connected probe

						//if this device has lost a connection, re-initiate a search
						if (d.IsDeadConnection)
						{
							d.CleanUpRequested = true;
						}

						// Cleanup is postponed until after this loop, because removing items from
						// _devices during the foreach would throw.
						if (d.CleanUpRequested) requestCleanUp = true;
					}//find sensor structure

					//check for connection on all devices, if very few/none are connected, restart the search
					//limit this to AFTER a few minutes of no-connects
					if (ThreadStatus == ThreadStatusTypes.Searching)
					{
						//if we havent connected in 5 minutes, or we are trying to send a command, restart
						if ((((DateTime.UtcNow - _started).TotalMinutes) > TIMEOUTMINS) || (_commandMode != CommandMode.Idle))
						{
							//if nothing is connected, restart the search
							foreach (DSIIBLE d in _devices)
							{
								//if nothing has fully connected, shut it all down, start over
								if ((d.IsConnected == false) || (d.HasDiscoveredDSIIProbe == false) || (d.StructuredDiscovered == false))
								{
									d.ShutDown();
									d.IsDiscoverable = false;
								}
								else
								{
									d.StopSearching();
								}
							}
							ThreadStatus = ThreadStatusTypes.Running;
							// Restarts the timing totals so search-time gaps do not skew the
							// running average.
							totalSeconds = 0.0;
							totalCount = 0;
						}
					}

					//normal update
					if ((ThreadStatus == ThreadStatusTypes.Running) || (ThreadStatus == ThreadStatusTypes.Searching))
					{
						//how often do we have to refresh the sensor codes
						bool refreshSensorcodeQuery = false;
						if (DateTime.UtcNow > lastRefreshSensorcodeQuery)
						{
							refreshSensorcodeQuery = true;
							// The first pass runs at once because the start time has already
							// passed; after that it runs at most once a minute.
							lastRefreshSensorcodeQuery = DateTime.UtcNow.AddMinutes(1);
						}

						//how often do we have to complete the sensor code query
						bool refreshAll = false;
						if (DateTime.UtcNow > lastRefreshAll)
						{
							refreshAll = true;
							// This stamp is always in the past by the next pass, so refreshAll is
							// true on nearly every pass.
							lastRefreshAll = DateTime.UtcNow;
						}


						if (_commandMode == CommandMode.Idle)
						{
							//Create Master JSON structure
							BLEMasterJson Master = new BLEMasterJson();
							Master.dataSource = "BLE";
							switch (ThreadStatus)
							{
								case ThreadStatusTypes.Error: Master.threadStatus = "Error"; break;
								case ThreadStatusTypes.Running: Master.threadStatus = "Running"; break;
								case ThreadStatusTypes.Searching: Master.threadStatus = "Searching"; break;
								case ThreadStatusTypes.Stopped: Master.threadStatus = "Stopped"; break;
							}//ThreadStatus Selection

							//every time thru, sort the list, this should put all the discoverable
							//devices at the beginning of the list, which will allow easier
							//walking of the list only along the discoverable devices
							if (_devices.Count > 1) _devices.Sort();

							//numbe of connected devices
							int connectedcount = 0;
							foreach (DSIIBLE d in _devices)
							{
								if ((d != null) && (d.IsConnected)) connectedcount++;
								// A dead link is subtracted even when IsConnected is true, so it
								// does not add to the count.
								if ((d != null) && (d.IsDeadConnection)) connectedcount--;
							}//devices

							// A drop in the count from the last pass marks every unconnected or
							// dead link for cleanup in one go.
							if (connectedcount < lastConnectedCount)
							{
								//someone died along the way, clean them all up
								foreach (DSIIBLE d in _devices)
								{
									if ((d != null) && (d.IsConnected == false)) d.CleanUpRequested = true;
									if ((d != null) && (d.IsDeadConnection)) d.CleanUpRequested = true;
								}
								requestCleanUp = true;
							}

							lastConnectedCount = connectedcount;

							//we dont check this too often since its a fixed value
							_connectedDeviceListReset--;
							// Every 51 idle passes the list is cleared and then rebuilt from the
							// links still connected, so disconnected probes drop off.
							if (_connectedDeviceListReset < 0)
							{
								TheConnectedDeviceList = "";
								_connectedDeviceListReset = 50;
							}

							foreach (DSIIBLE d in _devices)
							{
								//have we seen this device before
								// The id is read once: a searching link's id is set by its
								// discovery callback on another thread, between these lines.
								string serverid = d.FoundServerID;
								if (loopcounts.ContainsKey(serverid) == false)
								{
									loopcounts.Add(serverid, 0);
								}
								int LoopCounter = (int)loopcounts[serverid];

								if ((d.IsConnected) && (d.HasDiscoveredDSIIProbe) && (d.StructuredDiscovered))
								{
									//add this serial number to the connected device list
									lock (_lock)
									{
										// A Contains check on the joined text keeps each serial
										// from being added twice, but a serial that is a substring
										// of another one would also be skipped.
										if (TheConnectedDeviceList.Contains(d.SerialNumber.Formatted()) == false)
										{
											if (TheConnectedDeviceList.Length != 0) TheConnectedDeviceList += ", ";
											TheConnectedDeviceList += d.SerialNumber.Formatted();
										}
									}//lock

									//construct a single json string for each connected device
									BLEDataSet buffer;
									//refresh the connection, how long has it been since last data update?
									if (refreshSensorcodeQuery)
									{
										//walk through probe server and refresh status
										d.GetData(BLECharacteristic.Characteristics.ProbeStatus, -1, out buffer);
									}//


									if (refreshAll)
									{
										//perf-test the data retrieval
										DateTime loopstart = DateTime.Now;
										//create a new query array table

										if (!queryarrays.ContainsKey(d.FoundServerID))
										{
											// Built once per server ID and never rebuilt, so a
											// probe whose sensor layout changes keeps its old
											// array.
											int[] q = d.CreateChannelQueryArrayV2();
											queryarrays.Add(d.FoundServerID, q);
										}
										int[] QueryArray = (int[])queryarrays[d.FoundServerID];

										//not sure which one we are going to get this time, makes it easier to control
										LoopCounter++;
										// Moves one channel forward on each pass and wraps; with a
										// 5-entry array the index runs 1,2,3,4,0,1...
										if (LoopCounter >= QueryArray.Length) LoopCounter = 0;
										loopcounts[d.FoundServerID] = LoopCounter;

										int QueryIndex = QueryArray[LoopCounter];

										//every four data pulls, check the query performance
										if ((LoopCounter % 4) == 0)
										{
											var diff = DateTime.Now - timeLastDataRequest;
											timeLastDataRequest = DateTime.Now;
											totalSeconds += diff.TotalSeconds;
											totalCount += 1;

											if (totalCount > 0)
											{
												if (ThreadStatus == ThreadStatusTypes.Running)
												{
													//must be other stuff going on during a discovery
													//mean off 100-300ms right now (average)
													//sweeps of all channels runs at 4.4-7.0 seconds
													double mean = totalSeconds / totalCount;
												}
											}
										}//every four data pulls

										//pull the data
										if (d.GetData(BLECharacteristic.Characteristics.SensorValues, QueryIndex, out buffer))
										{
											//what was the elapsed time?
											TimeSpan response = DateTime.Now - loopstart;
										}


										//test if the data value changes
										try
										{
											//specific sensor
											if ((buffer != null) && (buffer.Sensor == lastReportedValueCode))
											{

												//time since last data request
												var diff = DateTime.Now - timeLastChangeReport;
												timeLastChangeReport = DateTime.Now;

												double thisvalue = buffer.Value;
												// Compares floats exactly, so even a tiny change
												// counts as a new value.
												if (thisvalue != lastUniqueValue)
												{
													//time since the last unique
													TimeSpan diff2 = DateTime.Now - lastUniqueReport;
													lastUniqueReport = DateTime.Now;

													//must be other stuff going on during a discovery
													//mean off 100-300ms right now (average)
													//sweeps of all channels runs at 4.4-7.0 seconds

													if (ThreadStatus == ThreadStatusTypes.Running)
													{
														totalSecondsUnique += diff2.TotalSeconds;
														totalCountUnique += 1;

														double mean = totalSecondsUnique / totalCountUnique;
														//mean = 2.30 (after purge started)
														if (totalCountUnique > 50)
														{
															int x = 0;
														}
													}

												}//different value than last one
												lastUniqueValue = thisvalue;

												//specifically from one channel
												if (ThreadStatus == ThreadStatusTypes.Running)
												{
													totalSeconds2 += diff.TotalSeconds;
													totalCount2 += 1;
													if (diff.TotalSeconds < mintime) mintime = diff.TotalSeconds;
													if (diff.TotalSeconds > maxtime) maxtime = diff.TotalSeconds;
													double mean = totalSeconds2 / totalCount2;
													//response time from a single channel
													//mean = 0.57 (22%)

													//test the unique outputs
													//every two minutes, to prevent discovery overlap
													if (resetTotalsStamp == DateTime.MinValue)
													{
														resetTotalsStamp = DateTime.Now;

														//reset the unique  numbers
														lastUniqueReport = DateTime.Now;
														totalSecondsUnique = 0.0;
														totalCountUnique = 0;
													}

													TimeSpan diff3 = DateTime.Now - resetTotalsStamp;
													if (diff3.TotalSeconds > 120)
													{
														mean = totalSeconds2 / totalCount2;

														mean = totalSecondsUnique / totalCountUnique;

														int x = 0;
													}

												}//not discovery
											}
										}
										catch
										{

										}
									}

									//get the data every time thru the loop
									BLEJson json = d.GenerateJSON();
									Master.devices.Add(json);
								}
								else
								{
									//must be other stuff going on during a discovery
									//mean off 100-300ms right now (average)
									//sweeps of all channels runs at 15+ seconds

								}//important data not yet available
							}//next device

							//construct json from master
							lock (_lock)
							{
								// The whole snapshot is replaced at once under the lock, so
								// readers see either the old one or the new one.
								TheJSON = Newtonsoft.Json.JsonConvert.SerializeObject(Master);
							}

						}//idle

						if (_commandMode == CommandMode.ResponseReceived)
						{
							// ResponseReceived lasts one pass, giving CommandAndResponse time to
							// read the result before JSON output starts again.
							_commandMode = CommandMode.Idle;
						}

					}//running mode


					//did we receive a request to send a command to the device
					if ((_commandMode == CommandMode.Sending) && (_outboundCommand != OutboundCommandType.None))
					{
						foreach (DSIIBLE d in _devices)
						{
							//look for the one sevice, that most recently found a server
							if (d.FoundServerID.CompareTo(_CommandServerID) == 0)
							{
								if (DoExecuteCommand(d, _outboundCommand, _commandPayload))
								{
									_commandMode = CommandMode.WaitingForResponse;
								}
								else
								{
									// If the send fails, the mode goes back to Idle but the
									// response stays None, so CommandAndResponse waits out its own
									// timeout.
									_commandMode = CommandMode.Idle;
								}
							}
						}//

					}//was something requested

					if (_commandMode == CommandMode.WaitingForResponse)
					{
						//check for a received response
						foreach (DSIIBLE d in _devices)
						{
							//look for the one sevice, that most recently found a server
							if (d.FoundServerID.CompareTo(_CommandServerID) == 0)
							{
								byte responsecode;
								responsecode = d.LookForCommandResponse(out byte[] payload);
								if (responsecode != 0)
								{
									//KeepAlive request response
									_CommandResponse = CommandResponseType.Error;
									if (responsecode == ACK) _CommandResponse = CommandResponseType.ACK;
									if (responsecode == NAK) _CommandResponse = CommandResponseType.NAK;
									if (responsecode == STX)
									{
										_CommandResponse = CommandResponseType.ACKnDATA;
										// Copied only when there is 1 to 31 bytes; otherwise
										// ACKnDATA is reported with the previous or null
										// _ResponsePayload.
										if ((payload != null) && (payload.Length > 0) && (payload.Length < 32))
										{
											_ResponsePayload = new byte[payload.Length];
											for (int i = 0; i < payload.Length; i++) _ResponsePayload[i] = payload[i];
										}
									}

									if (_CommandResponse != CommandResponseType.Error)
									{
										_commandMode = CommandMode.ResponseReceived;
										//set the probe struct back to ready to send/receive
										d.SetToIdle();
										break;
									}
								}//got a response from the device

								TimeSpan difference = DateTime.Now - _commandSentAt;
								// Gives up about 8.1 s after sending, which is inside the 10 s
								// poll limit in CommandAndResponse.
								if (difference.TotalMilliseconds > 8100.0)
								{
									_commandMode = CommandMode.ResponseReceived;
									//still waiting, timeout
									_CommandResponse = CommandResponseType.Timeout;
									//set the probe struct back to ready to send/receive
									d.SetToIdle();
									break;
								}

							}//look for right device ID
						}//run thru device list

					}//need to look for response

					//clean up a disconnected device
					//special while loop, remove all dead devices
					bool Cleanedup = false;
					int CleanCount = 0;  // If something goes wrong, this prevents from spinning.
					// Handles up to nine links per pass, so a flag that never clears cannot hang
					// the worker.
					while (requestCleanUp && (++CleanCount < 10))
					{
						Cleanedup = true;
						int Index = -1;
						// Find the last device to clean up.
						for (int i = 0; i < _devices.Count; i++)
						{
							// Keeps the highest matching index, so removing it does not shift the
							// positions of lower links that are still to be checked.
							if (_devices[i].CleanUpRequested)
								Index = i;
						}
						if (Index < 0 || Index >= _devices.Count)
						{
							// No valid index found
							requestCleanUp = false;
						}
						else
						{
							try
							{
								// Remove the GUID from the list
								_foundIDs.RemoveID(_devices[Index].FoundServerID);
								// Remove from the device list
								_devices.RemoveAt(Index);
								// Create a new device structure 
								DSIIBLE NewProbe = new DSIIBLE(ref _foundIDs);
								// Add to the list
								_devices.Add(NewProbe);
								// The new link searches at once, since ResetSearching below only
								// starts links that are not connected.
								NewProbe.FindDSIIProbe();
							}
							catch (Exception)
							{
								int x = 0;
							}
						}
					}//cleanup required

					// Any cleanup puts the manager back in search mode and restarts the
					// TIMEOUTMINS clock.
					if(Cleanedup) ResetSearching();

				}
				catch
				{
					// Any unhandled error stops the worker for good; it is not restarted
					// automatically.
					_threadrunning = false;
				}
			}
			while (_threadrunning);

			ThreadStatus = ThreadStatusTypes.Stopped;
		}//WorkerThread


		public void ResetSearching()
		{
			//restart the searching
			ThreadStatus = ThreadStatusTypes.Searching;
			// Restarting this clock gives the new search a full TIMEOUTMINS before unconnected
			// links are shut down.
			_started = DateTime.UtcNow;
			lock (_lock)
			{
				TheConnectedDeviceList = "";
			}
			foreach (DSIIBLE d in _devices)
			{
				//dont stop connected devices, just start searching the other ones
				if (d.IsConnected == false)
				{
					d.FindDSIIProbe();
				}
			}
		}


		/// <summary>
		/// Callers already hold _lock; taking it again below is allowed because C# monitors are
		/// re-entrant.
		/// </summary>
		public void GeneratedSimulatedJSON()
		{
			//build up some fake data in the BLEMasterJSon structure
			if (_simdata == null)
			{
				//create a blemasterjson
				_simstartedat = DateTime.UtcNow;

				_simdata = new BLEMasterJson();
				_simdata.dataSource = "BLE";
				_simdata.threadStatus = "Running";

				//build up 2 devices
				BLEJson device = new BLEJson();
				device.battery = "OK";
				device.comID = "-1";
				device.generator = "DSII";
				device.serialNumber = "09-1901";
				device.stationID = "Test1";
				device.status = "OK";
				device.version = 1.0f;
				device.token = "";
				device.timeStamp = DateTime.UtcNow.ToString("o");

				BLEJsonSensor sensor = new BLEJsonSensor();
				//three sensors to a device
				sensor.code = 0;
				sensor.sensor = "TEMP";
				sensor.unit = "C";
				sensor.unitCode = 0;
				sensor.id = 19001;
				device.data.Add(sensor);

				sensor = new BLEJsonSensor();
				sensor.code = 1;
				sensor.sensor = "RH";
				sensor.unit = "%RH";
				sensor.unitCode = 3;
				sensor.id = 19001;
				device.data.Add(sensor);

				sensor = new BLEJsonSensor();
				sensor.code = 3;
				sensor.sensor = "CO";
				sensor.unit = "ppm";
				sensor.unitCode = 4;
				sensor.id = 19002;
				device.data.Add(sensor);

				_simdata.devices.Add(device);

				//second device
				device = new BLEJson();
				device.battery = "LOW";
				device.comID = "-1";
				device.generator = "DSII";
				device.serialNumber = "09-1902";
				device.stationID = "Test2";
				device.status = "OK";
				device.version = 1.0f;
				device.token = "";
				device.timeStamp = DateTime.UtcNow.ToString("o");

				sensor = new BLEJsonSensor();
				//three sensors to a device
				sensor.code = 0;
				sensor.sensor = "TEMP";
				sensor.unit = "C";
				sensor.unitCode = 0;
				sensor.id = 19003;
				device.data.Add(sensor);

				sensor = new BLEJsonSensor();
				sensor.code = 1;
				sensor.sensor = "RH";
				sensor.unit = "%RH";
				sensor.unitCode = 3;
				sensor.id = 19003;
				device.data.Add(sensor);

				sensor = new BLEJsonSensor();
				sensor.code = 4;
				sensor.sensor = "CO2";
				sensor.unit = "ppm";
				sensor.unitCode = 4;
				sensor.id = 19004;
				device.data.Add(sensor);

				_simdata.devices.Add(device);
			}//create simulated data first time this is called

			//just inject new data values every time
			if (_simdata != null)
			{
				//get the current uptime
				TimeSpan uptime = DateTime.UtcNow - _simstartedat;

				//modify the timestamps
				_simdata.devices[0].timeStamp = DateTime.UtcNow.ToString("o");
				_simdata.devices[1].timeStamp = DateTime.UtcNow.ToString("o");
				_simdata.devices[0].uptime = uptime.TotalSeconds.ToString();
				_simdata.devices[1].uptime = uptime.TotalSeconds.ToString();

				//just update the value of each sensor
				_simdata.devices[0].data[0].value = _simtemp;
				_simdata.devices[0].data[1].value = _simrh;
				_simdata.devices[1].data[0].value = _simtemp;
				_simdata.devices[1].data[1].value = _simrh;
				_simdata.devices[0].data[2].value = _simco;
				_simdata.devices[1].data[2].value = _simco2;

				// Each call moves the values on by a fixed step, e.g. temperature 20.0 then 20.021
				// then 20.042.
				_simco2 += 1f;
				_simco += 0.01f;
				_simrh += 0.002f;
				_simtemp += 0.021f;

				lock (_lock)
				{
					TheJSON = Newtonsoft.Json.JsonConvert.SerializeObject(_simdata);
				}

			}//simdata available

		}//GeneratedSimulatedJSON


		float _simtemp = 20.0f;
		float _simrh = 11.0f;
		float _simco = 0.0f;
		float _simco2 = 370.0f;

		BLEMasterJson? _simdata = null;
		DateTime _simstartedat = DateTime.MinValue;



		//COMMANDS - SEND TO DEVICE

		//send a command to the device
		bool DoExecuteCommand(DSIIBLE device, OutboundCommandType oc, byte[] payload)
		{
			// Stamped before sending, so the response timeout also counts the time the send itself
			// takes.
			_commandSentAt = DateTime.Now;
			if (oc == OutboundCommandType.DSIIPing)
			{
				return device.DSIIPing();
			}
			else if (oc == OutboundCommandType.LocalPing)
			{
				return device.LocalPing();
			}
			else if (oc == OutboundCommandType.PowerDown)
			{
				return device.PowerDown();
			}
			else if (oc == OutboundCommandType.ReadBytes)
			{
				// Uses the stored field, not the payload argument, so the payload staged by
				// Command_ReadBytes or CommandAndResponse is sent.
				return device.ReadBytes(_commandPayload);
			}
			// WriteBytes has no branch here, so it always returns false and the worker returns to
			// Idle.
			return false;
		}//

		//check the connection against the target, add the command to be
		//sent next iteration thru the thread loop
		public bool Command_DSIIPing(PrineRex.Shared.BLECore.ProbeSerialNumber target)
		{
			// Only stages the command; the worker sends it on its next pass and the caller reads
			// CommandResponse for the result.
			for (int i = 0; i < _devices.Count; i++)
			{
				if (_devices[i].IsConnected && _devices[i].SerialNumber.IsSame(target))
				{
					_commandMode = CommandMode.Sending;
					_CommandServerID = _devices[i].FoundServerID;
					_outboundCommand = OutboundCommandType.DSIIPing;
					_CommandResponse = CommandResponseType.None;
					return true;
				}
			}
			return false;
		}//Command_DSIIPing


		//check the connection against the target, add the command to be
		//sent next iteration thru the thread loop
		protected bool Command_LocalPing(PrineRex.Shared.BLECore.ProbeSerialNumber target)
		{
			for (int i = 0; i < _devices.Count; i++)
			{
				if (_devices[i].IsConnected && _devices[i].SerialNumber.IsSame(target))
				{
					_commandMode = CommandMode.Sending;
					_CommandServerID = _devices[i].FoundServerID;
					_outboundCommand = OutboundCommandType.LocalPing;
					_CommandResponse = CommandResponseType.None;
					return true;
				}
			}
			return false;
		}//Command_LocalPing

		//check the connection against the target, add the command to be
		//sent next iteration thru the thread loop
		protected bool Command_PowerDown(PrineRex.Shared.BLECore.ProbeSerialNumber target)
		{
			for (int i = 0; i < _devices.Count; i++)
			{
				if (_devices[i].IsConnected && _devices[i].SerialNumber.IsSame(target))
				{
					_commandMode = CommandMode.Sending;
					_CommandServerID = _devices[i].FoundServerID;
					_outboundCommand = OutboundCommandType.PowerDown;
					_CommandResponse = CommandResponseType.None;
					return true;
				}
			}
			return false;
		}//Command_PowerDown

		protected bool Command_ReadBytes(PrineRex.Shared.BLECore.ProbeSerialNumber target, byte[] payload)
		{
			for (int i = 0; i < _devices.Count; i++)
			{
				if (_devices[i].IsConnected && _devices[i].SerialNumber.IsSame(target))
				{
					_commandMode = CommandMode.Sending;
					_CommandServerID = _devices[i].FoundServerID;
					_outboundCommand = OutboundCommandType.ReadBytes;
					_CommandResponse = CommandResponseType.None;
					_ResponsePayload = null;
					if (payload != null)
					{
						_commandPayload = new byte[payload.Length];
						// Copies the bytes so the caller can reuse its buffer while the worker is
						// still sending.
						for (int j = 0; j < payload.Length; j++) _commandPayload[j] = payload[j];
					}
					return true;
				}
			}
			return false;
		}//Command_ReadBytes




		//HELPER FUNCTIONS FOR CAPI

		//get a list of devices currently connected
		public ProbeSerialNumber[]? ConnectedDevices
		{
			get
			{
				try
				{
					System.Collections.ArrayList AL = new System.Collections.ArrayList();
					for (int i = 0; i < _devices.Count; i++)
					{
						if (_devices[i].IsConnected)
						{
							//should have a valid serial number
							if (_devices[i].SerialNumber.IsValid())
							{
								AL.Add(_devices[i].SerialNumber);
							}
						}
					}

					// Returns null, not an empty array, when nothing is connected or on any error.
					if (AL.Count == 0) return null;

					ProbeSerialNumber[] result = new ProbeSerialNumber[AL.Count];
					for (int i = 0; i < AL.Count; i++) result[i] = (ProbeSerialNumber)AL[i];

					return result;

				}
				catch { return null; }
			}
		}//ConnectedDevices


		/// <summary>
		/// Query a device, get serial numbers for each sensor
		/// </summary>
		/// <param name="target">serial number of connected device being targeted</param>
		/// <returns>array of serial numbers</returns>
		public long[]? GetSensorSerialNumbers(PrineRex.Shared.BLECore.ProbeSerialNumber target)
		{
			try
			{
				for (int i=0;i<_devices.Count;i++)
				{
					if(_devices[i].IsConnected && (_devices[i].SerialNumber.IsValid())){
						//see if this is the serial number being targeted
						if (_devices[i].SerialNumber.IsSame(target))
						{
							// One entry per sensor, taken from cached channel data, so the array
							// length follows NumberOfSensors.
							int cnt = _devices[i].NumberOfSensors;
							long[] result = new long[cnt];
							for (int ch = 0; ch < cnt; ch++)
							{
								PrineRex.Shared.BLECore.BLEDataSet retrieved = _devices[i].GetChannelData(ch);
								result[ch] = retrieved.GWSerialNum;
							}
							return result;
						}
					}
				}//next device check
			}
			catch { }
			return null;
		}//GetSensorSerialNumbers

		public int[]? GetSensorCodes(PrineRex.Shared.BLECore.ProbeSerialNumber target)
		{
			try
			{
				for (int i = 0; i < _devices.Count; i++)
				{
					if (_devices[i].IsConnected && (_devices[i].SerialNumber.IsValid()))
					{
						//see if this is the serial number being targeted
						if (_devices[i].SerialNumber.IsSame(target))
						{
							int cnt = _devices[i].NumberOfSensors;
							int[] result = new int[cnt];
							for (int ch = 0; ch < cnt; ch++)
							{
								PrineRex.Shared.BLECore.BLEDataSet retrieved = _devices[i].GetChannelData(ch);
								result[ch] = retrieved.Sensor;
							}
							return result;
						}
					}
				}//next device check
			}
			catch { }
			return null;
		}//GetSensorCodes

		public bool CommandAndResponse(OutboundCommandType comm, 
			ProbeSerialNumber target, byte[] payload, out byte[] response, out CommandResponseType comresponse)
		{
			comresponse = CommandResponseType.None;
			response = null;

			try
			{
				// Fails at once if the worker is not running, since nobody would send the command.
				if (_threadrunning == false) return false;

				bool foundit = false;
				//check the list of connected devices, see if this is in there
				for(int i=0;i<_devices.Count;i++)
				{
					if((_devices[i].IsConnected) && (_devices[i].SerialNumber.IsSame(target)))
					{
						_CommandServerID = _devices[i].FoundServerID;
						_outboundCommand = comm;
						_CommandResponse = CommandResponseType.None;
						_ResponsePayload = null;
						if (payload != null)
						{
							_commandPayload = new byte[payload.Length];
							for (int j = 0; j < payload.Length; j++) _commandPayload[j] = payload[j];
						}
						//ready to send, key the thread
						_commandMode = CommandMode.Sending;
						foundit = true;
						break;
					}
				}//next device

				//fail if this device isnt available - let the caller
				//spin as necessary
				if (foundit == false) return false;  

				//poll the response, waiting for timeout interval
				int tries = 1000;
				// Polls up to 999 times at 10 ms, about ten seconds. The worker's own 8.1 s
				// timeout normally ends the wait first with Timeout.
				while((_CommandResponse == CommandResponseType.None) && ((--tries)>0))
				{
					Thread.Sleep(10);
				}

				if (tries == 0)
				{
					//ten second timeout
					//api will make more attempts
					comresponse = CommandResponseType.Timeout;
					return false;
				}

				//fill the parameters for the caller
				comresponse = _CommandResponse;
				//filter out the responses
				//for those we care about
				if (_CommandResponse == CommandResponseType.Timeout)
				{
					//ten second timeout
					//api will make more attempts
					return false;
				}
				if (_CommandResponse == CommandResponseType.None)
				{
					//weird
					return false;
				}
				if (_CommandResponse == CommandResponseType.NAK)
				{
					//busy on another command
					return false;
				}
				if (_CommandResponse == CommandResponseType.Error)
				{
					//error
					return false;
				}
				if (_CommandResponse == CommandResponseType.ACK)
				{
					//command acknowledged
					return true;
				}
				if (_CommandResponse == CommandResponseType.ACKnDATA)
				{
					// The first byte of the reply payload is left out; for a one-byte payload the
					// result is empty.
					response = new Byte[_ResponsePayload.Length - 1];
					for (int i = 1; i < _ResponsePayload.Length; i++) response[i - 1] = _ResponsePayload[i];
					//command acknowledged
					return true;
				}

			}
			catch
			{
				comresponse = CommandResponseType.None;
			}
			return false;
		}//CommandAndResponse

		/// <summary>
		/// check all the connected devices, for one with a serial number
		/// that matches the targeted serial number, when found - retrieve
		/// the localID from that connection
		/// </summary>
		/// <param name="target"></param>
		/// <param name="ndx"></param>
		/// <returns></returns>
		public bool GetDownloadDataNDX(PrineRex.Shared.BLECore.ProbeSerialNumber target, out byte ndx)
		{
			ndx = 0;
			try
			{
				if (_threadrunning == false) return false;

				for (int i = 0; i < _devices.Count; i++)
				{
					if ((_devices[i].IsConnected) && (_devices[i].SerialNumber.IsSame(target)))
					{
						// Reads the current control ID without moving it on;
						// SendSimpleLoggerCommand moves to the next one.
						ndx = _devices[i].GetCurrentLoggerControlID();
						return true;
					}
				}//next device
			}
			catch { }
			return false;
		}//GetDownloadDataNDX



		public bool GetDownloadData(PrineRex.Shared.BLECore.ProbeSerialNumber target, out byte[] response)
		{
			response = new byte[0];
			try
			{
				if (_threadrunning == false) return false;

				for (int i = 0; i < _devices.Count; i++)
				{
					if ((_devices[i].IsConnected) && (_devices[i].SerialNumber.IsSame(target)))
					{
						// The method returns true even if no logger data comes back; the caller
						// must check the length of the response.
						_devices[i].GetLoggerData(out response);
						return true;
					}
				}
			}
			catch {}
			return false;
		}//GetDownloadData



		public bool GetDownloadChunkData(PrineRex.Shared.BLECore.ProbeSerialNumber target, out byte[] response)
		{
			response = new byte[0];
			try
			{
				if (_threadrunning == false) return false;

				for (int i = 0; i < _devices.Count; i++)
				{
					if ((_devices[i].IsConnected) && (_devices[i].SerialNumber.IsSame(target)))
					{
						_devices[i].GetChunkLoggerData(out response);
						return true;
					}
				}
			}
			catch (Exception)
			{
				int x = 0;
			}
			return false;
		}//GetDownloadChunkData




		public bool SendSimpleLoggerCommand(PrineRex.Shared.BLECore.ProbeSerialNumber target, byte cmd, int index)
		{
			try
			{
				// Only the low 8 bits are kept, so index 256 is sent as 0.
				byte indexbyte = (byte)index;
				if (_threadrunning == false) return false;

				for (int i = 0; i < _devices.Count; i++)
				{
					if ((_devices[i].IsConnected) && (_devices[i].SerialNumber.IsSame(target)))
					{
						_devices[i].SendSimpleLoggerCommand(cmd, _devices[i].GetNextLoggerControlID(), indexbyte);
						return true;
					}
				}
			}
			catch { }
			return false;
		}//SendSimpleLoggerCommand



	}//class
}//namespace
