using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using com.PrineRex.SensorTipsWeb;
using com.PrineRex.Shared.Sensors;
using Newtonsoft.Json;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The sensor tips kept for use without a network: the tip service (SensorTipsCloud) is
	/// read in full now and then at start-up, and each tip is kept in
	/// &lt;SettingsFolder&gt;SensorTips\ (categories.json, voclist.json and
	/// tip_&lt;category&gt;_&lt;sensor&gt;_&lt;family&gt;.txt). When the service can not be reached, the tips
	/// already kept stay as they are and GetVersion says so. The time of the last full load is
	/// "LastTipsLoad" (an OLE date) in the registry section UI, which WolfLogPolice also sets
	/// when it restarts the program, so that a restart does not load again.
	/// </summary>
	public class SensorTipsManager
	{
		/// <summary>Days after a full load before the next one.</summary>
		public const int PreLoadDays = 7;

		private static string _laststatus = "";

		public SensorTipsManager()
		{
		}

		public static string TipsFolder
		{
			get { return new WolfPaths().SettingsFolder + "SensorTips\\"; }
		}

		/// <summary>True when the tips were never loaded or were loaded PreLoadDays or more ago.</summary>
		public static bool ShouldPreLoadAllTips()
		{
			double last = new WolfRegistry("UI").GetRegistryDouble("LastTipsLoad", 0.0);
			return last <= 0.0 || (DateTime.Now - DateTime.FromOADate(last)).TotalDays >= PreLoadDays;
		}

		/// <summary>
		/// Loads every tip of every probe family and sensor from the service into the folder.
		/// Without the service nothing kept is changed.
		/// </summary>
		public static void DoPreLoadAllTips()
		{
			List<jCategory> categories = SensorTipsCloud.GetCategories();
			if (categories == null)
			{
				_laststatus = "service not reached " + DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + ", kept tips used";
				return;
			}
			Directory.CreateDirectory(TipsFolder);
			File.WriteAllText(TipsFolder + "categories.json", JsonConvert.SerializeObject(categories), Encoding.UTF8);
			List<jVOC> vocs = SensorTipsCloud.GetVOCList();
			if (vocs != null)
			{
				File.WriteAllText(TipsFolder + "voclist.json", JsonConvert.SerializeObject(vocs), Encoding.UTF8);
			}
			// Family 8 (Any) too: the Tips tab, which names no probe, asks for it.
			List<int> families = SensorTipsCloud.GetProbeFamilies();
			families.Add(SensorTipsCloud.PROBEFAMILYID_SELECT_ANY);
			foreach (int family in families)
			{
				foreach (int sensor in Enum.GetValues(typeof(Sensors.ParamOut)))
				{
					List<jCategory> forsensor = SensorTipsCloud.GetCategoriesForTip(sensor, family);
					if (forsensor != null)
					{
						foreach (jCategory c in forsensor)
						{
							GetTip(c.CategoryID, sensor, family);
						}
					}
				}
			}
			// The disclaimer too, which the tips show for sensor 0 of family Any.
			GetTip(SensorTipsCloud.CATEGORY_DISCLAIMER, 0, SensorTipsCloud.PROBEFAMILYID_SELECT_ANY);
			new WolfRegistry("UI").WriteRegistryDouble("LastTipsLoad", DateTime.Now.ToOADate());
			_laststatus = "";
		}

		/// <summary>
		/// A tip from the service, kept for later; without the service, the tip kept, or null
		/// when there is none.
		/// </summary>
		public static string GetTip(int categoryID, int sensorID, int familyID)
		{
			string file = TipsFolder + "tip_" + categoryID.ToString() + "_" + sensorID.ToString() + "_" + familyID.ToString() + ".txt";
			string tip = SensorTipsCloud.GetTip(categoryID, sensorID, familyID);
			if (tip != null)
			{
				Directory.CreateDirectory(TipsFolder);
				File.WriteAllText(file, tip, Encoding.UTF8);
				return tip;
			}
			return File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : null;
		}

		/// <summary>
		/// The date of the tips kept ("none" before any load), and whether the last load
		/// reached the service.
		/// </summary>
		public static string GetVersion()
		{
			string kept = TipsFolder + "categories.json";
			string version = File.Exists(kept) ? File.GetLastWriteTime(kept).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "none";
			return _laststatus.Length > 0 ? version + " (" + _laststatus + ")" : version;
		}
	}
}
