/*
 * Shows a snap-shot log key setup dialog. It loads the current logger settings and the DSII
 * registry flag into the controls, then fills the combo with options that depend on the platform.
 * It records which logger key each combo index stands for. On OK it writes the checkboxes back to
 * the settings, writes the DSII log-button flag to the registry and to the action processor, and
 * maps the chosen combo index back to a logger key. SetupWolfDialog must run after
 * InitializeComponent, because it arranges the designer controls and adds the DSII checkbox, which
 * is built in code.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class LogOptionsSnapShotKey : Form, IWolfDialog, IActionDialog
    {
        /// <summary>
        /// Lets the processor be swapped after construction; buttonOK_Click pushes the DSII
        /// log-button state to it only when it is not null.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor { set { _actionprocessor = value; } }

        public LogOptionsSnapShotKey(WolfActionProcessor ap, WolfSettings settings)
        {
            _actionprocessor = ap;
            _settings = settings;

            InitializeComponent();

            SetupWolfDialog();
            // Any positive delay counts as checked; on OK the delay is stored back as exactly 5 or
            // 0 seconds, so a stored value of, say, 10 becomes 5 after OK.
            checkBoxDelaySnap.Checked = _settings.LoggerSettings.DelaySnapShot_Secs > 0;
            checkBoxIncludeIcon.Checked = _settings.LoggerSettings.IncludeSnapShotIcon;
            checkBoxQuickFeedback.Checked = _settings.LoggerSettings.QuickFeedBack;
            _dsiisnapenabled.Checked = new WolfRegistry("DSII").GetRegistryBool("logbuttonenabled", false);
            // Index to select when the combo is filled; it stays 0 ("Disabled") unless a platform
            // branch finds its option in the saved state, and a later match replaces an earlier
            // one.
            int selidx = 0;

            int i = comboBoxOptions.Items.Add("Disabled");
            // Index 0 is always "Disabled" and maps to None, so the first platform option added
            // gets index 1.
            _combolookup.Add(i, WolfLoggerSettings.SnapShotLogKey.None);
            if(WolfSensePlatform.IsAnders() || WolfSensePlatform.IsFT4())
            {
                // ANDERS is different in regards to the Snap-Shot log key since we need to enable it in the registry
                // so that both this app and the dataleash knows that the log button is enabled.
                comboBoxOptions.Visible = true;
                this.multiPlatformTextDisplayInstructions.Text = "When a DSII probe is connected, you can use the LOG button on the probe to initiate a Snap Shot Log.";
                // This item gets no entry in _combolookup; on these platforms buttonOK_Click reads
                // only whether the index is above 0.
                i = comboBoxOptions.Items.Add("Enable DSII Log Button");
                WolfRegistry wolreg = new WolfRegistry("DSII");
                // The preselection here comes from the registry flag, not from the saved
                // SnapShotKey.
                if(wolreg.GetRegistryBool("logbuttonenabled", false))
                    selidx = i;
            };
            if (WolfSensePlatform.Platform == Platform.RECON)
            {
                this.multiPlatformTextDisplayInstructions.Text = "You can enable the hardware ENTER button to be used to initiate Snap-Shot logs from the Live Readings screen. See Help for more info.";
                i = comboBoxOptions.Items.Add("Enable Enter Button");
                _combolookup.Add(i, WolfLoggerSettings.SnapShotLogKey.EnterButton);
                if (_settings.LoggerSettings.SnapShotKey == WolfLoggerSettings.SnapShotLogKey.EnterButton)
                    selidx = i;
            }
            if(WolfSensePlatform.Platform == Platform.PC || WolfSensePlatform.Platform == Platform.Desktop)
            {
                this.multiPlatformTextDisplayInstructions.Text = "Select a key on the Laptop keyboard which you will use to initiate SnapShot logs. For Tablet PC's we recommend using the SnapShot icon option.";
                // On PC the options land at indexes 1 (Enter) and 2 (Space), each mapped to its
                // key in _combolookup.
                i = comboBoxOptions.Items.Add("Enter Key");
                _combolookup.Add(i, WolfLoggerSettings.SnapShotLogKey.EnterButton);
                if (_settings.LoggerSettings.SnapShotKey == WolfLoggerSettings.SnapShotLogKey.EnterButton)
                    selidx = i;
                i = comboBoxOptions.Items.Add("Space Bar");
                _combolookup.Add(i, WolfLoggerSettings.SnapShotLogKey.SpaceBar);
                if (_settings.LoggerSettings.SnapShotKey == WolfLoggerSettings.SnapShotLogKey.SpaceBar)
                    selidx = i;
                // For the laptop we ALSO include the DSII Log Button if there is a DSII..

                WolfRegistry wolreg = new WolfRegistry("DSII");
                // Repeats the registry read done earlier in the constructor.
                this._dsiisnapenabled.Checked = wolreg.GetRegistryBool("logbuttonenabled", false);
            }
            // Selecting before switching to DropDownList; the list style keeps the user to the
            // added items, so the index always has a known meaning.
            comboBoxOptions.SelectedIndex = selidx;
            comboBoxOptions.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Styles the form, builds the caption bar and arranges the controls on a LayoutGrid. The
        /// OK and Cancel buttons are registered before CreateLayoutGrid, and the other controls are
        /// then placed row by row in the order of the PositionControl calls.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.None);
            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
            WolfFormStyles.SetButtonText(linkLabelHelp, WolfFormStyles.ButtonText.Help, false);

            LayoutGrid layout = new LayoutGrid(this, panelWolfDialog, 12, 1);
            layout.Buttons.AddButton(buttonCancel);
            layout.Buttons.AddButton(buttonOK);

            layout.CreateLayoutGrid();

            layout.PositionControl(this.multiPlatformTextDisplayInstructions, LayoutGrid.RowMode.StartRow,
                LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.Normal);
            layout.PositionControl(this.comboBoxOptions, LayoutGrid.RowMode.NewRow,
                LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            // SkipRow leaves a blank row between the combo and the checkboxes.
            layout.PositionControl(this.checkBoxQuickFeedback, LayoutGrid.RowMode.SkipRow);

            layout.PositionControl(this.checkBoxIncludeIcon, LayoutGrid.RowMode.NewRow);
            layout.PositionControl(checkBoxDelaySnap, LayoutGrid.RowMode.NewRow);
            // The DSII checkbox is not among the designer controls, so its look is set here and it
            // is added to the panel before the grid positions it; the grid replaces the fixed
            // location.
            _dsiisnapenabled.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            _dsiisnapenabled.Location = new System.Drawing.Point(12, 141);
            _dsiisnapenabled.Name = "checkBoxDSIISNap";
            _dsiisnapenabled.Size = new System.Drawing.Size(205, 17);
            _dsiisnapenabled.Text = "Enable DSII Log Button.";
            this.panelWolfDialog.Controls.Add(_dsiisnapenabled);
            layout.PositionControl(_dsiisnapenabled, LayoutGrid.RowMode.NewRow);
            layout.PositionControl(this.linkLabelHelp, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal,
                LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Right);

        }

        /// <summary>
        /// Copies the checkbox states into the shared settings object before deciding the dialog
        /// result, so those changes are made whether the result ends up OK or Cancel.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            _settings.LoggerSettings.IncludeSnapShotIcon = this.checkBoxIncludeIcon.Checked;
            _settings.LoggerSettings.QuickFeedBack = this.checkBoxQuickFeedback.Checked;
            if (this.checkBoxDelaySnap.Checked)
                _settings.LoggerSettings.DelaySnapShot_Secs = 5;
            else
                _settings.LoggerSettings.DelaySnapShot_Secs = 0;
            int idx = this.comboBoxOptions.SelectedIndex;
            WolfRegistry wolreg = new WolfRegistry("DSII");
            // The checkbox value is written first for every platform. On Anders/FT4 it is then
            // overwritten below by the combo choice.
            wolreg.WriteRegistryItem("logbuttonenabled", _dsiisnapenabled.Checked);
            if (_actionprocessor != null)
                _actionprocessor.DSIILogButtonEnabled = _dsiisnapenabled.Checked;
            // Here any option other than "Disabled" (index > 0) turns the DSII log button on,
            // replacing the checkbox value just written.
            if (WolfSensePlatform.IsAnders() || WolfSensePlatform.IsFT4() )
            {
                bool enabled = idx > 0;
                wolreg.WriteRegistryItem("logbuttonenabled", enabled);
                if(_actionprocessor != null)
                    _actionprocessor.DSIILogButtonEnabled = enabled;
            }
            else
            {
                // Indexes are present only for None and for the Enter and Space keys, so a
                // selection without an entry keeps the previous SnapShotKey.
                if (_combolookup.Contains(idx))
                {
                    WolfLoggerSettings.SnapShotLogKey logKey = (WolfLoggerSettings.SnapShotLogKey)_combolookup[idx];
                    _settings.LoggerSettings.SnapShotKey = logKey;
                    this.DialogResult = DialogResult.OK;
                    return;
                }
            }
            // Reached on Anders/FT4 and whenever the selected index has no lookup entry, after the
            // registry and settings writes above have already happened.
            this.DialogResult = DialogResult.Cancel;
        }

        private void linkLabelHelp_Click(object sender, EventArgs e)
        {
            // Starts with the DSII text on the probe platforms; RECON replaces any text with the
            // ENTER-button text, and every platform then gets the icon note added.
            string str = "";
            if( (WolfSensePlatform.Platform == Platform.ACP) ||
                (WolfSensePlatform.Platform == Platform.ALP) ||
                (WolfSensePlatform.Platform == Platform.ANDERS) ||
                (WolfSensePlatform.Platform == Platform.ANDERS2) ||
                (WolfSensePlatform.Platform == Platform.FT4))
                str += "The LOG button on the DSII probe can be used to initiate a Snap Shot Log as long as a valid location file has been selected. The LED on the DSII Probe will rapidly flash when the LOG is completed. If it does not flash, then an error has likely occurred and you will need to check the screen on your data logger. ";
            if(WolfSensePlatform.Platform == Platform.RECON)
                str = "The ENTER button is the Black button in the center of Scroll Pad on the front of SoMo and most Windows Mobile units. On the TDS Recon, the ENTER button depicts a Left facing arrow with a right angle similar to the standard image used on most keyboards.";
            str += "\r\nThe option to 'Include SnapShot icon on Menu' will add the SnapShot icon to the Menu bar for quick access to SnapShot logging. By default the SnapShot log icon will be added at the beginning of the menu items.";
            Help.ShowHelpText(str, this);
        }

        #region Variables
        WolfSettings _settings;
        WolfActionProcessor _actionprocessor;
        WolfCaptionBar _wolfcaptionbar;
        /// <summary>
        /// Keys are combo indexes (int) and values are boxed SnapShotLogKey values, filled only in
        /// the constructor.
        /// </summary>
        Hashtable _combolookup = new Hashtable();
        /// <summary>
        /// Created with the form and added to the panel by SetupWolfDialog, so it is present on
        /// every platform.
        /// </summary>
        CheckBox _dsiisnapenabled = new CheckBox();
        #endregion
    }
}
