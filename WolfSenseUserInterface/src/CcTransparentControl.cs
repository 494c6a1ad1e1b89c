using System.Drawing;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// The base of the transparent labels and icon holders. With TransparentBackground set (the
	/// default) its background is painted by the parent, when the parent paints backgrounds for
	/// its children (IPaintControl), so the control shows what lies behind it; otherwise it paints
	/// its own back colour.
	/// </summary>
	public class CcTransparentControl : Control
	{
		bool _transparentBackground = true;

		public CcTransparentControl()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
		}

		public bool TransparentBackground
		{
			get { return _transparentBackground; }
			set
			{
				_transparentBackground = value;
				Invalidate();
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			IPaintControl pc = this.Parent as IPaintControl;
			if (_transparentBackground && pc != null)
			{
				pc.InvokePaintBackground(e, this.Location);
				return;
			}
			base.OnPaintBackground(e);
		}
	}
}
