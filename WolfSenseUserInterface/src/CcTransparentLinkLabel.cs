/*
 * Draws a transparent label that acts as a link. It uses underlined blue text and shows a hand
 * cursor while the pointer is over it, and a click raises LinkClicked. OnPaint draws the text
 * itself for TopLeft, TopCenter and TopRight; any other TextAlign draws nothing.
 */
using System;
using System.Drawing;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A transparent label that raises LinkClicked when clicked.
	/// </summary>
	public class CcTransparentLinkLabel : CcTransparentControl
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


		public event EventHandler LinkClicked;

		public CcTransparentLinkLabel()
		{
			this.Font = FontManager.GetFont(FontManager.FontSize.Regular, System.Drawing.FontStyle.Underline);
			this.Click += new EventHandler(CcTransparentLinkLabel_Click);
			this.ForeColor = System.Drawing.Color.Blue;
		}

		private void CcTransparentLinkLabel_Click(object sender, EventArgs e)
		{
			// The check avoids raising the event when nothing has subscribed.
			if (LinkClicked != null)
				LinkClicked(this, e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			base.OnMouseEnter (e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.Default;
			base.OnMouseLeave (e);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			if (TextAlign == System.Drawing.ContentAlignment.TopLeft)
			{
				g.DrawString(Text, Font, new System.Drawing.SolidBrush(ForeColor), ClientRectangle);
			}
			else if (TextAlign == System.Drawing.ContentAlignment.TopCenter)
			{
				// A null Text is measured as an empty string.
				System.Drawing.SizeF size = g.MeasureString(Text ?? "", Font);
				// Centers the text: with a width of 100 and text 40 wide, the offset is 30.
				int off = Width/2 - (int)(size.Width/2);
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle(ClientRectangle.Left+off, ClientRectangle.Top, (int)size.Width, ClientRectangle.Height);
				g.DrawString(Text, Font, new System.Drawing.SolidBrush(ForeColor), rect);
			}
			else if (TextAlign == System.Drawing.ContentAlignment.TopRight)
			{
				System.Drawing.SizeF size = g.MeasureString(Text ?? "", Font);
				// Right-aligns the text: with a width of 100 and text 40 wide, the offset is 60,
				// and the rectangle is 100 wide.
				int off = Width - (int)size.Width;
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle(ClientRectangle.Left+off, ClientRectangle.Top, (int)size.Width+off, ClientRectangle.Height);
				g.DrawString(Text, Font, new System.Drawing.SolidBrush(ForeColor), rect);
			}

		}



	} // class CcTransparentLinkLabel
} // namespace
