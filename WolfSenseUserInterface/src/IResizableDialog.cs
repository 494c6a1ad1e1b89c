using System.Drawing;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A dialog that lays its controls out again for a new working size.
	/// </summary>
	public interface IResizableDialog
	{
		void LayoutSize(Size sz);
	}
}
