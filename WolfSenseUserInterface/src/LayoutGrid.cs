/*
 * Places WinForms controls on a row-and-column grid sized to a panel or to a given rectangle. A
 * constructor records the width and the row and column counts, and CreateLayoutGrid turns these
 * into pixel cell sizes. Each PositionControl call then puts one control at the current cursor,
 * sizes it in whole cells or to the remaining space, sets its font, and moves the cursor on. The
 * cursor, the pixel offset _ytweak and the right and bottom edges of the last control carry over
 * between calls, so controls must be positioned in reading order. The static helpers align a
 * control inside a rectangle without a grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class LayoutGrid
    {
        #region Private Fields
        /// <summary>
        /// Usable width and height in pixels; the width comes from the constructor, the height is
        /// worked out in CreateLayoutGrid.
        /// </summary>
        int _horizontalspace, _verticalspace;
        /// <summary>
        /// Pixel height of one row and width of one column, computed by CreateLayoutGrid; until it
        /// runs both are zero and every position and cell size built from them collapses.
        /// </summary>
        int _arow, _acol;
        /// <summary>
        /// Grid cursor: the column and row, counted in cells, where the next control starts.
        /// </summary>
        int _xpos, _ypos;
        /// <summary>
        /// Extra pixels added to every later y position; half-row starts and enlarged autoscaled
        /// labels add to it, and only CreateLayoutGrid puts it back to zero.
        /// </summary>
        int _ytweak;

        Panel _panel;

        int _maxrows;
        int _maxcols;

        /// <summary>
        /// The right edge of the last element
        /// </summary>
        int _usedx = 0;
        /// <summary>
        /// The bottom edge of the last element
        /// </summary>
        int _usedy = 0;

        /// <summary>
        /// a special property that allows to commit that we have already set 
        /// a start that should force a new row, used to prevent spurious new rows
        /// </summary>
        bool _startrowdefined = false;

        /// <summary>
        /// Replaces the cell spacers and the outer paddings. The spacers also feed the cell sizes
        /// computed in CreateLayoutGrid, so call this before it for a consistent grid; the paddings
        /// are read on each PositionControl call.
        /// </summary>
        public void OverrideSpacing(int hs, int vs, int hp, int vp)
        {
            VERTSPACER = vs;
            HORZSPACER = hs;
            HORIZPADDING = hp;
            VERTPADDING = vp;
        }
        #endregion

        #region Public Properties
        WolfButtonLayout _buttonlayout;

        public WolfButtonLayout Buttons
        {
            get { return _buttonlayout; }
        }
        #endregion

        #region options
        int VERTSPACER = 4;
        int HORZSPACER = 4;

        int VERTPADDING = 8;
        int HORIZPADDING = 8;

        /// <summary>
        /// Rows that the next NewRow or NewRowPlusHalf moves down. PositionControl sets it to the
        /// span of a numeric HeightMode, so after a Double-height control the next new row starts
        /// two rows lower.
        /// </summary>
        int _rowincrementstandard = 1; //one row is one row is one row is one row...
        #endregion

        #region Enumerations

        /// <summary>
        /// How PositionControl moves the cursor before placing a control: StartRow goes to the
        /// top-left, NewRow and NewRowPlusHalf go down by the last control's row span, SkipRow one
        /// row further, OverlayRow back to the first column of the same row, and SameRow stays
        /// where the last control ended.
        /// </summary>
        public enum RowMode
        {
            StartRow,
            SameRow,
            NewRow,
            SkipRow,
            OverlayRow,
            NewRowPlusHalf
        };

        public enum VertCenterMode
        {
            Leave,
            Center,
            Top,
            Bottom
        };

        public enum HorizCenterMode
        {
            Leave,
            Center,
            Left,
            Right
        };

        public enum FontSizeMode
        {
            Leave = -1,
            Headline = 0,
            Bold = 2,
            Normal = 3,
            AutoScale = 4,
            Bigger = 5,
            Smaller = 6
        };

        /// <summary>
        /// Numeric values are the number of rows a control spans; Fill takes the space left below
        /// the last control, and Leave keeps the control's own height.
        /// </summary>
        public enum HeightMode
        {
            Leave = -1,
            Fill = 0,
            Single = 1,
            Double = 2,
            Triple = 3,
            Quadruple = 4,
            Quintuple = 5,
            Sextuple = 6,
            Septuple = 7
        };

        /// <summary>
        /// Numeric values are the number of columns a control spans and how far the column cursor
        /// moves; Fill takes the width left after the last control's right edge, and Leave keeps
        /// the control's width.
        /// </summary>
        public enum WidthMode
        {
            Leave = -1,
            Fill = 0,
            One = 1,
            Two = 2,
            Three = 3,
            Four = 4,
            Five = 5,
            Six = 6,
            Seven = 7
        };
        #endregion

        /// <summary>
        /// Target area when the grid is built from a rectangle; when not empty, its X and Y are
        /// added to every position so coordinates are relative to its corner.
        /// </summary>
        Rectangle _rect = Rectangle.Empty;

        /// <summary>
        /// Chooses the row count from the panel height: rows grow from minrows until each row is no
        /// taller than 26 pixels, a target that a MenuFontSize setting of 1 or 2 raises by 4 or 8.
        /// The count is then capped at maxrows. CreateLayoutGrid must still run before any control
        /// is positioned.
        /// </summary>
        public LayoutGrid(Form f, Panel panel, int minrows, int maxrows, int maxcols)
        {
            int rowheight = 26;
            int fontsize = (int)new WolfRegistry("UI").GetRegistryItem("MenuFontSize", 0);

            if (fontsize == 1)
            {
                rowheight += 4;
            }
            if (fontsize == 2)
            {
                rowheight += 8;
            }

            int rows = minrows;
            // Example: a 300-pixel panel with minrows 5 and row height 26 stops at 12 rows, since
            // 300 / 11 = 27 is still above 26 and 300 / 12 = 25 is not.
            while (panel.Height / rows > rowheight)
            {
                rows++;
            }

            if (rows > maxrows)
            {
                rows = maxrows;
            }

            _panel = panel;
            _buttonlayout = new WolfButtonLayout(panel);
            _horizontalspace = panel.Width;
            _maxcols = maxcols;
            _maxrows = rows;
        }

        /// <summary>
        /// Takes maxrows as the row count as given and sets the form's font to the regular size; as
        /// with the other panel constructor, CreateLayoutGrid must run before positioning.
        /// </summary>
        public LayoutGrid(Form f, Panel panel, int maxrows, int maxcols)
        {
            f.Font = FontManager.GetFont(FontManager.FontSize.Regular);

            
            _panel = panel;
            _buttonlayout = new WolfButtonLayout(panel);
            _horizontalspace = panel.Width;
            _maxcols = maxcols;
            _maxrows = maxrows;
        }

        /// <summary>
        /// Lays out into a rectangle: a new panel of the rectangle's size only supplies the height,
        /// there is no button layout, and the grid is built at once, so controls can be positioned
        /// right after construction.
        /// </summary>
        public LayoutGrid(Rectangle rect, int maxrows, int maxcols)
        {
            _rect = rect;
            _panel = new Panel();
            _panel.Size = new Size(rect.Width, rect.Height);
            _buttonlayout = null;
            _horizontalspace = rect.Width;
            _maxcols = maxcols;
            _maxrows = maxrows;

            CreateLayoutGrid();
        }

        public void CreateLayoutGrid()
        {
            CreateLayoutGrid(0);
        }

        /// <summary>
        /// Turns the panel size into cell sizes and clears the half-row offset and the start-row
        /// flag, so the next NewRow starts over at the top. A positive sipheight is passed on to
        /// the button layout.
        /// </summary>
        public void CreateLayoutGrid(int sipheight)
        {
            _startrowdefined = false;
            _ytweak = 0;
            _verticalspace = _panel.Height;
            // Panels taller than 100 pixels lose 3 pixels at the bottom.
            if (_panel.Height > 100)
            {
                _verticalspace -= 3;
            }

            if (_buttonlayout != null)
            {
                if (sipheight > 0)
                {
                    _buttonlayout.Layout(sipheight);
                }
                else
                {
                    _buttonlayout.Layout();
                }

                // A non-negative button line replaces the panel height as the usable height, so
                // the rows stop at that line.
                if (_buttonlayout.ButtonLine >= 0)
                {
                    _verticalspace = _buttonlayout.ButtonLine;
                }
            }

            // Example: 297 usable pixels, spacer 4 and 12 rows give (297 - 4) / 12 = 24-pixel
            // rows; a 240-pixel width with 4 columns gives (240 - 4) / 4 = 59-pixel columns.
            // Integer division drops the remainder.
            _arow = (_verticalspace - VERTSPACER) / _maxrows;
            _acol = (_horizontalspace - HORZSPACER) / _maxcols;
        }

        /// <summary>
        /// Centers a control c over the control r
        /// </summary>
        /// <param name="c">control to be centered</param>
        /// <param name="r">control whose rectangle is to contain the center</param>
        /// <remarks>If the control is too wide or tall, the control being moved is pushed left or top</remarks>
        static public void CenterControlinControl(Control c, Control r)
        {
            Rectangle rect = new Rectangle(r.Location.X, r.Location.Y, r.Size.Width, r.Size.Height);
            CenterControlinRectangle(c, rect);
        }

        /// <summary>
        /// Centers a control c over the rectangle r
        /// </summary>
        /// <param name="c">control to be centered</param>
        /// <param name="r">rectangle to contain the center</param>
        /// <remarks>If the control is too wide or tall, the control being moved is pushed left or top</remarks>
        static public void CenterControlinRectangle(Control c, Rectangle r)
        {
            Point pp = new Point();

            // Half the slack on each axis, clamped at zero: a 40-wide control in a 100-wide
            // rectangle gets xoff 30, a 120-wide one gets 0 and sits at the left edge.
            int xoff = (r.Width - c.Width) / 2;
            int yoff = (r.Height - c.Height) / 2;

            if (xoff < 0)
            { xoff = 0; }
            if (yoff < 0)
            { yoff = 0; }

            pp.X = r.X + xoff;
            pp.Y = r.Y + yoff;

            c.Location = pp;
        }

        /// <summary>
        /// Moves c inside r by the slack between r and sz, not c's current size: Bottom and Right
        /// take all of it, Center half, and Top, Left and Leave none. Example: r 200 wide, sz 50
        /// wide and Right give x = r.X + 150.
        /// </summary>
        static public void AlignControlinRectangle(Control c, Size sz, Rectangle r, VertCenterMode vertalign, HorizCenterMode horizalign)
        {
            Point pp = new Point();

            int xoff = r.Width - sz.Width;
            int yoff = r.Height - sz.Height;

            if (xoff < 0)
            { xoff = 0; }
            if (yoff < 0)
            { yoff = 0; }

            int tx = 0;
            int ty = 0;

            if (vertalign == VertCenterMode.Bottom)
            {
                ty = yoff;
            }
            if (vertalign == VertCenterMode.Center)
            {
                ty = yoff / 2;
            }

            if (horizalign == HorizCenterMode.Right)
            {
                tx = xoff;
            }
            if (horizalign == HorizCenterMode.Center)
            {
                tx = xoff / 2;
            }
            pp.X = r.X + tx;
            pp.Y = r.Y + ty;

            c.Location = pp;

            int width = c.Width;
            int height = c.Height;

            // The height in sz is restored for any vertical mode but Leave, and the width for
            // horizontal Center and Right; otherwise the control keeps whatever size it had on
            // entry.
            if (vertalign != VertCenterMode.Leave)
            { height = sz.Height; }
            switch (horizalign)
            {
                case HorizCenterMode.Leave: break;
                case HorizCenterMode.Left: break;
                default: width = sz.Width; break;
            }

            c.Size = new Size(width, height);
        }

        /// <summary>
        /// Centers a control in a grid row
        /// </summary>
        /// <param name="c">The control that needs positioning</param>
        /// <param name="row">Which row to cover in the current grid</param>
        public void CenterControl(Control c, RowMode row)
        {
            // Uses the full remaining width, one row, the regular font and horizontal centering.
            PositionControl(c, row, WidthMode.Fill, HeightMode.Single, FontSizeMode.Normal, VertCenterMode.Leave, HorizCenterMode.Center, 0);
        }

        public void PositionControl(Control c, RowMode row, VertCenterMode vcenter)
        {
            PositionControl(c, row, WidthMode.Fill, HeightMode.Single, FontSizeMode.Normal, vcenter, HorizCenterMode.Left, 0);
        }

        public void PositionControl(Control c, RowMode row)
        {
            PositionControl(c, row, WidthMode.Fill, HeightMode.Single, FontSizeMode.Normal, VertCenterMode.Leave, HorizCenterMode.Leave, 0);
        }

        public void PositionControl(Control c, RowMode row, WidthMode adjustwidth)
        {
            PositionControl(c, row, adjustwidth, HeightMode.Single, FontSizeMode.Normal, VertCenterMode.Leave, HorizCenterMode.Leave, 0);
        }

        public void PositionControl(Control c, RowMode row, WidthMode adjustwidth, HeightMode adjustheight, FontSizeMode font)
        {
            PositionControl(c, row, adjustwidth, adjustheight, font, VertCenterMode.Leave, HorizCenterMode.Leave, 0);
        }

        public void PositionControl(Control c, RowMode row, WidthMode adjustwidth, HeightMode adjustheight, FontSizeMode font, VertCenterMode vcenter, HorizCenterMode hcenter)
        {
            PositionControl(c, row, adjustwidth, adjustheight, font, vcenter, hcenter, 0);
        }

        /// <summary>
        /// Maps the two alignment modes to a ContentAlignment, reading vertical Leave as top and
        /// horizontal Leave as left; Leave with Leave falls through to TopLeft.
        /// </summary>
        public ContentAlignment ConsolidateAlignment(VertCenterMode vcenter, HorizCenterMode hcenter)
        {
            if(hcenter == HorizCenterMode.Left && vcenter == VertCenterMode.Leave)
                return ContentAlignment.TopLeft;
            if(hcenter == HorizCenterMode.Right && vcenter == VertCenterMode.Leave)
                return ContentAlignment.TopRight;
            if(hcenter == HorizCenterMode.Center && vcenter == VertCenterMode.Leave)
                return ContentAlignment.TopCenter;
            if(hcenter == HorizCenterMode.Leave && vcenter == VertCenterMode.Top)
                return ContentAlignment.TopLeft;
            if(hcenter == HorizCenterMode.Leave && vcenter == VertCenterMode.Center)
                return ContentAlignment.MiddleLeft;
            if(hcenter == HorizCenterMode.Leave && vcenter == VertCenterMode.Bottom)
                return ContentAlignment.BottomLeft;
            if(hcenter == HorizCenterMode.Left && vcenter == VertCenterMode.Top)
                return ContentAlignment.TopLeft;
            if(hcenter == HorizCenterMode.Left && vcenter == VertCenterMode.Center)
                return ContentAlignment.MiddleLeft;
            if(hcenter == HorizCenterMode.Left && vcenter == VertCenterMode.Bottom)
                return ContentAlignment.BottomLeft;
            if(hcenter == HorizCenterMode.Right && vcenter == VertCenterMode.Top)
                return ContentAlignment.TopRight;
            if(hcenter == HorizCenterMode.Right && vcenter == VertCenterMode.Center)
                return ContentAlignment.MiddleRight;
            if(hcenter == HorizCenterMode.Right && vcenter == VertCenterMode.Bottom)
                return ContentAlignment.BottomRight;
            if(hcenter == HorizCenterMode.Center && vcenter == VertCenterMode.Top)
                return ContentAlignment.TopCenter;
            if (hcenter == HorizCenterMode.Center && vcenter == VertCenterMode.Center)
                return ContentAlignment.MiddleCenter;
            if (hcenter == HorizCenterMode.Center && vcenter == VertCenterMode.Bottom)
                return ContentAlignment.BottomCenter;

            return ContentAlignment.TopLeft;
        }

        /// <summary>
        /// Moves the column cursor one cell right, so the next SameRow control starts one column
        /// width further.
        /// </summary>
        public void SkipColumn()
        {
            _xpos += 1;
        }
        /// <summary>
        /// Positions a control on the base grid 
        /// </summary>
        /// <param name="c">The control that needs positioning</param>
        /// <param name="row">Which row to cover in the current grid</param>
        /// <param name="adjustwidth">Is width adjusted for this control to the width of a cell</param>
        /// <param name="adjustheight">Is height adjusted for this control to the height of a cell</param>
        /// <param name="font">Do we set a font for this control</param>
        public void PositionControl(Control c, RowMode row, WidthMode adjustwidth, HeightMode adjustheight, FontSizeMode font, VertCenterMode vcenter, HorizCenterMode hcenter, int indent)
        {
            // Before any StartRow since the last CreateLayoutGrid, a NewRow becomes a StartRow, so
            // the first row of a layout does not begin one row down.
            if((row == RowMode.NewRow) && (_startrowdefined == false))
                row = RowMode.StartRow;

            if (row == RowMode.StartRow)
            {
                _ypos = 0;
                _xpos = 0;
                _usedx = 0;
                _usedy = 0;
                _startrowdefined = true;
            }

            if (row == RowMode.NewRow)
            {
                // Steps by the last control's row span, not always by one.
                _ypos += _rowincrementstandard;
                _xpos = 0;
                _usedx = 0;
            }

            if (row == RowMode.NewRowPlusHalf)
            {
                _ypos += _rowincrementstandard;
                _xpos = 0;
                _usedx = 0;
                // The half row goes into _ytweak, so it shifts this and every later control until
                // CreateLayoutGrid runs again.
                _ytweak += _arow / 2;
            }

            if (row == RowMode.SkipRow)
            {
                // Leaves one blank row on top of the usual step.
                _ypos += _rowincrementstandard + 1;
                _xpos = 0;
                _usedx = 0;
            }

            if (row == RowMode.OverlayRow)
            {
                //The row number stays the same
                _xpos = 0;
                _usedx = 0;
            }

            Size sz = c.Size;

            // Reset before the height is worked out, so only a numeric HeightMode below raises the
            // next step; Fill and Leave heights step one row.
            _rowincrementstandard = 1;
            // Example: 59-pixel columns, spacer 4, column 1 and indent 0 give x = 4 + 59 = 63.
            int x = HORZSPACER + (_acol * (_xpos + indent));
            // Example: 24-pixel rows, row 2 and a tweak of 12 give y = 4 + 48 + 12 = 64.
            int y = VERTSPACER + (_arow * _ypos + _ytweak);
            c.Location = new Point(x, y);
            

            if (!_rect.IsEmpty)
            {
                c.Location = new Point(x + _rect.X, y + _rect.Y);
            }

                int w = 0;
            int h = 0;

            //adjust layout
            if (adjustheight == HeightMode.Fill)
            {
                // Fill height runs from the last control's bottom edge to the usable height, less
                // padding and tweak: 297 pixels, padding 8, a bottom edge of 100 and no tweak give
                // 189. Results over 200 lose 5 more pixels.
                h = _verticalspace - VERTPADDING - _usedy - _ytweak;
                if (h > 200)
                {
                    h -= 5;
                }
            }
            else if (adjustheight == HeightMode.Leave)
            {
                h = c.Height;
            }
            else
            {
                // A span of n rows is n row heights less one spacer: Double with 24-pixel rows is
                // 44 pixels high. The span also sets how far the next new row steps.
                h = (int)adjustheight * _arow - VERTSPACER;
                _rowincrementstandard = (int)(adjustheight);
            }

            if (adjustwidth == WidthMode.Fill)
            {
                // Fill width is what lies right of the last control on this row, less padding on
                // both sides: 240 - 8 - 8 - 0 = 224 for the first control of a row.
                w = _horizontalspace - HORIZPADDING - HORIZPADDING - _usedx;
            }
            else if (adjustwidth == WidthMode.Leave)
            {
                w = c.Width;
            }
            else
            {
                // A span of n columns less one spacer: Two with 59-pixel columns is 114 wide.
                w = (int)adjustwidth * _acol - HORZSPACER;
            }

            c.Size = new Size(w, h);

            // Area used to align controls other than labels; sz still holds the size the control
            // had before this call.
            Rectangle rect = new Rectangle(x, y, w, h);
            // With Leave width the area spans the rest of the row less one padding, so the control
            // can be moved within it.
            if (adjustwidth == WidthMode.Leave)
            {
                rect = new Rectangle(x, y, _horizontalspace - HORIZPADDING - _usedx, h);
            }

            // In rectangle mode the area is shifted by the rectangle's corner and always uses the
            // computed width.
            if (!_rect.IsEmpty)
            {
                rect = new Rectangle(x + _rect.X, y + _rect.Y, w, h);
            }

            // Errors while picking or applying a font are swallowed, so a failing font lookup
            // never stops the control from being placed.
            try
            {
                if (font != FontSizeMode.Leave)  
                {
                    if (font == FontSizeMode.Normal)
                    {
                        c.Font = FontManager.GetFont(FontManager.FontSize.Regular);
                    }
                    else if (font == FontSizeMode.Bold)
                    {
                        c.Font = FontManager.GetBoldFont(FontManager.FontSize.Regular);
                    }
                    else if (font == FontSizeMode.Bigger)
                    {
                        c.Font = FontManager.GetFont(FontManager.FontSize.Large);
                    }
                    else if (font == FontSizeMode.Smaller)
                    {
                        c.Font = FontManager.GetFont(FontManager.FontSize.Small);
                    }
                    else if (font == FontSizeMode.Headline)
                    {
                        c.Font = FontManager.GetBoldFont(FontManager.FontSize.Large);
                    }
                    else  
                    {
                        // AutoScale, the only value left, gets the scalable font; shift is how
                        // much taller it is than the extra-large font, and can be negative.
                        c.Font = FontManager.GetLAPScalableFont();

                        //Look to see if we have crankup a scalable font significantly, if we have then add some height to the 
                        //layout just like a text control.
                        int shift = c.Font.Height - FontManager.GetFont(FontManager.FontSize.XLarge).Height;

                        // Labels, link labels and combo types, matched by type-name prefix, push
                        // every later row down by that extra height plus 4 pixels.
                        if(c.GetType().ToString().ToLower().IndexOf("system.windows.forms.label") == 0 ||
                           c.GetType().ToString().ToLower().IndexOf("system.windows.forms.linklabel") == 0 ||
                           c.GetType().ToString().ToLower().IndexOf("system.windows.forms.combo") == 0)
                        {
                            _ytweak += shift+4;
                        }
                    }
                }
            }
            catch
            {
            }

            // Fill and Leave advance one column, a numeric width advances by its span, and the
            // indent is added after that.
            if (adjustwidth == WidthMode.Fill)
            {
                _xpos += 1;
            }
            else if (adjustwidth == WidthMode.Leave)
            {
                _xpos += 1;
            }
            else
            {
                int skip = (int)adjustwidth;

                _xpos += skip;
            }

            _xpos += indent;

            bool dididit = false; //hate this... this if is to support the label center, not up and not down

            // Labels and link labels keep the grid size and align their text through TextAlign
            // instead of being moved.
            if (c.GetType().ToString().ToLower().IndexOf("system.windows.forms.label") == 0)
            {
                ((Label)c).TextAlign = ConsolidateAlignment(vcenter, hcenter);
                dididit = true;
            }

            // The numeric control receives the computed size through ForceSize and is not moved.
            if (c.GetType().ToString().IndexOf("com.PrineRex.WolfSenseUserInterface.numericControl") == 0)
            {
                ((numericControl)c).ForceSize = new Size(w, h);
                dididit = true;
            }

            if (c.GetType().ToString().ToLower().IndexOf("system.windows.forms.linklabel") == 0)
            {
                ((LinkLabel)c).TextAlign = ConsolidateAlignment(vcenter, hcenter);
                dididit = true;
            }

            // Other controls are moved within rect; with a vertical mode other than Leave, or
            // horizontal Center or Right, this also restores the height or width they had before
            // the call.
            if (dididit == false)
            {
                AlignControlinRectangle(c, sz, rect, vcenter, hcenter);
            }

            //save forraging info
            _usedx = c.Location.X + c.Width;
            // These edges come from the final position, which includes the rectangle offset in
            // rectangle mode, and feed the next Fill width and Fill height.
            _usedy = c.Location.Y + c.Height;
        }
    }
}
