namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// One step of a workflow program: it is given the step's data, runs, and tells where the
	/// program goes next.
	/// </summary>
	public interface IWorkFlow
	{
		WorkFlowData Data { get; set; }

		WorkFlowResults Go();
	}
}
