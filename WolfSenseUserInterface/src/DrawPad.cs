/*
 * A drawing dialog: the user draws with the mouse into an off-screen bitmap (_drawarea), and the
 * Paint handler copies the dirty region of that bitmap onto the form. On Load, Init sizes the
 * bitmap to the client area, and then TryLoad draws any existing picture at _filepath into it.
 * Each mouse press pushes a BMP snapshot onto a bounded undo stack, which Undo and Resize pop. OK
 * saves the picture to a temp file through a short timer and closes with OK. On closing, unsaved
 * strokes can be saved, and the window size is kept in the "UI" registry section, as are the pen
 * colour and thickness.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Simple drawpad app that saves a bitmap 
    /// 
    /// Interesting to see the subtle differences
    /// between the .NET CF and the Desktop platforms
    /// </summary>
    public class DrawPad : System.Windows.Forms.Form, IWolfDialog, IResizableDialog
    {
        /// <summary>
        /// Dots per inch given to each new draw area in LayoutSize; TryLoad replaces them with the
        /// loaded picture's resolution.
        /// </summary>
        private float _resolutionX = 72f;
        private float _resolutionY = 72f;
        private Bitmap _drawarea;
        private Pen _pen;
        private Brush _brush;
        private Color _bkcolor = Color.White;
        private string _filepath = "";
        private bool _sizable = true;
        
        private const int _maxinvalidatecount = 8;
        /// <summary>
        /// SaveState drops the oldest snapshot once the count goes past this, so at most 9 undo
        /// steps are kept.
        /// </summary>
        private const int _undolimit = 9;
        /// <summary>
        /// Each entry is a MemoryStream that holds a BMP of _drawarea; the newest is last.
        /// </summary>
        private ArrayList _undostack = new ArrayList();

        private DrawingAndPhotoForm.AutoRotatePictureMode _rotationapplied;
        private bool _photoannotation;
        /// <summary>
        /// An index into _colors, read from and written to the registry as drawpadcolor.
        /// </summary>
        private int _lastcolor;
        /// <summary>
        /// Pen width in pixels; the width buttons give 3, 6, 9, 12 or 15.
        /// </summary>
        private int _lastthickness = 3;
        /// <summary>
        /// Empty means no stroke is in progress, and MouseMove ignores moves while it is Empty; a
        /// press at exactly (0,0) also equals Empty, so that drag draws no lines.
        /// </summary>
        private System.Drawing.Point _lastpoint = System.Drawing.Point.Empty;
        /// <summary>
        /// Where the button went down; MouseUp compares against it to turn a click without movement
        /// into a dot.
        /// </summary>
        private System.Drawing.Point _downstartpoint = System.Drawing.Point.Empty;
        /// <summary>
        /// The picture as loaded from _filepath, disposed in DrawPad_Closing.
        /// </summary>
        private Bitmap _bitmap;
        private string _tempsavepath = "";
        private Color[] _colors = new Color[16];
        /// <summary>
        /// Set by strokes and dots, and cleared by Save and Cancel; DrawPad_Closing asks to save
        /// only while it is set.
        /// </summary>
        private bool _dirty = false;

        public bool IsSizable
        {
            // Setting false only records the value for SetupWolfDialog; only true reapplies the
            // form style at once.
            set
            {
                _sizable = value;
                if(_sizable)
                {
                    WolfFormStyles.SetStyle(this, _sizable);
                }
            }
        }

        public bool PhotoAnnotation
        {
            set
            {
                _photoannotation = value;
            }
        }
        private WolfCaptionBar _wolfcaptionbar;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.LinkLabel linkLabelClear;
        private System.Windows.Forms.LinkLabel linkLabelUndo;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Timer timerSaveAndClose;
        private System.Windows.Forms.Panel panelColorPicker;
        private System.Windows.Forms.ImageList imageListThickness;

        /// <summary>
        /// Constructor to set the title and the output path.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="fp"></param>
        public DrawPad(string title, string fp)
        {
            // Read again in DrawPad_Load, and used by Save to name the temp file.
            _filepath = fp;
            InitializeComponent();
            this.Text = title;
            _colors[0] = Color.Black;
            _colors[1] = Color.Gray;
            _colors[2] = Color.Red;
            _colors[3] = Color.Yellow;
            _colors[4] = Color.Green;
            _colors[5] = Color.Cyan;
            _colors[6] = Color.Blue;
            _colors[7] = Color.Violet;
            _colors[8] = Color.Sienna;
            _colors[9] = Color.LightGray;
            _colors[10] = Color.DarkRed;
            _colors[11] = Color.Orange;
            _colors[12] = Color.LawnGreen;
            _colors[13] = Color.LightSeaGreen;
            _colors[14] = Color.MediumTurquoise;
            _colors[15] = Color.DarkViolet;

            // On QVGA screens the form is fixed at 240×320 on every Init as well.
            if(WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.QVGA)
            {
                Size = new System.Drawing.Size(240, 320);
            }

            SetupWolfDialog();
            WolfRegistry reg = new WolfRegistry("UI");
            // On the desktop the last window size is restored; DrawPad_Closing stores 0,0 for a
            // maximized window, so any side of 10 or less reopens maximized with a 640×480 restore
            // size.
            if (WolfSensePlatform.Platform == Platform.DesktopWindows)
                
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                MaximizeBox = true;
                MinimizeBox = false;
                ControlBox = true;
                
                int width = (int)reg.GetRegistryItem("drawpadx", 640);
                int height = (int)reg.GetRegistryItem("drawpady", 480);
                if (width <= 10 || height <= 10)
                {
                    Size = new System.Drawing.Size(640, 480);
                    WindowState = FormWindowState.Maximized;
                }
                else
                {
                    Size = new System.Drawing.Size(width, height);
                }
               
            }
            else
            {
                // Other platforms lay the form out now, at its current size.
                LayoutSize(Size);
            }
            // With no stored values this gives a black pen 3 pixels wide; the brush in the same
            // colour fills the click dots.
            _lastcolor = (int)reg.GetRegistryItem("drawpadcolor", 0);
            _lastthickness = (int)reg.GetRegistryItem("drawpadthick", 3);
            _pen = new Pen(_colors[_lastcolor], _lastthickness);
            _brush = new SolidBrush(_colors[_lastcolor]);
        }

        /// <summary>
        /// Handles buttons on the pad
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void colorbutton_Click(object sender, EventArgs e)
        {
            // LayoutSize names each colour button "COLORBUTTON:" plus its index, so the name
            // matched here gives the palette entry; a sender with no matching name changes
            // nothing.
            Button b = (Button)sender;
            for (int i = 0; i < _colors.Length; i++)
            {
                string n = "COLORBUTTON:" + i.ToString();
                if (b.Name.CompareTo(n) == 0)
                {
                    Color c = _colors[i];
                    // The pen and brush are rebuilt with the current thickness, and the index is
                    // persisted so the next dialog starts with it.
                    _pen = new Pen(c, _lastthickness);
                    _brush = new SolidBrush(c);
                    WolfRegistry reg = new WolfRegistry("UI");
                    reg.WriteRegistryItem("drawpadcolor", i);
                    _lastcolor = i;
                    return;
                }
            }
        }
        /// <summary>
        /// Adjust the width of the pen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void widthbutton_Click(object sender, EventArgs e)
        {
            PictureButton b = (PictureButton)sender;
            for (int i = 0; i < 5; i++)
            {
                string n = "WIDTHBUTTON:" + i.ToString();
                if (b.Name.CompareTo(n) == 0)
                {
                    // The button index maps to the width linearly: index 0 gives 3, index 4 gives
                    // 15.
                    _lastthickness = i * 3 + 3;
                    Color c = _colors[_lastcolor];
                    _pen = new Pen(c, _lastthickness);
                    _brush = new SolidBrush(c);
                    WolfRegistry reg = new WolfRegistry("UI");
                    reg.WriteRegistryItem("drawpadthick", _lastthickness);

                    return;
                }
            }
        }
        /// <summary>
        /// Draw a single point
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawPad_MouseDown(object sender, MouseEventArgs e)
        {
            // No drawing happens on press; a click with no movement becomes a dot in MouseUp.
            Graphics g = Graphics.FromImage(_drawarea);
            // The Rectangle constructor takes width and height, so a press at (100,50) with
            // thickness 3 gives (100,50,103,53), and after Inflate(2,2), (98,48,107,57).
            Rectangle r = new Rectangle(e.X, e.Y, e.X + _lastthickness, e.Y + _lastthickness);
            r.Inflate(2, 2);
            _lastpoint = new System.Drawing.Point(e.X, e.Y);
            _downstartpoint = _lastpoint;
            g.Dispose();
            Invalidate(r);
            // The snapshot is taken before any segment of the stroke is drawn, so one Undo removes
            // the whole stroke.
            SaveState();

        }
        /// <summary>
        /// Draw a line segment
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawPad_MouseMove(object sender, MouseEventArgs e)
        {
            if (_lastpoint == Point.Empty) return;
            Graphics g = Graphics.FromImage(_drawarea);
            // The segment goes into the bitmap only; the Invalidate below makes Paint copy it to
            // the screen.
            g.DrawLine(_pen, _lastpoint.X, _lastpoint.Y, e.X, e.Y);
            // The end point serves as width and height: a move from (10,20) to (15,22) gives
            // (10,20,15,22), which becomes (7,18,21,26) after inflating by thickness 3
            // horizontally and 2 vertically.
            Rectangle r = new Rectangle(_lastpoint.X, _lastpoint.Y, e.X, e.Y);
            r.Inflate(_lastthickness, 2);
            _dirty = true;
            _lastpoint = new Point(e.X, e.Y);

            g.Dispose();
            Invalidate(r);
        }
        /// <summary>
        /// End of segment, see if end point is same as start
        /// in which case it was a click, draw a dot.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawPad_MouseUp(object sender, MouseEventArgs e)
        {
            // Press and release at the same spot draw a filled circle whose diameter is the pen
            // thickness and whose bounding box starts at that point.
            if (e.X == _downstartpoint.X && e.Y == _downstartpoint.Y)
            {
                Graphics g = Graphics.FromImage(_drawarea);
                g.FillEllipse(_brush, e.X, e.Y, _lastthickness, _lastthickness);
                g.Dispose();
                _dirty = true;
            }
            // Resetting both points ends the stroke, and the full Invalidate repaints the whole
            // form from the bitmap.
            _lastpoint = System.Drawing.Point.Empty;
            _downstartpoint = System.Drawing.Point.Empty;
            Invalidate();
        }

        private void SaveState()
        {
            try
            {
                // Any failure, including a draw area that does not exist yet, is swallowed, and no
                // snapshot is added.
                MemoryStream ms = new MemoryStream(0);
                _drawarea.Save(ms, ImageFormat.Bmp);
                _undostack.Add(ms);
                if (_undostack.Count > _undolimit)
                {
                    _undostack.RemoveAt(0);
                }
            }
            catch(Exception)
            {

            }
        }

        private void RestoreState()
        {
            // With no snapshot Undo does nothing.
            if (_undostack.Count <= 0) return;
            // The newest snapshot is drawn at (0,0) over the current area: a smaller snapshot
            // leaves the pixels outside it as they are, and a larger one is clipped.
            Bitmap oldstate = new Bitmap((MemoryStream)_undostack[_undostack.Count - 1]);
            Graphics g = Graphics.FromImage(_drawarea);
            g.DrawImage(oldstate, 0, 0);
            g.Dispose();
            oldstate.Dispose();
            Invalidate();
            _undostack.RemoveAt(_undostack.Count - 1);

        }

        /// <summary>
        /// A picture's resolution, with 0 taken as 96: libgdiplus reports 0 for a JPEG that carries
        /// no density (and for a picture it scales), where GDI+ on Windows reports 96.
        /// </summary>
        private static float Resolution(float resolution)
        {
            return resolution > 0 ? resolution : 96f;
        }

        /// <summary>
        /// Loads the file, if it exists
        /// </summary>
        /// <param name="name"></param>
        private void TryLoad(string name)
        {
            try
            {
                // When the file is missing the draw area stays blank.
                if (File.Exists(name))
                {
                    // libgdiplus takes the path with this system's separator.
                    _bitmap = new Bitmap(name.Replace('\\', Path.DirectorySeparatorChar));
                    System.Drawing.Image theimage = (System.Drawing.Image)_bitmap;
                    // The width and height of the window frame beyond the client area, used to
                    // turn picture size into form size.
                    int ADJUSTOOFFSET_W = this.Width - ClientSize.Width;
                    int ADJUSTOOFFSET_H = this.Height - ClientSize.Height;

                    // Try to preserve some resolution here!
                    _resolutionX = Resolution(_bitmap.HorizontalResolution);
                    _resolutionY = Resolution(_bitmap.VerticalResolution);

                    // A picture larger than the draw area in either dimension is scaled down to
                    // fit the screen's working area minus the frame, and the form is resized to
                    // the picture plus frame, margins and the bottom panel.
                    if (theimage.Width > _drawarea.Width || theimage.Height > _drawarea.Height)
                    {
                        int maxw = Screen.PrimaryScreen.WorkingArea.Width - ADJUSTOOFFSET_W;
                        int maxh = Screen.PrimaryScreen.WorkingArea.Height - ADJUSTOOFFSET_H;
                        theimage = ImageRelated.ScaleToMax((System.Drawing.Image)_bitmap, maxw, maxh, 5);
                        _drawarea.Dispose();
                        _drawarea = new Bitmap(maxw, maxh, PixelFormat.Format24bppRgb);
                        _drawarea.SetResolution(Resolution(theimage.HorizontalResolution), Resolution(theimage.HorizontalResolution));
                        System.Drawing.Size formsize = new System.Drawing.Size(theimage.Width + ADJUSTOOFFSET_W + 5, theimage.Height + ADJUSTOOFFSET_H + 10 + panelBottom.Height);
                        Size = formsize;
                        // Init rebuilds _drawarea at the new client size, so the picture is drawn
                        // into that bitmap rather than the one created above.
                        Init();
                    }
                    else
                    {
                        _drawarea.SetResolution(Resolution(theimage.HorizontalResolution), Resolution(theimage.HorizontalResolution));
                        Init();
                    }
                    // The picture is copied unscaled at the top-left corner; any exception in this
                    // method ends the load silently at whatever point was reached.
                    Graphics g = Graphics.FromImage(_drawarea);
                    g.DrawImage(theimage, 0, 0);
                    g.Dispose();
                    theimage.Dispose();
                    Invalidate();
                }
            }
            catch (Exception)
            {
                
            }
        }



        /// <summary>
        /// Accept changes, close the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The save itself runs in timerSaveAndClose_Tick, which restores the cursor and closes
            // the form with OK.
            Cursor.Current = Cursors.WaitCursor;
            // Seems to help with the rendering
            timerSaveAndClose.Interval = 75;
            timerSaveAndClose.Enabled = true;
        }

        /// <summary>
        /// Paint the draw area onto the pane
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawPad_Paint(object sender, PaintEventArgs e)
        {
            // Only the clip rectangle is copied, pixel for pixel at the same coordinates, which
            // the partial Invalidate calls rely on.
            e.Graphics.DrawImage(_drawarea, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Init the draw area and the size of the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawPad_Load(object sender, EventArgs e)
        {
            // Init must come first, so that a draw area at client size exists for TryLoad to
            // compare the picture with.
            Init();
            TryLoad(_filepath);
        }

        private void Init()
        {
            if(WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.QVGA)
            {
                Size = new Size(240, 320);
            }
            // LayoutSize makes a new blank draw area, so anything drawn before is lost unless the
            // caller snapshots it, as DrawPad_Resize does.
            LayoutSize(ClientSize);
        }

        /// <summary>
        /// Set the attributes of the form
        /// </summary>
        /// <param name="sz"></param>
        public void LayoutSize(System.Drawing.Size sz)
        {
            // sz sets only the colour picker's width; the bitmap always follows ClientSize.
            panelButtons.Dock = System.Windows.Forms.DockStyle.Right;
            panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;

            if (WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.VGA)
            {
                panelButtons.Size = new System.Drawing.Size(255, panelButtons.Height);

                linkLabelClear.Location = new System.Drawing.Point(0, 18);
                linkLabelUndo.Location = new System.Drawing.Point(45, 18);
                buttonCancel.Location = new System.Drawing.Point(100, 10);
                buttonOK.Location = new System.Drawing.Point(175, 10);
            }

            // The picker takes whatever width the right-docked button panel leaves.
            panelColorPicker.Size = new System.Drawing.Size(sz.Width - panelButtons.Width, panelColorPicker.Size.Height);
            panelColorPicker.Dock = DockStyle.Left;
            if (_drawarea != null) { _drawarea.Dispose(); }
            _drawarea = new Bitmap(ClientSize.Width, ClientSize.Height, PixelFormat.Format24bppRgb);
            _drawarea.SetResolution(_resolutionX, _resolutionY);
            InitializeDrawArea();

            // Disposing a child control also removes it from the collection, so the loop ends once
            // every old button is gone.
            while (panelColorPicker.Controls.Count > 0)
            {
                panelColorPicker.Controls[0].Dispose();
            }
            panelColorPicker.Controls.Clear();
            int left = 1;
            int top = 1;
            // A picker wider than 120 pixels gets a 5-pixel margin instead of 1.
            if (panelColorPicker.Width > 120)
            {
                left = 5;
                top = 5;
            }
            // Buttons are 16 pixels on an 18-pixel pitch; for example, a 113-pixel-wide panel with
            // margin 1 holds six per row (x = 1 to 91), because the next x of 109 plus 16 passes
            // the edge and wraps.
            Point next = new Point(left, top);
            int i = 0;
            foreach (Color c in _colors)
            {
                Button b = new System.Windows.Forms.Button();
                b.Text = "";
                b.Size = new Size(16, 16);
                b.BackColor = c;
                b.Location = next;
                b.Name = "COLORBUTTON:" + i.ToString();
                i++;
                b.Click += new EventHandler(colorbutton_Click);
                panelColorPicker.Controls.Add(b);

                next.Offset(18, 0);
                if ((next.X + 16) > panelColorPicker.Width)
                {
                    next.Offset(0, 18);
                    next.X = left;
                }
                // Placement stops once the next row would pass the bottom of the panel, so a short
                // panel shows fewer than all 16 colours.
                if ((next.Y + 16) > panelColorPicker.Height)
                {
                    break;
                }
            }

            // Add the stuff for thickness
            for (int j = 0; j < 5; j++)
            {
                PictureButton b = new PictureButton();

                b.Picture = imageListThickness.Images[j];

                b.Size = new Size(16, 16);
                b.Location = next;
                b.Name = "WIDTHBUTTON:" + j.ToString();
                i++;
                b.Click += new EventHandler(widthbutton_Click);
                panelColorPicker.Controls.Add(b);

                next.Offset(18, 0);
                if ((next.X + 16) > panelColorPicker.Width)
                {
                    next.Offset(0, 18);
                    next.X = left;
                }
                if ((next.Y + 16) > panelColorPicker.Height)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Paints a blank white area
        /// </summary>
        private void InitializeDrawArea()
        {
            // Fills the draw area with _bkcolor, white unless changed.
            Graphics g = Graphics.FromImage(_drawarea);
            g.Clear(_bkcolor);
            g.Dispose();
        }



        /// <summary>
        /// Handle cleanup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawPad_Closed(object sender, EventArgs e)
        {
            // Drops the undo snapshots and frees the draw area once the form has closed.
            _undostack.Clear();
            _drawarea.Dispose();
        }

        /// <summary>
        /// the file saved from the dialog
        /// </summary>
        public string TempSaveFile
        {
            // Stays empty until Save has run.
            get { return _tempsavepath; }
        }

        /// <summary>
        /// Saves the painting.
        /// </summary>
        /// <param name="name"></param>
        private void Save(string name)
        {
            // Only a temp file is written, named after the file name in name and tagged
            // PENDINGDRAW; the path in name is not written to.
            _tempsavepath = DirectoryRelated.MakeTempFile(Path.GetFileName(name), "PENDINGDRAW", true);
            // The extension keeps its dot, so ".JPG" lowers to ".jpg" with "jpg" at index 1 and is
            // saved as JPEG; ".jpeg" does not contain "jpg" and, like any other extension, gets
            // BMP data.
            if(Path.GetExtension(name).ToLower().IndexOf("jpg")>0)
            {
                _drawarea.Save(_tempsavepath, ImageFormat.Jpeg);
            }
            else
            {
                _drawarea.Save(_tempsavepath, ImageFormat.Bmp);
            }

            // After this the draw area can no longer be drawn on or painted; both callers are
            // followed by the form closing.
            _drawarea.Dispose();
            _dirty = false;
        }

        private void linkLabelClear_Click(object sender, EventArgs e)
        {
            // Clear takes no undo snapshot and leaves _dirty as it is; an Undo after it brings
            // back the picture as it was before the last stroke.
            Graphics g = Graphics.FromImage(_drawarea);
            g.Clear(_bkcolor);
            g.Dispose();
            Invalidate();
        }

        private void linkLabelUndo_Click(object sender, EventArgs e)
        {
            RestoreState();
        }

        public void SetupWolfDialog()
        {
            // Applies the shared dialog style and the standard OK and Cancel texts through
            // WolfFormStyles.
            WolfFormStyles.SetStyle(this, _sizable);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);
        }

        private void DrawPad_Resize(object sender, EventArgs e)
        {
            // Snapshot, rebuild at the new size, then draw the snapshot back: growing adds white
            // space on the right and bottom, shrinking crops there, and the undo stack keeps its
            // length.
            SaveState();
            Init();
            RestoreState();
        }

        /// <summary>
    /// Save and close
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
        private void timerSaveAndClose_Tick(object sender, EventArgs e)
        {
            // Disabled first so the save runs only once.
            timerSaveAndClose.Enabled = false;
            Save(_filepath);
            Cursor.Current = Cursors.Default;
            // Closing follows with _dirty already cleared by Save, so the user is not asked again.
            DialogResult = DialogResult.OK;
        }

        private void DrawPad_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_dirty)
            {
                // Yes writes the temp file; No discards the drawing.
                if (DialogResult.Yes == WolfMessageBox.DisplayMessage(this, "Save changes?", "Save", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                {
                    Save(_filepath);
                }
            }

            WolfRegistry reg = new WolfRegistry("UI");
            int sx = Size.Width;
            int sy = Size.Height;
            // A maximized window is stored as 0,0, which the constructor reads as "open
            // maximized".
            if (WindowState == FormWindowState.Maximized)
            {
                sx = 0;
                sy = 0;
            }
            reg.WriteRegistryItem("drawpadx", sx);
            reg.WriteRegistryItem("drawpady", sy);
            if (_bitmap != null) { _bitmap.Dispose(); }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Clearing _dirty stops DrawPad_Closing from offering to save.
            _dirty = false;
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Releases the designer's component container, which may be null.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawPad));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.linkLabelClear = new System.Windows.Forms.LinkLabel();
            this.linkLabelUndo = new System.Windows.Forms.LinkLabel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelColorPicker = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.timerSaveAndClose = new System.Windows.Forms.Timer();
            this.imageListThickness = new System.Windows.Forms.ImageList();
            this.panelButtons.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(111, 12);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(54, 36);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(51, 12);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(54, 36);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // linkLabelClear
            // 
            this.linkLabelClear.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelClear.Location = new System.Drawing.Point(9, 33);
            this.linkLabelClear.Name = "linkLabelClear";
            this.linkLabelClear.Size = new System.Drawing.Size(42, 20);
            this.linkLabelClear.TabIndex = 5;
            this.linkLabelClear.Text = "Clear";
            this.linkLabelClear.Click += new System.EventHandler(this.linkLabelClear_Click);
            // 
            // linkLabelUndo
            // 
            this.linkLabelUndo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelUndo.Location = new System.Drawing.Point(9, 11);
            this.linkLabelUndo.Name = "linkLabelUndo";
            this.linkLabelUndo.Size = new System.Drawing.Size(42, 20);
            this.linkLabelUndo.TabIndex = 6;
            this.linkLabelUndo.Text = "Undo";
            this.linkLabelUndo.Click += new System.EventHandler(this.linkLabelUndo_Click);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.linkLabelUndo);
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.linkLabelClear);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelButtons.Location = new System.Drawing.Point(122, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(180, 61);
            // 
            // panelColorPicker
            // 
            this.panelColorPicker.Location = new System.Drawing.Point(3, 3);
            this.panelColorPicker.Name = "panelColorPicker";
            this.panelColorPicker.Size = new System.Drawing.Size(113, 55);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelButtons);
            this.panelBottom.Controls.Add(this.panelColorPicker);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 205);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(302, 61);
            // 
            // timerSaveAndClose
            // 
            this.timerSaveAndClose.Tick += new System.EventHandler(this.timerSaveAndClose_Tick);
            // 
            // imageListThickness
            // 
            this.imageListThickness.Images.Clear();
            this.imageListThickness.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageListThickness.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageListThickness.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageListThickness.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imageListThickness.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            // 
            // DrawPad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(302, 266);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DrawPad";
            this.Text = "Drawing Note";
            this.Load += new System.EventHandler(this.DrawPad_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DrawPad_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DrawPad_Paint);
            this.Closed += new System.EventHandler(this.DrawPad_Closed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DrawPad_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DrawPad_Closing);
            this.Resize += new System.EventHandler(this.DrawPad_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DrawPad_MouseMove);
            this.panelButtons.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
