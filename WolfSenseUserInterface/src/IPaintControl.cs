using System.Drawing;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A control that paints the background of a transparent child: location is the child's
	/// offset inside this control.
	/// </summary>
	public interface IPaintControl
	{
		void InvokePaintBackground(PaintEventArgs e, Point location);
	}
}
