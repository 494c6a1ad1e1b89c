/*
 * Draws text on a transparent control at TopLeft, TopCenter or TopRight using the current
 * ForeColor and Font; any other TextAlign draws nothing.
 */
using System.Drawing;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for TransparentLabel.
	/// </summary>
	public class CcTransparentLabel : CcTransparentControl
	{
		ContentAlignment textAlign = ContentAlignment.TopLeft;
		public ContentAlignment TextAlign
		{
			get
			{
				return textAlign;
			}

			set
			{
				textAlign = value;
			}
		}

		public CcTransparentLabel()
		{
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			// A single brush serves whichever branch runs and is disposed at the end.
			System.Drawing.SolidBrush forebrush = new System.Drawing.SolidBrush(ForeColor);

			if (TextAlign == System.Drawing.ContentAlignment.TopLeft)
			{
				g.DrawString(Text, Font, forebrush, ClientRectangle);
			}
			else if (TextAlign == System.Drawing.ContentAlignment.TopCenter)
			{
				System.Drawing.SizeF size = g.MeasureString(Text ?? "", Font);
				// With a width of 100 and text 40 wide, the offset is 30, which centers the text.
				int off = Width/2 - (int)(size.Width/2);
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle(ClientRectangle.Left+off, ClientRectangle.Top, (int)size.Width, ClientRectangle.Height);
				g.DrawString(Text, Font, forebrush, rect);
			}
			else if (TextAlign == System.Drawing.ContentAlignment.TopRight)
			{
				System.Drawing.SizeF size = g.MeasureString(Text ?? "", Font);
				// With a width of 100 and text 40 wide, the offset is 60, so the text ends at the
				// right edge.
				int off = Width - (int)size.Width;
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle(ClientRectangle.Left+off, ClientRectangle.Top, (int)size.Width+off, ClientRectangle.Height);
				g.DrawString(Text, Font, forebrush, rect);
			}
			forebrush.Dispose();
		}



	} // class TransparentLabel
} // namespace
