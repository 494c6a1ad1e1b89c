namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// The kind of a workflow step, from its step word (see WorkFlowLookUps.GetStep).
	/// </summary>
	public enum WorkFlowSteps
	{
		Unknown,
		Question,
		Info,
		Text,
		Action
	}
}
