/*
 * A user control that draws a picture with one color keyed out as transparent, and that gives
 * click feedback by briefly moving itself. A click calls StartFeedback, which saves the current
 * location, shifts the control up and left by the feedback level, and starts a 150 ms timer. The
 * timer tick puts the control back at the saved location, clears the in-feedback flag and only
 * then raises PictureButtonClicked with the button id. Paint draws the picture at its own size,
 * shifted by the X and Y offsets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class PictureButton : UserControl
    {
        #region Fields (14) 

        /// <summary>
        /// Bitmap source bound to one icon set; PictureResource looks up images by name through it.
        /// </summary>
        private Utilities.WolfSenseResources _resources = new Utilities.WolfSenseResources(Utilities.WolfSenseResources.ResourceSystem.LightIconSet11);
        /// <summary>
        /// Gates only click feedback and the clicked event; painting goes on regardless. The
        /// write-only Enabled property below sets just this flag.
        /// </summary>
        private bool enabled = true;
        private bool swipable;
        private Image _picture;
        /// <summary>
        /// Stays -1 until ButtonID is set; it is passed to listeners in PictureButtonArgs.
        /// </summary>
        private int buttonid = -1;
        /// <summary>
        /// Home location saved before the feedback shift and restored on the timer tick.
        /// </summary>
        private Point savepoint;
        /// <summary>
        /// True from StartFeedback until the tick, so a second click cannot overwrite savepoint
        /// with the shifted location and make the button drift.
        /// </summary>
        private bool _infeedback;
        /// <summary>
        /// Pixels moved both up and left; with 3, a button at (10,20) moves to (7,17) and then
        /// returns.
        /// </summary>
        private int _feedlevel = 3;
        private Color _transparancyColor = Color.FromArgb(255, 0, 255);
        private int _xoffset = 0;//offset drawing of image inside control (required for some compositions)
        private int _yoffset = 0;
        private IContainer components;
        private System.Windows.Forms.Timer timerFeedback;

        #endregion Fields 

        #region Delegates and Events (2) 

        // Events (2) 


        public event PictureButtonClickedHandler PictureButtonClicked;
        public event PictureButtonSwipedHandler PictureButtonSwiped;

        #endregion Delegates and Events 

        #region Constructors (1) 

        public PictureButton()
        {
            InitializeComponent();
            this.Click += new EventHandler(pictureBox1_Click);
            // Stops the feedback timer on dispose, so a pending tick cannot move the control or
            // raise the event afterwards.
            this.Disposed += new EventHandler(PictureButton_Disposed);
            this.Paint += new PaintEventHandler(PictureButton_Paint);
            timerFeedback.Tick +=new EventHandler(timerFeedback_Tick);
        }

        #endregion Constructors 

        void PictureButton_Disposed(object sender, EventArgs e)
        {
            timerFeedback.Enabled = false;
            timerFeedback.Dispose();
        }

        #region Properties (6) 

        public bool Enabled
        {
            set { enabled = value; }
        }

        public bool Swipable
        {
            set { swipable = value; }
        }

        public Image Picture
        {
            get { return _picture; }
            set { _picture = value;}
        }

        public string PictureResource
        {
            set 
            {
                // Replaces the current picture with the named bitmap from the resource set.
                _picture =_resources.GetBitmap(value);        
            }
        }

        public int ButtonID
        {
            set { buttonid = value;}
        }


        #endregion Properties 

        #region Methods (4) 


        // Private Methods (3) 

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            if (!enabled) return;
            StartFeedback();
        }

        void timerFeedback_Tick(object sender, EventArgs e)
        {
            // Disabled first so each feedback cycle fires exactly once.
            timerFeedback.Enabled = false; 
            this.Location = savepoint;
            _infeedback = false;
            //Must send click event after application has been painted.
            if (PictureButtonClicked != null)
            {
                PictureButtonClicked(this, new PictureButtonArgs(buttonid));
            }
        }



        private void StartFeedback()
        {
            if (_infeedback) return;
            _infeedback = true;
            Point p = this.Location;
            savepoint = p;
            p.Offset(-_feedlevel, -_feedlevel);
            this.Location = p;
            timerFeedback.Interval = 150;
            timerFeedback.Enabled = true;
        }

        public int FeedbackLevel
        {
            set { _feedlevel = value; }
        }
        public Color TransparancyColor
        {
            set { _transparancyColor = value; }
        }

        public int XOffset
        {
            set{ _xoffset = value;}
        }

        public int YOffset
        {
            set { _yoffset = value; }
        }

        private void PictureButton_Paint(object sender, PaintEventArgs e)
        {
            if (_picture != null)
            {
                Image img = _picture;
                Size imgsize = img.Size;
                ImageAttributes imgAttr = new ImageAttributes();
                Color transcolor = _transparancyColor;

                // Equal low and high keys make only pixels of exactly this color transparent.
                imgAttr.SetColorKey(transcolor, transcolor);

                // The image keeps its natural size and is not scaled to the control; an 80x60
                // image with XOffset 2 covers x 2 to 81 of the 84-pixel-wide control.
                Rectangle newImageRect = new Rectangle(_xoffset, _yoffset, imgsize.Width, imgsize.Height);

                e.Graphics.DrawImage(img, newImageRect, 0, 0, imgsize.Width, imgsize.Height, GraphicsUnit.Pixel, imgAttr);
                // The attributes object is created and released on every paint.
                imgAttr.Dispose();
            }
        }

        #endregion Methods 

        #region IDisposable Members 

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Forms Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.timerFeedback = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // PictureButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "PictureButton";
            this.Size = new System.Drawing.Size(84, 66);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
