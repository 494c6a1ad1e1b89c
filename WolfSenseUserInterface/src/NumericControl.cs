/*
 * An up-down number box: a text box between a minus and a plus button, where each click moves the
 * shown value by Step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	//========================
	public class numericControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button buttonADD;
		private System.Windows.Forms.Button buttonSUB;
		private decimal _inc = 1;
		//===================================
		public numericControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Clears the designer's placeholder text, which would otherwise read as 0.
			textBox1.Text = "";
		}
		//=========================
		public Size ForceSize
		{
			get{return this.Size;}
			set
			{
				this.Size = value;
				// Each button gets a quarter of the width less one, and the text box gets the rest
				// less 2. For a width of 171, the buttons are 41 wide and the text box 87, placed
				// at x 0, 41 and 128.
				int w = (value.Width)/4 - 1; 
				buttonSUB.Size = new Size(w, value.Height);
				buttonADD.Size = new Size(w, value.Height);				
				textBox1.Size = new Size(value.Width - buttonSUB.Width - buttonADD.Width - 2, value.Height);
				Point p = new Point(0,0);
				buttonSUB.Location = p;
				p.Offset(buttonSUB.Width, 0);
				textBox1.Location = p;
				p.Offset(textBox1.Width, 0);
				buttonADD.Location = p;
			}
		}
		public decimal Step
		{
			set {_inc = value;}
		}
		//===========================
		public decimal Value
		{
			get
			{
				try
				{
					// Parsed with the current culture. Text that does not parse, including empty
					// text, reads as 0, so a click then gives plus or minus Step.
					return decimal.Parse(textBox1.Text);
				}
				catch
				{
				}
				return (decimal)0;
			}
			set
			{
				textBox1.Text = value.ToString();
			}
		}
		//======================
		private void buttonSUB_Click(object sender, System.EventArgs e)
		{
			Value-=_inc;
		}

		private void buttonADD_Click(object sender, System.EventArgs e)
		{
			Value+=_inc;
		}

		/// Clean up any resources being used.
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
		#region Component Designer generated code
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.buttonADD = new System.Windows.Forms.Button();
			this.buttonSUB = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(34, 2);
			this.textBox1.MaxLength = 10;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(100, 27);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "textBoxVal";
			// 
			// buttonADD
			// 
			this.buttonADD.Location = new System.Drawing.Point(140, 2);
			this.buttonADD.Name = "buttonADD";
			this.buttonADD.Size = new System.Drawing.Size(26, 27);
			this.buttonADD.TabIndex = 1;
			this.buttonADD.Text = "+";
			this.buttonADD.Click += new System.EventHandler(this.buttonADD_Click);
			// 
			// buttonSUB
			// 
			this.buttonSUB.Location = new System.Drawing.Point(2, 2);
			this.buttonSUB.Name = "buttonSUB";
			this.buttonSUB.Size = new System.Drawing.Size(26, 27);
			this.buttonSUB.TabIndex = 2;
			this.buttonSUB.Text = "-";
			this.buttonSUB.Click += new System.EventHandler(this.buttonSUB_Click);
			// 
			// numericControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.buttonSUB);
			this.Controls.Add(this.buttonADD);
			this.Controls.Add(this.textBox1);
			this.Name = "numericControl";
			this.Size = new System.Drawing.Size(171, 35);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
