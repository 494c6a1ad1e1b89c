namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// The action of a menu bar entry, carried by MenuBarSelectedEventArgs.
	/// </summary>
	public class MenuBarAction
	{
	}
}
