namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A dialog in the WolfSense look: SetupWolfDialog applies the form style, caption bar and
	/// button layout once the dialog has been built.
	/// </summary>
	public interface IWolfDialog
	{
		void SetupWolfDialog();
	}
}
