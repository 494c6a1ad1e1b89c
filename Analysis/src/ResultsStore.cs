/*
 * Turns an experiment type into a results folder and a label, and builds a timestamped .exp path
 * under the root site folder, creating that folder if needed. SaveResults makes the location name
 * safe for a file name and writes the given text to the path from CreateResultsFile.
 */
using System;
using com.PrineRex.Utilities;

namespace com.PrineRex.Analysis
{
	public class ResultsStore
	{
		public ResultsStore()
		{
			
		}

		/// <summary>
		/// Maps each listed experiment type to its label; any other value gives "".
		/// </summary>
		public static string GetReference(ExperimentTypes ex)
		{
			string r="";
			switch(ex)
			{
				case(ExperimentTypes.Air_Ratio):
				r= "Air Ratio";
				break;
				case(ExperimentTypes.Equilibrium):
				r= "Equilibrium";
				break;
				case(ExperimentTypes.Tracer_Decay):
				r= "Tracer Decay";
				break;
				case(ExperimentTypes.DuctCal):
				r= "DuctCal";
				break;
				case(ExperimentTypes.HoodCal):
				r = "HoodCal";
				break;
				case(ExperimentTypes.Form):
				r = "Form";
				break;
			}
			return r;
		}



		/// <summary>
		/// The three ventilation types share one folder; an unlisted type gives "", which places
		/// the file straight under the root.
		/// </summary>
		public static string GetFolder(ExperimentTypes ex)
		{
			string r="";
			switch(ex)
			{
				case(ExperimentTypes.Air_Ratio):
				case(ExperimentTypes.Equilibrium):
				case(ExperimentTypes.Tracer_Decay):
				r= "VentCal Tests";
				break;
				case(ExperimentTypes.DuctCal):
				r= "DuctCal Tests";
				break;
				case(ExperimentTypes.HoodCal):
				r = "HoodCal Tests";
				break;
				case(ExperimentTypes.Form):
				r = "Forms";
				break;
			}
			return r;
		}


		public static string CreateResultsFile(ExperimentTypes et, string locname)
		{
			string root = MemoryManager.TheRootSiteFolder;
			string file = "";
			string d = ResultsStore.GetFolder(et);
			d = d + "\\";
			string targetd = root + d;
			string refer = ResultsStore.GetReference(et);
			
			// The directory is created before the Form check below, so a Form request still
			// creates the Forms folder before it throws.
			DirectoryRelated.CreateDirectory(targetd);
			string datestamp = StringRelated.FormatDateTime(System.DateTime.Now);
			// Colons from the time are replaced with '-' because ':' is not allowed in Windows
			// file names. For a DuctCal test at "Lab 2", the path becomes <root>DuctCal Tests\Lab
			// 2 DuctCal <stamp>.exp.
			datestamp = datestamp.Replace(':','-');
			if (et==ExperimentTypes.Form) throw new Exception("Trying to save FORM as experiment results!");
			file = targetd + locname + " " + refer + " " + datestamp + ".exp";
			return file;
		}



		public static bool SaveResults(string data, ExperimentTypes et, string locname)
		{
			locname = FileRelated.MakeSafeName(locname);
			return Utilities.FileRelated.WriteTextFile(CreateResultsFile(et, locname), data, false);
		}
	}
}
