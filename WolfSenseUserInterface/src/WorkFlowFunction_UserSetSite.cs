/*
 * Stores the trimmed prompt as the SiteName variable, which UserSetLocation and %%sitename%% read.
 * An unsafe name fails the step.
 */
using System;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WorkFlowFunction_UserSetSite : IWorkFlowAction
	{
		WolfSettings _settings;
		public WorkFlowFunction_UserSetSite(WolfSettings settings)
		{
			_settings = settings;
		}
		#region IWorkFlowAction Members

		public bool Process(WorkFlowData data)
		{
			string data2 = data.PromptData.Trim();
			if(FileRelated.IsSafeName(data2) == false)
				return false;

			WolfRegistry reg = new WolfRegistry("WolfFlow_Variables");
			reg.WriteRegistryItem("SiteName",data2);
			return true;
		}

		#endregion
	}
}
