/*
 * Shows a 16 by 16 picture next to a link label as one clickable item. A click on either part
 * raises PictureButtonClicked, carrying the id given to Init. Init places and sizes the parts and
 * applies the regular font, so it must follow any OverWriteFontSize call. Selected then swaps
 * between the selected image with a bold font and the deselected image with the regular font.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WolfPictureLinkButton : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelSpacer;

		public WolfPictureLinkButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			labelSpacer.Visible = false;
			_regularfont = FontManager.GetFont(FontManager.FontSize.Small);
			_selectedfont = FontManager.GetBoldFont(FontManager.FontSize.Small);
		}

		/// <summary>
		/// Changes only the stored fonts. The label shows them at the next Init or Selected change.
		/// </summary>
		public void OverWriteFontSize(FontManager.FontSize fs)
		{
			_regularfont = FontManager.GetFont(fs);
			_selectedfont = FontManager.GetBoldFont(fs);
		}

		public event WindowButtonClickedHandler PictureButtonClicked;
		private System.Drawing.Font _regularfont;
		private System.Drawing.Font _selectedfont;

		private System.Drawing.Image _selectedImage;
		private System.Drawing.Image _deselectedImage;
		private int _id = -1;

		private bool _selected;
		private bool _visible;

		/// <summary>
		/// With the spacer, the picture moves from x 2 to x 8, and the label starts 18 pixels after
		/// the picture. With textlen 0, the width is guessed at 9 pixels per character: "Logs" with
		/// the spacer gives 16 + 8 + 36 = 60 wide, with a 36 pixel label.
		/// </summary>
		public void Init(int id, string text, int textlen, Image image, Image deselectImage, bool showspacer)
		{
			int xdisplace = 2;
			if (showspacer)
			{
				xdisplace = 8;
			}

			labelSpacer.Visible = showspacer;

			_id = id;
			_deselectedImage = deselectImage;
			_selectedImage = image;
			linkLabel1.Font = _regularfont;
			linkLabel1.Text = text;
			pictureBox1.Location = new Point(xdisplace, pictureBox1.Location.Y);
			linkLabel1.Location = new Point(xdisplace +  16 + 2, linkLabel1.Location.Y);
			pictureBox1.Image = image;
			if (deselectImage != null)
			{
				pictureBox1.Image = deselectImage;
			}
			BackColor = Color.White;
			int wid = 16 + xdisplace; // just guess, first do the 16
			if (textlen == 0)
			{
				wid += text.Length * 9;
			}
			else
			{
				wid += textlen;
			}
			linkLabel1.Width = wid - 16 - xdisplace;
			Size size = new Size(wid, 20);
			Size = size;
		}

		private void linkLabel1_Click(object sender, System.EventArgs e)
		{
			DoClick();
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			DoClick();
		}

		private void DoClick()
		{
			// Copies the handler first, so a subscriber removed between the null check and the
			// call cannot leave a null delegate to invoke.
			WindowButtonClickedHandler h = this.PictureButtonClicked;
			if (h != null)
			{
				h(this, new WindowButtonEventArgs(_id));
			}
		}

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
				if (_selected)
				{
					pictureBox1.Image = _selectedImage;
					linkLabel1.Font = _selectedfont;
				}
				else
				{
					// Without a deselected image, the picture keeps what it showed, which after a
					// deselect is the selected image.
					if (_deselectedImage != null) // backward compatible
					{
						pictureBox1.Image = _deselectedImage;
					}
					linkLabel1.Font = _regularfont;
				}
			}
		}

		/// <summary>
		/// Only stores a flag. It hides the control's own Visible property and does not show or
		/// hide anything.
		/// </summary>
		public Boolean Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}

		public bool ShowSpacer
		{
			set
			{
				labelSpacer.Visible = value;
			}
		}

		public string Text
		{
			set
			{
				linkLabel1.Text = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.labelSpacer = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(6, 2);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(25, 0);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(72, 20);
			this.linkLabel1.TabIndex = 2;
			this.linkLabel1.Text = "linkLabel1";
			this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
			// 
			// labelSpacer
			// 
			this.labelSpacer.Location = new System.Drawing.Point(-2, 0);
			this.labelSpacer.Name = "labelSpacer";
			this.labelSpacer.Size = new System.Drawing.Size(7, 20);
			this.labelSpacer.Text = "|";
			// 
			// WolfPictureLinkButton
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.labelSpacer);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.pictureBox1);
			this.Name = "WolfPictureLinkButton";
			this.Size = new System.Drawing.Size(93, 21);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
