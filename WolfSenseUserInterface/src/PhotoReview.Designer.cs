namespace com.PrineRex.WolfSenseUserInterface
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Drawing.Imaging;
    using com.PrineRex.Utilities;

    public class PhotoReview : System.Windows.Forms.UserControl
    {
        public enum ReviewMode
        {
            Photo = 0,
            Video = 1
        }
        private ReviewMode _reviewmode;
        private Form _parent;
        private string _photofile = "";
        private System.ComponentModel.IContainer components;
        private ImageList imageList1;
        private PictureBox pictureBox1;
        private PictureButton pictureButtonDEL;
        private PictureButton pictureButtonCAP;
        private PictureButton pictureButtonVIEW;
        private LinkLabel linkLabelCaption;




        public PhotoReview(Form parent, string photofile, ReviewMode mode)
        {

            _reviewmode = mode;
            this._parent = parent;
            this._photofile = photofile;

            
            this.InitializeComponent();
            this.linkLabelCaption.Font = FontManager.GetFont(FontManager.FontSize.Tiny);
            this.linkLabelCaption.Height = 12;
            this.linkLabelCaption.ForeColor = Color.White;
            this.linkLabelCaption.ActiveLinkColor = Color.White;
            this.linkLabelCaption.VisitedLinkColor = Color.White;
            this.linkLabelCaption.LinkColor = Color.White;
            if (_reviewmode == ReviewMode.Video)
            {
                this.pictureButtonVIEW.Picture = imageList1.Images[3];
            }
            else
            {
                this.pictureButtonVIEW.Picture = imageList1.Images[0];
            }
            this.pictureButtonCAP.Picture = imageList1.Images[1];
            this.pictureButtonDEL.Picture = imageList1.Images[2];


            if (_reviewmode == ReviewMode.Photo)
            {
                Image img0 = ImageRelated.SmartThumbnail(this._photofile, this.pictureBox1.Width, this.pictureBox1.Height, null);
                this.pictureBox1.Image = img0;
                DateTime stamp;
                this.linkLabelCaption.Text = Notes.GetPhotoCaption(this._photofile, out stamp);
                
            }
            if (_reviewmode == ReviewMode.Video)
            {
                Image img0 = Notes.GetVideoThumbnail(this._photofile);
                this.pictureBox1.Image = img0;
                DateTime stamp;
                this.linkLabelCaption.Text = Notes.GetVideoCaption(this._photofile, out stamp);
              
            }
            




        }
        public event PhotoReviewPhotoClickedHandler PhotoClicked;


       
        public Color TheBackgroundColor
            {
            set
            {
                BackColor = value;
                this.pictureButtonCAP.BackColor = value;
                this.pictureButtonDEL.BackColor = value;
                this.pictureButtonVIEW.BackColor = value;
                this.linkLabelCaption.BackColor = value;
            }
        }

      

        private void pictureButtonDEL_Click(object sender, System.EventArgs e)
        {
            string what = "photo";
            if (this._reviewmode == ReviewMode.Video)
            {
                what = "video";
            }

            DialogResult response = WolfMessageBox.DisplayMessage(this._parent, "Are you sure you want to delete the " + what + "? There is no undo. Continue?", WolfMessageBox.GenericCaptions.Confirm, WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
            if (response != DialogResult.Yes)
            {
                return;
            }
            VoiceOver.PlayAndWait(VoiceOver.VoiceOverTypes.Erase,true);
            FileInfo fi = new FileInfo(_photofile);
            fi.Attributes = FileAttributes.Normal;//To be able to delete.
            try
            {
                fi.Delete();
            }
            catch
            {
            }
            try
            {
                string captionfile = "";
                if (this._reviewmode == ReviewMode.Photo)
                {
                    captionfile = Notes.CaptionPathFromPhoto(this._photofile);
                }
                if (this._reviewmode == ReviewMode.Video)
                {
                    captionfile = Notes.CaptionPathFromVideo(this._photofile);
                }
                FileInfo fwk = new FileInfo(captionfile);
                if (fwk.Exists)
                {
                    fwk.Delete();
                }
                //check for thumbnail
                if (this._reviewmode == ReviewMode.Video)
                {
                    captionfile = Notes.ThumbnailPathFromVideo(this._photofile);
                    fwk = new FileInfo(captionfile);
                    if (fwk.Exists)
                    {
                        fwk.Delete();
                    }
                }

            }
            catch
            {
               
                //well it may or may not have been there
            }
            if (this.PhotoClicked != null)
            {
                this.PhotoClicked(this, new PhotoReviewPhotoClickedArgs(PhotoReviewPhotoClickedArgs.PhotoReviewAction.Refresh, ""));
            }
            return;
        }

        private void pictureButtonCAP_Click(object sender, System.EventArgs e)
        {
            this.DoCaption();
            return;
        }

        private void pictureButtonVIEW_Click(object sender, System.EventArgs e)
        {
            if (this.PhotoClicked != null)
            {
                this.PhotoClicked(this, new PhotoReviewPhotoClickedArgs(PhotoReviewPhotoClickedArgs.PhotoReviewAction.View, this._photofile));
            }
            return;
        }

        private void linkLabelCaption_Click(object sender, System.EventArgs e)
        {
            this.DoCaption();
            return;
        }
        private void DoCaption()
        {
            if (this._reviewmode == ReviewMode.Photo)
            {
                Caption photocap = new Caption(this._photofile, false, false);
                photocap.ShowDialog();
                if (this.PhotoClicked != null)
                {
                    this.PhotoClicked(this, new PhotoReviewPhotoClickedArgs(PhotoReviewPhotoClickedArgs.PhotoReviewAction.Refresh, ""));
                }
            }
            if (this._reviewmode == ReviewMode.Video)
            {
                Caption videocap = new Caption(this._photofile, true, false);
                videocap.ShowDialog();
                if (this.PhotoClicked != null)
                {
                    this.PhotoClicked(this, new PhotoReviewPhotoClickedArgs(PhotoReviewPhotoClickedArgs.PhotoReviewAction.Refresh, ""));
                }
            }
        }

        private void pictureBox1_Click(object sender, System.EventArgs e)
        {
            if (this.PhotoClicked != null)
            {
                this.PhotoClicked(this, new PhotoReviewPhotoClickedArgs(PhotoReviewPhotoClickedArgs.PhotoReviewAction.View, this._photofile));
            }
            return;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoReview));
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.linkLabelCaption = new System.Windows.Forms.LinkLabel();
            this.pictureButtonVIEW = new PictureButton();
            this.pictureButtonCAP = new PictureButton();
            this.pictureButtonDEL = new PictureButton();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
            this.imageList1.Images.Clear();
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(150, 109);
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // linkLabelCaption
            // 
            this.linkLabelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelCaption.Location = new System.Drawing.Point(0, 109);
            this.linkLabelCaption.Name = "linkLabelCaption";
            this.linkLabelCaption.Size = new System.Drawing.Size(150, 20);
            this.linkLabelCaption.TabIndex = 14;
            this.linkLabelCaption.Text = "linkLabel1";
            this.linkLabelCaption.Click += new System.EventHandler(this.linkLabelCaption_Click);
            // 
            // pictureButtonVIEW
            // 
            this.pictureButtonVIEW.Location = new System.Drawing.Point(104, 136);
            this.pictureButtonVIEW.Name = "pictureButtonVIEW";
            this.pictureButtonVIEW.Size = new System.Drawing.Size(24, 24);
            this.pictureButtonVIEW.TabIndex = 11;
            this.pictureButtonVIEW.Click += new System.EventHandler(this.pictureButtonVIEW_Click);
            // 
            // pictureButtonCAP
            // 
            this.pictureButtonCAP.Location = new System.Drawing.Point(61, 136);
            this.pictureButtonCAP.Name = "pictureButtonCAP";
            this.pictureButtonCAP.Size = new System.Drawing.Size(24, 24);
            this.pictureButtonCAP.TabIndex = 10;
            this.pictureButtonCAP.Click += new System.EventHandler(this.pictureButtonCAP_Click);
            // 
            // pictureButtonDEL
            // 
            this.pictureButtonDEL.Location = new System.Drawing.Point(18, 136);
            this.pictureButtonDEL.Name = "pictureButtonDEL";
            this.pictureButtonDEL.Size = new System.Drawing.Size(24, 24);
            this.pictureButtonDEL.TabIndex = 9;
            this.pictureButtonDEL.Click += new System.EventHandler(this.pictureButtonDEL_Click);
            // 
            // PhotoReview
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.linkLabelCaption);
            this.Controls.Add(this.pictureButtonVIEW);
            this.Controls.Add(this.pictureButtonCAP);
            this.Controls.Add(this.pictureButtonDEL);
            this.Controls.Add(this.pictureBox1);
            this.Name = "PhotoReview";
            this.Size = new System.Drawing.Size(150, 170);
            this.ResumeLayout(false);

        }
        #endregion








    }
}
