using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Records events of the device that end the program, in the log "SystemEvents.txt".
	/// </summary>
	public class SystemEvent
	{
		public enum SystemEventTypes
		{
			BatteryCritical,
			MemoryCritical
		}

		public static void LogSystemEvent(SystemEventTypes type)
		{
			WolfErrorLog log = new WolfErrorLog(WolfErrorLog.LogMessageLevel.ErrorsOnly,
				new WolfPaths().MakeErrorLoggerFile("SystemEvents.txt"), "SYSTEM");
			log.Log(WolfErrorLog.ErrorMessageLevel.Fatal, type.ToString());
		}
	}
}
