/*
 * Pages through an ArrayList of data objects by creating child controls of a configured type, each
 * implementing IScrollableUserControl, and handing one data item to each. UserControlType,
 * SubControlSize and MaxToDisplay have to be set before DataCollection or Size, since both setters
 * rebuild the child controls from those values. RebuildCollection recreates and lays out the
 * controls starting at the current first index, then calls RefreshCollection to push in the data
 * and UpdateButtons to set the Back and Next buttons. The DataCollection setter rebuilds when the
 * item count changes and only refreshes the data when it stays the same. Back and Next move the
 * first index by one item and rebuild.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{

	public class UserControlScroller : System.Windows.Forms.UserControl
	{
		ArrayList _datacollection;

		System.Type _usercontroltype;
		Size _subcontrolsize;
		ArrayList _panels = new ArrayList();
		/// <summary>
		/// Index in the data collection of the first item shown.
		/// </summary>
		int _startat;
		int _numbercontrolshidden;
		int _maxtodisplay = 1;
		ArrayList _scrollablecontrols = new ArrayList();
		int _numcontrolsdisplayed;

		public UserControlScroller()
		{

			InitializeComponent();

			// The buttons are resized to 66 by 27 and stay hidden until a rebuild finds a data
			// collection.
			Size s = new System.Drawing.Size(66, 27);
			buttonBack.Size = s;
			buttonNext.Size = s;

			this.buttonNext.Visible = false;
			this.buttonBack.Visible = false;
		}

		private void buttonBack_Click(object sender, System.EventArgs e)
		{

			_startat--;
			if (_startat < 0)
			{
				_startat = 0;
			}
			RebuildCollection();
		}



		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			if (_numbercontrolshidden == 0)
			{
				return;
			}
			if (_datacollection == null)
			{
				return;
			}
			_startat++;
			// Clamped to the last item, so with 5 items the first index never goes past 4.
			if (_startat > _datacollection.Count-1)
			{
				_startat = _datacollection.Count-1;
			}
			RebuildCollection();
		}

		public ArrayList DataCollection
		{
			set
			{
				if (value == null || _datacollection == null || _datacollection.Count != value.Count)
				{
					_datacollection = value;
					RebuildCollection();
				}
				else
				{
					_datacollection = value;
					RefreshCollection();
				}
			}
		}

		public new Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// Sets the holder panel too, so the area behind the child controls gets the same
				// color.
				panelHolder.BackColor = value;
				base.BackColor = value;
			}
		}

		public Type UserControlType
		{
			set
			{
				_usercontroltype = value;
			}
		}

		public Size SubControlSize
		{
			set
			{
				_subcontrolsize = value;
			}
		}

		public int MaxToDisplay
		{
			set
			{
				_maxtodisplay = value;
			}
		}

		public void RebuildCollection()
		{
			try
			{
				panelHolder.Controls.Clear();
				_scrollablecontrols.Clear();
				if (_datacollection == null)
				{
					return;
				}

				// Start of display collection
				int x2 = 3;
				int y = 3;

				_numbercontrolshidden = 0;
				_numcontrolsdisplayed = 0;

				int z = 0;
				Sensors s = new Sensors();

				// Controls are placed left to right from (3,3) and wrap when the next one would
				// cross the width: with a width of 239 and a sub width of 100 they go at x 3 and
				// 103, then x2 reaches 203, 203+100 exceeds 239, and the third control starts a
				// new row at x 3.
				for (int x = _startat; x < _datacollection.Count && z < _maxtodisplay;  z++, x++)
				{
					object o = Activator.CreateInstance(_usercontroltype);

					Control c = (Control)o;
					IScrollableUserControl i = ((IScrollableUserControl)o);

					c.Size = _subcontrolsize;
					c.Location = new System.Drawing.Point(x2,y);
					c.Visible = true;
					x2 += _subcontrolsize.Width;
					// A control that crosses the right or bottom edge is hidden, except the first
					// one, which is always shown.
					if (c.Location.X + c.Size.Width > this.Width || c.Location.Y + c.Size.Height > this.Height)
					{
						if (z > 0)
						{
							_numbercontrolshidden++;
							c.Visible = false;
						}
					}
					if (x2 + _subcontrolsize.Width > this.Width)
					{
						y += _subcontrolsize.Height;
						x2 = 3;
					}
					if (c.Visible == true)
					{
						_numcontrolsdisplayed++;
					}

					panelHolder.Controls.Add(c);
					_scrollablecontrols.Add(i);
				}
				if (_maxtodisplay != int.MaxValue)
				{
					// Replaces the count from the loop whenever MaxToDisplay is set: with 5 items
					// and a maximum of 3 this gives 2.
					_numbercontrolshidden = _datacollection.Count - _maxtodisplay;
				}
				RefreshCollection();
				UpdateButtons();
			}
			catch
			{

			}
		}

		public void RefreshCollection()
		{
			if (_datacollection == null)
			{
				RebuildCollection();
				return;
			}

			// cv walks the created controls while i walks the data from the first index, so
			// control 0 always shows the item at the first index.
			for (int cv = 0, i = _startat; i < _datacollection.Count && cv < _maxtodisplay; i++)
			{
				try
				{
					IScrollableUserControl o = ((IScrollableUserControl)_scrollablecontrols[cv++]);
					o.Data = _datacollection[i];
				}
				catch
				{
				}
			}
		}

		protected void UpdateButtons()
		{
			// Set button 1 pos
			buttonBack.Location = new Point(3, this.Height - 3 - buttonBack.Height);


			// Set button 2 pos
			buttonNext.Location = new Point(this.Width - 3 - buttonNext.Width, this.Height - 3 - buttonNext.Height);



			if (_datacollection == null)
			{
				this.buttonBack.Visible = false;
				buttonNext.Visible = false;
			}
			else
			{
				this.buttonBack.Visible = true;
				this.buttonNext.Visible = true;
			}

			buttonBack.Enabled = true;
			// Next is disabled once the shown items reach the end: with 5 items, first index 2 and
			// 3 shown, 2+3 is greater than 4.
			if (_startat + _numcontrolsdisplayed > _datacollection.Count-1)
			{
				buttonNext.Enabled = false;
			}
			else
			{
				buttonNext.Enabled = true;
				buttonBack.Enabled = true;
			}

			if (_startat == 0)
			{
				buttonBack.Enabled = false;
			}
		}

		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
				// Leaves room below the panel for the buttons: with 27-pixel buttons a height of
				// 195 gives a panel 158 high and 2 pixels narrower than the control.
				panelHolder.Size = new Size(value.Width-2, value.Height - (buttonBack.Height+10));
				this.RebuildCollection();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Panel panelHolder;
		private System.Windows.Forms.Button buttonNext;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonBack = new System.Windows.Forms.Button();
			this.panelHolder = new System.Windows.Forms.Panel();
			this.buttonNext = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//buttonBack
			//
			this.buttonBack.Location = new System.Drawing.Point(5, 163);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(34, 25);
			this.buttonBack.TabIndex = 0;
			this.buttonBack.Text = "<<";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			//
			//panelHolder
			//
			this.panelHolder.Location = new System.Drawing.Point(3, 5);
			this.panelHolder.Name = "panelHolder";
			this.panelHolder.Size = new System.Drawing.Size(232, 148);
			//
			//buttonNext
			//
			this.buttonNext.Location = new System.Drawing.Point(198, 164);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(34, 24);
			this.buttonNext.TabIndex = 3;
			this.buttonNext.Text = ">>";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			//
			//UserControlScroller
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.buttonNext);
			this.Controls.Add(this.panelHolder);
			this.Controls.Add(this.buttonBack);
			this.Name = "UserControlScroller";
			this.Size = new System.Drawing.Size(239, 195);
			this.ResumeLayout(false);
		}
		#endregion


	}
}
