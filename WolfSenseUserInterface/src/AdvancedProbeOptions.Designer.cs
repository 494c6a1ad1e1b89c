namespace com.PrineRex.WolfSenseUserInterface
{
	partial class AdvancedProbeOptions
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.CheckBox checkBoxBypassLODClamp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.CheckBox checkBoxBypassClamp;
		private System.Windows.Forms.CheckBox chkShowDSIINegs;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.checkBoxBypassClamp = new System.Windows.Forms.CheckBox();
			this.checkBoxBypassLODClamp = new System.Windows.Forms.CheckBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.chkShowDSIINegs = new System.Windows.Forms.CheckBox();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.chkShowDSIINegs);
			this.panelWolfDialog.Controls.Add(this.checkBoxBypassClamp);
			this.panelWolfDialog.Controls.Add(this.checkBoxBypassLODClamp);
			this.panelWolfDialog.Controls.Add(this.buttonCancel);
			this.panelWolfDialog.Controls.Add(this.buttonOK);
			this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
			// 
			// checkBoxBypassClamp
			// 
			this.checkBoxBypassClamp.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.checkBoxBypassClamp.Location = new System.Drawing.Point(3, 52);
			this.checkBoxBypassClamp.Name = "checkBoxBypassClamp";
			this.checkBoxBypassClamp.Size = new System.Drawing.Size(223, 20);
			this.checkBoxBypassClamp.TabIndex = 17;
			this.checkBoxBypassClamp.Text = "Bypass Zero Clamp/Cal Warn";
			// 
			// checkBoxBypassLODClamp
			// 
			this.checkBoxBypassLODClamp.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.checkBoxBypassLODClamp.Location = new System.Drawing.Point(3, 91);
			this.checkBoxBypassLODClamp.Name = "checkBoxBypassLODClamp";
			this.checkBoxBypassLODClamp.Size = new System.Drawing.Size(223, 20);
			this.checkBoxBypassLODClamp.TabIndex = 3;
			this.checkBoxBypassLODClamp.Text = "Bypass LOD Clamping";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(68, 229);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 53);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(149, 229);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 53);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// chkShowDSIINegs
			// 
			this.chkShowDSIINegs.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.chkShowDSIINegs.Location = new System.Drawing.Point(3, 132);
			this.chkShowDSIINegs.Name = "chkShowDSIINegs";
			this.chkShowDSIINegs.Size = new System.Drawing.Size(223, 20);
			this.chkShowDSIINegs.TabIndex = 18;
			this.chkShowDSIINegs.Text = "Bypass Clamp on Stabilization (DSII)";
			// 
			// AdvancedProbeOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(248, 298);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvancedProbeOptions";
			this.Text = "Probe Setup";
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
