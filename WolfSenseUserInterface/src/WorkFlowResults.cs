namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// How a workflow step ended: Next and Back follow the step's links, Again repeats it, Cancel
	/// and Error end the program.
	/// </summary>
	public enum WorkFlowResults
	{
		Next,
		Back,
		Again,
		Cancel,
		Error
	}
}
