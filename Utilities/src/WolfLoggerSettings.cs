using System;
using System.Collections;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The logger's settings, read from the registry section "Logger" when made; each change is
	/// written back there at once. A copy (new WolfLoggerSettings(other)) keeps the values of
	/// the moment it was made.
	/// </summary>
	public class WolfLoggerSettings
	{
		/// <summary>
		/// The key that takes a snap shot log.
		/// </summary>
		public enum SnapShotLogKey
		{
			None,
			EnterButton,
			SpaceBar,
			ButtonBPT,
			ControlLeftArrow,
			ControlSpace
		}

		// registry name, default value
		private static readonly object[,] Defaults = new object[,]
		{
			{ "LocationName", "" },
			{ "RootSitePath", "" },
			{ "LastAppendedLocationName", "" },
			{ "IntervalTrend", 60 },
			{ "LogAverageTrend", false },
			{ "LogAverageAuto", false },
			{ "AutoAppendTrendLog", false },
			{ "AverageSnapShot", 10 },
			{ "DelaySnapShot", 0 },
			{ "AlwaysAppendSnapShot", false },
			{ "IncludeSnapShotIcon", false },
			{ "QuickFeedBack", false },
			{ "BypassProbeSafetyCheck", false },
			{ "SnapShotKey", (int)SnapShotLogKey.None },
		};

		private WolfRegistry _registry = new WolfRegistry("Logger");
		private Hashtable _values = new Hashtable();

		public WolfLoggerSettings()
		{
			for (int i = 0; i < Defaults.GetLength(0); i++)
			{
				string name = (string)Defaults[i, 0];
				_values[name] = _registry.GetRegistryItem(name, Defaults[i, 1]);
			}
		}

		public WolfLoggerSettings(WolfLoggerSettings other)
		{
			_values = (Hashtable)other._values.Clone();
		}

		private void Set(string name, object value)
		{
			_values[name] = value;
			_registry.WriteRegistryItem(name, value);
		}

		/// <summary>
		/// The full path of the location logged to (a .loc file).
		/// </summary>
		public string LocationName
		{
			get { return (string)_values["LocationName"]; }
			set { Set("LocationName", value); }
		}

		/// <summary>
		/// The root folder of the sites, ending with a separator.
		/// </summary>
		public string RootSitePath
		{
			get { return (string)_values["RootSitePath"]; }
			set { Set("RootSitePath", value); }
		}

		public string LastAppendedLocationName
		{
			get { return (string)_values["LastAppendedLocationName"]; }
			set { Set("LastAppendedLocationName", value); }
		}

		/// <summary>
		/// Makes the location the one of that name in the current location's site.
		/// </summary>
		public void SetLocationFromName(string name)
		{
			LocationName = DirectoryRelated.GetPath(LocationName) + name + ".loc";
		}

		public int LogIntervalTrend_Secs
		{
			get { return (int)_values["IntervalTrend"]; }
			set { Set("IntervalTrend", value); }
		}

		public bool LogAverageTrend
		{
			get { return (bool)_values["LogAverageTrend"]; }
			set { Set("LogAverageTrend", value); }
		}

		public bool LogAverageAuto
		{
			get { return (bool)_values["LogAverageAuto"]; }
			set { Set("LogAverageAuto", value); }
		}

		public bool AutoAppendTrendLog
		{
			get { return (bool)_values["AutoAppendTrendLog"]; }
			set { Set("AutoAppendTrendLog", value); }
		}

		public int AverageSnapShot_Secs
		{
			get { return (int)_values["AverageSnapShot"]; }
			set { Set("AverageSnapShot", value); }
		}

		public int DelaySnapShot_Secs
		{
			get { return (int)_values["DelaySnapShot"]; }
			set { Set("DelaySnapShot", value); }
		}

		public bool AlwaysAppendSnapShot
		{
			get { return (bool)_values["AlwaysAppendSnapShot"]; }
			set { Set("AlwaysAppendSnapShot", value); }
		}

		public bool IncludeSnapShotIcon
		{
			get { return (bool)_values["IncludeSnapShotIcon"]; }
			set { Set("IncludeSnapShotIcon", value); }
		}

		public bool QuickFeedBack
		{
			get { return (bool)_values["QuickFeedBack"]; }
			set { Set("QuickFeedBack", value); }
		}

		public bool BypassProbeSafetyCheck
		{
			get { return (bool)_values["BypassProbeSafetyCheck"]; }
		}

		public SnapShotLogKey SnapShotKey
		{
			get { return (SnapShotLogKey)(int)_values["SnapShotKey"]; }
			set { Set("SnapShotKey", (int)value); }
		}
	}
}
