/*
 * Maps a step word to WorkFlowSteps, ignoring case and surrounding spaces. Any other word gives
 * Unknown, for which RunStep runs no handler.
 */
using System;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WorkFlowLookUps
	{
		public WorkFlowLookUps()
		{
		}

		public static WorkFlowSteps GetStep(string step)
		{
			string search = step.ToLower().Trim();
			if(search.CompareTo("question") == 0)
				return WorkFlowSteps.Question;
			if(search.CompareTo("info") == 0)
				return WorkFlowSteps.Info;
			if(search.CompareTo("text") == 0)
				return WorkFlowSteps.Text;
			if(search.CompareTo("action") == 0)
				return WorkFlowSteps.Action;
			return WorkFlowSteps.Unknown;
		}
	}
}
