/*
 * Implements IExperiment for a duct traverse test, and adds static helpers that lay out traverse
 * points. The instance methods need Data set first. ValidateAndExtractUserInput then copies the
 * operator, description and location from the submitted XML into SetupData, and keeps the operator
 * name in a field. Process then reads the location back, fills heading and detail entries, and
 * saves the results XML through ResultsStore. The static part picks a point count from a duct size
 * and returns fixed fractional positions for that count. For round ducts it turns those positions
 * into x/y coordinates along several diameters.
 */
using System;
using System.Collections;
using System.Xml;
using System.Data;
using com.PrineRex.Utilities;
using System.IO;

namespace com.PrineRex.Analysis
{
	public class DuctCal : IExperiment
	{

		#region constants

		public const string sn_duct_shape = "duct_shape";
		public const string sn_units = "units";
		public const string sn_rectangular = "rectangular";
		public const string sn_circular = "circular";
		public const string sn_imperial = "Imperial";
		public const string sn_metric = "Metric";
		public const string sn_ductcal_method = "ductcal_method";
		public const string sn_equalarea = "Equal Area";
		public const string sn_loglinear = "Log Linear";
		public const string sn_logtcc = "Log Tchebycheff";
		public const string sn_ductsize1 = "ductsize1";
		public const string sn_ductsize2 = "ductsize2";
		public const string sn_ductavgfor = "duct_avgfor";
		public const string sn_numdiams = "numdiams";
		
		#endregion


		#region private members
		
		/// <summary>
		/// Supplied from outside through Data; ValidateAndExtractUserInput and Process both
		/// dereference it, so either one fails if it is still null.
		/// </summary>
		private ExperimentData _expdata;
		private System.Data.DataTable _locationdata;
		/// <summary>
		/// Filled by ValidateAndExtractUserInput and read by Process for the heading, so Process
		/// shows an empty operator unless validation ran first on the same instance.
		/// </summary>
		private string _operator_name = "";

		#endregion


		public XmlDocument GetQueryXML
		{
			get
			{
				// load folder setup here
				WolfPaths pp = new WolfPaths();
				// The query definition is an encrypted file in the experiment definition folder,
				// decrypted on every read of this property.
				return SecureXML.Decrypt(pp.ExperimentDefinitionFolder + "ductcal_q_en.sxm");
			}
		}
		public XmlDocument GetDataCollectionXML
		{
			get
			{
				return null;
			}
		}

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

		public System.Data.DataTable LocationData
		{
			set
			{
				_locationdata = value;
			}
			get
			{
				return _locationdata;
			}
		}


		public DuctCal()
		{
			
		}

		public ArrayList CollectData()
		{
			ArrayList collectErrors = new ArrayList();
			return collectErrors;
		}

		/// <summary>
		/// Stamps title and time, copies the location into the results, and saves the results XML;
		/// any exception is reduced to one generic message in the returned list.
		/// </summary>
		public ArrayList Process()
		{
			ArrayList processErrors = new ArrayList();
			try
			{
				System.DateTime now = System.DateTime.Now;
				_expdata.Title = "DuctCal";
				_expdata.TimeStamp = now;

				// The location comes from SetupData as stored by ValidateAndExtractUserInput; if
				// it is absent, GetString records "Missing required parameter" and returns "", and
				// processing goes on with that.
				string p = _expdata.SetupData.GetString("location_name", ref processErrors);
				_expdata.ResultsDetail.Add("Location Path", p);
				string sitename = StringRelated.SensibleSiteAndLocationName(p);
				// The full path stays in ResultsDetail, while the heading and the saved file name
				// use only the part that GetLocationName returns.
				p = DirectoryRelated.GetLocationName(p);
				_expdata.HeadingData.Add("Location Name", p);
				_expdata.HeadingData.Add("Operator Name", _operator_name);
				_expdata.HeadingData.Add("Test Results Generated", now.ToShortDateString() + " " + now.ToShortTimeString());

				// The file name is built from the shortened location name, so two paths that
				// reduce to the same name differ only by the timestamp in the file name.
				ResultsStore.SaveResults(_expdata.GetResultsXML(), ExperimentTypes.DuctCal, p);
			}
			catch(Exception ee)
			{
				// The exception text is dropped, but errors already collected, such as a missing
				// location, stay in the list ahead of this message.
				processErrors.Add("There was an error processing the DuctCal Data.");
			}
			return processErrors;
		}



		public ArrayList ValidateAndExtractUserInput(string xmlinput)
		{
			ArrayList queryErrors = new ArrayList();
			// ExtractData returns null for unreadable XML; the first GetString call then throws
			// inside the try, and the error comes back as "A system error occurred".
			ExpDataStore ed = ExperimentData.ExtractData(xmlinput);
			try
			{
				// A missing field adds its own error and yields "", which is still stored below,
				// so callers must check the returned list rather than the stored values.
				string descript = ed.GetString("duct_descript", ref queryErrors);
				_operator_name = ed.GetString("operator_name", ref queryErrors);
				string locationname = ed.GetString("location_name", ref queryErrors);
				
				// SetupData.Add goes through Hashtable.Add, so running this method twice on the
				// same data throws on the repeated key and lands in the catch.
				_expdata.SetupData.Add("operator_name", _operator_name);
				_expdata.SetupData.Add("duct_descript", descript);
				_expdata.SetupData.Add("location_name", locationname);

				return queryErrors;
			}
			catch(Exception ee)
			{
				queryErrors.Add("A system error occurred: " + ee.Message);
				return queryErrors;
			}
		}

		/// <summary>
		/// Splits one side into numC equal strips: a is half a strip and b a full strip, so points
		/// at a, a+b, … sit centred in each strip. Sides up to 12 give 3 points, up to 58 give one
		/// per 6 plus 2, and above that one per 8 plus 2. For side 24, floor(24.0001/6+2)=6, so a=2
		/// and b=4; for side 60, floor(7.5+2)=9, so a≈3.33 and b≈6.67.
		/// </summary>
		public static void EqualAreaSpacing(double side, bool metric, out double a, out double b, out int num)
		{
			double numC = 0;
			double size = side;
			a = b = 0;
			double vec = 1;
			num = 0;

			// In the metric case the side is scaled by 0.3937 before the thresholds are applied,
			// and a and b are divided by the same factor at the end, so they come back in the
			// caller's unit.
			if (metric) 
			{
				size = size * 0.3937;
			}

			if (size<=12)
			{
				numC = vec + 2;
			}
			else if (size<=58)
			{
				// The 0.0001 lets a size that lands just under a multiple of 6 (or 8 below) count
				// as that multiple before the floor.
				numC = System.Math.Floor((size+0.0001)/6.0f+(1.0f+vec));
			}
			else 
			{
				numC = System.Math.Floor((size+0.0001)/8.0f+(1.0f+vec));;
			}


			a = size/(2*numC);
			b = size/numC;
			num = (int)numC;

			if (metric) 
			{
				a = a / 0.3937;
				b = b / 0.3937;
			}
		}

		/// <summary>
		/// The metric branch converts centimetres to inches, and a length of exactly 36 falls through to 5
		/// points.
		/// </summary>
		public static int NumPointsRequiredRECT(double length, bool ismetric)
		{

			// Lengths strictly between 30 and 36 give 6 points, lengths above 36 give 7, and
			// anything else keeps 5; 80 metric becomes about 31.5 and so gives 6.
			double d = length;
			if (ismetric)d = length / 2.54;
			int npoints = 5;
			if (d>30 && d<36) npoints = 6;
			if (d>36) npoints = 7;
			return npoints;
				
		}

		public static int NumPointsRequiredCIRC(int numdiams, double length, bool ismetric)
		{
			// The result is only ever 6 or 10: either a converted length above 36 or fewer than 3
			// diameters raises it to 10.
			double d = length;
			if (ismetric)d = length / 2.54;

			int npoints = 6;
			if (d>36) npoints = 10;
			if (numdiams < 3) npoints = 10;
			return npoints;
		}

		/// <summary>
		/// Returns the positions as boxed doubles in ascending order, each pair from the two ends
		/// summing to 1; any count other than 5, 6 or 7 gives an empty list.
		/// </summary>
		public static ArrayList RECTFactor(int num)
		{
			ArrayList _values = new ArrayList();
			switch(num)
			{
				case(5):
					_values.Add(0.074d);
					_values.Add(0.288d);
					_values.Add(0.5d);
					_values.Add(0.712d);
					_values.Add(0.926d);
					break;
				case(6):
					_values.Add(0.061d);
					_values.Add(0.235d);
					_values.Add(0.437d);
					_values.Add(0.563d);
					_values.Add(0.765d);
					_values.Add(0.939d);
					break;
				case(7):
					_values.Add(0.053d);
					_values.Add(0.203);
					_values.Add(0.366d);
					_values.Add(0.5d);
					_values.Add(0.634d);
					_values.Add(0.797d);
					_values.Add(0.947d);
					break;
			}
			return _values;
		}

		/// <summary>
		/// Fractions of the diameter for 6, 8 or 10 points, in ascending order as boxed doubles;
		/// LogLinearPoints unboxes them with (double), so every entry must stay a double literal.
		/// Other counts give an empty list.
		/// </summary>
		public static ArrayList CIRCFactor(int num)
		{
			ArrayList _values = new ArrayList();
			switch(num)
			{
				case(6):
					_values.Add(0.032d);
					_values.Add(0.135d);
					_values.Add(0.321d);
					_values.Add(0.679d);
					_values.Add(0.865d);
					_values.Add(0.968);
					break;
				case(8):
					_values.Add(0.021d);
					_values.Add(0.117d);
					_values.Add(0.184d);
					_values.Add(0.345d);
					_values.Add(0.655d);
					_values.Add(0.816d);
					_values.Add(0.883d);
					_values.Add(0.981d);
					break;
				case(10):
					_values.Add(0.019d);
					_values.Add(0.077d);
					_values.Add(0.153d);
					_values.Add(0.217d);
					_values.Add(0.361d);
					_values.Add(0.639d);
					_values.Add(0.783d);
					_values.Add(0.847d);
					_values.Add(0.923d);
					_values.Add(0.981d);
					break;
			}
			return _values;
		}

		public struct DuctCalDataCoord
		{
			public double x;
			public double y;
			public double degree;
			public double depth;
		}


		/// <summary>
		/// numpoints must be 6, 8 or 10, otherwise ff is empty and ff[0] throws. The result holds
		/// numtraverses×numpoints coordinates, grouped by traverse, and is empty when numtraverses
		/// is 0.
		/// </summary>
		public static ArrayList LogLinearPoints(int numpoints, int numtraverses, double realdiameter)
		{
			ArrayList _res = new ArrayList();
			ArrayList ff = CIRCFactor(numpoints);
			double x, y;
			// Angles use 22/7 in place of pi, so a rotation is slightly larger than the exact one.
			double approxpi = 22.0 / 7.0;
			double deg = 0;
			double rot = 0;
			double rotdelta = (approxpi * 2) / numtraverses;
			double degdelta = 360.0 / numtraverses;
			// Two traverses spaced 360/2 apart would retrace the same diameter, so they are set 90
			// degrees apart instead; rotdelta is halved to match.
			if (numtraverses==2) 
			{
				degdelta = 90;
				rotdelta = rotdelta / 2;
			}
			double realdelta = realdiameter*approxpi / numtraverses;
			double dist = 0;
			for (int k=0; k<numtraverses; k++)
			{
				for (int i=0; i<numpoints; i++)
				{
					double t = (double)ff[i];
					// The coordinates reduce to D·(0.5+(0.5−t)·cos rot) and D·(0.5+(0.5−t)·sin
					// rot), measured in a D-by-D box centred at D/2. With D=10, t=0.032 and rot=0,
					// this gives x=9.68, y=5 and depth 0.32.
					double shrink = (1 - 2*t) / 2;
					double lxx = shrink * Math.Cos(rot);
					double lyy = shrink * Math.Sin(rot);
					x = 1 - (0.5 + lxx);
					y = 1 - (0.5 + lyy);
					x = realdiameter*(1-x);
					y = realdiameter*(1-y);
					DuctCalDataCoord d;
					d.depth = realdiameter*t;
					d.degree = deg;
					d.x = x;
					d.y = y;
					_res.Add(d);
				}
				rot+=rotdelta;
				dist+=realdelta;
				deg = deg + degdelta;
			}
			return _res;
		}
	}
}
