/*
 * A user control that paints its image at full size from the top-left corner, with one key colour
 * drawn transparent (magenta by default).
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Control that draws an image with one colour made transparent.
	/// </summary>
    public class TransparentIconHolder : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The control owns this image and disposes it when a new one is assigned.
        /// </summary>
        private Image _image;
        private System.ComponentModel.IContainer components;
        private Color _transparancyColor = Color.FromArgb(255, 0, 255);

        public TransparentIconHolder()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the previous image before storing the new one. It does not invalidate the
        /// control, so the change shows on the next repaint.
        /// </summary>
        public Image Image
        {
            set
            {
                if (_image != null) { _image.Dispose(); }
                _image = value;
            }
        }
        public Color TransparancyColor
        {
            set
            {
				_transparancyColor = value;
            }
        }
        /// <summary>
        /// Draws only when an image has been assigned; otherwise nothing is painted.
        /// </summary>
        private void TransparentIconHolder_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

            if (_image != null)
            {
                Size sz = _image.Size;

                ImageAttributes imgAttrib = new ImageAttributes();
                Color ca = this._transparancyColor;
                // The low and high keys are the same, so only that exact colour becomes
                // transparent.
                imgAttrib.SetColorKey(ca, ca);
                // The destination rectangle matches the source size, so the image is not scaled.
                // Anything beyond the control's bounds is clipped.
                Rectangle r = new Rectangle(0, 0, sz.Width, sz.Height);

                e.Graphics.DrawImage(_image, r, 0, 0, sz.Width, sz.Height, GraphicsUnit.Pixel, imgAttrib);
                imgAttrib.Dispose();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose.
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
        /// This method is required for Windows.Forms Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TransparentIconHolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "TransparentIconHolder";
            this.Size = new System.Drawing.Size(16, 16);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TransparentIconHolder_Paint);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
