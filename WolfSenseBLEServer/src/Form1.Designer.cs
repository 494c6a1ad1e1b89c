using System.Drawing;
using System.Windows.Forms;

namespace WolfSenseBLEServer
{
	partial class Form1
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		///  Clean up any resources being used.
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
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			lblStatus = new Label();
			timerUpdate = new System.Windows.Forms.Timer(components);
			notifyIcon1 = new System.Windows.Forms.NotifyIcon(components);
			contextMenuStrip1 = new ContextMenuStrip(components);
			shutDownServerToolStripMenuItem = new ToolStripMenuItem();
			statusToolStripMenuItem = new ToolStripMenuItem();
			contextMenuStrip1.SuspendLayout();
			SuspendLayout();
			// 
			// lblStatus
			// 
			lblStatus.AutoSize = true;
			lblStatus.Location = new System.Drawing.Point(41, 40);
			lblStatus.Name = "lblStatus";
			lblStatus.Size = new System.Drawing.Size(75, 20);
			lblStatus.TabIndex = 0;
			lblStatus.Text = "Loading....";
			// 
			// timerUpdate
			// 
			timerUpdate.Interval = 500;
			timerUpdate.Tick += timerUpdate_Tick;
			// 
			// notifyIcon1
			// 
			notifyIcon1.BalloonTipText = "WolfSense BLE Server";
			notifyIcon1.ContextMenuStrip = contextMenuStrip1;
			notifyIcon1.Icon = (Icon)resources.GetObject("notifyIcon1.Icon");
			notifyIcon1.Text = "WolfSense BLE Server";
			notifyIcon1.Visible = true;
			// 
			// contextMenuStrip1
			// 
			contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			contextMenuStrip1.Items.AddRange(new ToolStripItem[] { shutDownServerToolStripMenuItem, statusToolStripMenuItem });
			contextMenuStrip1.Name = "contextMenuStrip1";
			contextMenuStrip1.Size = new System.Drawing.Size(211, 80);
			// 
			// shutDownServerToolStripMenuItem
			// 
			shutDownServerToolStripMenuItem.Name = "shutDownServerToolStripMenuItem";
			shutDownServerToolStripMenuItem.Size = new System.Drawing.Size(210, 24);
			shutDownServerToolStripMenuItem.Text = "Shut Down Server";
			shutDownServerToolStripMenuItem.Click += shutDownServerToolStripMenuItem_Click;
			// 
			// statusToolStripMenuItem
			// 
			statusToolStripMenuItem.Name = "statusToolStripMenuItem";
			statusToolStripMenuItem.Size = new System.Drawing.Size(210, 24);
			statusToolStripMenuItem.Text = "Status";
			statusToolStripMenuItem.Click += statusToolStripMenuItem_Click;
			// 
			// Form1
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(928, 181);
			Controls.Add(lblStatus);
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			Name = "Form1";
			Text = "WolfSense BLE Server";
			Resize += Form1_Resize;
			contextMenuStrip1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private Label lblStatus;
		private System.Windows.Forms.Timer timerUpdate;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem shutDownServerToolStripMenuItem;
		private ToolStripMenuItem statusToolStripMenuItem;
	}
}
