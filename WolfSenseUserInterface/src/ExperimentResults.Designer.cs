namespace com.PrineRex.WolfSenseUserInterface {
    partial class ExperimentResults {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExperimentResults));
			this.panelGrid = new System.Windows.Forms.Panel();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.buttonClose = new System.Windows.Forms.Button();
			this.pictureButtonTrash = new com.PrineRex.WolfSenseUserInterface.PictureButton();
			this.panelGrid.SuspendLayout();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGrid
			// 
			this.panelGrid.Controls.Add(this.treeView1);
			this.panelGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelGrid.Location = new System.Drawing.Point(0, 0);
			this.panelGrid.Name = "panelGrid";
			this.panelGrid.Size = new System.Drawing.Size(303, 226);
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(303, 226);
			this.treeView1.TabIndex = 0;
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.pictureButtonTrash);
			this.panelWolfDialog.Controls.Add(this.buttonClose);
			this.panelWolfDialog.Controls.Add(this.panelGrid);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(303, 305);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(218, 244);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(72, 48);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// pictureButtonTrash
			// 
			this.pictureButtonTrash.Location = new System.Drawing.Point(13, 256);
			this.pictureButtonTrash.Name = "pictureButtonTrash";
			this.pictureButtonTrash.Size = new System.Drawing.Size(24, 24);
			this.pictureButtonTrash.TabIndex = 3;
			this.pictureButtonTrash.Click += new System.EventHandler(this.pictureButtonTrash_Click);
			// 
			// ExperimentResults
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(309, 311);
			this.Controls.Add(this.panelWolfDialog);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExperimentResults";
			this.Text = "ExperimentResults";
			this.Resize += new System.EventHandler(this.ExperimentResults_Resize);
			this.panelGrid.ResumeLayout(false);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonClose;
        private PictureButton pictureButtonTrash;
    }
}
