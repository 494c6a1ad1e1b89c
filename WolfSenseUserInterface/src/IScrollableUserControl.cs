namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A control that UserControlScroller makes one of per item of its data collection; Data is
	/// the item it shows.
	/// </summary>
	public interface IScrollableUserControl
	{
		object Data { set; }
	}
}
