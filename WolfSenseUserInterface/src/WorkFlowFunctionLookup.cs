/*
 * Maps action names to action objects. The constructor builds a fresh table of named setting and
 * note actions that share the given settings and processor. Lookup returns the match or, for any
 * other name, a command action bound to the processor, so it never returns null.
 */
using System.Collections;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WorkFlowFunctionLookup
	{
		private WolfActionProcessor _actionprocessor;
		private Hashtable _lookup = new Hashtable();

		public WorkFlowFunctionLookup(WolfActionProcessor actionprocessor, WolfSettings settings)
		{
			_actionprocessor = actionprocessor;
			_lookup.Add("UserSetLocation", new WorkFlowFunction_UserSetLocation(settings));
			_lookup.Add("UserSetSite", new WorkFlowFunction_UserSetSite(settings));
			_lookup.Add("SetLocationName", new WorkFlowFunction_SetLocationName(settings));
			_lookup.Add("SetSiteName", new WorkFlowFunction_SetSiteName());
			_lookup.Add("SetLogInterval", new WorkFlowFunction_SetLogInterval(settings));
			_lookup.Add("AddNote", new WorkFlowFunction_AddNote(_actionprocessor,settings));
			_lookup.Add("AutoTextNote", new WorkFlowFunction_AutoTextNote(_actionprocessor,settings));
			_lookup.Add("SetSnapShotAverage", new WorkFlowFunction_SetSnapShotAverage(settings));
			_lookup.Add("SetTrendLogAverage", new WorkFlowFunction_SetTrendLogAverage(settings));
			_lookup.Add("SetAlwaysAppendSnapShot",new WorkFlowFunction_SetAlwaysAppendSnapShot(settings));
			_lookup.Add("SetSnapShotDelay",new WorkFlowFunction_SetSnapShotDelay(settings));
        }
		public IWorkFlowAction Lookup(string action)
		{
			// Names match case-sensitively. A null name makes the Hashtable indexer throw.
			IWorkFlowAction lkup = (IWorkFlowAction)_lookup[action];
			if(lkup == null)
				lkup = new WorkFlowFunction_Command(_actionprocessor);
			return lkup;
		}
	}
}
