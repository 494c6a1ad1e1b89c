/*
 * Places buttons along the bottom of a panel, right-aligned in the order added, so the last one
 * added sits at the right edge. AddButton sets each button's size, then one layout method
 * positions them all. Layout leaves 3-pixel margins and gaps, LayoutDX splits the panel width
 * evenly into tall themed buttons, and Stack lines them up vertically. ButtonLine reports the top
 * of the row and stays -1 until a layout places a button.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// WolfButtonLayout
    /// </summary>
    public class WolfButtonLayout
    {
		private Panel _panel;
		public const int StandardHeight=35;
		public const int TextHeight=16;
		public const int LargerHeight=45;
		public const int StandardWidth=95;
		public const int SmallerWidth=70;
		public const int LargerWidth=100;
		public const int XLargWidth=120;
		/// <summary>
		/// Row height used by Layout(). Only the three-argument AddButton changes it, and only
		/// upward.
		/// </summary>
		private int _useheight=StandardHeight;
		private ArrayList _buttons=new ArrayList();
        private int _buttonline=-1;

		public WolfButtonLayout(Panel p)
		{
			_panel=p;
		}

		public void AddButton(Control b)
		{
			b.Height=StandardHeight;
			b.Width=StandardWidth;
			_buttons.Add(b);
		}
		public void AddButton(Control b, int width)
		{
			b.Height=StandardHeight;
			b.Width=width;
			_buttons.Add(b);
		}
		public void AddButton(Control b,int width, int height)
		{
			if (height>_useheight) _useheight=height;
			if (height>0) b.Height=height;
			if (width>0) b.Width=width;
			_buttons.Add(b);
		}

        public int ButtonLine
        {
            get { return _buttonline; }
        }

		public void Layout()
		{
			// Example: one 95 by 35 button on a 227 by 282 panel goes to x 224-95=129, y
			// 282-3-35=244.
			int rightedge=_panel.Width-3;
			int bottom=_panel.Height-3-_useheight;


			for (int i=_buttons.Count-1;i>=0;i--)
			{
				Control b=(Control)_buttons[i];
				int x=rightedge-b.Width;
				b.Location=new Point(x,bottom);
				rightedge=rightedge-b.Width-3;
                _buttonline = bottom;
			}
		}

		public void LayoutDX()
		{
			ThemeManager _thememanager=new ThemeManager();
			
			// Row height becomes SmallerWidth, 70 pixels.
			_useheight=SmallerWidth;
			int rightedge=_panel.Width;
			int bottom=_panel.Height-_useheight;

			
			if (_buttons.Count==0) return;
			
			// Integer division leaves any remainder at the left edge: 227 pixels across 2 buttons
			// gives 113 each with 1 pixel spare.
			int width=_panel.Width/_buttons.Count;

			for (int i=_buttons.Count-1;i>=0;i--)
			{
				Control b=(Control)_buttons[i];
				int x=rightedge-width;
				b.Location=new Point(x,bottom);
				b.Size=new System.Drawing.Size(width,_useheight);
                b.BackColor = _thememanager.WolfCaptionColor;
				b.ForeColor=Color.White;
				b.Font=FontManager.GetBoldFont(FontManager.FontSize.Regular);

				// Link labels get each space-separated word on its own line after one leading
				// blank line, or two for a single word, pushing the text down inside the tall
				// button.
				if (b.GetType().ToString().ToLower().IndexOf("linklabel")>=0)
				{
					string[] split=b.Text.Split(new char[]{' '});
					string reformat="\r\n";
					if (split.Length==1) reformat+="\r\n";
					foreach (string s in split)
					{
						reformat+=s;
						reformat+="\r\n";
					}
					b.Text=reformat;
					LinkLabel l=(LinkLabel)b;
					l.TextAlign=ContentAlignment.TopCenter;
					l.Height=l.Height-1;
					l.Location=new Point(x,bottom+1);
					l.Size=new System.Drawing.Size(width,_useheight-1);
				}

				rightedge-=width;
                _buttonline = bottom;
			}
			// Only a spare strip wider than 1 pixel gets the white filler, and each call adds a
			// new one to the panel.
			if (rightedge>1)
			{
				//MAKE BLANK BUTTON - because we don't want the captionbar to show through -looks bad!
				Panel pnlBlank=new Panel();
				pnlBlank.BackColor=Color.White;
				pnlBlank.Name="pnlBlank";
				pnlBlank.Location=new Point(0,bottom);
				pnlBlank.Size=new System.Drawing.Size(rightedge,_useheight);
				pnlBlank.Width=rightedge;
				pnlBlank.Height=_useheight;
				
				_panel.Controls.Add(pnlBlank);
			}
		}

		public void Layout(int sipheight)
		{
			int rightedge=_panel.Width-3;
			// Ignores any height raised by AddButton and lifts the row by sipheight instead.
			int bottom=_panel.Height-3-StandardHeight-sipheight;


			for (int i=_buttons.Count-1;i>=0;i--)
			{
				Control b=(Control)_buttons[i];
				int x=rightedge-b.Width;
				b.Location=new Point(x,bottom);
				rightedge=rightedge-b.Width-3;
                _buttonline = bottom;
			}
		}

        /// <summary>
        /// Keeps each button's X and places the buttons top to bottom from ypad, with ypad between
        /// them.
        /// </summary>
        public void Stack(int ypad)
        {
            int y = ypad;
            for (int i = 0; i < _buttons.Count; i++)
            {
                Control b = (Control)_buttons[i];
                b.Location = new Point(b.Location.X, y);
                y += b.Size.Height;
                y += ypad;
            }
        }
    }
}
