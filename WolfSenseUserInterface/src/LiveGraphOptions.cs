/*
 * Lets the user choose how the live graph is drawn (3-D, color, time scale and clock format) and
 * stores those choices in the LiveGraph registry section. The constructor reads each stored value,
 * fills the combo boxes and records the starting selection in the _save* fields. SetupWolfDialog
 * lays out the visible controls and wires the caption bar's OK button. When that button sets
 * DialogResult the form closes, and the Closing handler writes every value back. It also sets
 * Dirty when a compared setting differs from its starting selection, so callers should read Dirty
 * only after the dialog has closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for LiveGraphOptions.
	/// </summary>
	public class LiveGraphOptions : System.Windows.Forms.Form, IWolfDialog
	{
        /// <summary>
        /// Starting state of the 3-D check box, compared on close to decide Dirty.
        /// </summary>
        bool _save3dsel = false;
		private WolfCaptionBar _wolfcaptionbar;
 		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Panel panelWolfDialog;
        /// <summary>
        /// Parallel to _colornames: combo box item i shows _colornames[i] and stores _colors[i] as
        /// ARGB, so both arrays must keep the same length and order.
        /// </summary>
        private System.Drawing.Color[] _colors = { Color.SteelBlue, Color.Green, Color.Gold, Color.Red, Color.SlateGray, Color.Orange };
        private string[] _colornames = { "Blue", "Green", "Gold", "Red", "Gray", "Orange" };

        private System.Windows.Forms.CheckBox checkBox3D;
 		/// <summary>
 		/// Each holds the combo box index shown when the dialog opened. It is -1 until the
 		/// constructor sets it, and stays -1 if registry reading throws before that point.
 		/// </summary>
 		private int _savetimesel = -1;
        private int _savecolorsel = -1;
        private int _saveformatsel = -1;
        private System.Windows.Forms.Label labelInt;
        private System.Windows.Forms.ComboBox comboBoxInterval;
        private System.Windows.Forms.Label labelColor;
        private System.Windows.Forms.ComboBox comboBoxColor;
 		private System.Windows.Forms.Label labelFullScreen;
        private System.Windows.Forms.ComboBox comboBoxFullScreen;
        private System.Windows.Forms.Label labelTimeFormat;
        private System.Windows.Forms.ComboBox comboBoxTimeFormat;
 		public LiveGraphOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
 			SetupWolfDialog();

            // DropDownList stops free typing, so SelectedIndex is either -1 or a real item index
            // when it is read on close.
            comboBoxColor.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxInterval.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxTimeFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFullScreen.DropDownStyle = ComboBoxStyle.DropDownList;
            // The full-screen orientation controls are hidden and never laid out, yet their value
            // is still loaded and saved.
            comboBoxFullScreen.Visible = false;
            labelFullScreen.Visible = false;

            // Any exception while reading, such as an out-of-range stored index, silently abandons
            // the rest of the setup. Later controls are then left empty and their saved selection
            // keeps its initial value.
            try
            {
                WolfRegistry wr = new WolfRegistry("LiveGraph");
                // Color is stored as an ARGB int, and SteelBlue's ARGB is the default when nothing
                // is stored.
                int curcolorref = (int)wr.GetRegistryItem("Color", Color.SteelBlue.ToArgb());
                for (int i = 0; i < _colornames.Length; i++)
                {
                    this.comboBoxColor.Items.Add(_colornames[i]);
                    // If the stored ARGB matches no entry, no item is selected and SelectedIndex
                    // stays -1.
                    if (_colors[i].ToArgb() == curcolorref)
                        comboBoxColor.SelectedIndex = i;
                }
                _savecolorsel = comboBoxColor.SelectedIndex;

                // Stored in minutes, and the default 480 selects 8-Hours. Each item maps to one of
                // 5, 15, 60, 240, 480 or 1440, and this table must match the one in the Closing
                // handler.
                int interval = (int)wr.GetRegistryItem("Interval_min", 480);
                comboBoxInterval.Items.Add("5-Minutes");
                comboBoxInterval.Items.Add("15-Minutes");
                comboBoxInterval.Items.Add("1-Hour");
                comboBoxInterval.Items.Add("4-Hours");
                comboBoxInterval.Items.Add("8-Hours");
                comboBoxInterval.Items.Add("24-Hours");
                // Any value not in the table, e.g. 30, falls back to index 0, so closing the
                // dialog rewrites it as 5.
                if (interval == 1440)
                    comboBoxInterval.SelectedIndex = 5;
                else if (interval == 480)
                    comboBoxInterval.SelectedIndex = 4;
                else if (interval == 240)
                    comboBoxInterval.SelectedIndex = 3;
                else if (interval == 60)
                    comboBoxInterval.SelectedIndex = 2;
                else if (interval == 15)
                    comboBoxInterval.SelectedIndex = 1;
                else if (interval == 5)
                    comboBoxInterval.SelectedIndex = 0;
                else
                    comboBoxInterval.SelectedIndex = 0;

                _savetimesel = comboBoxInterval.SelectedIndex;

                // Any positive stored value counts as 3-D, and the default 1 turns 3-D on when
                // nothing is stored.
                int threedee = (int)wr.GetRegistryItem("3D", 1);
                if (threedee > 0)
                    checkBox3D.Checked = true;
                else
                    checkBox3D.Checked = false;

                _save3dsel = checkBox3D.Checked;

                comboBoxFullScreen.Items.Add("Portrait");
                comboBoxFullScreen.Items.Add("Landscape");
                int fullorient = (int)wr.GetRegistryItem("Full_Orientation", 0);
                // The stored value is used directly as the index. A value other than 0 or 1 makes
                // this assignment throw, which jumps to the catch and skips the time-format setup.
                comboBoxFullScreen.SelectedIndex = fullorient;
 
                comboBoxTimeFormat.Items.Add("H:M (12-hour time)");
                comboBoxTimeFormat.Items.Add("H:M (24-hour time)");
                int timeorient = (int)wr.GetRegistryItem("TimeMode", 0);
                // Index 0 is 12-hour and 1 is 24-hour, matching the order in which the items were
                // just added.
                comboBoxTimeFormat.SelectedIndex = timeorient;
                // Saves the raw stored value rather than SelectedIndex; the two agree whenever the
                // assignment above succeeded.
                _saveformatsel = timeorient;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the shared dialog style and stacks the visible controls top to bottom. After
        /// StartRow, each NewRow call goes on the next grid row, so call order is display order.
        /// Each label is bottom-aligned above its combo box.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            base.MinimizeBox = false;
            base.MaximizeBox = false;
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);

            LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 11, 1);
            lg.CreateLayoutGrid();
            lg.PositionControl(checkBox3D, LayoutGrid.RowMode.StartRow);

			lg.PositionControl(labelColor, LayoutGrid.RowMode.NewRow, 
            LayoutGrid.WidthMode.Fill, 
            LayoutGrid.HeightMode.Single, 
            LayoutGrid.FontSizeMode.Normal, 
            LayoutGrid.VertCenterMode.Bottom, 
            LayoutGrid.HorizCenterMode.Leave);
			lg.PositionControl(comboBoxColor, LayoutGrid.RowMode.NewRow, 
            LayoutGrid.WidthMode.Fill, 
            LayoutGrid.HeightMode.Single,
            LayoutGrid.FontSizeMode.AutoScale);

			lg.PositionControl(labelInt, LayoutGrid.RowMode.NewRow, 
            LayoutGrid.WidthMode.Fill, 
            LayoutGrid.HeightMode.Single, 
            LayoutGrid.FontSizeMode.Normal, 
            LayoutGrid.VertCenterMode.Bottom, 
            LayoutGrid.HorizCenterMode.Leave);
			lg.PositionControl(comboBoxInterval, LayoutGrid.RowMode.NewRow, 
            LayoutGrid.WidthMode.Fill, 
            LayoutGrid.HeightMode.Single,
            LayoutGrid.FontSizeMode.AutoScale);

			lg.PositionControl(labelTimeFormat, LayoutGrid.RowMode.NewRow, 
            LayoutGrid.WidthMode.Fill, 
            LayoutGrid.HeightMode.Single, 
            LayoutGrid.FontSizeMode.Normal, 
            LayoutGrid.VertCenterMode.Bottom, 
            LayoutGrid.HorizCenterMode.Leave);
            lg.PositionControl(comboBoxTimeFormat, LayoutGrid.RowMode.NewRow,
            LayoutGrid.WidthMode.Fill,
            LayoutGrid.HeightMode.Single,
            LayoutGrid.FontSizeMode.AutoScale);

 			// Attached last, after the caption bar and layout exist.
 			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
       }

         /// <summary>
         /// Assigning DialogResult to a modal form closes it, which raises Closing and saves the
         /// settings.
         /// </summary>
         private void  _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            this.DialogResult = arg.result;
        }
        			
        /// <summary>
        /// Becomes true on close when color, time scale, 3-D or time format differs from the
        /// opening selection. Full-screen orientation is saved but not compared, and once set the
        /// flag is never reset.
        /// </summary>
        private bool _dirty = false;
		public bool Dirty
		{ get { return _dirty; } }

          /// <summary>
          /// Writes every setting back on close, whatever the DialogResult, and updates Dirty. An
          /// exception anywhere stops the remaining writes and is swallowed.
          /// </summary>
          private void LiveGraphOptions_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            try
            {
                _wolfcaptionbar.EndInput();

                WolfRegistry wr = new WolfRegistry("LiveGraph");
                int curcolorsel = comboBoxColor.SelectedIndex;
                Color curcolor = Color.SteelBlue;
                // With SelectedIndex -1 the array lookup throws. This inner catch then skips
                // writing Color and keeps the stored value, while the other settings are still
                // saved.
                try
                {
                    curcolor = _colors[curcolorsel];
                    wr.WriteRegistryItem("Color", curcolor.ToArgb());
                }
                catch
                {
                }
                if (curcolorsel != _savecolorsel)
                    _dirty = true;

                // Inverse of the constructor's mapping; for example, index 2 gives 60 minutes, and
                // index -1 keeps the 480 default.
                int interval = 480;
                if (comboBoxInterval.SelectedIndex == 0)
                    interval = 5;
                if (comboBoxInterval.SelectedIndex == 1)
                    interval = 15;
                if (comboBoxInterval.SelectedIndex == 2)
                    interval = 60;
                if (comboBoxInterval.SelectedIndex == 3)
                    interval = 240;
                if (comboBoxInterval.SelectedIndex == 4)
                    interval = 480;
                if (comboBoxInterval.SelectedIndex == 5)
                    interval = 1440;
                // Compares indexes, not minutes. Reopening with an unknown stored value (shown as
                // index 0) and closing unchanged does not mark Dirty, even though the stored value
                // becomes 5.
                if (comboBoxInterval.SelectedIndex != _savetimesel)
                    _dirty = true;
                wr.WriteRegistryItem("Interval_min", interval);

                if (checkBox3D.Checked)
                    wr.WriteRegistryItem("3D", 1);
                else
                    wr.WriteRegistryItem("3D", 0);
                if (checkBox3D.Checked != _save3dsel)
                    _dirty = true;

                // Saved even though the control is hidden, so a valid stored orientation is
                // written back unchanged.
                wr.WriteRegistryItem("Full_Orientation", comboBoxFullScreen.SelectedIndex);
                wr.WriteRegistryItem("TimeMode", comboBoxTimeFormat.SelectedIndex);
                if (comboBoxTimeFormat.SelectedIndex != _saveformatsel)
                    _dirty = true;

            }
			catch
			{
            }

        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not from a finalizer;
			// the base form then releases its controls.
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.labelTimeFormat = new System.Windows.Forms.Label();
            this.comboBoxTimeFormat = new System.Windows.Forms.ComboBox();
            this.labelFullScreen = new System.Windows.Forms.Label();
            this.comboBoxFullScreen = new System.Windows.Forms.ComboBox();
            this.labelInt = new System.Windows.Forms.Label();
            this.comboBoxInterval = new System.Windows.Forms.ComboBox();
            this.labelColor = new System.Windows.Forms.Label();
            this.comboBoxColor = new System.Windows.Forms.ComboBox();
            this.checkBox3D = new System.Windows.Forms.CheckBox();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.labelTimeFormat);
            this.panelWolfDialog.Controls.Add(this.comboBoxTimeFormat);
            this.panelWolfDialog.Controls.Add(this.labelFullScreen);
            this.panelWolfDialog.Controls.Add(this.comboBoxFullScreen);
            this.panelWolfDialog.Controls.Add(this.labelInt);
            this.panelWolfDialog.Controls.Add(this.comboBoxInterval);
            this.panelWolfDialog.Controls.Add(this.labelColor);
            this.panelWolfDialog.Controls.Add(this.comboBoxColor);
            this.panelWolfDialog.Controls.Add(this.checkBox3D);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(226, 270);
            // 
            // labelTimeFormat
            // 
            this.labelTimeFormat.Location = new System.Drawing.Point(3, 127);
            this.labelTimeFormat.Name = "labelTimeFormat";
            this.labelTimeFormat.Size = new System.Drawing.Size(94, 20);
            this.labelTimeFormat.Text = "Time Format:";
            // 
            // comboBoxTimeFormat
            // 
            this.comboBoxTimeFormat.Location = new System.Drawing.Point(3, 147);
            this.comboBoxTimeFormat.Name = "comboBoxTimeFormat";
            this.comboBoxTimeFormat.Size = new System.Drawing.Size(199, 23);
            this.comboBoxTimeFormat.TabIndex = 9;
            // 
            // labelFullScreen
            // 
            this.labelFullScreen.Location = new System.Drawing.Point(3, 178);
            this.labelFullScreen.Name = "labelFullScreen";
            this.labelFullScreen.Size = new System.Drawing.Size(94, 20);
            this.labelFullScreen.Text = "Full Screen:";
            // 
            // comboBoxFullScreen
            // 
            this.comboBoxFullScreen.Location = new System.Drawing.Point(3, 199);
            this.comboBoxFullScreen.Name = "comboBoxFullScreen";
            this.comboBoxFullScreen.Size = new System.Drawing.Size(199, 23);
            this.comboBoxFullScreen.TabIndex = 6;
            // 
            // labelInt
            // 
            this.labelInt.Location = new System.Drawing.Point(3, 79);
            this.labelInt.Name = "labelInt";
            this.labelInt.Size = new System.Drawing.Size(106, 20);
            this.labelInt.Text = "Live Time Scale:";
            // 
            // comboBoxInterval
            // 
            this.comboBoxInterval.Location = new System.Drawing.Point(3, 99);
            this.comboBoxInterval.Name = "comboBoxInterval";
            this.comboBoxInterval.Size = new System.Drawing.Size(199, 23);
            this.comboBoxInterval.TabIndex = 3;
            // 
            // labelColor
            // 
            this.labelColor.Location = new System.Drawing.Point(3, 31);
            this.labelColor.Name = "labelColor";
            this.labelColor.Size = new System.Drawing.Size(50, 20);
            this.labelColor.Text = "Color:";
            // 
            // comboBoxColor
            // 
            this.comboBoxColor.Location = new System.Drawing.Point(3, 51);
            this.comboBoxColor.Name = "comboBoxColor";
            this.comboBoxColor.Size = new System.Drawing.Size(199, 23);
            this.comboBoxColor.TabIndex = 1;
            // 
            // checkBox3D
            // 
            this.checkBox3D.Location = new System.Drawing.Point(4, 8);
            this.checkBox3D.Name = "checkBox3D";
            this.checkBox3D.Size = new System.Drawing.Size(184, 20);
            this.checkBox3D.TabIndex = 0;
            this.checkBox3D.Text = "Display as 3-D";
            // 
            // LiveGraphOptions
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.ClientSize = new System.Drawing.Size(244, 288);
            this.Controls.Add(this.panelWolfDialog);
            this.Name = "LiveGraphOptions";
            this.Text = "LiveGraphOptions";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LiveGraphOptions_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion
	}


}
