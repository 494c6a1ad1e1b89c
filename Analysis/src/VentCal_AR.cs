/*
 * Computes the outdoor-air fraction and air change rates of a room from CO2 readings taken at the
 * supply, at the return and outdoors. ValidateAndExtractUserInput must run first: it reads room
 * size, occupancy, CO2 values, supply flow, operator name and unit system into fields, derives the
 * room volume and chooses the unit labels. Process then fills the summary, detail, warning and
 * heading sections of Data from those fields and saves the results XML under the location name.
 * The fields start at double.MinValue, which the checks treat as not entered.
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
	public class VentCal_AR : IExperiment{
        ExperimentData _expdata = null;
        System.Data.DataTable _locationdata = null;


        bool _ismetric = false;
        bool _havearea = false;
        string _lengthunits = "";
        string _areaunits = "";
        string _volflowunits = "";
        string _volumeunits = "";

        /// <summary>
        /// _rmvolume is overwritten during validation with the derived volume that Process divides
        /// by.
        /// </summary>
        double _rmwidth = double.MinValue;
        double _rmheight = double.MinValue;
        double _rmlength = double.MinValue;
        double _rmvolume = double.MinValue;
        double _numoccupants = double.MinValue;
        string _occupancy_type = "";

        double _outdoor_co2 = double.MinValue;

        //test operator's name
        string _operator_name = "";

        //CO2 Air Ratio measurements (user input)
        double _supply_co2 = double.MinValue;
        double _return_co2 = double.MinValue;

        /// <summary>
        /// _percent_OA stays at its starting double.MinValue unless Process can compute it.
        /// </summary>
        double _percent_OA = double.MinValue;
        double _volumeflow_supply_co2 = double.MinValue;

		public VentCal_AR(){}

		//-------------------------------------
		//IExperiment implementation
		//-------------------------------------
		public System.Xml.XmlDocument GetQueryXML {
			get {
				return SecureXML.Decrypt(new WolfPaths().ExperimentDefinitionFolder + "ventcal_ar_q_en.sxm");
			}
		}
		public System.Xml.XmlDocument GetDataCollectionXML {
			get {
                return null;
			}
		}
		//-------------------------------------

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
            // Volume × ach gives flow per hour, and dividing by 60 gives flow per minute. For
            // example, 1 ach in 6000 cubic feet with 10 occupants gives 10 cfm each; zero
            // occupants returns 0.
            if (occupants == 0) { return 0; }
            //divide by 60 to get the rate per minute
            return (ach * volume) / 60.0 / occupants;
        }
        private double ach2perarea(double ach, double len, double wide, double volume)
        {
            // Same conversion per unit of floor area, where a zero or negative length × width
            // returns 0. With 1 ach, 6000 cubic feet and a 30 by 20 room, 100 cfm over 600 sq ft
            // gives about 0.167.
            if ((len * wide) <= 0) { return 0; }
            return (ach * volume) / 60.0 / (len * wide);
        }

        public System.Collections.ArrayList CollectData(){
			return new ArrayList();
		}

        public System.Collections.ArrayList Process()
        {
            //calculate percent OA and air changes from the user data that was entered
            ArrayList errors = new ArrayList();
            try
            {
                // Nullable so it can be compared with the double.MinValue sentinel below, which
                // marks air changes as not calculated.
                double? air_changes = double.MinValue;
                
                // Equal return and outdoor readings would divide by zero, so the fraction is
                // skipped and the fatal warning below fires. Return 1000, supply 800 and outdoor
                // 400 ppm give 100 × 200 / 600 = 33.33 %, and Math.Abs keeps the result positive
                // when the differences have opposite signs.
                if (_return_co2 != _outdoor_co2)
                {
                    //(Return_CO2 - Supply_CO2) / (Return_CO2 - Outdoor_CO2) * 100
                    
                    _percent_OA = Math.Abs(100 * (_return_co2 - _supply_co2) / (_return_co2 - _outdoor_co2));
                    if (_volumeflow_supply_co2 != double.MinValue)
                    {
                        // 33.33 % of 300 cfm is 100, times 60 is 6000, and over 6000 cubic feet
                        // that gives 1.0 air change per hour.
                        air_changes = _percent_OA / 100 * _volumeflow_supply_co2 * 60 / _rmvolume;
                    }
                }
                // This check runs whether or not the fraction was computed, and a return reading
                // below the outdoor one gives a negative difference that also warns.
                if ((_return_co2 - _outdoor_co2) < 200)
                {
                    _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning,
                        "The concentration of CO2 at the return vent is less than 200 ppm above the outdoor air. This indicates the results will have a high degree of uncertainty.");
                }

                //write the test finish time.
                DateTime finish = System.DateTime.Now;
                _expdata.Title = "VentCal Air Ratio";
                _expdata.TimeStamp = finish;

                if (_percent_OA != double.MinValue)
                {
                    _expdata.ResultsSummary.Add("Percent Outdoor Air", _percent_OA, "%", 2);
                }
                else
                {
                    _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Fatal,
                        "Unable to calculate % Outdoor Air.");
                }
                _expdata.ResultsDetail.Add("Outdoor CO2", _outdoor_co2, "ppm", 0);
                _expdata.ResultsDetail.Add("CO2 Level at Supply", _supply_co2, "ppm", 0);
                _expdata.ResultsDetail.Add("CO2 Level at Return", _return_co2, "ppm", 0);

                // Per-occupant, per-area, room size and volume figures are reported only when air
                // changes were calculated.
                if (air_changes != double.MinValue)
                {
                    _expdata.ResultsSummary.Add("Air Changes", (double)air_changes, "per hour", 2);
                    _expdata.ResultsDetail.Add("Volume Flow at Supply", _volumeflow_supply_co2, _volflowunits, 1);
                    if (_numoccupants > 0)
                    {
                        double ach2po = ach2peroccupant((double)air_changes, _numoccupants, _rmvolume);
                        _expdata.ResultsDetail.Add("Occupants", _numoccupants, _occupancy_type, 1);
                        _expdata.ResultsSummary.Add("Outdoor Air per Occupant ", ach2po, _volflowunits + " per occupant", 2);
                    }
                    else
                    {
                        _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning,
                            "Occupant information not entered, Air Changes per Occupant not calculated.");
                    }
                    // _havearea is true only when width, length and height were all given, so with
                    // only a volume entered the per-area figure is skipped.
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
                    _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning,
                        "Volume Flow data not provided, unable to calculate Air Changes per hour.");
                }

                // An error from reading location_name joins the returned list; the full path goes
                // into the details, and the shortened name goes into the heading and the saved
                // results.
                string location = _expdata.SetupData.GetString("location_name", ref errors);
                _expdata.ResultsDetail.Add("Location Path", location);
                string sitename = com.PrineRex.Utilities.StringRelated.SensibleSiteAndLocationName(location);
                location = com.PrineRex.Utilities.DirectoryRelated.GetLocationName(location);

                _expdata.HeadingData.Add("Location Name", location);
                _expdata.HeadingData.Add("Operator Name", _operator_name);
                _expdata.HeadingData.Add("Test Results Generated", finish.ToShortDateString() + " " + finish.ToShortTimeString());

                ResultsStore.SaveResults(_expdata.GetResultsXML(), ExperimentTypes.VentCalAirRatio, location);
            }
            catch (System.Exception lEx)
            {
                // Any exception, for example one from a null Data or missing setup data, is
                // reduced to this message and its text is dropped.
                errors.Add("There was an error processing the Ventilation Data.");
            }
            return errors;
		}

        public System.Collections.ArrayList ValidateAndExtractUserInput(string xmlinput) {
			//read user input
			ArrayList errors = new ArrayList();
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
                _supply_co2 = store.GetDouble("supply_co2", ref errors);
                _return_co2 = store.GetDouble("return_co2", ref errors);
                _volumeflow_supply_co2 = store.GetDouble("volflow_supply_co2", ref errors);

                _operator_name = store.GetString("operator_name", ref errors);
                _ismetric = false;
                // Any units answer that contains "metric", in any letter case, switches every
                // label to metric; anything else keeps the feet-based labels.
                if (store.GetString("units", ref errors).ToLower().IndexOf("metric") >= 0)
                {
                    _ismetric = true;
                }
                _lengthunits = "ft";
                _areaunits = "sq ft";
                _volflowunits = "cfm";
                _volumeunits = "cubic feet";
                if (_ismetric)
                {
                    _lengthunits = "m";
                    _areaunits = "sq m";
                    _volflowunits = "m3/m";
                    _volumeunits = "cubic meters";
                }

                _havearea = false;
                double volume = 0;
                // If any dimension is double.MinValue, the entered room_volume is used. Otherwise
                // width × length × height replaces it, so 20 × 30 × 10 gives 6000 even when a
                // volume was also entered.
                if (_rmwidth == double.MinValue || _rmlength == double.MinValue || _rmheight == double.MinValue)
                {
                    volume = _rmvolume;
                }
                else
                {
                    volume = _rmwidth * _rmlength * _rmheight;
                    _havearea = true;
                }
                // A zero, negative or missing volume is reported as an error, but the store and
                // volume are still saved below.
                if (volume <= 0)
                {
                    errors.Add("You must enter either a room volume or the height, width and length.");
                }
                

                // SetupData and the derived volume are set only when nothing above threw; after an
                // exception the earlier values remain.
                _expdata.SetupData = store;
                _rmvolume = volume;
                return errors;
            }
            catch (Exception lEx)
            {
                errors.Add("A system error occurred: " + lEx.Message);
                return errors;
            }
		}
	}
}
