/*
 * A control that paints a picture inside a black border and, when a mouse button is released while
 * the control is enabled, raises an event carrying its integer identifier. The identifier reaches
 * subscribers through BitmapButtonArgs, so one handler can tell several buttons apart.
 */
namespace com.PrineRex.CSAudioModule
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class BitmapButton : Control
    {
        private IContainer components = null;
        private Image picture = null;
        private int buttonID;

        public event BitmapButtonClickedHandler BitmapButtonClicked;

        public BitmapButton()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            // Each button is as wide as the label placed under it and reaches down to that label.
            this.Size = new Size(0x35, 0x1c);
        }

        /// <summary>
        /// Any mouse button raises the event, and base.OnMouseUp is not called, so the control's
        /// own MouseUp handlers are not invoked.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (base.Enabled && this.BitmapButtonClicked != null)
            {
                this.BitmapButtonClicked(this, new BitmapButtonArgs(this.buttonID));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.picture != null)
            {
                e.Graphics.DrawImage(this.picture, 0, 0);
            }
            else
            {
                // Without a picture, a blank 32 by 32 bitmap is drawn.
                e.Graphics.DrawImage(new Bitmap(32, 32), 0, 0);
            }
            // Subtracting one keeps the right and bottom border lines inside the drawable area.
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, base.Size.Width - 1, base.Size.Height - 1);
        }

        public int ButtonID
        {
            get
            {
                return this.buttonID;
            }
            set
            {
                this.buttonID = value;
            }
        }

        public Image Picture
        {
            get
            {
                return this.picture;
            }
            set
            {
                this.picture = value;
            }
        }
    }
}
