using System.Windows.Forms;
using System.Drawing;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// a control that makes a transparent background, usable only on WolfDialogs (which are the only controls with a drawget)
	/// If _transparentBackground is true we will pass the OnPaintBackground to the parent immediately, parent is the only one that knows about drawget, it will give the pe & location
	/// </summary>
	public class CcTransparentPanel : System.Windows.Forms.Panel, IPaintControl
	{
		com.PrineRex.Utilities.WolfErrorLog _errorlogger;

		public com.PrineRex.Utilities.WolfErrorLog ErrorLogger { set { _errorlogger = value; } }

		public bool TransparentBackground
		{
			get { return _transparentBackground; }
			set { _transparentBackground = value; }
		}

		bool _transparentBackground = true;
		public CcTransparentPanel() : base()
		{
		}

		/// <summary>
		/// The background is always routed through InvokePaintBackground, starting at offset zero.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			InvokePaintBackground(e, new Point(0, 0));
		}

		/// <summary>
		/// Offsets add up along the parent chain. A panel at (10,5) inside another at (4,4) passes
		/// (14,9) upward.
		/// </summary>
		public virtual void InvokePaintBackground(PaintEventArgs e, Point location)
		{
			if (_transparentBackground == true) // let the parent do it for us
			{
				// The parent must implement IPaintControl, or the cast throws. With no parent, a
				// transparent panel paints no background.
				IPaintControl pc = (IPaintControl)this.Parent;
				if (pc != null)
				{
					pc.InvokePaintBackground(e, new Point(location.X + this.Location.X, location.Y + this.Location.Y));
					return;
				}
			}
			else
			{
				base.OnPaintBackground(e);
			}
		}

	}


} // namespace com.PrineRex.WolfSenseUserInterface
