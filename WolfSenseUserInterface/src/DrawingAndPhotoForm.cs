/*
 * Shows a photo scaled to fit the primary screen, with its caption drawn over the bottom edge and
 * a floating tool window for annotating, re-captioning or deleting the photo. The constructor
 * first copies the photo to a temp file, then loads and scales that copy. If the copy fails, the
 * dialog result is set to Cancel and no picture or tool window is set up. Every tool window button
 * is handled in one method that branches on the button ID. Closing the form closes the tool window
 * and tries to delete the temp copy.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class DrawingAndPhotoForm : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
		public enum AutoRotatePictureMode { NoRotate, RotateCW, RotateCCW };

        private WolfErrorLog _errorlog;
        public WolfErrorLog ErrorLog { set { _errorlog = value; } }
        private WolfActionProcessor _actionprocessor = null;
		public WolfActionProcessor WolfActionProcessor { set { _actionprocessor = value; } }

		private string _annotatePhotoPath = null;
		public string AnnotatePhotoPath { get { return _annotatePhotoPath; } }
		
		string _filename = "";
		string _tempfile = "";
		public DrawingPadToolWindow _toolwindow = null;
		/// <summary>
		/// These hold the unscaled pixel size of the temp copy. They stay at int.MaxValue if the
		/// constructor returns early.
		/// </summary>
		private int _imagesizeX = int.MaxValue, _imagesizeY = int.MaxValue;
		private Brush _brushB = new SolidBrush(Color.Black);
		private Brush _brushW = new SolidBrush(Color.White);
		private Font _captionfont = FontManager.GetFont(FontManager.FontSize.Regular);
        WolfCaptionBar _wolfcaptionbar;
        /// <summary>
        /// A null value makes the paint handler read the caption from the notes store. The caption
        /// dialog replaces it with the text the user entered.
        /// </summary>
        private string _captiontext = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panelWolfDialog;

        public DrawingAndPhotoForm(string file, string title, WolfActionProcessor proc)
		{//This form going for annotation
			_actionprocessor = proc;
			_filename = file;
			//make a copy of the file, draw on the copy and store in the stage folder with a new unique name
			try
			{
				// Any failure while creating or copying the temp file leaves _tempfile null, and
				// the check below turns that into a Cancel result.
				_tempfile = DirectoryRelated.MakeTempFile(null, ".jpg", "PHOTOS", true);
				File.Copy(_filename, _tempfile, true);
			}
			catch { _tempfile = null; }
			InitializeComponent();
            SetupWolfDialog();

			// InitializeComponent and SetupWolfDialog run before this check, so the controls exist
			// even when the form gives up early.
			if(_tempfile == null)
			{
				this.DialogResult = DialogResult.Cancel;
				return;
			}

			// The trims are the frame size, outer size minus client size, plus a small margin. For
			// example, a form 300 wide with a 284 wide client area gives a hortrim of 21.
			int hortrim = this.Width - this.ClientRectangle.Width + 5;
			int verttrim = this.Height - this.ClientRectangle.Height + 10;
			Image pict = new Bitmap(_tempfile);
			_imagesizeX = pict.Width;
			_imagesizeY = pict.Height;

			//get the usable area of the screen
			int maxwidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
			int maxheight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
			// The picture is fitted to the working area minus the trims. The form is then sized to
			// the scaled picture plus the trims plus the same margins again, and the panel gets
			// exactly the picture's size.
			pict = ImageRelated.ScaleToMax(pict, maxwidth - hortrim, maxheight - verttrim, 5);
            this.Width = pict.Width + hortrim + 5;
			this.Height = pict.Height + verttrim + 10;
            panelWolfDialog.Width = pict.Width;
            panelWolfDialog.Height = pict.Height;
            this.Text = title;
			// A 32-bpp copy is shown: libgdiplus on X paints nothing of a large 24-bpp picture.
			Init(new Bitmap(pict));
			ShowToolWindow();
		}
 		
		//if we want to annotate a photo
		void ShowToolWindow()
		{
			_toolwindow = new DrawingPadToolWindow(true);
			_toolwindow.Owner = this;
            // The position is worked out from the panel's size alone, so the tool window sits 5
            // pixels in from the panel's bottom-right corner.
            _toolwindow.Location = new Point(panelWolfDialog.Width - _toolwindow.Width - 5, panelWolfDialog.Height - _toolwindow.Height - 5);
            _toolwindow.PictureButtonClicked += new PictureButtonClickedHandler(_toolwindow_PictureButtonClicked);
			_toolwindow.Show(this);
			_toolwindow.TopMost = true;
		}
		
		void _toolwindow_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{
			// Annotate copies the original file, not the temp copy, to the next free photo path in
			// the same notes folder. It clears the copy's attributes and gives it the original
			// caption and date, then hands the copy to the action processor. Any exception is
			// swallowed, and the form closes either way.
			if(arg.buttonID == DrawingPadToolWindow.ButtonAnnotate)
			{//save annotated photo
				try
				{
					_toolwindow.Hide();

					Notes notedir = new Notes(Notes.PhotoNoteRootLocation(_filename));
					DateTime dt;
					string caption = Notes.GetPhotoCaption(_filename, out dt);
					string newfilename = _filename;
					newfilename = notedir.GetNextPhotoPath("jpg");
					//save annotated photo
					File.Copy(_filename, newfilename);
					FileInfo fi;
					fi = new FileInfo(newfilename);	//make sure the annotated version isn't read-only
					fi.Attributes = FileAttributes.Normal;
					//save caption with annotated version
					Notes.WritePhotoCaption(newfilename, caption, dt);
					WolfMessageBox.TryToDisplayMessage(this, "Note: Annotations will be made on a copy of the original picture. The original image will be un-altered.", WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK, "PHOTORESZ");
					this.WindowState = FormWindowState.Minimized;
					if(_toolwindow != null)
					{	
						_toolwindow.Close();
						_toolwindow = null;
					}
					_actionprocessor.RefreshNotes();
					_actionprocessor.Execute("note", "annotate", "Photo", newfilename);
				}
				catch 
				{
				}
				this.Close();
			}
			// The form and tool window are hidden while the modal caption dialog runs. Only the
			// displayed text is updated here. On any result other than OK, the earlier caption
			// stays.
			if(arg.buttonID == DrawingPadToolWindow.ButtonCaption)
			{//change photo caption
				Notes notedir = new Notes(Notes.PhotoNoteRootLocation(_filename));
				_toolwindow.Hide();
				this.Hide();
				Caption dlg = new Caption(_filename, false, false);
				if(dlg.ShowDialog()==DialogResult.OK)
				{
					_captiontext = dlg.Value;
				}
				this.Show();
				_toolwindow.Show();
                panelWolfDialog.Invalidate();
                this.pictureBox1.Invalidate();
			}
			if(arg.buttonID == DrawingPadToolWindow.ButtonDelete)
			{//Caption Delete/Cancel button
				_toolwindow.Hide();
				// TopMost is dropped so the confirmation box can appear above this form, and it is
				// restored once the box returns.
				this.TopMost = false;
				System.Windows.Forms.DialogResult result = MessageBox.Show("Are you sure you want to permanently delete this photo?", "Delete", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
				this.TopMost = true;
				if(result == DialogResult.Yes)
				{
					// Attributes are reset before each delete so that a read-only photo or caption
					// file can still be removed. The erase sound plays only when a caption file
					// existed.
					FileInfo fileInfo = new FileInfo(_filename);
					fileInfo.Attributes = FileAttributes.Normal;
					fileInfo.Delete();
					fileInfo = new FileInfo(Notes.CaptionPathFromPhoto(_filename));
					if(fileInfo.Exists)
					{
						fileInfo.Attributes = FileAttributes.Normal;
						fileInfo.Delete();
						VoiceOver.Play(VoiceOver.VoiceOverTypes.Erase, true);
					}
					_actionprocessor.RefreshNotes();
					this.Close();
				}
				else
				{
					// Answering No leaves the photo in place and brings the tool window back.
					_toolwindow.Show();
				}
			}
		}

        public void SetupWolfDialog()
        {
            // The styling calls size the form around the panel with a 3-pixel border. The caption
            // bar's only button, Close, shuts the form.
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoBig);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            WolfFormStyles.SetStyle(this);
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Close);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
       }

        void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            this.Close();
        }

        private void Init(Image scaledimage)
        {
			// If no scaled image is passed, the original file is loaded instead. If that also
			// fails, the picture box is hidden and a red error label is shown in its place.
			this.pictureBox1.Dock = DockStyle.Fill;
            Image image = scaledimage;
            this.pictureBox1.Image = image;
            this.pictureBox1.Paint += new PaintEventHandler(pictureBox1_Paint);

            if (image == null)
            {
                try
                {
                    image = new Bitmap(_filename);
                    if (image != null)
                    {
                        this.pictureBox1.Image = image;
                    }
                }
                catch (Exception ex)
                {
                    image = null;
                    if (_errorlog != null)
                    {
                        _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Unable to display image.", ex);
                    }
                }

                if (image == null)
                {
                    this.pictureBox1.Dock = DockStyle.None;
                    this.pictureBox1.Visible = false;
                    Label bad = new Label();
                    bad.ForeColor = Color.DarkRed;
                    bad.Location = new Point(3, 20);
                    bad.Size = new Size(200, 20);
                    bad.Text = "Unable to display image.";
                    panelWolfDialog.Controls.Add(bad);
                }
            }
        }

        void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // The caption is read once, on the first paint, and kept afterwards.
            if ((_captiontext == null) && (_filename != null))
			{
                DateTime dt;
                _captiontext = Notes.GetPhotoCaption(_filename, out dt);
			}
			// The text is drawn twice, in white and then in black one pixel lower and to the
			// right, so it stays readable on both light and dark photos.
			e.Graphics.DrawString(_captiontext, _captionfont,  _brushW, 3, this.pictureBox1.Height - 24);
			e.Graphics.DrawString(_captiontext, _captionfont,  _brushB, 4, this.pictureBox1.Height - 23);
		}
		
		private void DrawingAndPhotoForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Deleting the temp file may fail, for example when it is null after a failed copy,
			// and that error is ignored.
			if(_toolwindow != null)
			{
				_toolwindow.Close();
			}
			try
			{
				File.Delete(_tempfile);
			}
			catch {}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The picture box fills the panel, which sits at (3,3) inside the client area. The Closing
		/// handler is attached here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawingAndPhotoForm));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(267, 297);
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.pictureBox1);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(267, 297);
			// 
			// DrawingAndPhotoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(273, 303);
			this.Controls.Add(this.panelWolfDialog);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DrawingAndPhotoForm";
			this.Text = "DrawingAndPhotoForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DrawingAndPhotoForm_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
