namespace com.PrineRex.WolfSenseUserInterface
{
    partial class WolfCaptionBar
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panelCaption = new System.Windows.Forms.Panel();
            this.panelControls = new System.Windows.Forms.Panel();
            this.panelButton = new System.Windows.Forms.Panel();
            this.pictureButtonOKClose = new PictureButton();
            this.panelInput = new System.Windows.Forms.Panel();
            this.pictureButtonKeyboard = new PictureButton();
            this.label1 = new System.Windows.Forms.Label();
            this.panelCaption.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.panelButton.SuspendLayout();
            this.panelInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Controls.Add(this.label1);
            this.panelCaption.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelCaption.Location = new System.Drawing.Point(0, 0);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Size = new System.Drawing.Size(336, 21);
            // 
            // panelControls
            // 
            this.panelControls.Controls.Add(this.panelButton);
            this.panelControls.Controls.Add(this.panelInput);
            this.panelControls.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelControls.Location = new System.Drawing.Point(342, 0);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(93, 21);
            // 
            // panelButton
            // 
            this.panelButton.Controls.Add(this.pictureButtonOKClose);
            this.panelButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelButton.Location = new System.Drawing.Point(53, 0);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(40, 21);
            // 
            // pictureButtonOKClose
            // 
            this.pictureButtonOKClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureButtonOKClose.Location = new System.Drawing.Point(0, 0);
            this.pictureButtonOKClose.Name = "pictureButtonOKClose";
            this.pictureButtonOKClose.Size = new System.Drawing.Size(40, 21);
            this.pictureButtonOKClose.TabIndex = 0;
            this.pictureButtonOKClose.PictureButtonClicked += new PictureButtonClickedHandler(this.pictureButtonOKClose_PictureButtonClicked);
            // 
            // panelInput
            // 
            this.panelInput.Controls.Add(this.pictureButtonKeyboard);
            this.panelInput.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelInput.Location = new System.Drawing.Point(0, 0);
            this.panelInput.Name = "panelInput";
            this.panelInput.Size = new System.Drawing.Size(52, 21);
            // 
            // pictureButtonKeyboard
            // 
            this.pictureButtonKeyboard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureButtonKeyboard.Location = new System.Drawing.Point(0, 0);
            this.pictureButtonKeyboard.Name = "pictureButtonKeyboard";
            this.pictureButtonKeyboard.Size = new System.Drawing.Size(52, 21);
            this.pictureButtonKeyboard.TabIndex = 0;
            this.pictureButtonKeyboard.PictureButtonClicked += new PictureButtonClickedHandler(this.pictureButtonKeyboard_PictureButtonClicked);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(336, 21);
            this.label1.Text = "label1";
            // 
            // WolfCaptionBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.panelCaption);
            this.Name = "WolfCaptionBar";
            this.Size = new System.Drawing.Size(435, 21);
            this.panelCaption.ResumeLayout(false);
            this.panelControls.ResumeLayout(false);
            this.panelButton.ResumeLayout(false);
            this.panelInput.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelCaption;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.Panel panelButton;
        private System.Windows.Forms.Panel panelInput;
        private PictureButton pictureButtonOKClose;
        private PictureButton pictureButtonKeyboard;
        private System.Windows.Forms.Label label1;
    }
}
