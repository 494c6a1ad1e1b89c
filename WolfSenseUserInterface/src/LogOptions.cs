/*
 * Shows a dialog that loads logger options from a shared settings object into drop-down lists and
 * writes them back only when OK is pressed. The constructor fills each list in a fixed order, so a
 * list index stands for a setting value, and then selects the index that matches the current
 * settings. The OK handler applies the same mapping in reverse. SetupWolfDialog sizes the form,
 * places its controls with layout grids and creates the caption bar whose input the closing
 * handler later ends. Two links lead further: one to a snapshot key dialog, one to a choice of
 * storage location for logged data.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Dialog for choosing logging options.
	/// </summary>
	public class LogOptions: System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
        /// <summary>
        /// Settings object passed in by the caller. The constructor reads it and buttonOK_Click
        /// changes it in place, so there is no separate copy to commit.
        /// </summary>
        private com.PrineRex.Utilities.WolfSettings _settings;
        /// <summary>
        /// Created in SetupWolfDialog; LogOptions_Closing calls EndInput on it.
        /// </summary>
        private WolfCaptionBar _wolfcaptionbar;
        /// <summary>
        /// May be null, and both link handlers check it before use. Set by the constructor and
        /// replaceable later through the WolfActionProcessor property.
        /// </summary>
        private WolfActionProcessor _processor;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        private Panel panel1;
        private ComboBox comboBoxTrendLogOptions;
        private Label labelTrend;
        private Panel panel2;
        private Button buttonOK;
        private Button buttonCancel;
        private ComboBox comboBoxSnapShotOptions;
        private Label labelSShot;
        private Panel panelWolfDialog;
        private LinkLabel linkLabelAssignSnapKey;
        private Panel panel3;
        private ComboBox comboBoxAutoRunOptions;
        private Label label2;
        private LinkLabel linkLabelMemory;

        /// <summary>
        /// Index 0 means always append and index 1 means prompt; the constructor and buttonOK_Click
        /// both rely on this order.
        /// </summary>
        private ComboBox comboBoxAppendOptions;
        private Label labelSnapAppend;

		public LogOptions(com.PrineRex.Utilities.WolfSettings settings, WolfActionProcessor ap)
		{
            _processor = ap;
            _settings = settings;

			// The controls must exist before SetupWolfDialog lays them out and before items are
			// added below.
			InitializeComponent();

            SetupWolfDialog();

            // Item order fixes the mapping used in both directions: index 0 is instantaneous
            // (LogAverageTrend false) and index 1 is averaging (true). Items are added before
            // SelectedIndex is set, because selecting an index past the item count throws.
            this.comboBoxTrendLogOptions.Items.Add(com.PrineRex.Utilities.GlobalResources.Resource.Lookup("LOGINSTANT", "Log instantaneous readings"));
            this.comboBoxTrendLogOptions.Items.Add(com.PrineRex.Utilities.GlobalResources.Resource.Lookup("AVERAGELOG", "Average over log interval"));
            comboBoxTrendLogOptions.DropDownStyle = ComboBoxStyle.DropDownList;


            // Indexes 0 to 3 map to 0, 5, 10 and 15 seconds in AverageSnapShot_Secs.
            this.comboBoxSnapShotOptions.Items.Add(com.PrineRex.Utilities.GlobalResources.Resource.Lookup("LOGINSTANT", "Log instantaneous readings"));
            this.comboBoxSnapShotOptions.Items.Add(com.PrineRex.Utilities.GlobalResources.Resource.Lookup("LOG5SEC", "Log 5-second average"));
            this.comboBoxSnapShotOptions.Items.Add(com.PrineRex.Utilities.GlobalResources.Resource.Lookup("LOG10SEC", "Log 10-second average"));
            this.comboBoxSnapShotOptions.Items.Add(com.PrineRex.Utilities.GlobalResources.Resource.Lookup("LOG15SEC", "Log 15-second average"));
            comboBoxSnapShotOptions.DropDownStyle = ComboBoxStyle.DropDownList;

            this.comboBoxAutoRunOptions.Items.Add(com.PrineRex.Utilities.GlobalResources.Resource.Lookup("LOGINSTANT", "Log instantaneous readings"));
            this.comboBoxAutoRunOptions.Items.Add(com.PrineRex.Utilities.GlobalResources.Resource.Lookup("AVERAGELOG", "Average over log interval"));
            this.comboBoxAutoRunOptions.DropDownStyle = ComboBoxStyle.DropDownList;

            if (_settings.LoggerSettings.LogAverageTrend == true)
                this.comboBoxTrendLogOptions.SelectedIndex = 1;
            else
                this.comboBoxTrendLogOptions.SelectedIndex = 0;

            if (_settings.LoggerSettings.LogAverageAuto == true)
                this.comboBoxAutoRunOptions.SelectedIndex = 1;
            else
                this.comboBoxAutoRunOptions.SelectedIndex = 0;


            // Each test is separate, and one matches only for zero or below, 5, 10 or 15. For
            // example, 10 selects index 2. A value such as 7 matches none and leaves the list with
            // no selection (index -1), and buttonOK_Click then keeps AverageSnapShot_Secs as it
            // was.
            int Avg = _settings.LoggerSettings.AverageSnapShot_Secs;
            if (Avg <= 0)
                this.comboBoxSnapShotOptions.SelectedIndex = 0;
            if (Avg == 5)
                this.comboBoxSnapShotOptions.SelectedIndex = 1;
            if (Avg == 10)
                this.comboBoxSnapShotOptions.SelectedIndex = 2;
            if (Avg == 15)
                this.comboBoxSnapShotOptions.SelectedIndex = 3;

            // These two entries are literal text rather than resource lookups.
            this.comboBoxAppendOptions.Items.Add("Always Append File");
            this.comboBoxAppendOptions.Items.Add("Prompt for Action");
            this.comboBoxAppendOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            // Prompt is the default, and it is replaced with index 0 only when
            // AlwaysAppendSnapShot is set.
            this.comboBoxAppendOptions.SelectedIndex = 1;
            if (_settings.LoggerSettings.AlwaysAppendSnapShot)
                this.comboBoxAppendOptions.SelectedIndex = 0;

            // Without this capability the three averaging lists are disabled while the append list
            // stays enabled. buttonOK_Click still reads all four lists, so the disabled ones write
            // back the values they were loaded with.
            if (!com.PrineRex.Utilities.PlatformCapabilities.LogOptionsAllowed)
            {
                this.comboBoxAutoRunOptions.Enabled = false;
                this.comboBoxSnapShotOptions.Enabled = false;
                this.comboBoxTrendLogOptions.Enabled = false;

            }
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
            // Setting DialogResult on a modal form closes it. Nothing in _settings has been
            // changed at this point, so Cancel discards every choice.
            DialogResult = DialogResult.Cancel;

		}

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // first, trend average
            int index = this.comboBoxTrendLogOptions.SelectedIndex;
            if (index == 0)
                _settings.LoggerSettings.LogAverageTrend= false;
            if (index == 1)
                _settings.LoggerSettings.LogAverageTrend = true;
            index = this.comboBoxAutoRunOptions.SelectedIndex;
            if (index == 0)
                _settings.LoggerSettings.LogAverageAuto= false;
            if (index == 1)
                _settings.LoggerSettings.LogAverageAuto = true;
            // Reverse of the constructor's mapping: index 2 writes 10 seconds. Index -1 matches no
            // branch and keeps the old value, and the same holds for the two lists above.
            index = this.comboBoxSnapShotOptions.SelectedIndex;
            if (index == 0)
                _settings.LoggerSettings.AverageSnapShot_Secs = 0;
            if (index == 1)
                _settings.LoggerSettings.AverageSnapShot_Secs = 5;
            if (index == 2)
                _settings.LoggerSettings.AverageSnapShot_Secs = 10;
            if (index == 3)
                _settings.LoggerSettings.AverageSnapShot_Secs = 15;

            // Any index other than 0, including -1, turns appending off.
            if (this.comboBoxAppendOptions.SelectedIndex == 0)
                _settings.LoggerSettings.AlwaysAppendSnapShot = true;
            else
                _settings.LoggerSettings.AlwaysAppendSnapShot = false;

            // Closes the dialog with OK. All four settings have already been written, so the
            // caller receives _settings updated.
            DialogResult = DialogResult.OK;
        }

        private void LogOptions_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, whether from OK, Cancel or the Yes result set by the memory
            // link.
            this._wolfcaptionbar.EndInput();
        }

        /// <summary>
        /// Sizes and styles the form, then lays out its controls. The outer grid first receives the
        /// button row (memory link, Cancel, OK). After CreateLayoutGrid, panels 1, 3 and 2 are
        /// positioned from the top, with panel 2 at triple height. Each panel then gets its own
        /// grid, where a label sits on one row and its list on the next.
        /// </summary>
        public void SetupWolfDialog()
        {

            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);

            WolfFormStyles.SetStyle(this);
            this._wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, false, WolfCaptionBar.ButtonType.None);
            WolfFormStyles.SetButtonText(this.buttonOK, WolfFormStyles.ButtonText.Ok, false);
            WolfFormStyles.SetButtonText(this.buttonCancel, WolfFormStyles.ButtonText.Cancel, false);

            LayoutGrid lg = new LayoutGrid(this, this.panelWolfDialog, 5, 1);
            // The memory link is hidden only while it is added to the button row, and is shown
            // again straight after.
            linkLabelMemory.Visible = false;
            lg.Buttons.AddButton(linkLabelMemory);
            linkLabelMemory.Visible = true;
            lg.Buttons.AddButton(this.buttonCancel);
            lg.Buttons.AddButton(this.buttonOK);
            lg.CreateLayoutGrid();

            lg.PositionControl(this.panel1, LayoutGrid.RowMode.StartRow);
            lg.PositionControl(this.panel3, LayoutGrid.RowMode.NewRow);
            lg.PositionControl(this.panel2, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.Normal);



            // Panel 1 Trend Logs
            LayoutGrid lgP1 = new LayoutGrid(this, this.panel1, 3, 1);
            lgP1.CreateLayoutGrid();
            lgP1.PositionControl(this.labelTrend, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Left);
            lgP1.PositionControl(this.comboBoxTrendLogOptions, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Left);

            // Panel 3 Auto Run Logs
            LayoutGrid lgP3 = new LayoutGrid(this, this.panel3, 3, 1);
            lgP3.CreateLayoutGrid();
            lgP3.PositionControl(this.label2, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Left);
            lgP3.PositionControl(this.comboBoxAutoRunOptions, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);


            // Panel 2 Snapshot Logs
            LayoutGrid lgP2 = new LayoutGrid(this, this.panel2, 6, 1);
            lgP2.CreateLayoutGrid();
            lgP2.PositionControl(this.labelSShot, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Left);
            lgP2.PositionControl(this.comboBoxSnapShotOptions, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Left);
            lgP2.PositionControl(this.labelSnapAppend, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Left); 
            lgP2.PositionControl(this.comboBoxAppendOptions, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Left); 
            lgP2.PositionControl(this.linkLabelAssignSnapKey, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Four, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Left);
        }

        /// <summary>
        /// Opens the snapshot key dialog on the same processor and settings. Only an OK result, and
        /// only when a processor is present, sends the logger command setsnapshotkey. Its result
        /// never closes this dialog.
        /// </summary>
        private void linkLabelAssignSnapKey_Click(object sender, EventArgs e)
        {
            LogOptionsSnapShotKey lo = new LogOptionsSnapShotKey(this._processor, this._settings);
            DialogResult dr = lo.ShowDialog();

            if (dr == DialogResult.OK )
            {
                if( this._processor != null )
                    this._processor.Execute("logger", "setsnapshotkey", null, null);
            }
        }

        /// <summary>
        /// This will be set if this dialog has been called 
        /// through the action processor.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            // Write-only. It replaces the processor given to the constructor, so the later value
            // is the one both link handlers use.
            set
            {
                this._processor = value;
            }
        }

        /// <summary>
        /// Offers a choice of storage location only when a processor exists and more than one
        /// location is available. Otherwise the fixed-memory notice at the end is shown.
        /// </summary>
        private void linkLabelMemory_Click(object sender, EventArgs e)
        {
            string info = "Memory settings are fixed for this device. Please contact PrineRex Sales for information about upgrading or adding additional memory.";
            if ( this._processor != null )
            {
                com.PrineRex.Utilities.MemoryManager mm = new com.PrineRex.Utilities.MemoryManager(this._processor.WolfSettings);
                string[] available = mm.WhatsAvailable();
                string message = "";
                string orig = "";
                string choice = "";
                // The current location is moved to the front so that the list's default index 0 is
                // the one in use. For example, with locations A and B and a root folder containing
                // B, the list becomes B, A.
                ArrayList additions = new ArrayList();
                if (available.Length > 1)
                {
                    orig = mm.RootSiteFolder;

                    foreach (string an in available)
                    {
                        // Matching is by substring: an entry counts as current when the root
                        // folder text contains it.
                        if (orig.IndexOf(an) < 0)
                            additions.Add(an);
                        else
                            additions.Insert(0, an);
                    }
                    if (additions.Count > 1)
                    {
                        string[] addstr = com.PrineRex.Utilities.StringRelated.ArrayListToStringArray(additions);

                        int i = com.PrineRex.WolfSenseUserInterface.WolfMessageBox.DisplayGenericCombo(this, "Please select a memory location to store logged data.", WolfMessageBox.GenericCaptions.Selection, addstr, 0);

                        // A negative result returns without any further message.
                        if (i >= 0)
                        {
                            choice = addstr[i];
                            // Picking the entry already contained in the current root folder
                            // changes nothing.
                            if (orig.IndexOf(choice) >= 0)
                            {
                                WolfMessageBox.DisplayMessage(this, "No changes to logger memory were made.", "Memory", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                                return;
                            }
                            else
                            {
                                // Folder appended to the chosen location. The same text is passed
                                // to ChangeMemoryLocation below, written as a verbatim string.
                                string newmemloc = choice + "WolfSense\\";
                                message = "You are currently logging data to '" + orig + "', are you sure you want to switch to '" + newmemloc + "'?";

                                if (System.Windows.Forms.DialogResult.Yes == WolfMessageBox.DisplayMessage(this, message, "Memory", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                                {
                                    // The change is made as soon as the user confirms, before the
                                    // restart question, so answering No still keeps the new
                                    // location.
                                    mm.ChangeMemoryLocation(choice + @"WolfSense\");
                                    if (System.Windows.Forms.DialogResult.Yes == WolfMessageBox.DisplayMessage(this, "Logger storage changed to '" + newmemloc + "'. You need to restart the program for these changes to take effect. Restart now?", "Memory", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
                                    {
                                        // Yes is distinct from OK and Cancel, which lets the
                                        // caller recognise a restart request. Setting it closes a
                                        // modal form.
                                        this.DialogResult = DialogResult.Yes;
                                    }
                                }
                            }
                            return;
                        }
                        return;
                    }
                }
            }
            // Reached when there is no processor or only one location is available.
            WolfMessageBox.DisplayMessage(this, info, "Memory", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
        }




		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's components container is disposed here, and base.Dispose runs on
			// both paths.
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxTrendLogOptions = new System.Windows.Forms.ComboBox();
            this.labelTrend = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelSnapAppend = new System.Windows.Forms.Label();
            this.comboBoxAppendOptions = new System.Windows.Forms.ComboBox();
            this.linkLabelAssignSnapKey = new System.Windows.Forms.LinkLabel();
            this.labelSShot = new System.Windows.Forms.Label();
            this.comboBoxSnapShotOptions = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.linkLabelMemory = new System.Windows.Forms.LinkLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.comboBoxAutoRunOptions = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelWolfDialog.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxTrendLogOptions);
            this.panel1.Controls.Add(this.labelTrend);
            this.panel1.Location = new System.Drawing.Point(5, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(226, 52);
            // 
            // comboBoxTrendLogOptions
            // 
            this.comboBoxTrendLogOptions.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.comboBoxTrendLogOptions.Location = new System.Drawing.Point(17, 24);
            this.comboBoxTrendLogOptions.Name = "comboBoxTrendLogOptions";
            this.comboBoxTrendLogOptions.Size = new System.Drawing.Size(192, 21);
            this.comboBoxTrendLogOptions.TabIndex = 1;
            // 
            // labelTrend
            // 
            this.labelTrend.Location = new System.Drawing.Point(4, 4);
            this.labelTrend.Name = "labelTrend";
            this.labelTrend.Size = new System.Drawing.Size(163, 20);
            this.labelTrend.Text = "Trend Logs";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelSnapAppend);
            this.panel2.Controls.Add(this.comboBoxAppendOptions);
            this.panel2.Controls.Add(this.linkLabelAssignSnapKey);
            this.panel2.Controls.Add(this.labelSShot);
            this.panel2.Controls.Add(this.comboBoxSnapShotOptions);
            this.panel2.Location = new System.Drawing.Point(6, 111);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(225, 123);
            // 
            // labelSnapAppend
            // 
            this.labelSnapAppend.Location = new System.Drawing.Point(16, 50);
            this.labelSnapAppend.Name = "labelSnapAppend";
            this.labelSnapAppend.Size = new System.Drawing.Size(206, 20);
            this.labelSnapAppend.Text = "If Location Files Contain Data:";
            // 
            // comboBoxAppendOptions
            // 
            this.comboBoxAppendOptions.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.comboBoxAppendOptions.Location = new System.Drawing.Point(16, 72);
            this.comboBoxAppendOptions.Name = "comboBoxAppendOptions";
            this.comboBoxAppendOptions.Size = new System.Drawing.Size(192, 21);
            this.comboBoxAppendOptions.TabIndex = 7;
            // 
            // linkLabelAssignSnapKey
            // 
            this.linkLabelAssignSnapKey.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelAssignSnapKey.Location = new System.Drawing.Point(18, 99);
            this.linkLabelAssignSnapKey.Name = "linkLabelAssignSnapKey";
            this.linkLabelAssignSnapKey.Size = new System.Drawing.Size(194, 17);
            this.linkLabelAssignSnapKey.TabIndex = 5;
            this.linkLabelAssignSnapKey.Text = "Advanced Snap Shot Options";
            this.linkLabelAssignSnapKey.Click += new System.EventHandler(this.linkLabelAssignSnapKey_Click);
            // 
            // labelSShot
            // 
            this.labelSShot.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.labelSShot.Location = new System.Drawing.Point(3, 5);
            this.labelSShot.Name = "labelSShot";
            this.labelSShot.Size = new System.Drawing.Size(163, 16);
            this.labelSShot.Text = "Snap-Shot Logs";
            // 
            // comboBoxSnapShotOptions
            // 
            this.comboBoxSnapShotOptions.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.comboBoxSnapShotOptions.Location = new System.Drawing.Point(16, 24);
            this.comboBoxSnapShotOptions.Name = "comboBoxSnapShotOptions";
            this.comboBoxSnapShotOptions.Size = new System.Drawing.Size(192, 21);
            this.comboBoxSnapShotOptions.TabIndex = 2;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(164, 244);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(67, 37);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(91, 244);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(67, 37);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelMemory);
            this.panelWolfDialog.Controls.Add(this.panel3);
            this.panelWolfDialog.Controls.Add(this.panel1);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.panel2);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(257, 290);
            // 
            // linkLabelMemory
            // 
            this.linkLabelMemory.Location = new System.Drawing.Point(9, 252);
            this.linkLabelMemory.Name = "linkLabelMemory";
            this.linkLabelMemory.Size = new System.Drawing.Size(66, 20);
            this.linkLabelMemory.TabIndex = 5;
            this.linkLabelMemory.Text = "Memory";
            this.linkLabelMemory.Click += new System.EventHandler(this.linkLabelMemory_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.comboBoxAutoRunOptions);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Location = new System.Drawing.Point(5, 56);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(226, 51);
            // 
            // comboBoxAutoRunOptions
            // 
            this.comboBoxAutoRunOptions.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.comboBoxAutoRunOptions.Location = new System.Drawing.Point(17, 24);
            this.comboBoxAutoRunOptions.Name = "comboBoxAutoRunOptions";
            this.comboBoxAutoRunOptions.Size = new System.Drawing.Size(192, 21);
            this.comboBoxAutoRunOptions.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(163, 20);
            this.label2.Text = "Auto Run Logs";
            // 
            // LogOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(267, 304);
            this.Controls.Add(this.panelWolfDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogOptions";
            this.Text = "Log Options";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LogOptions_Closing);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelWolfDialog.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
