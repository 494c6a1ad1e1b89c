namespace com.PrineRex.WolfSenseUserInterface
{
    partial class UserReadings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.labelError = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxLabel = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxReadings = new System.Windows.Forms.TextBox();
            this.labelValue = new System.Windows.Forms.Label();
            this.labelUnits = new System.Windows.Forms.Label();
            this.comboBoxUnits = new System.Windows.Forms.ComboBox();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonRemoveAdd = new System.Windows.Forms.Button();
            this.linkLabelUpdate = new System.Windows.Forms.LinkLabel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelUpdate);
            this.panelWolfDialog.Controls.Add(this.labelError);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.textBoxLabel);
            this.panelWolfDialog.Controls.Add(this.labelName);
            this.panelWolfDialog.Controls.Add(this.textBoxReadings);
            this.panelWolfDialog.Controls.Add(this.labelValue);
            this.panelWolfDialog.Controls.Add(this.labelUnits);
            this.panelWolfDialog.Controls.Add(this.comboBoxUnits);
            this.panelWolfDialog.Controls.Add(this.buttonUpdate);
            this.panelWolfDialog.Controls.Add(this.buttonRemoveAdd);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
            // 
            // labelError
            // 
            this.labelError.ForeColor = System.Drawing.Color.DarkRed;
            this.labelError.Location = new System.Drawing.Point(20, 194);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(192, 20);
            this.labelError.Text = "Error";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(28, 231);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(66, 42);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textBoxLabel
            // 
            this.textBoxLabel.Location = new System.Drawing.Point(20, 104);
            this.textBoxLabel.Name = "textBoxLabel";
            this.textBoxLabel.Size = new System.Drawing.Size(100, 23);
            this.textBoxLabel.TabIndex = 7;
            this.textBoxLabel.Text = "textBox1";
            this.textBoxLabel.GotFocus += new System.EventHandler(this.textBoxLabel_GotFocus);
            this.textBoxLabel.LostFocus += new System.EventHandler(this.textBoxLabel_LostFocus);
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(20, 80);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(100, 20);
            this.labelName.Text = "label2";
            // 
            // textBoxReadings
            // 
            this.textBoxReadings.Location = new System.Drawing.Point(20, 44);
            this.textBoxReadings.Name = "textBoxReadings";
            this.textBoxReadings.Size = new System.Drawing.Size(100, 23);
            this.textBoxReadings.TabIndex = 5;
            this.textBoxReadings.Text = "textBox1";
            this.textBoxReadings.GotFocus += new System.EventHandler(this.textBoxReadings_GotFocus);
            this.textBoxReadings.LostFocus += new System.EventHandler(this.textBoxReadings_LostFocus);
            // 
            // labelValue
            // 
            this.labelValue.Location = new System.Drawing.Point(20, 21);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(100, 20);
            this.labelValue.Text = "label2";
            // 
            // labelUnits
            // 
            this.labelUnits.Location = new System.Drawing.Point(20, 142);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new System.Drawing.Size(100, 20);
            this.labelUnits.Text = "label1";
            // 
            // comboBoxUnits
            // 
            this.comboBoxUnits.Location = new System.Drawing.Point(20, 168);
            this.comboBoxUnits.Name = "comboBoxUnits";
            this.comboBoxUnits.Size = new System.Drawing.Size(176, 23);
            this.comboBoxUnits.TabIndex = 2;
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(172, 231);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(66, 42);
            this.buttonUpdate.TabIndex = 1;
            this.buttonUpdate.Text = "Update";
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonRemoveAdd
            // 
            this.buttonRemoveAdd.Location = new System.Drawing.Point(100, 231);
            this.buttonRemoveAdd.Name = "buttonRemoveAdd";
            this.buttonRemoveAdd.Size = new System.Drawing.Size(66, 42);
            this.buttonRemoveAdd.TabIndex = 0;
            this.buttonRemoveAdd.Text = "Remove";
            this.buttonRemoveAdd.Click += new System.EventHandler(this.buttonRemoveAdd_Click);
            // 
            // linkLabelUpdate
            // 
            this.linkLabelUpdate.Location = new System.Drawing.Point(127, 45);
            this.linkLabelUpdate.Name = "linkLabelUpdate";
            this.linkLabelUpdate.Size = new System.Drawing.Size(100, 20);
            this.linkLabelUpdate.TabIndex = 15;
            this.linkLabelUpdate.Text = "Update";
            this.linkLabelUpdate.Click += new System.EventHandler(this.linkLabelUpdate_Click);
            // 
            // UserReadings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 298);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserReadings";
            this.Text = "UserReadings";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.UserReadings_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonRemoveAdd;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.ComboBox comboBoxUnits;
        private System.Windows.Forms.TextBox textBoxReadings;
        private System.Windows.Forms.Label labelValue;
        private System.Windows.Forms.Label labelUnits;
        private System.Windows.Forms.TextBox textBoxLabel;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.LinkLabel linkLabelUpdate;
    }
}
