using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A control where the user picks a site or location.
	/// </summary>
	public interface ILocationSelector
	{
		LocationSelectionInfo SelectionInfo { get; }

		void HighlightSelection();

		bool ForceSelect();
	}
}
