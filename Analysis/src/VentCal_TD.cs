/*
 * Computes a ventilation rate from a recorded CO2 tracer decay and writes results, headings and
 * warnings into the shared ExperimentData. Callers set Data and LocationData, then call
 * ValidateAndExtractUserInput, which fills the private room, occupancy, outdoor CO2 and unit
 * fields, and only then Process, which reads those fields, fits the CO2 series and saves the
 * results XML. Both methods catch exceptions inside their try blocks and return them as problem
 * strings instead of throwing. The two definition properties decrypt fixed files from the
 * experiment definition folder on every read.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections;

using com.PrineRex.Utilities;
using com.PrineRex.Analysis;

namespace com.PrineRex.Analysis
{
    public class VentCal_TD : IExperiment
    {
        public VentCal_TD()
        {
        }

        #region IExperiment Members

        public XmlDocument GetQueryXML
        {
            get
            {
                XmlDocument serverdefinition = SecureXML.Decrypt(new WolfPaths().ExperimentDefinitionFolder + "ventcal_td_q_en.sxm");
                return serverdefinition;
            }
        }

        public XmlDocument GetDataCollectionXML
        {
            get
            {
                XmlDocument serverdefinition = SecureXML.Decrypt(new WolfPaths().ExperimentDefinitionFolder + "ventcal_td_dc_en.sxm");
                return serverdefinition;
            }
        }

        /// <summary>
        /// Shared with the caller through Data; must be assigned before ValidateAndExtractUserInput
        /// or Process, since both write into it.
        /// </summary>
        private ExperimentData _expdata;

        public ExperimentData Data
        {
            get
            {
                return _expdata;
            }
            set
            {
                _expdata = value;
            }
        }

        #endregion

        /// <summary>
        /// Raw sensor table whose TableName is also reported as the source file name and path.
        /// </summary>
        private DataTable _locationdata;

        public DataTable LocationData
        {
            get
            {
                return _locationdata;
            }
            set
            {
                _locationdata = value;
            }
        }

        /// <summary>
        /// Multiplying air changes per hour by volume and dividing by 60 gives a per-minute flow,
        /// e.g. 2 ACH in 3000 cubic feet is 100 cfm, and 5 occupants gives 20 each; zero occupants
        /// returns 0 instead of dividing by zero.
        /// </summary>
        private double ach2peroccupant(double ach, double occupants, double volume)
        {
            if (occupants == 0) return 0;
            return (ach * volume / 60.0) / occupants;
        }

        /// <summary>
        /// Same per-minute flow divided by floor area, e.g. 100 cfm over 20 x 15 = 300 sq ft gives
        /// about 0.33; a zero or negative area returns 0.
        /// </summary>
        private double ach2perarea(double ach, double len, double wide, double volume)
        {
            if ((len * wide) <= 0) return 0;
            return (ach * volume / 60.0) / (len * wide);
        }

        /// <summary>
        /// Returns an empty problem list, so callers see no collection problems.
        /// </summary>
        public System.Collections.ArrayList CollectData()
        {
            System.Collections.ArrayList problems = new System.Collections.ArrayList();
            return problems;
        }

        public System.Collections.ArrayList Process()
        {
            System.Collections.ArrayList problems = new System.Collections.ArrayList();
            try
            {
                // Falls back to the pass-through CO2 column when no plain CO2 column exists; if
                // neither is found the index stays negative.
                int co2_field_index = DataRelated.FindColumnBySensorCode(_locationdata, (int)SENSORSTUFF.CODES.CO2);
                if (co2_field_index < 0)
                    co2_field_index = DataRelated.FindColumnBySensorCode(_locationdata, (int)SENSORSTUFF.CODES.CO2_PASSTHROUGH);

                // Only column 0 and the CO2 column are handed on, compensated against the outdoor
                // CO2 set during validation.
                DataTable processeddata = Mathematics.CompensateAndLogData(DataRelated.SubDataTable(_locationdata, new int[] { 0, co2_field_index }), _outdoor_co2);
                int rowcount = processeddata.Rows.Count;

                // At least three rows are needed so Tdist gets rowcount - 2 degrees of freedom;
                // three or four rows still proceed but with a warning.
                if (rowcount > 2)
                {
                    if (rowcount < 5)
                    {
                        _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning, "The ASTM requirement of 5 or more samples has not been met!");
                    }

                    DateTime dStart = DateTime.MinValue;
                    DateTime dEnd = DateTime.MinValue;
                    TimeSpan elapsedtime = TimeSpan.MinValue;

                    DataRelated.TableDateAndSpan(processeddata, out dStart, out dEnd, out elapsedtime);
                    // Net time is end minus start as returned by TableDateAndSpan; the elapsedtime
                    // output is not used.
                    TimeSpan nettime = dEnd - dStart;

                    DateTime dtNow = DateTime.Now;

                    _expdata.Title = "VentCal Tracer Decay";
                    _expdata.TimeStamp = dtNow;

                    double slope = 0, intercept = 0;
                    bool bret = Mathematics.LinearFit(processeddata, out slope, out intercept);
                    if (bret == true)
                    {
                        // The magnitude of the fitted slope is taken as the air change rate.
                        double air_changes = Math.Abs(slope * -1); //per hour
                        _expdata.ResultsDetail.Add("Elapsed Time", nettime.TotalHours, "hours", 2);
                        _expdata.ResultsSummary.Add("Air Changes", air_changes, "per hour", 2);

                        double dh95 = Mathematics.CalculateConfidenceLevelTG(processeddata, slope, intercept, nettime.TotalHours);
                        // double.MinValue marks a failed standard-error calculation, which yields
                        // a warning instead of limits.
                        if (dh95 != double.MinValue)
                        {
                            _expdata.ResultsDetail.Add("Estimated standard error ESEa", dh95, 2);
                            // Limits are the rate plus or minus the error times Tdist, e.g. rate
                            // 2.0, error 0.1 and a Tdist of 2.5 give (1.8, 2.3).
                            double dlohi = air_changes - (dh95 * Mathematics.Tdist(rowcount - 2));
                            double dhihi = air_changes + (dh95 * Mathematics.Tdist(rowcount - 2));
                            string confidencestring = "(" + dlohi.ToString("N1") + ", " + dhihi.ToString("N1") + ")";
                            _expdata.ResultsSummary.Add("    95% confidence limits", confidencestring);
                        }
                        else
                        {
                            _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning, "Error calculating Confidence Limits.");
                        }

                        // Occupants default to double.MinValue, so a value not set during
                        // validation also falls into the warning branch.
                        if (_numoccupants > 0)
                        {
                            double per_person = ach2peroccupant(air_changes, _numoccupants, _rmvolume);
                            _expdata.ResultsDetail.Add("Occupants", _numoccupants, _occupancy_type, 1);
                            _expdata.ResultsSummary.Add("Outdoor Air per Occupant ", per_person, _volflowunits + " per occupant", 2);
                        }
                        else
                        {
                            _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning, "Occupant information not entered, Air Changes per Occupant not calculated.");
                        }
                        // _havearea is true only when validation found all three room dimensions.
                        if (_havearea)
                        {
                            double per_area = ach2perarea(air_changes, _rmlength, _rmwidth, _rmvolume);
                            if (_numoccupants < 0)
                            {
                                _expdata.ResultsSummary.Add("Outdoor Air per Zone", per_area, _volflowunits + " per " + _areaunits, 2);
                            }
                            else
                            {
                                _expdata.ResultsDetail.Add("Outdoor Air per Zone", per_area, _volflowunits + " per " + _areaunits, 2);
                            }
                        }
                        else
                        {
                            _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning, "Room area information not entered, Air Changes per square foot not calculated.");
                        }
                        if (_havearea)
                        {
                            string room_size = _rmwidth.ToString() + " x " + _rmlength.ToString() + " x " + _rmheight.ToString() + " " + _lengthunits;
                            _expdata.ResultsDetail.Add("Room Size", room_size);
                        }
                        // _rmvolume here is the volume chosen during validation, either entered
                        // directly or width times length times height.
                        _expdata.ResultsDetail.Add("Room Volume", _rmvolume, _volumeunits, 2);
                        double high = 0, low = 0, temp = 0;
                        // Min and max come from the unprocessed location table, so they are in the
                        // raw ppm readings.
                        if (DataRelated.TableMinMax(_locationdata, co2_field_index, ref low, ref high, ref temp))
                        {
                            _expdata.ResultsDetail.Add("Maximum CO2", high, "ppm", 0);
                            _expdata.ResultsDetail.Add("Minimum CO2", low, "ppm", 0);
                            _expdata.ResultsDetail.Add("Outdoor CO2", _outdoor_co2, "ppm", 0);
                            double decay = high - low;
                            if (high < 2000) _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning, "Recommended minimum high concentration of 2000ppm CO2 not reached.");
                            // Warns when the drop is under half the peak, e.g. high 2400 and low
                            // 1500 give 900, and 1800 is less than 2400.
                            if ((decay * 2.0) < high) _expdata.Warnings.AddWarning(ExpDataStore.WarningLabels.Warning, "Recommended minimum decay rate of 50% was not reached.");
                        }

                        _expdata.ResultsDetail.Add("Test Data Start ", dStart.ToShortTimeString() + " " + dStart.ToShortDateString());
                        _expdata.ResultsDetail.Add("Test Data End ", dEnd.ToShortTimeString() + " " + dEnd.ToShortDateString());
                        _expdata.ResultsDetail.Add("Source Data File Name", StringRelated.SensibleLocationName(LocationData.TableName));
                        _expdata.ResultsDetail.Add("Source Data Path", LocationData.TableName);

                        // The resolved location name is used both in the heading and as the key
                        // when saving the results.
                        string locationname = _expdata.SetupData.GetString("location_name", ref problems);
                        locationname = DirectoryRelated.GetLocationName(locationname);

                        _expdata.HeadingData.Add("Location Name", locationname);
                        _expdata.HeadingData.Add("Operator Name", _operator_name);
                        _expdata.HeadingData.Add("Test Results Generated", dtNow.ToShortDateString() + " " + dtNow.ToShortTimeString());

                        // Results are saved only when the fit succeeds; if the linear fit fails,
                        // Process reports a problem instead.
                        ResultsStore.SaveResults(_expdata.GetResultsXML(), ExperimentTypes.VENT_RATE, locationname);
                    }
                    else
                    {
                        problems.Add("The Ventilation Data could not be fitted to a decay curve.");
                    }
                }
                else
                {
                    problems.Add("There were not enough points to perform a Ventilation Rate test.");
                }
            }
            catch (Exception)
            {
                // Any exception in the block, including a failing column lookup or fit helper,
                // becomes this single generic problem.
                problems.Add("There was an error processing the Ventilation Data.");
            }
            return problems;
        }

        /// <summary>
        /// double.MinValue is the value tested when computing volume, so it marks a room dimension
        /// as not given.
        /// </summary>
        private double _rmwidth = double.MinValue;
        private double _rmheight = double.MinValue;
        private double _rmlength = double.MinValue;
        private double _rmvolume = double.MinValue;
        private double _numoccupants = double.MinValue;
        private string _occupancy_type = "";
        private double _outdoor_co2 = double.MinValue;
        private string _operator_name = "";

        private string _lengthunits = "";
        private string _areaunits = "";
        private string _volflowunits = "";
        private string _volumeunits = "";

        /// <summary>
        /// Set only during validation and read by Process to decide whether area-based results and
        /// room size are reported.
        /// </summary>
        private bool _havearea = false;

        public System.Collections.ArrayList ValidateAndExtractUserInput(string xmlinput)
        {
            System.Collections.ArrayList problems = new ArrayList();
            // This call sits outside the try block, so an exception from it reaches the caller.
            ExpDataStore setup_data = ExperimentData.ExtractData(xmlinput);
            try
            {
                _rmwidth = setup_data.GetDouble("room_width", ref problems);
                _rmheight = setup_data.GetDouble("room_height", ref problems);
                _rmlength = setup_data.GetDouble("room_length", ref problems);
                _rmvolume = setup_data.GetDouble("room_volume", ref problems);
                _numoccupants = setup_data.GetDouble("num_occupants", ref problems);
                _occupancy_type = setup_data.GetString("occupancy_type", ref problems);
                _outdoor_co2 = setup_data.GetDouble("outdoor_co2", ref problems);
                _operator_name = setup_data.GetString("operator_name", ref problems);

                bool is_metric = false;
                string metric_or_english = setup_data.GetString("units", ref problems);
                // Any units text containing "metric" in any case selects metric labels; everything
                // else falls back to the English defaults.
                if (metric_or_english.ToLower().IndexOf("metric") >= 0) is_metric = true;

                _lengthunits = "ft";
                _areaunits = "sq ft";
                _volflowunits = "cfm";
                _volumeunits = "cubic feet";
                if (is_metric)
                {
                    _lengthunits = "m";
                    _areaunits = "sq m";
                    _volflowunits = "m3/m";
                    _volumeunits = "cubic meters";
                }
                _havearea = false;
                double roomvolume = 0;

                // If any dimension is missing, the directly entered volume is used; otherwise the
                // product, e.g. 10 x 12 x 8 = 960, takes precedence over it.
                if (_rmwidth == double.MinValue || _rmlength == double.MinValue || _rmheight == double.MinValue)
                {
                    roomvolume = _rmvolume;
                }
                else
                {
                    roomvolume = _rmwidth * _rmlength * _rmheight;
                    _havearea = true;
                }
                // A non-positive volume is reported, but setup data and the volume are still
                // stored below.
                if (roomvolume <= 0)
                {
                    problems.Add("You must enter either a room volume or the height, width and length.");
                }
                // Throws if Data was never set; the catch turns that into a system error problem.
                _expdata.SetupData = setup_data;
                _rmvolume = roomvolume;
                return problems;
            }
            catch (Exception ex)
            {
                problems.Add("A system error occurred: " + ex.Message);
                return problems;
            }
        }
    }
}
