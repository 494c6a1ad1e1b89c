namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// What was chosen on the readings display (see ReadingDisplaySelectedEventArgs).
	/// </summary>
	public enum ReadingDisplayActionItem
	{
		Reading
	}
}
