/*
 * A picture tab button that shows one of two bitmaps from the UI resource set. When clicked while
 * enabled, it raises TabSelected with its ButtonID. ResourceNormal and ResourceSelected load the
 * bitmaps. DisplayMode swaps between them and resizes the control to the chosen image. OffScreen
 * only hides the picture.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WolfTabButton : System.Windows.Forms.UserControl
	{
		private Image _normalimage=null;
		private Image _selectedimage=null;
		
		public enum DisplayModes {Selected, Normal, OffScreen};

		WolfSenseResources _resources = new WolfSenseResources(WolfSenseResources.ResourceSystem.UserInterface);

		public WolfTabButton()
		{
			// This call is required by the Designer.
			InitializeComponent();

			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);

		}

		public event WindowTabSelectedHandler TabSelected=null;

		private bool enabled=true;
		/// <summary>
		/// Setting false hides the picture as well as disabling it, and makes clicks raise nothing.
		/// </summary>
		public bool Enabled
		{
			set{pictureBox1.Enabled = value; pictureBox1.Visible = value; enabled=value;}
		}

		private bool _display=true;
		/// <summary>
		/// A stored flag only, which nothing in this class reads.
		/// </summary>
		public bool Display
		{
			get{ return _display; }
			set{ _display = value; }
		}

		/// <summary>
		/// Selected and Normal read their bitmap's size, so the matching Resource property must be
		/// set first. OffScreen keeps the current image and size.
		/// </summary>
		public DisplayModes DisplayMode
		{
			set
			{
				if(value == DisplayModes.Selected)
				{
					pictureBox1.Visible = true;
					pictureBox1.Image=_selectedimage;

					this.Size = new Size(_selectedimage.Width,_selectedimage.Height);
				}
				if(value == DisplayModes.Normal)
				{
					pictureBox1.Visible = true;
					pictureBox1.Image=_normalimage;

					this.Size = new Size(_normalimage.Width,_normalimage.Height);
				}

				if(value == DisplayModes.OffScreen)
				{
					pictureBox1.Visible = false;
				}
			}
		}

		public string ResourceSelected
		{
			set
			{
				// The control is sized to the selected image as soon as it loads.
				_selectedimage = _resources.GetBitmap(value);
				this.Size = new Size(_selectedimage.Width,_selectedimage.Height);
			}
		}
		public string ResourceNormal
		{
			set
			{
				_normalimage = _resources.GetBitmap(value);
			}
		}

		/// <summary>
		/// Stays -1 until set, and is sent unchanged in the TabSelected arguments.
		/// </summary>
		private int buttonid = -1;
		public int ButtonID
		{	set
			{
				buttonid = value;
			}
		}

		private void pictureBox1_Click(object sender, EventArgs e)
		{
			if(enabled == false) return;
			if(TabSelected != null)
				TabSelected(this,new WindowTabSelectedArgs(buttonid));
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(84, 66);
			// 
			// WolfTabButton
			// 
			this.AutoScaleDimensions = new SizeF(96F,96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.pictureBox1);
			this.Name = "WolfTabButton";
			this.Size = new System.Drawing.Size(84, 66);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
