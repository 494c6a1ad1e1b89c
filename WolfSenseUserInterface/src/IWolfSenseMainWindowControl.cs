using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A control the main window places in itself; it logs through the main window's error log.
	/// </summary>
	public interface IWolfSenseMainWindowControl
	{
		WolfErrorLog ErrorLogger { set; }
	}
}
