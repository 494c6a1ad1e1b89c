namespace com.PrineRex.VELMELIX
	{
	partial class Form1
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
			{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.timerSync = new System.Windows.Forms.Timer();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelInfo = new System.Windows.Forms.Label();
			this.panelRegister = new System.Windows.Forms.Panel();
			this.linkLabelCancel = new System.Windows.Forms.LinkLabel();
			this.label4 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.labelRegInstruct = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.btnRegister = new System.Windows.Forms.Button();
			this.panelRegister.SuspendLayout();
			this.SuspendLayout();
			// 
			// timerSync
			// 
			this.timerSync.Tick += new System.EventHandler(this.timerSync_Tick);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(799, 45);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(0, 49);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(294, 60);
			this.labelInfo.TabIndex = 1;
			// 
			// panelRegister
			// 
			this.panelRegister.Controls.Add(this.linkLabelCancel);
			this.panelRegister.Controls.Add(this.label4);
			this.panelRegister.Controls.Add(this.textBox2);
			this.panelRegister.Controls.Add(this.labelRegInstruct);
			this.panelRegister.Controls.Add(this.label1);
			this.panelRegister.Controls.Add(this.textBox1);
			this.panelRegister.Controls.Add(this.btnRegister);
			this.panelRegister.Location = new System.Drawing.Point(445, 109);
			this.panelRegister.Name = "panelRegister";
			this.panelRegister.Size = new System.Drawing.Size(298, 311);
			this.panelRegister.TabIndex = 0;
			// 
			// linkLabelCancel
			// 
			this.linkLabelCancel.Location = new System.Drawing.Point(30, 150);
			this.linkLabelCancel.Name = "linkLabelCancel";
			this.linkLabelCancel.Size = new System.Drawing.Size(125, 25);
			this.linkLabelCancel.TabIndex = 6;
			this.linkLabelCancel.TabStop = true;
			this.linkLabelCancel.Text = "Cancel";
			this.linkLabelCancel.Click += new System.EventHandler(this.linkLabelCancel_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 70);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(125, 25);
			this.label4.TabIndex = 7;
			this.label4.Text = "Email:";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(16, 99);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(248, 22);
			this.textBox2.TabIndex = 3;
			this.textBox2.Text = "textBoxEmail";
			this.textBox2.GotFocus += new System.EventHandler(this.textBox2_GotFocus);
			this.textBox2.LostFocus += new System.EventHandler(this.textBox2_LostFocus);
			// 
			// labelRegInstruct
			// 
			this.labelRegInstruct.Location = new System.Drawing.Point(6, 188);
			this.labelRegInstruct.Name = "labelRegInstruct";
			this.labelRegInstruct.Size = new System.Drawing.Size(285, 120);
			this.labelRegInstruct.TabIndex = 8;
			this.labelRegInstruct.Text = "!Incode";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(125, 25);
			this.label1.TabIndex = 9;
			this.label1.Text = "Device Name:";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(16, 38);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(248, 22);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "textBox1";
			this.textBox1.GotFocus += new System.EventHandler(this.textBox1_GotFocus);
			this.textBox1.LostFocus += new System.EventHandler(this.textBox1_LostFocus);
			// 
			// btnRegister
			// 
			this.btnRegister.Location = new System.Drawing.Point(178, 139);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Size = new System.Drawing.Size(90, 49);
			this.btnRegister.TabIndex = 0;
			this.btnRegister.Text = "Register";
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(799, 470);
			this.Controls.Add(this.panelRegister);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.pictureBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.Text = "PrineRexLive";
			this.panelRegister.ResumeLayout(false);
			this.ResumeLayout(false);
			}

		#endregion

		private System.Windows.Forms.Timer timerSync;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Panel panelRegister;
		private System.Windows.Forms.Label labelRegInstruct;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button btnRegister;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.LinkLabel linkLabelCancel;
		}
	}
