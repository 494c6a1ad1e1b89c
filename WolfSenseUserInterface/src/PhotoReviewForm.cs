/*
 * Shows a paged grid of photo or video notes for one location and lets the user view one, add a
 * new one, or page through them. LayoutPhotos rebuilds the whole panel on every call, so the
 * constructor, the back and next buttons and a Refresh from a tile all go through it. Paging state
 * lives in _startatphoto and _numphotosperpanel, which LayoutPhotos and the two page handlers
 * share. Viewing, adding or pressing the caption button sets DialogResult, which ends a ShowDialog
 * call. Note commands go to the WolfActionProcessor passed in or set later through the property.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class PhotoReviewForm : Form,IWolfDialog,IActionDialog
    {        
        Notes _notes = null;
        string _locname = "";
        /// <summary>
        /// Index into the note list of the first tile on the current page; it is changed by the
        /// back and next handlers and clamped in LayoutPhotos.
        /// </summary>
        int _startatphoto = 0;        
        Color _background = Color.FromArgb(0,25,64);
        PhotoReview.ReviewMode _reviewmode;
        /// <summary>
        /// Count of notes on the page last laid out, used by the back button as its step size.
        /// </summary>
        int _numphotosperpanel = 1;
        WolfCaptionBar _wolfcaptionbar=null;
        WolfActionProcessor _actionprocessor = null;

        public PhotoReviewForm(WolfActionProcessor ap,string locname,PhotoReview.ReviewMode reviewmode)                       
        {
            _actionprocessor = ap;
            _locname = locname;
            _reviewmode = reviewmode;
            InitializeComponent();
            if (reviewmode == PhotoReview.ReviewMode.Photo) this.Text = "Review Photos";
            if (reviewmode == PhotoReview.ReviewMode.Video) this.Text = "Review Videos";
            this.BackColor = _background;
            panelWolfDialog.BackColor = _background;            
            // LayoutPhotos sizes and places everything from panelWolfDialog's width and height, so
            // it runs after SetupWolfDialog has styled the form and set its working client size.
            SetupWolfDialog();            
            LayoutPhotos();
        }

        public WolfActionProcessor WolfActionProcessor
        {
            set { _actionprocessor = value; }
        }

        void LayoutPhotos()
        {
            // The notes are read again on every layout, so a Refresh or page change picks up notes
            // that were added or changed since the last call.
            _notes = new Notes(_locname);

            string[] photonotes;
            if (_reviewmode == PhotoReview.ReviewMode.Photo)
                photonotes = _notes.FindPhotoNotes(true);
            else
                photonotes = _notes.FindVideoNotes();

            int gapx = 5;
            int gapy = 5;

            // Clearing first discards the previous page's tiles and buttons before they are built
            // again.
            this.panelWolfDialog.Controls.Clear();

            int h = 15;
            {
                h = 20;
            }

            Label l = new Label();
            l.Name = "LocName";
            l.Text = StringRelated.SensibleSiteAndLocationName(_locname);
            l.Size = new Size(panelWolfDialog.Width - 10, h);
            l.Location = new Point(gapx, 2);
            l.ForeColor = Color.White;
            l.Font = FontManager.GetFont(FontManager.FontSize.Regular);
            panelWolfDialog.Controls.Add(l);
            

            // With no notes only the location label is shown, and no back, next or add button is
            // added.
            if (photonotes == null) return;
            int x = gapx;
            int y = gapy+l.Height+5;
            bool nextneeded=false;
            int currentphoto = 0;
            // Keeps at least two notes on a late start; with 5 notes and a start of 6, the start
            // becomes 3 and notes 3 and 4 are shown.
            if (_startatphoto > photonotes.Length - 2) _startatphoto = photonotes.Length - 2;
            foreach (string s in photonotes)
            {
                if (currentphoto >= _startatphoto)
                {
                    PhotoReview pr = new PhotoReview(this, s, _reviewmode);
                    pr.TheBackgroundColor = _background;
                    pr.Size = new Size(150, 170);                
                    // Tiles flow left to right and wrap to a new row when the next 150-pixel tile
                    // would pass the right edge; on a 311 by 448 panel with rows starting at y 30,
                    // this places four tiles at (5,30), (160,30), (5,205) and (160,205), and the
                    // fifth wraps to y 380, which no longer fits.
                    if (x + pr.Width > panelWolfDialog.Width)
                    {
                        x = gapx;
                        y += pr.Height;
                        y += gapy;
                    }
                    if (y + pr.Height > panelWolfDialog.Height)
                    {
                        // The first tile that does not fit stops the loop and asks for a next
                        // button, so currentphoto is left at that tile's index.
                        nextneeded = true;
                        break;
                    }
                    pr.Location = new Point(x, y);
                    pr.Name = "PhotoReview" + currentphoto.ToString();
                    pr.PhotoClicked += new PhotoReviewPhotoClickedHandler(pr_PhotoClicked);
                    panelWolfDialog.Controls.Add(pr);
                    x += pr.Width;
                    x += gapx;
                }
                currentphoto++;
            }
            // After a break this is the number of tiles placed; without one it is the number of
            // notes from the start to the end of the list.
            _numphotosperpanel = currentphoto - _startatphoto;
            if (_startatphoto > 0)
            {
                PictureButton pbback = new PictureButton();
                pbback.Name = "PBBACK";
                pbback.Picture = this.imageList1.Images[0];
                pbback.Size = new Size(32, 32);
                pbback.Location = new Point(4, panelWolfDialog.Height-32-gapy);
                pbback.Click += new EventHandler(pb_ClickBACK);
                pbback.BackColor = panelWolfDialog.BackColor;
                panelWolfDialog.Controls.Add(pbback);                
            }
            if (nextneeded)
            {
                PictureButton pb = new PictureButton();
                pb.Name = "PBNEXT";
                pb.BackColor = panelWolfDialog.BackColor;
                pb.Picture = this.imageList1.Images[1];
                pb.Size = new Size(32, 32);
                pb.Location = new Point(panelWolfDialog.Width-32-gapx,panelWolfDialog.Height-32-gapy);
                pb.Click += new EventHandler(pb_ClickNEXT);
                panelWolfDialog.Controls.Add(pb);
            }
            {
                PictureButton pb = new PictureButton();
                pb.Name = "PBADD";
                pb.BackColor = panelWolfDialog.BackColor;
                pb.Picture = this.imageList1.Images[2];
                pb.Size = new Size(32, 32);
                pb.Location = new Point(panelWolfDialog.Width/2-16, panelWolfDialog.Height - 32-gapy);
                pb.Click += new EventHandler(pbadd_Click);
                panelWolfDialog.Controls.Add(pb);
            }
        }

        private void pbadd_Click(object sender, EventArgs e)
        {
            string s="photo";
            if (_reviewmode == PhotoReview.ReviewMode.Video)
                s = "video";
            _actionprocessor.Execute("note", "add", s, "!!AUTO!!");
            this.DialogResult = DialogResult.OK;
        }

        private void pb_ClickBACK(object sender, EventArgs e)
        {
            // Steps back by the size of the page now showing, which can differ from the earlier
            // page's size; the clamp stops it at the first note.
            _startatphoto -= _numphotosperpanel;
            if (_startatphoto < 0) _startatphoto = 0;
            LayoutPhotos();        
        }

        private void pb_ClickNEXT(object sender, EventArgs e)
        {
            _startatphoto += _numphotosperpanel;
            LayoutPhotos();
        }
        
        private void pr_PhotoClicked(object sender, PhotoReviewPhotoClickedArgs arg)
        {
            // Refresh only redraws the page, while View opens the clicked note for editing and
            // then ends the dialog.
            if (arg.Action == PhotoReviewPhotoClickedArgs.PhotoReviewAction.Refresh)
            {                
                LayoutPhotos();
            }
            if (arg.Action == PhotoReviewPhotoClickedArgs.PhotoReviewAction.View)
            {
                if (_reviewmode == PhotoReview.ReviewMode.Photo)
                    _actionprocessor.Execute("note", "edit", "photo", arg.PhotoPath);
                else
                    _actionprocessor.Execute("note", "edit", "video", arg.PhotoPath);
                DialogResult = DialogResult.OK;
            }
        }

        #region IWolfDialog Members

        public void SetupWolfDialog()
        {            
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoBig);
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);
            _wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);            
        }

        
        void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {            
            // The caption bar's button result becomes the dialog's result.
            DialogResult = arg.result;
        }

        #endregion
    }
}
