/*
 * Displays one picture, stored in the form's resources, inside the white dialog panel, with the
 * Wolf form style and an Ok caption bar. The constructor builds the designer controls.
 * SetupWolfDialog then sizes the panel, creates the caption bar, places the picture and lets the
 * bar fit its width. It also wires the caption click so that the dialog returns OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Analysis;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Fixed picture window titled "WolfSense Team", closed with its caption Ok button.
	/// </summary>
	public class EasterEgg : System.Windows.Forms.Form, IWolfDialog
	{
		private WolfCaptionBar _wolfcaptionbar;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.PictureBox pictureBox1;

		public EasterEgg()
		{
			InitializeComponent();

			SetupWolfDialog();
			// Set after setup, replacing the designer's placeholder title.
			this.Text = "WolfSense Team";
		}

	
		public  void SetupWolfDialog() // IWolfDialog Interface
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 1);
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);

			// The designer size is overridden here, after the caption bar has been created and
			// before its width is set automatically.
			this.pictureBox1.Location = new System.Drawing.Point(1, 1);
			this.pictureBox1.Size = new System.Drawing.Size(230, 280);

			_wolfcaptionbar.AutoSetControlWidth(this.pictureBox1);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
		}
		/// <summary>
		/// Any caption button closes the window with OK.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EasterEgg));
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.BackColor = System.Drawing.Color.White;
			this.panelWolfDialog.Controls.Add(this.pictureBox1);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(250, 276);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(15, 17);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(26, 22);
			// 
			// EasterEgg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(256, 282);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EasterEgg";
			this.Text = "ee";
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
