/*
 * Edits one alarm setting in a single row: an enable checkbox, a combo that picks the reading
 * basis, and a threshold text box. Assigning Details loads an AlarmDetails into the three controls
 * and records their check state, combo index and text as a baseline. Changed compares the live
 * controls with that baseline, and reading Details rebuilds the alarm type and value from the
 * controls. Toggling the checkbox goes back through the Details setter so the enabled states
 * follow, then puts back the saved baseline.
 */
namespace com.PrineRex.WolfSenseUserInterface
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class AlarmEntry : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckBox checkBoxEnabled;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.TextBox textBoxVal;
		/// <summary>
		/// These hold the baseline for Changed, recorded at the end of the Details setter. Before
		/// the first assignment they mean no selection, unchecked and empty text.
		/// </summary>
		private int _selcombo = -1;
		private bool _checkstate = false;
		private string _inittext = "";
		private com.PrineRex.Utilities.AlarmDetails _details = new com.PrineRex.Utilities.AlarmDetails();
		private System.ComponentModel.Container components = null;
      /// <summary>
      /// The values are used as combo indexes, so their order must match the order the constructor
      /// adds items: Readings 0, FifteenMin 1, EightHr 2.
      /// </summary>
      private enum ReadingType {Readings, FifteenMin, EightHr}

		public AlarmEntry()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
			
			// Switching is based on selected combo by index, keep same order here.
			comboBox1.Items.Add("Readings");
			comboBox1.Items.Add("15-Min Avg");
			comboBox1.Items.Add("8-Hr TWA");
			// DropDownList replaces the designer's DropDown, so only the three listed entries can
			// be chosen and no free text can be typed.
			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public bool Changed
		{
			get
			{
				// The text is compared as raw strings, so typing "5.0" where "5" was loaded counts
				// as a change even though the number is the same.
				if ((_checkstate != checkBoxEnabled.Checked) || (_inittext.CompareTo(textBoxVal.Text) != 0) || (_selcombo != comboBox1.SelectedIndex))
					return true;

				return false;
			}
		}

      public event EventHandler NeedsKeyboard;

      private void textBoxVal_GotFocus(object sender, EventArgs e)
      {
         if(NeedsKeyboard != null)
            NeedsKeyboard(this,e);
      }

		/// <summary>
		/// Places the checkbox, combo and text box side by side on one row with width modes Three,
		/// Three and Two; only the combo's font is auto-scaled.
		/// </summary>
		public void Layout()
		{
			LayoutGrid lg = new LayoutGrid(ClientRectangle,1,8);
			lg.PositionControl(checkBoxEnabled, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			lg.PositionControl(comboBox1,   LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Leave);
			lg.PositionControl(textBoxVal,  LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
		}


		// For UI efficiency, toggle between disabled/Readings mode when checkbox is changed.
		private void checkBoxEnabled_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Checking keeps any non-disabled type already held. A Disabled type takes the type
			// still shown in the combo, or Readings when none is selected.
			if(checkBoxEnabled.Checked)
			{
				if(_details.AlarmType == com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Disabled)
				{
					if(comboBox1.SelectedIndex == (int)ReadingType.EightHr)
						_details.AlarmType = com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Hour8;
					else if(comboBox1.SelectedIndex == (int)ReadingType.FifteenMin)
						_details.AlarmType = com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Min15;
					else
						_details.AlarmType = com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Readings;
				}
			}
			else
				_details.AlarmType = com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Disabled;

			// The setter re-records the baseline, so the saved check state and combo selection are
			// restored to keep Changed true after the user toggles.
			bool saved = _checkstate;
			int savedSel = _selcombo;
			// If the setter itself flips Checked, as when a Disabled alarm is loaded into a
			// checked box, this handler runs nested inside it, and the outer setter records the
			// baseline afterwards.
			Details = _details;			// Refresh UI.
			_checkstate = saved;
			_selcombo = savedSel;
		}

		public com.PrineRex.Utilities.AlarmDetails Details
		{
			get
			{
				// Both fields are reset first, so an unchecked row always reports Disabled with
				// value 0.0, whatever was loaded.
				_details.AlarmType = com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Disabled;
				_details.Value = 0.0;

				if(checkBoxEnabled.Checked)
				{
					// With the box checked but no combo entry selected (index -1), none of these
					// tests match and the type stays Disabled.
					if(comboBox1.SelectedIndex == (int)ReadingType.EightHr)
						_details.AlarmType = com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Hour8;
					if(comboBox1.SelectedIndex == (int)ReadingType.FifteenMin)
						_details.AlarmType = com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Min15;
					if(comboBox1.SelectedIndex == (int)ReadingType.Readings)
						_details.AlarmType = com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Readings;

					try
					{
						_details.Value = com.PrineRex.Utilities.Parser.AutoSenseDouble(textBoxVal.Text);
					}
					catch
					{
						_details.Value = Double.MinValue;		// Out of range signals bad entry.
					}
				}

				return _details;
			}

			set
			{
				_details = value;

				switch(_details.Channel)
				{
					case com.PrineRex.Utilities.AlarmDetails.AlarmChannel.LowWarn:
						checkBoxEnabled.Text = "Low Warn";
						break;
					case com.PrineRex.Utilities.AlarmDetails.AlarmChannel.LowAlarm:
						checkBoxEnabled.Text = "Low Alarm";
						break;
					case com.PrineRex.Utilities.AlarmDetails.AlarmChannel.HiWarn:
						checkBoxEnabled.Text = "Hi Warning";
						break;
					case com.PrineRex.Utilities.AlarmDetails.AlarmChannel.HiAlarm:
						checkBoxEnabled.Text = "Hi Alarm";
						break;
					default:
						checkBoxEnabled.Text = "Error";
						break;
				}

				// The getter's bad-entry marker is shown as a blank box. Because the baseline text
				// then becomes "", reloading a bad entry does not count as Changed.
				if(_details.Value == Double.MinValue)
					textBoxVal.Text = "";
				else
					textBoxVal.Text = _details.Value.ToString();
				_inittext = textBoxVal.Text;	// Track for changes.

				// A Disabled type leaves the combo selection as it was, and the checkbox handler
				// reads that selection when the row is re-enabled. A type outside these four cases
				// leaves all three controls unchanged.
				switch(_details.AlarmType)
				{
					case com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Disabled:
						checkBoxEnabled.Checked = false;
						textBoxVal.Enabled = false;
						comboBox1.Enabled = false;
						break;
					case com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Hour8:
						checkBoxEnabled.Checked = true;
						textBoxVal.Enabled = true;
						comboBox1.Enabled = true;
						comboBox1.SelectedIndex = (int)ReadingType.EightHr;
						break;
					case com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Min15:
						checkBoxEnabled.Checked = true;
						textBoxVal.Enabled = true;
						comboBox1.Enabled = true;
						comboBox1.SelectedIndex = (int)ReadingType.FifteenMin;
						break;
					case com.PrineRex.Utilities.AlarmDetails.AlarmTypes.Readings:
						checkBoxEnabled.Checked = true;
						textBoxVal.Enabled = true;
						comboBox1.Enabled = true;
						comboBox1.SelectedIndex = (int)ReadingType.Readings;
						break;
				}
				// This is recorded after the switch, because setting Checked or SelectedIndex
				// above changes what these properties read.
				_selcombo = comboBox1.SelectedIndex;
				_checkstate = checkBoxEnabled.Checked;			// Track for changes.
			}
		} 
		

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
         this.comboBox1 = new System.Windows.Forms.ComboBox();
         this.textBoxVal = new System.Windows.Forms.TextBox();
         this.SuspendLayout();
         // 
         // checkBoxEnabled
         // 
         this.checkBoxEnabled.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
         this.checkBoxEnabled.Location = new System.Drawing.Point(3, 6);
         this.checkBoxEnabled.Name = "checkBoxEnabled";
         this.checkBoxEnabled.Size = new System.Drawing.Size(81, 20);
         this.checkBoxEnabled.TabIndex = 0;
         this.checkBoxEnabled.Text = "Low Alarm";
         this.checkBoxEnabled.CheckStateChanged += new System.EventHandler(this.checkBoxEnabled_CheckStateChanged);
         // 
         // comboBox1
         // 
         this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
         this.comboBox1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
         this.comboBox1.Location = new System.Drawing.Point(86, 7);
         this.comboBox1.Name = "comboBox1";
         this.comboBox1.Size = new System.Drawing.Size(73, 19);
         this.comboBox1.TabIndex = 1;
         // 
         // textBoxVal
         // 
         this.textBoxVal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
         this.textBoxVal.Location = new System.Drawing.Point(166, 7);
         this.textBoxVal.Name = "textBoxVal";
         this.textBoxVal.Size = new System.Drawing.Size(63, 19);
         this.textBoxVal.TabIndex = 2;
         this.textBoxVal.Text = "0.0";
         this.textBoxVal.GotFocus += new System.EventHandler(this.textBoxVal_GotFocus);
         // 
         // AlarmEntry
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.Controls.Add(this.textBoxVal);
         this.Controls.Add(this.comboBox1);
         this.Controls.Add(this.checkBoxEnabled);
         this.Name = "AlarmEntry";
         this.Size = new System.Drawing.Size(229, 31);
         this.ResumeLayout(false);

		}
		#endregion
	}
}
