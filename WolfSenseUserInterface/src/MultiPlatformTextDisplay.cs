using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A block of text for dialogs on every platform. Text up to CutOff characters is drawn
	/// wrapped inside the control (centred when Center is set); longer text goes into a read-only
	/// box that scrolls. FontSize picks the font from FontManager.
	/// </summary>
	public class MultiPlatformTextDisplay : UserControl
	{
		private TextBox _scrollbox;
		private int _cutoff = 200;
		private bool _center = false;
		private Color _textcolor = SystemColors.ControlText;

		public MultiPlatformTextDisplay()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			_scrollbox = new TextBox();
			_scrollbox.Multiline = true;
			_scrollbox.ReadOnly = true;
			_scrollbox.ScrollBars = ScrollBars.Vertical;
			_scrollbox.Dock = DockStyle.Fill;
			_scrollbox.Visible = false;
			Controls.Add(_scrollbox);
			Font = FontManager.GetFont(FontManager.FontSize.Regular);
		}

		/// <summary>
		/// Texts longer than this many characters are shown in a scrolling box.
		/// </summary>
		public int CutOff
		{
			get { return _cutoff; }
			set
			{
				_cutoff = value;
				UpdateDisplay();
			}
		}

		public bool Center
		{
			get { return _center; }
			set
			{
				_center = value;
				UpdateDisplay();
			}
		}

		public FontManager.FontSize FontSize
		{
			set { Font = FontManager.GetFont(value); }
		}

		public Color TextColor
		{
			get { return _textcolor; }
			set
			{
				_textcolor = value;
				UpdateDisplay();
			}
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				UpdateDisplay();
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			_scrollbox.Font = Font;
			Invalidate();
		}

		private void UpdateDisplay()
		{
			string text = Text ?? "";
			_scrollbox.Visible = text.Length > _cutoff;
			_scrollbox.Text = _scrollbox.Visible ? text.Replace("\r\n", "\n").Replace("\n", "\r\n") : "";
			_scrollbox.ForeColor = _textcolor;
			_scrollbox.TextAlign = _center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_scrollbox.Visible)
			{
				return;
			}
			TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl;
			if (_center)
			{
				flags |= TextFormatFlags.HorizontalCenter;
			}
			TextRenderer.DrawText(e.Graphics, Text ?? "", Font, ClientRectangle, _textcolor, flags);
		}
	}
}
