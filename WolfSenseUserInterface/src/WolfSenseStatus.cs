/*
 * Runs periodic status checks, driven by the main window's UpdateWolfSenseStatus event, and shows
 * the results on the status bar. On each tick, DoProcess walks the logger, system, battery, probe
 * and calibration checks in that order. Each check decrements its own countdown; when the
 * countdown runs out it does its work, reloads the countdown and returns true, which ends the
 * tick. Logger state events switch the logger interval, and idle-timer events from the action
 * processor and the bar restart the five-minute idle span behind low power mode.
 * ProbeStatusChanged lets pushed probe XML update the bar outside the tick cycle.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Handles responding to timed events for the system.
	/// </summary>
	public class WolfSenseStatus
	{

		WolfActionProcessor _wolfactions;
		WolfBar _wolfbar;
		WolfErrorLog _errorlog;	

		/// <summary>
		/// Read by SetBaseStatus and the logger check; set from logger state events and cleared
		/// when the logger reports an error.
		/// </summary>
		bool _islogging;

		public event CalibrationWarningHandler CalibrationWarningOccurred;

		public const int STATUS_TIMING_SECS = 10;
		/// <summary>
		/// Reload values for the countdowns. A countdown moves only on ticks that reach its check,
		/// so each interval counts such ticks, not seconds.
		/// </summary>
		const int _loggerchecktiming_whilelogging = 3; 
		const int _loggerchecktiming_whileidle = 48; 
		const int _calibrationchecktiming_standard = 180; 
		const int _probechecktiming_connected = 12; 
		const int _probechecktiming_notconnected = 2; 
		const int _memorychecktiming = 5;

		/// <summary>
		/// Counts down once per battery check while the battery is low. The warning shows when it
		/// drops below zero: on the first low check, then on every fourth one after that.
		/// </summary>
		int _batteryannoytimer=0;

		/// <summary>
		/// Cycles while logging: values 0 to 3 show the location and interval, then 4 shows the
		/// last log time and resets to 0, so four location lines alternate with one last-log line.
		/// </summary>
		int _loginfodisplaytype=0;

		/// <summary>
		/// Until this is called the deadline stays at DateTime.MaxValue and the probe check never
		/// removes probes.
		/// </summary>
		public void SetSimulationKiller()
		{
			TimeSpan span = new TimeSpan(2,0,0);
			_killsimulationat = DateTime.Now + span ;
		}

		WolfSenseResources _errorresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.Errors);
		WolfSenseResources _generalresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.General);

		DateTime _killsimulationat = DateTime.MaxValue ;

		string _logfilename="";

		/// <summary>
		/// The starting values stagger the first runs of the checks; after its first run, each
		/// check uses its reload value instead.
		/// </summary>
		int _systemcheck =4;
		int _batterycheck =1;
		int _probecheck =2;
		int _loggercheck=7;
		int _calibrationcheck=8;

		int _loggerchecktiming = 12;
		int _probechecktiming = 2;
		int _systemchecktiming = 6;
		int _batterychecktiming = 6;
		int _calibrationchecktiming = 18;
		/// <summary>
		/// Starts at 1 and is reset to 5 once it drops below 0, so calibration info is posted on
		/// the second successful calibration check and every sixth one after that.
		/// </summary>
		int _postcalfile = 1;
		int _memorycheck = 5;

		DateTime _startidletime=DateTime.Now;

		/// <summary>
		/// Starts at 3 and is reset to 5, so the registry is flushed on the fourth system check and
		/// every sixth one after that.
		/// </summary>
		int _regflushskip = 3;



		public WolfSenseStatus(WolfSenseMainWindow wolfsensemainwindow, WolfActionProcessor wolfactions, WolfBar wolfbar, WolfErrorLog errorlog)
		{
			_wolfactions = wolfactions;
			_wolfbar = wolfbar;
			_errorlog = errorlog;

			_wolfactions.LoggerStateChanged +=new LoggerStateChangedEventHandler(_wolfactions_LoggerStateChanged);
			wolfsensemainwindow.UpdateWolfSenseStatus +=new UpdateWolfStatusHandler(wolfsensemainwindow_UpdateWolfSenseStatus);
			_wolfactions.ResetIdleTimer +=new ResetIdleTimerHandler(_wolfactions_ResetIdleTimer);
			_wolfbar.ResetIdleTimer +=new ResetIdleTimerHandler(_wolfactions_ResetIdleTimer);
		}

		/// <summary>
		/// Zeroing the countdown makes the UpdateLoggerStatus call below run its check at once with
		/// the new interval, instead of waiting out the old one.
		/// </summary>
		private void _wolfactions_LoggerStateChanged(object sender, LoggerStateChangedEventArgs e)
		{
			if (e.IsLogging)
			{
				_loggerchecktiming = _loggerchecktiming_whilelogging;
				_logfilename = e.LogFilename;
			}
			else
			{
				_loggerchecktiming = _loggerchecktiming_whileidle;
			}

			_islogging = e.IsLogging;

			_loggercheck = 0;

			SetBaseStatus();

			UpdateLoggerStatus();

		}

		private void wolfsensemainwindow_UpdateWolfSenseStatus(object sender, object arg)
		{
			DoProcess();
		}
		/// <summary>
		/// Returns after the first check that runs, so at most one check works per tick and later
		/// countdowns do not move that tick. For example, while the battery is critical the battery
		/// check runs every time it is reached, and the probe and calibration checks are never
		/// reached.
		/// </summary>
		private void DoProcess()
		{
			if (UpdateLoggerStatus())
			{
				return;
			}
			if (UpdateSystemStatus())
			{
				return;
			}
			if (UpdateBatteryStatus())
			{
				return;
			}

			if (UpdateProbeStatus())
			{
				return;
			}

			if (UpdateCalibrationStatus())
			{
				return;
			}

		}

		/// <summary>
		/// When icon-and-warnings reminders are enabled, overdue factory calibration gives an error
		/// message and the Over type. Otherwise a 45-day or user-calibration notice gives Nudge,
		/// with the user notice set last if both apply. The event is raised only for a type other
		/// than None.
		/// </summary>
		private bool UpdateCalibrationStatus()
		{
			_calibrationcheck--;

			if (_calibrationcheck>0)
			{
				return false;
			}
      
			Response r = _wolfactions.WolfCoreProcessor.SafeFunctionCall("Calibration","GetCalibrationReminders",null);

			if (r.IsOK)
			{
				CalibrationReminderDecode decode = new CalibrationReminderDecode(r.StructuredData);
				CalibrationWarningArgs.CalibrationWarningType caltype = CalibrationWarningArgs.CalibrationWarningType.None;
				if (CalibrationReminders.CalibrationReminderEnabled(CalibrationReminders.CalReminderType.IconAndWarnings))
				{
					if (decode.FactoryWarningCount>0)
					{
						_wolfbar.SetErrorMessage("Sensors are beyond recommended factory calibration.");
						caltype = CalibrationWarningArgs.CalibrationWarningType.Over;
					}
					else
					{
						if(decode.Within45Days)
						{
							_wolfbar.SetStatus("Sensors will need factory calibration within 45 days.",WolfSenseStatusBar.StatusModes.Info,true);
							caltype = CalibrationWarningArgs.CalibrationWarningType.Nudge;
						}
						if (decode.UserCalWarningCount>0)
						{
							_wolfbar.SetStatus("User calibrations are recommended.",WolfSenseStatusBar.StatusModes.Info,true);
							caltype = CalibrationWarningArgs.CalibrationWarningType.Nudge;
						}
					}

					if (caltype!=CalibrationWarningArgs.CalibrationWarningType.None)
					{
						if (CalibrationWarningOccurred!=null)
						{
							CalibrationWarningOccurred(this,new CalibrationWarningArgs(caltype));
						}
					}
				}

				_postcalfile--;
      
				if (_postcalfile<0)
				{
					_wolfactions.PostVELMELIXCalInfo();
					_postcalfile = 5;
				}
			}

			// The countdown is reloaded even when the core call fails, so a failed call waits a
			// full interval before it is retried.
			_calibrationchecktiming = _calibrationchecktiming_standard;
			_calibrationcheck = _calibrationchecktiming;
						
      
			return true;
		}

		bool IsLogging()
		{
			Response r = _wolfactions.WolfCoreProcessor.SafeFunctionCall("Logger","GetStatus",null);

			if (r.IsOK)
			{
				string status = r.GetData("status");

				if (status.ToLower().CompareTo("logging")==0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// An error status resets the local logging state, passes the error text to the logger
		/// control, clears the error in the core and shows it as a critical message. A logging
		/// status writes the rotating location or last-log line to the bar.
		/// </summary>
		private bool UpdateLoggerStatus()
		{
			_loggercheck--;

			if (_loggercheck>0)
			{
				return false;
			}
                     
			Response r =  _wolfactions.WolfCoreProcessor.SafeFunctionCall("Logger","GetStatus",null);

			if (r.IsOK)
			{
				string status = r.GetData("status");

				string laststate = r.GetData("lastlogstate");

				if (status.ToLower().CompareTo("error")==0)
				{
					_islogging=false;

					SetBaseStatus();

					_wolfactions.LoggerControl.FatalError = laststate;
					_wolfactions.WolfCoreProcessor.SafeFunctionCall("Logger","ClearError",null);

					_loggerchecktiming = _loggerchecktiming_whileidle ;

					_wolfactions.SignalLogStateChanged(false,"");

					_wolfbar.CriticalSystemMessage(laststate);
				}

				if (status.ToLower().CompareTo("logging")==0)
				{
					string lastlog = r.GetData("lastlog");

					string displaystr = "Last log at: " + lastlog;

					if (_loginfodisplaytype<4)
					{
						string loc = r.GetData("location");
						loc = StringRelated.SensibleLocationName(loc);

						string interval = r.GetData("interval");

						string average = "";
						// The interval is read as whole seconds; a missing value leaves the
						// interval text empty, and a parse failure empties both the interval and
						// the average text.
						if (interval !=null && interval.Length>0)
						{
							try
							{
								
								int ival = int.Parse(interval);
								interval = StringRelated.FormatEvenSpan_short(new TimeSpan(0,0,ival));
								average = r.GetData("average");
								if (average.ToLower().IndexOf("aver")>0)
								{
									average = " (avg)";
								}
								else
								{
									average="";
								}

							}
							catch
							{
								interval = "";
								average = "";
							}
						}
						else
						{
							interval = "";
						}

						displaystr = "Logging to '" + loc + "' every " + interval + average;
						_loginfodisplaytype++;
					}
					else
					{
						_loginfodisplaytype =0;
					}
					
					_wolfbar.SetStatus(displaystr,WolfSenseStatusBar.StatusModes.Logging,true);
				}
			}

			// Runs after every logger check whatever the core returned. Staleness is checked only
			// while logging, and the sync status and fan mode follow _islogging.
			VELMELIXSyncPolice gwlp = new VELMELIXSyncPolice(_errorlog);
			gwlp.StartVELMELIX();

			if (_islogging)
			{
				gwlp.CheckSyncStaleness();
				gwlp.UpdateStatus(VELMELIXSyncPolice.VELMELIXStatus.Logging,_wolfactions.Battery.BatteryState);
			}
			else
			{
				gwlp.UpdateStatus(VELMELIXSyncPolice.VELMELIXStatus.Idle,_wolfactions.Battery.BatteryState);
			}

			WolfPackFan.SetCurrentFanMode(_islogging);

			_loggercheck = _loggerchecktiming;

			return true;
		}

		private void _wolfactions_ResetIdleTimer(object sender, EventArgs e)
		{
			ResetIdleTimer();
		}

		public void ResetIdleTimer()
		{
			_startidletime = DateTime.Now;
		}
		
		/// <summary>
		/// Idle means no reset event for at least five minutes since construction or the last
		/// ResetIdleTimer call.
		/// </summary>
		private bool IsDeviceIdle()
		{

			TimeSpan span = (DateTime.Now - _startidletime);

			//sets the threshold to 5 minutes
			if (span.TotalMinutes < 5 )
			{
				return false;
			}
			return true;
		}

		private bool UpdateSystemStatus()
		{
			_systemcheck--;

			if (_systemcheck>0)
			{
				return false;
			}
                      
			// Low power mode is requested on every system check for as long as the device stays
			// idle, not just once.
			if (IsDeviceIdle())
			{
				_wolfactions.InvokeExecute("system","setlowpowermode",null,null);
			}

			_regflushskip--; //should be 5 minutes

			if (_regflushskip<0)
			{
				_errorlog.StartTimingEvent("Registry Flush");
				FlushRegistry.FlushUserRegistryKeys();
				_errorlog.FinishTimingEvent("Registry Flush");
				_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Debug, "Flushed registry at: " + DateTime.Now.ToLongTimeString());
				_regflushskip=5;
			}

			DateTime now = DateTime.Now;
			DateTime test = Parser.AutoDate("January 1, 2020 12:00PM");
			
			if (now < test)
			{
				//the current time is before 2020 so the system clock is not set.
				_wolfbar.SetStatus("System clock is invalid.",WolfSenseStatusBar.StatusModes.Error,true);
			}

			_memorycheck--;

			// Starts at 5 and is reset to 5, so this request runs on the sixth system check and
			// every sixth one after that.
			if (_memorycheck<0)
			{
				
				Parameters p = new Parameters();
				p.Add("location","*");
				
				string call = Function.Encode("Logger","GetFreeMemory",p);

                

				if (_wolfactions.WolfCoreProcessor.SafeFunctionCall(call).IsOK)
				{			
				}


				_memorycheck = _memorychecktiming;
			}
			_systemcheck = _systemchecktiming;
                      
			return true;
		}

		/// <summary>
		/// The critical path and the low-warning path return before the countdown is reloaded, so
		/// the battery check runs again on the next tick that reaches it.
		/// </summary>
		private bool UpdateBatteryStatus()
		{
			_batterycheck--;

			if (_batterycheck>0)
			{
				return false;
			}

			_wolfactions.Battery.Refresh();
			Battery.BatteryStates state = _wolfactions.Battery.BatteryState;

			if (state == Battery.BatteryStates.Critical)
			{
				_wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.SystemBatteryCritical,WolfSenseStatusBar.StatusModes.Info,true);
				_wolfactions.InvokeExecute("system","batterycritical",null,null);
				return true;
			}
			else if (state == Battery.BatteryStates.Low)
			{
				_batteryannoytimer--;
				if (_batteryannoytimer<0)
				{
					_wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.SystemBatteryLow,WolfSenseStatusBar.StatusModes.BatteryWarning,false);
					_batteryannoytimer = 3;
					return true;
				}
			}

			_batterycheck =_batterychecktiming;
                      
			return true;
		
		}

		/// <summary>
		/// Restores the normal Logging or Live status, and passes the log file name as the location
		/// only while logging.
		/// </summary>
		private void SetBaseStatus()
		{
			if (_islogging)
			{

				_wolfbar.UpdateTheLocationName(_logfilename, true);
				_wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.Logging,WolfSenseStatusBar.StatusModes.Logging,false);
			}
			else
			{
				_wolfbar.UpdateTheLocationName(null, false);
				_wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.Live,WolfSenseStatusBar.StatusModes.Live,false);
			}
		}
		/// <summary>
		/// Stabilizing probes show Stabilizing, ready probes get the base status, and no probes
		/// show NoProbe. Any decoded status message is then written over that, in NoProbe mode when
		/// no probes are attached.
		/// </summary>
		public	void ProbeStatusChanged(string xml)
		{
			ProbeReadingsDecode decode = new ProbeReadingsDecode(xml,false);
			
			string message = decode.StatusMessage;

			if (decode.ProbesAttached)
			{
				if (decode.ProbesStabilizing)
				{
					_wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.Stabilizing,WolfSenseStatusBar.StatusModes.Info,false);
				}
				else
				{
					SetBaseStatus();
				}
			}
			else
			{
				_wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.NoProbeAttached,WolfSenseStatusBar.StatusModes.NoProbe,false);
			}

			if (message.Length>0)
			{
				WolfSenseStatusBar.StatusModes mode = WolfSenseStatusBar.StatusModes.Info;

				if (!decode.ProbesAttached)
				{
					mode = WolfSenseStatusBar.StatusModes.NoProbe;
				}

				_wolfbar.SetStatus(message,mode,false);
			}
		}

		/// <summary>
		/// MinValue means the timer is stopped. Start keeps an existing start time, so the elapsed
		/// span covers the whole time without a probe.
		/// </summary>
		DateTime _noprobeconnectedtimer = DateTime.MinValue ;
		
		protected void StartNoProbeConnectedTimer()
		{
			if (_noprobeconnectedtimer == DateTime.MinValue)
			{
				_noprobeconnectedtimer = DateTime.Now;
			}
		}

		protected void StopNoProbeConnectedTimer()
		{
			_noprobeconnectedtimer = DateTime.MinValue;
		}

		//returns the number of seconds that the probestatus has been not connected
		protected int ElapsedNoProbeConnected()
		{
			if (_noprobeconnectedtimer != DateTime.MinValue)
			{
				TimeSpan span = (DateTime.Now - _noprobeconnectedtimer);
				return (int) span.TotalSeconds; 
			}
			return -1; //special error value
		}

		
		
		/// <summary>
		/// The countdown is set to 12 before the call and to 2 when no probes are attached, so a
		/// missing probe is polled more often.
		/// </summary>
		private bool UpdateProbeStatus()
		{
			_probecheck--;

			if (_probecheck>0)
			{
				return false;
			}

			try
			{

				// After the deadline every probe is removed. The countdown is not reloaded, so
				// this repeats each time the check is reached.
				if (DateTime.Now > _killsimulationat)
				{
					_wolfactions.Execute("probe","removeall",null,null);
					return true;
				}

				string call = Function.Encode("Probe","GetStatus",null);

				Response r = _wolfactions.WolfCoreProcessor.SafeFunctionCall(call);

				_probecheck = _probechecktiming_connected;

				if (r.IsOK)
				{
					ProbeStatusDecode dec = new ProbeStatusDecode(r.StructuredData);

					string message = dec.Status;

					if (dec.ProbesAttached)
					{
						StopNoProbeConnectedTimer();

						if (dec.AllProbesReady)
						{
							
							SetBaseStatus();
						}
						else
						{
							_wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.Stabilizing,WolfSenseStatusBar.StatusModes.Info,false);
						}

					}
					else
					{
						_wolfbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.NoProbeAttached,WolfSenseStatusBar.StatusModes.NoProbe,false);

						_probecheck = _probechecktiming_notconnected; 

						// The first no-probe result gets -1 here and starts the timer. Once over
						// 300 seconds have passed, for example 301, the probe's status text is no
						// longer shown.
						if (ElapsedNoProbeConnected() > 300)
						{
							return true;
						}
						else
						{
							StartNoProbeConnectedTimer();
						}

						
					}

					if (message.Length>0)
					{
						if (!(dec.AllProbesBatteryOK))
						{
							
							_wolfbar.SetStatus(message,WolfSenseStatusBar.StatusModes.Info,true);
						}
						else
						{
							_wolfbar.SetStatus(message,WolfSenseStatusBar.StatusModes.Info,true);
						}
					}
				}
			}
			catch {
				// An exception is only written to debug output, and the check still counts as run
				// for this tick.
				Debug.WriteLine("Retrieve probestatus failed.");
			}

			return true;
		}


	}
}
