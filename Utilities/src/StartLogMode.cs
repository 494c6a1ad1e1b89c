namespace com.PrineRex.Utilities
{
	/// <summary>
	/// How a log is started: not chosen yet, a trend log that runs until stopped, or a
	/// snapshot log of single readings.
	/// </summary>
	public enum StartLogMode
	{
		NotSet,
		Trend,
		Snapshot
	}
}
