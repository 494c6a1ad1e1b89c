/*
 * Handles the hood calibration experiment in two steps that must run in order.
 * ValidateAndExtractUserInput parses the form XML, keeps the operator name in a field, checks that
 * the averaging time is at least one, and stores the parsed values as the setup data. Process then
 * stamps the results with a title and finish time, adds the location and operator details, and
 * saves the results XML under the location name. Both steps report problems through the returned
 * list instead of throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using com.PrineRex.Utilities;
using System.Text;
using System.IO;

namespace com.PrineRex.Analysis{
	public class HoodCal : IExperiment{
		ExperimentData _expdata = null;
		System.Data.DataTable _locationdata = null;

        string _operator_name = "";

		public HoodCal(){
		}

		//-------------------------------------
		//IExperiment implementation
		//-------------------------------------
		public System.Xml.XmlDocument GetQueryXML {
			get {
				return SecureXML.Decrypt(new WolfPaths().ExperimentDefinitionFolder + "hoodcal_q_en.sxm");
			}
		}
		public System.Xml.XmlDocument GetDataCollectionXML {
			get {
                return null;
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

		public System.Collections.ArrayList CollectData(){
			return new ArrayList();
		}

		public System.Collections.ArrayList Process(){
            ArrayList errors = new ArrayList();
            try
            {
                //write the test finish time.
                DateTime finish = System.DateTime.Now;
                _expdata.Title = "HoodCal";
                _expdata.TimeStamp = finish;
                              
                // An error from reading location_name goes into the same list that Process
                // returns, and processing still continues.
                string location = _expdata.SetupData.GetString("location_name", ref errors);
                _expdata.ResultsDetail.Add("Location Path", location);
                string sitename = StringRelated.SensibleSiteAndLocationName(location);
                string locationname = DirectoryRelated.GetLocationName(location);

                _expdata.HeadingData.Add("Location Name", locationname);
                _expdata.HeadingData.Add("Operator Name", _operator_name);
                _expdata.HeadingData.Add("Test Results Generated", finish.ToShortDateString() + " " + finish.ToShortTimeString());

                ResultsStore.SaveResults(_expdata.GetResultsXML(), ExperimentTypes.HoodCal, locationname);
            }
            catch (System.Exception lEx)
            {
                // Any exception, for example one from a null Data or missing setup data, is
                // reduced to this one message and its own text is dropped.
                errors.Add("There was an error processing the HoodCal Data.");
            }
            return errors;
		}

		public System.Collections.ArrayList ValidateAndExtractUserInput(string xmlinput) {
			//read user input
			ArrayList errors = new ArrayList();
            ExpDataStore store = ExperimentData.ExtractData(xmlinput);
            try
            {
                _operator_name = store.GetString("operator_name", ref errors);
                // An averagefor of 0 or less adds an error, but the store is still saved below.
                if (store.GetInt("averagefor", ref errors) < 1)
                {
                    errors.Add("Readings must be averaged for a minimum of 1 second.");
                }
                _expdata.SetupData = store;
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
