namespace com.PrineRex.WolfSenseUserInterface
{
    partial class PhotoReviewForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoReviewForm));
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(311, 448);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList1.Images.Clear();
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            // 
            // PhotoReviewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 455);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PhotoReviewForm";
            this.Text = "PhotoReviewForm";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.ImageList imageList1;
    }
}
