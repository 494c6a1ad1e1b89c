/*
 * Shows a top-most dialog with a caption and message that dismisses itself after a set number of
 * seconds, or earlier when OK is pressed. Both paths set the result to OK. With SHOWMODE set they
 * also call Close, for when the form was shown modelessly.
 */
namespace com.PrineRex.WolfSenseUserInterface
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class AutoDismissMessageBox : System.Windows.Forms.Form
	{
		public bool SHOWMODE = false;  ///< To show modeless/Closes on timeout/button. False to close at timeout or OK.
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelMsg;
		private System.Windows.Forms.Timer timerDismiss;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AutoDismissMessageBox(string caption, string message, int secs)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
         // Converts seconds to milliseconds, so 5 gives 5000.
         timerDismiss.Interval = secs * 1000;
			labelMsg.Text = message;
			this.Text = caption;
			timerDismiss.Enabled = true;
		}

		private void AutoDismissMessageBox_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Stops a pending timeout from firing once the form starts closing.
			timerDismiss.Enabled = false;
		}

		private void timerDismiss_Tick(object sender, System.EventArgs e)
		{
			// The timer is one-shot: it is stopped on its first tick, so the timeout sets the
			// result only once.
			timerDismiss.Enabled = false;
			DialogResult = DialogResult.OK;
			if(SHOWMODE)
				Close();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			if(SHOWMODE)
				Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelMsg = new System.Windows.Forms.Label();
			this.timerDismiss = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(168, 89);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(40, 31);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelMsg
			// 
			this.labelMsg.Location = new System.Drawing.Point(4, 4);
			this.labelMsg.Name = "labelMsg";
			this.labelMsg.Size = new System.Drawing.Size(204, 82);
			this.labelMsg.Text = "Text....";
			// 
			// timerDismiss
			// 
			this.timerDismiss.Tick += new System.EventHandler(this.timerDismiss_Tick);
			// 
			// AutoDismissMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(218, 128);
			this.Controls.Add(this.labelMsg);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoDismissMessageBox";
			this.Text = "AutoDismissMessageBox";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AutoDismissMessageBox_Closing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
