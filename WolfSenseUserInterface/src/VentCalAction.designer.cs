using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart;

namespace com.PrineRex.WolfSenseUserInterface
{
	public partial class VentCalAction 
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Label labelError;
		private System.Windows.Forms.Button buttonQuit;
		private System.Windows.Forms.Button buttonBack;
		private com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay multiPlatformTextDisplayMiddle;
		private com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay multiPlatformTextDisplayBottom;
		private com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay multiPlatformTextDisplayTop;
		private System.Windows.Forms.Timer timerProcess;
		private com.PrineRex.WolfSenseUserInterface.TransparentIconHolder transparentIconHolder1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.transparentIconHolder1 = new com.PrineRex.WolfSenseUserInterface.TransparentIconHolder();
			this.multiPlatformTextDisplayMiddle = new com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay();
			this.multiPlatformTextDisplayBottom = new com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay();
			this.multiPlatformTextDisplayTop = new com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay();
			this.buttonNext = new System.Windows.Forms.Button();
			this.labelError = new System.Windows.Forms.Label();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.timerProcess = new System.Windows.Forms.Timer();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.transparentIconHolder1);
			this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplayMiddle);
			this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplayBottom);
			this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplayTop);
			this.panelWolfDialog.Controls.Add(this.buttonNext);
			this.panelWolfDialog.Controls.Add(this.labelError);
			this.panelWolfDialog.Controls.Add(this.buttonQuit);
			this.panelWolfDialog.Controls.Add(this.buttonBack);
			this.panelWolfDialog.Location = new System.Drawing.Point(0, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(387, 377);
			// 
			// transparentIconHolder1
			// 
			this.transparentIconHolder1.Location = new System.Drawing.Point(15, 330);
			this.transparentIconHolder1.Name = "transparentIconHolder1";
			this.transparentIconHolder1.Size = new System.Drawing.Size(32, 32);
			this.transparentIconHolder1.TabIndex = 17;
			// 
			// multiPlatformTextDisplayMiddle
			// 
			this.multiPlatformTextDisplayMiddle.Location = new System.Drawing.Point(3, 77);
			this.multiPlatformTextDisplayMiddle.Name = "multiPlatformTextDisplayMiddle";
			this.multiPlatformTextDisplayMiddle.Size = new System.Drawing.Size(381, 68);
			this.multiPlatformTextDisplayMiddle.TabIndex = 15;
			// 
			// multiPlatformTextDisplayBottom
			// 
			this.multiPlatformTextDisplayBottom.Location = new System.Drawing.Point(3, 151);
			this.multiPlatformTextDisplayBottom.Name = "multiPlatformTextDisplayBottom";
			this.multiPlatformTextDisplayBottom.Size = new System.Drawing.Size(381, 122);
			this.multiPlatformTextDisplayBottom.TabIndex = 14;
			// 
			// multiPlatformTextDisplayTop
			// 
			this.multiPlatformTextDisplayTop.Location = new System.Drawing.Point(3, 3);
			this.multiPlatformTextDisplayTop.Name = "multiPlatformTextDisplayTop";
			this.multiPlatformTextDisplayTop.Size = new System.Drawing.Size(381, 68);
			this.multiPlatformTextDisplayTop.TabIndex = 13;
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(294, 330);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(75, 35);
			this.buttonNext.TabIndex = 11;
			this.buttonNext.Text = "Next >>";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// labelError
			// 
			this.labelError.ForeColor = System.Drawing.Color.Red;
			this.labelError.Location = new System.Drawing.Point(15, 276);
			this.labelError.Name = "labelError";
			this.labelError.Size = new System.Drawing.Size(354, 18);
			this.labelError.Text = "There is an error on this form.";
			// 
			// buttonQuit
			// 
			this.buttonQuit.Location = new System.Drawing.Point(132, 330);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.Size = new System.Drawing.Size(75, 35);
			this.buttonQuit.TabIndex = 9;
			this.buttonQuit.Text = "Quit";
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(213, 330);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(75, 35);
			this.buttonBack.TabIndex = 10;
			this.buttonBack.Text = "<< Back ";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click_1);
			// 
			// timerProcess
			// 
			this.timerProcess.Interval = 1000;
			this.timerProcess.Tick += new System.EventHandler(this.timerProcess_Tick);
			// 
			// VentCalAction
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(390, 380);
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VentCalAction";
			this.Text = "VentCal";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.VentCalAction_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
