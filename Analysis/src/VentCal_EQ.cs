/*
 * Computes an air change rate for a room held at steady CO2, using occupant CO2 generation and the
 * indoor excess over outdoor CO2, then saves a result set. ValidateAndExtractUserInput must run
 * first. It reads room size, occupants, weight, activity and units into fields, derives the room
 * volume and stores the parsed input as SetupData. Process then reads the equilibrium readings
 * from that SetupData, computes air changes and the per-occupant and per-area rates, and fills the
 * summary, detail, heading and warnings before saving. Both methods report problems as messages in
 * the list they return.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Xml;
using System.Data;
using System.IO;
using com.PrineRex.Utilities;

namespace com.PrineRex.Analysis
{
	/// <summary>
	/// Equilibrium tracer test: air changes come from the occupant CO2 generation rate and the
	/// steady indoor CO2 above outdoor.
	/// </summary>
	public class VentCal_EQ : IExperiment{
        /// <summary>
        /// Data must be assigned before either method runs. ValidateAndExtractUserInput writes
        /// SetupData into it, and Process reads it and fills its results.
        /// </summary>
        ExperimentData _expdata = null;
        System.Data.DataTable _locationdata = null;


        /// <summary>
        /// Set when the units text contains "metric" in any letter case. It picks the unit labels,
        /// whether weight is converted to kilograms and which litre conversion applies to the
        /// volume.
        /// </summary>
        bool _ismetric = false;
        /// <summary>
        /// True only when width, length and height were all entered. It gates the per-area rate and
        /// the Room Size detail.
        /// </summary>
        bool _havearea = false;
        string _lengthunits = "";
        string _weightunits = "";
        string _areaunits = "";
        string _volflowunits = "";
        string _volumeunits = "";

        //user inputs
        double _rmwidth = double.MinValue;
        double _rmheight = double.MinValue;
        double _rmlength = double.MinValue;
        double _rmvolume = double.MinValue;
        double _numoccupants = double.MinValue;
        string _occupancy_type = "";
        double _occupant_weight = double.MinValue;
        /// <summary>
        /// Stays at 1 MET when the activity text holds no bracketed number.
        /// </summary>
        double _activity_metunit = 1;//MET

        double _outdoor_co2 = double.MinValue;
        string _operator_name = "";

        //Ventilation measurements
        double _median_co2 = double.MinValue;
        /// <summary>
        /// These hold MinValue until Process reads them from SetupData. They are not set during
        /// validation.
        /// </summary>
        double _equalized_co2 = double.MinValue;
        double _equalized_range = double.MinValue;
        double _equalized_time_min = double.MinValue;

        string _met_activity_desc = "";

        public VentCal_EQ(){
		}
		
		//-------------------------------------
		//IExperiment implementation
		//-------------------------------------
		public System.Xml.XmlDocument GetQueryXML {
			get {
				return SecureXML.Decrypt(new WolfPaths().ExperimentDefinitionFolder + "ventcal_eq_q_en.sxm");
			}
		}
		public System.Xml.XmlDocument GetDataCollectionXML {
			get {
				// Each read decrypts the definition file again.
				return SecureXML.Decrypt(new WolfPaths().ExperimentDefinitionFolder + "ventcal_eq_dc_en.sxm");
			}
		}

		public ExperimentData Data {
			get {
				return _expdata;
			}
			set {
				_expdata = value;
			}
		}

		public System.Data.DataTable LocationData {
			get {
				return _locationdata;
			}
			set {
				_locationdata = value;
			}
		}

        //-------------------------------------
        //these methods convert ach to different units
        //----------------

        private double ach2peroccupant(double ach, double occupants, double volume)
        {
            // Zero occupants give 0 instead of a division by zero. Process only calls this with a
            // positive count.
            if(occupants == 0)
            {
                return 0;
            }
            //divide by 60 to get the rate per minute
            return (ach * volume) / 60.0 / occupants;
        }
        private double ach2perarea(double ach, double len, double wide, double volume)
        {
            // The flow is volume times ACH over 60, in the room's volume units per minute, divided
            // by floor area. A zero or negative area gives 0.
            if ((len * wide) <= 0)
            {
                return 0;
            }
            return (ach * volume) / 60.0 / (len * wide);
        }
		/// <summary>
		/// No live data is gathered, so the list is always empty.
		/// </summary>
		public System.Collections.ArrayList CollectData(){
			return new ArrayList();
		}

        public System.Collections.ArrayList Process()
        {
            //calculate air changes from the equilibrium readings and the user data that was entered
            ArrayList errors = new ArrayList();
            try
            {
                double? air_changes = double.MinValue;
                
                //equalized CO2 measure
                _equalized_co2 = Data.SetupData.GetDouble("equalized_co2", ref errors);
                _equalized_range = Data.SetupData.GetDouble("range_co2", ref errors);
                _equalized_time_min = Data.SetupData.GetDouble("equalized_elapsed", ref errors);
                _median_co2 = Data.SetupData.GetDouble("median_co2", ref errors);
                double s = 0;
                double people = _numoccupants;
                double met = _activity_metunit;
                double weight = _occupant_weight;
                // Respiratory quotient, the ratio of CO2 produced to O2 consumed.
                double respiratoryquotient = 0.83;
                if(!_ismetric)
                {
                    // The generation formula needs kilograms, so imperial weights are converted
                    // first.
                    weight = MathHelper.convLBStoKG(weight);
                }
                // Per-person CO2 generation in L/min is RQ 0.83 * MET * 0.0035 L O2 per kg per
                // minute (1 MET) * kg, here scaled by the head count. The next step divides it
                // back out.
                s += people * (respiratoryquotient * met * 0.0035 * weight);

                double concdiff = 0;
                double ac = 0;//the *actual* air change rate.
                //get the concentration difference
                if (_equalized_co2 != 0)
                {
                    // With no occupants s is already 0, so it is left as is.
                    if (people > 0)
                    {
                        s = s / people;
                    }
                    // Converts the ppm difference to a volume fraction. For 1000 ppm against 400
                    // outdoor, this gives 0.0006.
                    concdiff = (Math.Abs(_equalized_co2) - _outdoor_co2) / 1000000.0;
                    //ACi= S / (C-Co)
                    if (concdiff != 0)
                    {
                        // Per-person outdoor air needed to hold that difference. A zero difference
                        // leaves ac at 0.
                        ac = s / concdiff;
                    }
                    // Room volume is taken as cubic metres unless units are imperial, in which
                    // case it is converted from cubic feet.
                    double rm_volliters = MathHelper.convCuMtoL(_rmvolume);
                    if (!_ismetric)
                    {
                        rm_volliters = MathHelper.convCuFTtoL(_rmvolume);
                    }
                    // Per-person rate times people, times 60 per hour, over the room volume in
                    // litres. This assumes s is in litres per minute.
                    air_changes = (ac * people) * 60.0 / rm_volliters;
                }

                // Title and timestamp are set before the results XML is built for saving.
                DateTime finish = System.DateTime.Now;
                _expdata.Title = "VentCal Equilibrium Tracer";
                _expdata.TimeStamp = finish;

                // These detail rows are written whether or not air changes could be calculated.
                _expdata.ResultsDetail.Add("Outdoor CO2", _outdoor_co2, "ppm", 0);
                _expdata.ResultsDetail.Add("Time in Equilibrium", _equalized_time_min, "min", 0);
                _expdata.ResultsDetail.Add("Average CO2 in Equilibrium", _equalized_co2, "ppm", 0);
                _expdata.ResultsDetail.Add("CO2 Range in Equilibrium", _equalized_range, "ppm", 0);
                _expdata.ResultsDetail.Add("Median CO2 in Equilibrium", _median_co2, "ppm", 0);

                // The nullable value is compared with the MinValue sentinel, so this branch means
                // the equilibrium calculation ran.
                if (air_changes != double.MinValue)
                {
                    _expdata.ResultsSummary.Add("Air Changes", (double)air_changes, "per hour", 2);
                    if (_numoccupants > 0)
                    {
                        // Uses the room volume in the entered units, so the rate comes out in cfm
                        // or m3 per minute to match _volflowunits.
                        double ach2po = ach2peroccupant((double)air_changes, _numoccupants, _rmvolume);
                        _expdata.ResultsDetail.Add("Occupants", _numoccupants, _occupancy_type, 1);
                        _expdata.ResultsSummary.Add("Outdoor Air per Occupant ", ach2po, _volflowunits + " per occupant", 2);
                        // Shows the weight as entered, not the kilogram value used in the
                        // calculation.
                        _expdata.ResultsDetail.Add("Avg Occupant Weight", _occupant_weight, _weightunits, 1);
                        _expdata.ResultsDetail.Add("MET Activity Level", _activity_metunit, "MET", 1);
                        _expdata.ResultsDetail.Add("MET Activity", _met_activity_desc);
                    }
                    else
                    {
                        _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning,
                            "Occupant information not entered, Air Changes per Occupant not calculated.");
                    }
                    // The first area check chooses the per-area rate or its warning. The second
                    // adds the room dimensions.
                    if (_havearea)
                    {
                        double ach2pa = ach2perarea((double)air_changes, _rmlength, _rmwidth, _rmvolume);
                        _expdata.ResultsSummary.Add("Outdoor Air per Zone", ach2pa, _volflowunits + " per " + _areaunits, 2);
                    }
                    else
                    {
                        _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning,
                            "Room area information not entered, Air Changes per square foot not calculated.");
                    }
                    if (_havearea)
                    {
                        string value = _rmwidth.ToString() + " x " + _rmlength.ToString() + " x " + _rmheight.ToString() + " " + _lengthunits;
                        _expdata.ResultsDetail.Add("Room Size", value);
                    }
                    _expdata.ResultsDetail.Add("Room Volume", _rmvolume, _volumeunits, 2);
                }
                else
                {
                    // Reached only when the equalized CO2 reading was 0.
                    _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning,
                        "Volume Flow data not provided, unable to calculate Air Changes per hour.");
                }

                string locname = _expdata.SetupData.GetString("location_name", ref errors);
                _expdata.ResultsDetail.Add("Location Path", locname);
                string sitename = StringRelated.SensibleSiteAndLocationName(locname);
                // The full path goes into the detail. The heading and the saved record use the
                // shorter location name.
                locname = DirectoryRelated.GetLocationName(locname);

                _expdata.HeadingData.Add("Location Name", locname);
                _expdata.HeadingData.Add("Operator Name", _operator_name);
                _expdata.HeadingData.Add("Test Results Generated", finish.ToShortDateString() + " " + finish.ToShortTimeString());

                // Saved under the equilibrium experiment type, keyed by the short location name.
                ResultsStore.SaveResults(_expdata.GetResultsXML(), ExperimentTypes.VentCalEquilibrium, locname);
            }
            catch (System.Exception lEx)
            {
                // The exception detail is dropped, so the caller sees only this message.
                errors.Add("There was an error processing the Ventilation Data.");
            }
            return errors;
		}

        public System.Collections.ArrayList ValidateAndExtractUserInput(string xmlinput) {
			//read user input
			ArrayList errors = new ArrayList();
			// ExtractData runs before the try, so an exception from it reaches the caller instead
			// of becoming an error entry.
			ExpDataStore store = ExperimentData.ExtractData(xmlinput);
            try
            {
                _rmwidth = store.GetDouble("room_width", ref errors);
                _rmheight = store.GetDouble("room_height", ref errors);
                _rmlength = store.GetDouble("room_length", ref errors);
                _rmvolume = store.GetDouble("room_volume", ref errors);
                _numoccupants = store.GetDouble("num_occupants", ref errors);
                _occupancy_type = store.GetString("occupancy_type", ref errors);

				
                _outdoor_co2 = store.GetDouble("outdoor_co2", ref errors);
                _occupant_weight = store.GetDouble("occupant_weight", ref errors);
				
				// An empty activity string leaves the description empty and the MET at its current
				// value.
				string actID = store.GetString("activity_type", ref errors);
                try
                {
                    if (actID.Length > 0)
                    {
                        _met_activity_desc = actID;
                        int loc = actID.IndexOf('(');
                        // A "(" at position 0 or missing keeps the whole text as the description
                        // and does not change the MET.
                        if (loc > 0)
                        {
                            // Text before "(" less one character becomes the description. The
                            // bracketed number becomes the MET. For "Seated (1.2)" this gives
                            // "Seated" and 1.2.
                            _met_activity_desc = actID.Substring(0, loc - 1);
                            actID = actID.Substring(loc);
                            actID = actID.Replace('(', ' ');
                            actID = actID.Replace(')', ' ');
                            actID = actID.Trim();
                            // If this parse or any earlier step throws, the empty catch keeps the
                            // MET held before.
                            _activity_metunit = Parser.AutoSenseDouble(actID);
                        }
                    }
                }
                catch { }

                _operator_name = store.GetString("operator_name", ref errors);
                _ismetric = false;
                if (store.GetString("units", ref errors).ToLower().IndexOf("metric") >= 0)
                {
                    _ismetric = true;
                }
                _lengthunits = "ft";
                _areaunits = "sq ft";
                _volflowunits = "cfm";
                _volumeunits = "cubic feet";
                _weightunits = "lbs";
                if (_ismetric)
                {
                    _lengthunits = "m";
                    _areaunits = "sq m";
                    _volflowunits = "m3/m";
                    _volumeunits = "cubic meters";
                    _weightunits = "kg";
                }

                _havearea = false;
                double volume = 0;
                // A dimension still equal to its MinValue sentinel counts as not entered.
                if (_rmwidth == double.MinValue || _rmlength == double.MinValue || _rmheight == double.MinValue)
                {
                    volume = _rmvolume;
                }
                else
                {
                    // Explicit dimensions override an entered volume and enable the per-area
                    // results.
                    volume = _rmwidth * _rmlength * _rmheight;
                    _havearea = true;
                }
                // A zero or negative volume adds an error but the method still continues and
                // stores the input.
                if (volume <= 0)
                {
                    errors.Add("You must enter either a room volume or the height, width and length.");
                }

                // SetupData is stored even when errors were added, and Process reads its
                // equilibrium readings from it.
                _expdata.SetupData = store;
                // The derived volume replaces any entered volume, so the conversions in Process
                // use width times length times height when all three exist.
                _rmvolume = volume;
                return errors;
            }
            catch (Exception lEx)
            {
                // Unlike Process, this keeps the exception message in the returned error.
                errors.Add("A system error occurred: " + lEx.Message);
                return errors;
            }
		}
	}
}
