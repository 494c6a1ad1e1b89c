/*
 * Holds the state of one sensor calibration as it passes between wizard dialogs: which sensor,
 * probe, channel and unit are involved, the high and low set and error points, which points to
 * calibrate and which have completed. Scalar fields keep placeholder values until a caller sets
 * them, while CalHigh and CalLow start true. A group of parallel lists describes extra sensors
 * zeroed together. AddMultiZeroSensor appends one entry to each list, so index i refers to the
 * same sensor in every list, and the array properties copy those lists out in that order.
 */
using System;
using System.Collections;
using com.PrineRex.Utilities;
using com.PrineRex.Shared;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class Calibration 
	{
		private bool _simulated;
		private CalIndex _calIndex;
		private bool _calCompleteHigh;
		private bool _calCompleteLow;
		private bool _factoryReset;
		private bool _multiplezero;
		private bool _standalonemode;

		#region Properties
		#region Properties - ErrorLog
		public WolfErrorLog ErrorLog {
			get;
			set;
		}
		#endregion

		//Obselete: Added only for compatibility with WS2008 Cal Routines
		public bool StandAloneMode {
			get {
				return _standalonemode;
			}
			set {
				_standalonemode = true;
			}
		}

		/// <summary>
		/// Identifiers default to -1, the name to an empty string, the date to DateTime.MinValue
		/// and readings to Double.MinValue, so a value never set differs from a real zero.
		/// </summary>
		private int _probeID = -1;
		private int _channel = -1;
		private int _sensor = -1;
		private long _gwserial = -1;
		private string _sensorname = "";
		private int _unit = -1;
		private DateTime _datetime = DateTime.MinValue;
		private double _spHigh = Double.MinValue;
		private double _spLow = Double.MinValue;
		private double _epHigh = Double.MinValue;
		private double _epLow = Double.MinValue;
		private double _calTemp = Double.MinValue;
		private int _stabtime = -1;
		private bool _calHigh = true;
		private bool _calLow = true;
		/// <summary>
		/// Six parallel lists, appended to only by AddMultiZeroSensor. Entry i of each belongs to
		/// the same extra sensor, so all six always have equal counts.
		/// </summary>
		private ArrayList _multiplezerosensors = new ArrayList();
		private ArrayList _multiplezerochannels = new ArrayList();
		private ArrayList _multiplezeroerrorpoints = new ArrayList();
		private ArrayList _multizeronames = new ArrayList();
		private ArrayList _multizerounits = new ArrayList();
		private ArrayList _multizeroenabled = new ArrayList();


		public DateTime CalDateTime {
			get {
				return _datetime;
			}
			set {
				_datetime = value;
			}
		}

		public bool Simulated {
			get {
				return _simulated;
			}
			set {
				_simulated = value;
			}
		}

		public bool CalHigh {
			get {
				return _calHigh;
			}
			set{
				_calHigh = value;
			}
		}

		public bool CalLow {
			get {
				return _calLow;
			}
			set{
				_calLow = value;
			}
		}

		public bool CalCompleteHigh {
			get {
				return _calCompleteHigh;
			}
			set{
				_calCompleteHigh = value;
			}
		}

		public bool CalCompleteLow {
			get {
				return _calCompleteLow;
			}
			set{
				_calCompleteLow = value;
			}
		}

		public bool FactoryReset {
			get {
				return _factoryReset;
			}
			set{
				_factoryReset = value;
			}
		}
		public double SetpointHigh {
			get{
				return _spHigh;
			}
			set{
				_spHigh = value;
			}
		}
		public double SetpointLow {
			get{
				return _spLow;
			}
			set{
				_spLow = value;
			}
		}
		public double ErrorpointHigh {
			get{
				return _epHigh;
			}
			set{
				_epHigh = value;
			}
		}
		public double ErrorpointLow {
			get{
				return _epLow;
			}
			set{
				_epLow = value;
			}
		}
		public double CalTemp {
			get{
				return _calTemp;
			}
			set{
				_calTemp = value;
			}
		}

		public string SensorName {
			get{
				return _sensorname;
			}
			set{
				_sensorname = value;
			}
		}

		public int Unit {
			get{
				return _unit;
			}
			set{
				_unit = value;
			}
		}

		public int Sensor {
			get {
				return _sensor;
			}
			set{
				_sensor = value;
			}
		}

		public long GWSerial {
			get{
				return _gwserial;
			}
			set{
				_gwserial = value;
			}
		}

		public CalIndex CurrentCalIndex {
			get{
				return _calIndex;
			}
			set{
				_calIndex = value;
			}
		}

		public int StabilityTime {
			get {
				return _stabtime;
			}
			set {
				_stabtime = value;
			}
		}

		public int ProbeID {
			get {
				return _probeID;
			}
			set {
				_probeID = value;
			}
		}

		public int Channel {
			get {
				return _channel;
			}
			set {
				_channel = value;
			}
		}

		public bool MultipleZero {
			get{
				return _multiplezero;
			}
			set{
				_multiplezero = value;
			}
		}

		// Used in ZeroAll. Indicates how many extra sensors need to be zeroed.
		public void AddMultiZeroSensor(int sensor, int channel, string name, string unit) {
			// Each extra sensor starts enabled with an error point of 0. SetMultiZeroErrorPoint
			// and EnableMultiZeroChannel later change those values by the same index.
			_multiplezerosensors.Add(sensor);
			_multiplezerochannels.Add(channel);
			_multizeronames.Add(name);
			_multizeroenabled.Add(true);
			_multizerounits.Add(unit);
			double errpoint = 0;
				
			_multiplezeroerrorpoints.Add(errpoint);
					
		}

		/// <summary>
		/// Reports 0 while MultipleZero is false even if sensors were added, whereas the array
		/// properties below return the stored entries regardless of that flag.
		/// </summary>
		public int MultiZeroCount {
			get{
				if(_multiplezero) {
					return _multiplezerosensors.Count;
				}else {
					return 0;
				}
			}
		}

		/// <summary>
		/// Returns null rather than an empty array when no extra sensors were added. Otherwise it
		/// returns a new int array unboxed from the list, so writing to it leaves the stored values
		/// unchanged.
		/// </summary>
		public int[] MultiZeroChannels {
			get {
				if(_multiplezerochannels.Count == 0)
					return null;
				int[] retval = new int[_multiplezerochannels.Count];
				for(int i = 0; i < _multiplezerochannels.Count; i++) {
					retval[i] = (int)_multiplezerochannels[i];
				}
				return retval;
			}
		}

		public int[] MultiZeroSensors {
			get {
				if(_multiplezerosensors.Count == 0)
					return null;
				int[] retval = new int[_multiplezerosensors.Count];
				for(int i = 0; i < _multiplezerosensors.Count; i++) {
					retval[i] = (int)_multiplezerosensors[i];
				}
				return retval;
			}
		}

		public string[] MultiZeroParameters {
			get{
				return StringRelated.ArrayListToStringArray(_multizeronames);
			}
		}
		public string[] MultiZeroUnits {
			get {
				return StringRelated.ArrayListToStringArray(_multizerounits);
			}
		}

		/// <summary>
		/// Like MultiZeroChannels, this is null when empty. Each element is 0 unless
		/// SetMultiZeroErrorPoint replaced it.
		/// </summary>
		public double[] MultiZeroErrorPoints {
			get {
				if(_multiplezeroerrorpoints.Count == 0)
					return null;
				double[] retval = new double[_multiplezeroerrorpoints.Count];
				for(int i = 0; i < _multiplezeroerrorpoints.Count; i++) {
					retval[i] = (double)_multiplezeroerrorpoints[i];
				}
				return retval;
			}
		}

		/// <summary>
		/// Out-of-range positions, including negatives, are ignored without error; with two sensors
		/// added, pos 2 changes nothing.
		/// </summary>
		public void SetMultiZeroErrorPoint(int pos, double ep) {
			if(pos < 0 || _multiplezeroerrorpoints.Count <= pos)
				return;
			_multiplezeroerrorpoints[pos] = ep;
		}

		/// <summary>
		/// Uses the same silent bounds check as SetMultiZeroErrorPoint. Passing false keeps the
		/// sensor in every list and only flips its entry in MultiZeroEnabled.
		/// </summary>
		public void EnableMultiZeroChannel(int pos, bool e) {
			if(pos < 0 || _multizeroenabled.Count <= pos)
				return;
			_multizeroenabled[pos] = e;
		}

		/// <summary>
		/// Returns null when empty, otherwise a copy of the flags, each true unless
		/// EnableMultiZeroChannel cleared it.
		/// </summary>
		public bool[] MultiZeroEnabled {
			get {
				if(_multizeroenabled.Count == 0)
					return null;
				bool[] retval = new bool[_multizeroenabled.Count];
				for(int i = 0; i < _multizeroenabled.Count; i++) {
					retval[i] = (bool)_multizeroenabled[i];
				}
				return retval;
			}

		}


		#endregion
	}
}
