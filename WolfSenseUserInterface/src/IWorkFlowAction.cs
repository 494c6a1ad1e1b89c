namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A named workflow action (see WorkFlowFunctionLookup): runs with the step's data and
	/// returns false when it failed.
	/// </summary>
	public interface IWorkFlowAction
	{
		bool Process(WorkFlowData data);
	}
}
