namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A window of the main window's tab bar: only the active one is shown and updates itself. It
	/// follows the interface lock of the action processor and is told when it is removed.
	/// </summary>
	public interface IWindowBarWindow
	{
		bool Active { get; set; }

		void InterfaceLocked(object sender, InterfaceLockedArgs arg);

		void RemoveWindow();
	}
}
