/*
 * A small selectable tile made of a link label plus an optional 16x16 icon drawn in its own Paint
 * handler. Clicking the tile or its label marks it selected, which switches its background and
 * border. It then raises LogModeSelected so outside code can react. Selecting one tile does not
 * change any other tile; Selected can be set directly to clear it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for LogModeButton.
	/// </summary>
	public class LogModeButton : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Drawing.Image _image;
		private bool _selected = false;
        /// <summary>
        /// Background colors for the two states. SetColors changes them, but the current background
        /// only updates on the next Selected assignment.
        /// </summary>
        System.Drawing.Color _selectedColor = Color.White;
        System.Drawing.Color _unselectedColor = Color.LightSlateGray;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LogModeButton()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.Resize += new EventHandler(LogModeButton_Resize);
  		}

        void  LogModeButton_Resize(object sender, EventArgs e)
        {
            // Keeps the label as large as the control so most clicks land on it. Its left edge
            // stays at x 20, leaving the icon area from x 2 to 17 uncovered.
            linkLabel1.Height = this.Height;
            linkLabel1.Width = this.Width;
        }

        public void SetColors(Color sel, Color unsel)
        {
            _selectedColor = sel;
            _unselectedColor = unsel;
        }

        /// <summary>
        /// Setter only; it forwards to the link label rather than to the control's own text.
        /// </summary>
        public string Text
        {
            set { linkLabel1.Text = value; }
        }
        public Font Font { set { linkLabel1.Font = value; } }
        /// <summary>
        /// Only stored here; the icon appears on the next repaint, since no redraw is requested.
        /// </summary>
        public Image Image { set { _image = value; } }

        public bool Selected
		{
            get { return _selected; }
            set
            {
                // true uses the selected color with a single-line border, and false uses the
                // unselected color with no border.
                _selected = value;
                Color color = _unselectedColor;
                if (_selected)
                {
                    color = _selectedColor;
                    this.BorderStyle = BorderStyle.FixedSingle;
                }
                else 
                {
                    this.BorderStyle = BorderStyle.None;
                }

                this.BackColor = color;
			}
		}

        /// <summary>
        ///  when clicked if you want to do something on the outside of WolfSense then use
        /// this delegate
        /// </summary>
        public delegate void LogModeSelectedHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised with null EventArgs after Selected has been set to true.
        /// </summary>
        public event LogModeSelectedHandler LogModeSelected;

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Selected = true;
            if (LogModeSelected != null)
                LogModeSelected(this, null);
        }

        /// <summary>
        /// Same handling as a label click, for clicks on the control outside the label.
        /// </summary>
        private void LogModeButton_Click(object sender, EventArgs e)
        {
            Selected = true;
            if (LogModeSelected != null)
                LogModeSelected(this, null);
        }

        private void linkLabel1_Click(object sender, EventArgs e)
        {
            Selected = true;
            if (LogModeSelected != null)
                LogModeSelected(this, null);
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // linkLabel1
            // 
            this.linkLabel1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.linkLabel1.Location = new System.Drawing.Point(20, 2);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(66, 18);
            this.linkLabel1.TabIndex = 2;
            this.linkLabel1.Text = "linkLabel1";
            this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
            // 
            // LogModeButton
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.Controls.Add(this.linkLabel1);
            this.Name = "LogModeButton";
            this.Size = new System.Drawing.Size(90, 20);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LogModeButton_Paint);
            this.Click += new System.EventHandler(this.LogModeButton_Click);
            this.ResumeLayout(false);

        }
		#endregion

        private void LogModeButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
			//draw image and text
			if (_image != null)
			{
				System.Drawing.Imaging.ImageAttributes imageAttr;

				imageAttr = new System.Drawing.Imaging.ImageAttributes();
                Color c = Color.FromArgb(255, 0, 255);
				// Pixels of exactly 255,0,255 are drawn as transparent, so the tile's background
				// shows through the icon.
				imageAttr.SetColorKey(c,c);
                Rectangle dest = new Rectangle(2, 1, 16, 16); 
				// Draws the top-left 16x16 source pixels unscaled into the 16x16 box at (2,1), so
				// larger images are cropped.
				e.Graphics.DrawImage(_image, dest, 0, 0, 16, 16, System.Drawing.GraphicsUnit.Pixel, imageAttr);
				// A new ImageAttributes is created on every paint, so it is released here each
				// time.
				imageAttr.Dispose();
			}
		}

	}
}
