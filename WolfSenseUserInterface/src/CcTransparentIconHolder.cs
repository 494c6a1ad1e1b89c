using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for TransparentIconHolder.
	/// </summary>
	public class CcTransparentIconHolder : CcTransparentControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Image _image;
		/// <summary>
		/// Pixels of exactly this magenta are drawn transparent unless TransparancyColor is
		/// changed.
		/// </summary>
		private Color _transparancyColor = Color.FromArgb(255, 0, 255);

		public CcTransparentIconHolder()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public Image Image
		{
			// The holder takes ownership of the image. The previous image is disposed on
			// replacement, so an image must not be used elsewhere once it has been passed in.
			set
			{
				if (_image != null)
					_image.Dispose();
				_image = value;
				this.Refresh();
			}
		}

		public Color TransparancyColor
		{
			set
			{
				_transparancyColor = value;
			}
		}

		private void TransparentIconHolder_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (_image != null)
			{
				Size imagesize = _image.Size;
				System.Drawing.Imaging.ImageAttributes imagatt = new System.Drawing.Imaging.ImageAttributes();
				Color c1 = _transparancyColor;
				// Using the same low and high key means only that exact colour is keyed out.
				imagatt.SetColorKey(c1, c1);
				// The image is drawn at its own size from the top-left corner and is not scaled to
				// the control.
				Rectangle rect = new Rectangle(0, 0, imagesize.Width, imagesize.Height);
				e.Graphics.DrawImage(_image, rect, 0, 0, imagesize.Width, imagesize.Height, GraphicsUnit.Pixel, imagatt);
				imagatt.Dispose();
			}
		}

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TransparentIconHolder
			// 
			this.Name = "TransparentIconHolder";
			this.Size = new System.Drawing.Size(16, 16);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.TransparentIconHolder_Paint);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
