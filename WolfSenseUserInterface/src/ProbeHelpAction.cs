namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// The help link chosen under the readings (see WolfDisplay and ProbeHelpSelectedArgs).
	/// </summary>
	public enum ProbeHelpAction
	{
		ConnectionHelp,
		RescanProbes,
		EnableParameters,
		SetTime
	}
}
