/*
 * Draws a clickable coloured tile with an optional icon in its top half and one or more centred
 * text lines, and reports a click only after a short visual feedback. SetupTile must be called
 * before use: it stores the command, tile id, colours and label lines, loads the icon and sets up
 * the 800 ms feedback timer. A click on the tile or icon hides the text and icon and switches to
 * the action colour; the timer tick restores the normal look and then raises TileButtonClicked
 * with the command and tile id. Painting measures the font height and hands the label lines to
 * SmartDraw.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{    
    public partial class Tile : UserControl
    {
        string _command="";
        bool _iconstate = false;
        /// <summary>
        /// Stays null until SetupTile runs, and SmartDraw then draws nothing.
        /// </summary>
        string[] _thelabel;
        Color _normalcolor = Color.White;
        Color _actioncolor = Color.FromArgb(128,128,128);
        Font _thefont = FontManager.GetFont(FontManager.FontSize.Small);
        Brush _thebrush = new SolidBrush(Color.White);
        StringFormat _stringformat = new StringFormat();
        bool _textvisible = true;
        string _tileid = "";

        public Tile()
        {
            InitializeComponent();                               
        }

        public void SetupTile(string command,string iconname, string text, Color c,Color actioncolor,string tileid)
        {
            _stringformat.Alignment = StringAlignment.Center;
            _stringformat.LineAlignment = StringAlignment.Center;
            _stringformat.FormatFlags = StringFormatFlags.NoWrap; 
            _command = command;
            _tileid = tileid;
            _normalcolor = c;
            _actioncolor = actioncolor;
            this.BackColor = c;
            // Every line break form becomes a '|' before splitting, so "Take\r\nPhoto" gives the
            // two lines "Take" and "Photo"; a '|' already in the text also starts a new line.
            text = text.Replace("\r\n", "|");
            text = text.Replace("\r", "|");
            text = text.Replace("\n", "|");
            _thelabel = text.Split('|');
            timerFeedback.Interval = 800;

            Bitmap bm = null;
            
            if (iconname != null && iconname.Length > 0)
            {
                WolfSenseResources wsr = new WolfSenseResources(WolfSenseResources.ResourceSystem.Tile);
                bm = wsr.GetBitmap(iconname);
                // A missing bitmap is handled like no icon name, so the tile shows text only and
                // its label may use the full height.
                if (bm == null) iconname = null;
            }

            if (iconname == null || iconname.Length == 0)
            {
                _iconstate = false;
                ccTransparentIconHolder1.Visible = false;
                return;
            }

            _iconstate = true;
            ccTransparentIconHolder1.Image = bm;
            ccTransparentIconHolder1.TransparancyColor = Color.FromArgb(255, 0, 255);
            ccTransparentIconHolder1.TransparentBackground = false;
            ccTransparentIconHolder1.BackColor = c;
            ccTransparentIconHolder1.Size = new Size(32, 32);
            int h = this.Height / 2;
            // The icon is centred in the top half of the tile, matching Tile_Paint, which then
            // draws the text in the bottom half.
            LayoutGrid.CenterControlinRectangle(ccTransparentIconHolder1, new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width, h));
        }

        public event TileButtonClickedHandler TileButtonClicked;

        private void Tile_Click(object sender, EventArgs e)
        {            
            DoClick();
        }

        void DoClick()
        {
            _textvisible = false;            
            ccTransparentIconHolder1.Visible = false;
            this.BackColor = _actioncolor;
            this.Invalidate();
            timerFeedback.Enabled = true;  
        }

        private void timerFeedback_Tick(object sender, EventArgs e)
        {            
            _textvisible = true;
            timerFeedback.Enabled = false;
            ccTransparentIconHolder1.Visible = _iconstate;
            this.BackColor = _normalcolor;
            this.Invalidate();
            // The event fires from the timer tick, about 800 ms after the click, once the normal
            // look is back.
            if (TileButtonClicked != null)
            {
                TileButtonClicked.Invoke(this, new TileButtonArgs(_command,_tileid));                
            }
        }

        private void linkLabel1_Click(object sender, EventArgs e)
        {
            DoClick();
        }

        private void ccTransparentIconHolder1_Click(object sender, EventArgs e)
        {
            DoClick();
        }

        void SmartDraw(Graphics g, Rectangle entirerect, int fontheight, string[] lines)
        {
            // Centres the block of lines vertically when there is more than one spare line; with a
            // 100-pixel area, a 15-pixel font and two lines, six lines fit, four are spare, the
            // offset is two lines, and the lines are drawn from y 28 and 43.
            int lineholderedonscreen = entirerect.Height / fontheight;
            if (lines == null) return;
            int numlines = lines.Length;
            int diff = lineholderedonscreen - numlines;
            int offsety = 0;
            if (diff > 1)
            {
                offsety = diff / 2;
            }

            for (int i = 0; i < numlines; i++)
            {
                // Each line's box starts 2 pixels higher and is 2 pixels taller than the font
                // height.
                Rectangle r = new Rectangle(entirerect.X, entirerect.Y+((offsety+i) * fontheight)-2, entirerect.Width, fontheight+2);
                g.DrawString(lines[i], _thefont, _thebrush, r,_stringformat);
            }
        }

        private void Tile_Paint(object sender, PaintEventArgs e)
        {
            if (_textvisible)
            {
                // The height of a sample string serves as the height of one line.
                float fh = e.Graphics.MeasureString("AAA", _thefont).Height;

                if (_iconstate)
                {
                    int h = this.ClientRectangle.Height / 2;
                    Rectangle r = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y + h, this.ClientRectangle.Width, this.ClientRectangle.Height - h);
                    SmartDraw(e.Graphics, r, (int)fh, _thelabel);
                }
                else
                {
                    SmartDraw(e.Graphics, this.ClientRectangle, (int)fh, _thelabel);
                }
            }
        }        
    }
}
