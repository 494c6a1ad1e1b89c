/*
 * Fixed-border dialog that shows the status string given at construction in one label, with a
 * Close button that closes the form.
 */
using System;
using System.Windows.Forms;

namespace WolfLogPolice
{
	/// <summary>
	/// Shows the monitor's status text, opened from the tray menu's Status.
	/// </summary>
	public class StatusForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Button btnClose;

		public StatusForm(string status)
		{
			InitializeComponent();
			// Set after InitializeComponent, because that call is what creates the label.
			labelStatus.Text = status;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelStatus = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelStatus
			// 
			this.labelStatus.Location = new System.Drawing.Point(20, 20);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(440, 110);
			this.labelStatus.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(380, 140);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 30);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// StatusForm
			// 
			this.ClientSize = new System.Drawing.Size(480, 185);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "StatusForm";
			this.Text = "Logger Monitor Status";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
