namespace com.PrineRex.WolfSenseUserInterface
{
    partial class ManageTemplates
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageTemplates));
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.linkLabelAdd = new System.Windows.Forms.LinkLabel();
            this.labelInstruct = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.buttonOK = new System.Windows.Forms.Button();
            this.timerFinishedUpdates = new System.Windows.Forms.Timer();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelAdd);
            this.panelWolfDialog.Controls.Add(this.labelInstruct);
            this.panelWolfDialog.Controls.Add(this.listView1);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 264);
            // 
            // linkLabelAdd
            // 
            this.linkLabelAdd.Location = new System.Drawing.Point(20, 201);
            this.linkLabelAdd.Name = "linkLabelAdd";
            this.linkLabelAdd.Size = new System.Drawing.Size(76, 20);
            this.linkLabelAdd.TabIndex = 3;
            this.linkLabelAdd.Text = "Add Form";
            this.linkLabelAdd.Click += new System.EventHandler(this.linkLabelAdd_Click);
            // 
            // labelInstruct
            // 
            this.labelInstruct.Location = new System.Drawing.Point(4, 4);
            this.labelInstruct.Name = "labelInstruct";
            this.labelInstruct.Size = new System.Drawing.Size(234, 20);
            this.labelInstruct.Text = "Uncheck items to hide Field Forms.";
            // 
            // listView1
            // 
            this.listView1.CheckBoxes = true;
            this.listView1.Location = new System.Drawing.Point(20, 26);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(191, 157);
            this.listView1.SmallImageList = this.imageList1;
            this.listView1.TabIndex = 1;
            this.listView1.View = System.Windows.Forms.View.List;
            this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
            // 
            // imageList1
            // 
            this.imageList1.Images.Clear();
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(139, 189);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 44);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "Done";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // timerFinishedUpdates
            // 
            this.timerFinishedUpdates.Interval = 300;
            this.timerFinishedUpdates.Tick += new System.EventHandler(this.timerFinishedUpdates_Tick);
            // 
            // ManageTemplates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 273);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageTemplates";
            this.Text = "Manage Field Forms";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ManageTemplates_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.LinkLabel linkLabelAdd;
        private System.Windows.Forms.Label labelInstruct;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Timer timerFinishedUpdates;
    }
}
