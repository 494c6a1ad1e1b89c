namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A dialog that runs its commands through the action processor it is handed.
	/// </summary>
	public interface IActionDialog
	{
		WolfActionProcessor WolfActionProcessor { set; }
	}
}
