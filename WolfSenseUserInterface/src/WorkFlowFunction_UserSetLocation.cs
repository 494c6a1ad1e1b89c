/*
 * Turns the user's typed prompt into the logger location path. Trimmed input that fails the
 * safe-name check fails the step. Otherwise it gets ".loc" when it has no dot and is placed under
 * the root site path.
 */
using System;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WorkFlowFunction_UserSetLocation : IWorkFlowAction
	{
		WolfSettings _settings;
		public WorkFlowFunction_UserSetLocation(WolfSettings settings)
		{
			_settings = settings;
		}

		#region IWorkFlowAction Members

		public bool Process(WorkFlowData data)
		{
			string location = data.PromptData.Trim();
			if(FileRelated.IsSafeName(location) == false)
				return false;

			if(location.IndexOf('.') < 0) location += ".loc";
			

			string name = _settings.LoggerSettings.RootSitePath;
			WolfRegistry reg = new WolfRegistry("WolfFlow_Variables");
			string sitename = (string)reg.GetRegistryItem("SiteName","");
			// With a stored site "North" and input "Tank", the location becomes root + "North\" +
			// "Tank.loc". Without a site, it becomes root + "Tank.loc".
			if(sitename.Length > 0)
				name = name + sitename + @"\";

			_settings.LoggerSettings.LocationName = name + location;

			return true;
		}

		#endregion
	}
}
