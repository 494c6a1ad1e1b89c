using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Control for choosing or generating a log location name
    /// </summary>
    public class AutoNameControl : UserControl, ILocationSelector
    {
        /// <summary>
        /// Mode auto name control can be in
        /// </summary>
        public enum AutoNameModeTypes : int
        {
            /// <summary>
            /// Text preset mode
            /// </summary>
            Text,

            /// <summary>
            /// Date / Time mode
            /// </summary>
            Date
        }

        /// <summary>
        /// State of instructions display
        /// </summary>
        private enum InstructionMode : int
        {
            Initial,
            Error,
            Quick,
            Empty
        }

        /// <summary>
        /// Starts in Initial, so the first layout shows the full instructions.
        /// </summary>
        private InstructionMode _instructionmode = InstructionMode.Initial;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // control's descendents
        private TextBox textBoxName;
        private LinkLabel linkLabelOutdoor;
        private LinkLabel linkLabelTimeStamp;
        private Label labelSupp;

        /// <summary>
        /// Constructor
        /// </summary>
        public AutoNameControl()
        {
            InitializeComponent();
            // The font is replaced after designer setup, so the designer font never applies at run
            // time.
            textBoxName.Font = FontManager.GetScalableFont();
            textBoxName.KeyDown += new KeyEventHandler(textBoxName_KeyDown);
        }

        #region Global

        // selection info messenger
        private LocationSelectionInfo _selectioninfo = new LocationSelectionInfo();
        /// <summary>
        /// Get current selection
        /// </summary>
        public LocationSelectionInfo SelectionInfo { get { return _selectioninfo; } }

        // settings
        private WolfSettings _settings = new WolfSettings();
        /// <summary>
        /// Set Settings
        /// </summary>
        public WolfSettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
                if (_settings != null)
                {
                    _root = _settings.LoggerSettings.RootSitePath;

                    // change the default to be generated as appropriate
                    AutoNameModeTypes mauto = (AutoNameModeTypes)new com.PrineRex.Utilities.WolfRegistry("Logger").GetRegistryItem("autonamemode", 0);
                    if (mauto == AutoNameModeTypes.Text)
                    {
                        string name = _settings.LoggerSettings.LocationName;
                        // GetFileNameWithoutExtension can throw on a path with invalid characters.
                        // In that case a null base name is passed to the sequence generator.
                        try { name = Path.GetFileNameWithoutExtension(name); }
                        catch { name = null; }

                        // Proposes the next unused name in the sequence under the root, based on
                        // the last location's name.
                        string nextname = StringRelated.NextNameInSequence(_root, name);
                        textBoxName.Text = nextname;
                    }

                    if (mauto == AutoNameModeTypes.Date)
                    {
                        // The timestamp also goes through TextChanged, so the location path and
                        // the selection are updated as a result.
                        DoTimeStamp(); // copy current date/time into data source
                    }
                }
            }
        }

        // The application error logger
        private WolfErrorLog _errorlog = null;
        /// <summary>
        /// Set the error logger
        /// </summary>
        public WolfErrorLog ErrorLogger { set { _errorlog = value; } }

        // pointer to main application window (for wolfbar updates)
        private System.Windows.Forms.Form _mainwindowform;
        /// <summary>
        /// Get / Set reference to the parent form
        /// </summary>
        public System.Windows.Forms.Form MainWindowForm { get { return _mainwindowform; } set { _mainwindowform = value; } }

        // wolfbar
        private WolfBar _wolfbar;
        /// <summary>
        /// Set the wolfbar
        /// </summary>
        public WolfBar WolfBar { set { _wolfbar = value; } }

        // pointer to Wolf action processor
        private WolfActionProcessor _wolfactions;
        /// <summary>
        /// Get / Set WolfActionProcessor
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _wolfactions = value;
                // subscribe to interface locking messages from the action processor
                _wolfactions.InterfaceLocked += new InterfaceLockedHandler(_wolfactions_InterfaceLocked);
                _wolfactions.UpdateLocations += new UpdateLocationsEventHandler(_wolfactions_UpdateLocations);
            }
        }

        /// <summary>
        /// This gets fired when external sources announce locations and wish to be selected
        /// This is not relevant to this control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void _wolfactions_UpdateLocations(object sender, EventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// Tells control we are busy so not to change IO requests
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg">Lock state</param>
        protected void _wolfactions_InterfaceLocked(object sender, InterfaceLockedArgs arg)
        {
            // While the action processor is busy, the name and both generator links are disabled
            // so the log target cannot change.
            textBoxName.Enabled = !arg.locked;
            linkLabelOutdoor.Enabled = !arg.locked;
            linkLabelTimeStamp.Enabled = !arg.locked;
        }


        // I don't mind repainting selection, just to keep similar operation to other controls
        /// <summary>
        /// Show which item has the current selection
        /// </summary>
        public void HighlightSelection()
        {
            // do nothing
        }

        // this control can be hidden so that only bar over image shows
        private bool isactive;
        /// <summary>
        /// Get / Set control active state (when hidden the bar over image is active too)
        /// </summary>
        public bool Active
        {
            get { return isactive; }
            set
            {
                isactive = value;
                // DoLayout shows the current mode's instructions before Quick is set. So the Quick
                // text appears only at the next GiveInstructions call.
                if (isactive)
                {
                    Show();
                    DoLayout();
                    _instructionmode = InstructionMode.Quick; // in case it's modified
                }
                else
                {
                    // Inactive only hides the control. Layout and instruction mode are left as
                    // they are.
                    Hide();
                }
            }
        }

        /// <summary>
        /// Force focus
        /// </summary>
        public bool ForceSelect()
        {
            // Focus raises GotFocus synchronously, so the flag is still set when the handler
            // checks it. It is cleared straight afterwards so that a later user tap shows the
            // keyboard.
            _focusbyprogram = true; // code is taking focus, so don't show Vkeyboard
            textBoxName.Focus();
            _focusbyprogram = false;

            // Always reports success, whether or not the focus was actually taken.
            return true;
        }

        /// <summary>
        /// Change the background of the control
        /// </summary>
        public Color ControlBackgroundColor
        {
            set
            {
                BackColor = value;
            }
        }

        // panel on which the control sits
        private Panel _containerpanel = null;
        /// <summary>
        /// Get / Set panel for control
        /// </summary>
        public Panel ContainerPanel
        {
            get
            {
                return _containerpanel;
            }
            set
            {
                _containerpanel = value;
                // The control takes the panel's size before layout, because DoLayout places
                // controls on the panel's client area.
                this.Width = _containerpanel.Width;
                this.Height = _containerpanel.Height;
                DoLayout();
            }
        }

        // format the control space
        private void DoLayout()
        {
            // Requires ContainerPanel to be set. The panel area is split into an 8 by 4 grid: the
            // name on the first row, the two links sharing the next row, and the instructions at
            // double height below.
            LayoutGrid lay2 = new LayoutGrid(_containerpanel.ClientRectangle, 8, 4);
            lay2.CreateLayoutGrid();

            lay2.PositionControl(textBoxName, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            lay2.PositionControl(linkLabelOutdoor, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
            lay2.PositionControl(linkLabelTimeStamp, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
            lay2.PositionControl(labelSupp, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.AutoScale);

            GiveInstructions();
        }

        /// <summary>
        /// Runs on every text change, including text set by code. So the Outdoor and Date/Time
        /// links and the Settings setter all pass through here, and each one records Text mode in
        /// the registry.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            // check validity of string
            if (!FileRelated.IsSafeName(textBoxName.Text.Trim()))
            {
                _instructionmode = InstructionMode.Error;
                GiveInstructions();
                return;
            }

            if (textBoxName.Text.Trim().Length == 0)
            {
                _instructionmode = InstructionMode.Empty;
                GiveInstructions();
                return;
            }

            // Only the two warning modes go back to Quick. Initial stays as it is until Active is
            // set, so the longer first-time hint is not replaced while typing.
            if (_instructionmode == InstructionMode.Empty || _instructionmode == InstructionMode.Error)
            {
                _instructionmode = InstructionMode.Quick; // go back
            }

            labelSupp.ForeColor = Color.Black;
            labelSupp.Text = "";

            // The root is joined with no separator, so RootSitePath must already end in one. For
            // example, root "C:\Logs\" and text " Outdoor Air 2 " give "C:\Logs\Outdoor Air
            // 2.loc".
            string name = _settings.LoggerSettings.RootSitePath + textBoxName.Text.Trim() + ".loc";
            _settings.LoggerSettings.LocationName = name;
            _selectioninfo.Path = name;

            // Typing or editing a name remembers Text mode, so the next Settings assignment
            // proposes a sequenced name instead of a timestamp.
            new com.PrineRex.Utilities.WolfRegistry("Logger").WriteRegistryItem("autonamemode", (int)AutoNameModeTypes.Text);

            GiveInstructions();
        }

        private void linkLabelOutdoor_Click(object sender, EventArgs e)
        {
            // The root is read again on each click, so a RootSitePath changed after Settings was
            // assigned is still used.
            _root = _settings.LoggerSettings.RootSitePath;

            string textname = "Outdoor Air";
            string nextname = StringRelated.NextNameInSequence(_root, textname);
            textBoxName.Text = nextname;

            new com.PrineRex.Utilities.WolfRegistry("Logger").WriteRegistryItem("autonamemode", (int)AutoNameModeTypes.Text);
        }

        private void linkLabelTimeStamp_Click(object sender, EventArgs e)
        {
            DoTimeStamp();
        }

        /// <summary>
        /// Sets the text first, which goes through TextChanged and writes Text mode. It then writes
        /// Date mode afterwards, so Date is what is remembered. Reversing these two steps would
        /// lose the Date mode.
        /// </summary>
        private void DoTimeStamp()
        {
            string name = "Log " + StringRelated.FormatDateTime(DateTime.Now);
            // Colons from the formatted time are replaced, because a colon cannot appear in a
            // Windows file name.
            name = name.Replace(":", "-");

            textBoxName.Text = name;
            new com.PrineRex.Utilities.WolfRegistry("Logger").WriteRegistryItem("autonamemode", (int)AutoNameModeTypes.Date);
        }

        /// <summary>
        /// For invoking listeners of keyboard request
        /// </summary>
        public event KeyboardRequestedHandler KeyboardRequested;
        private bool _focusbyprogram = false;
        private void textBoxName_GotFocus(object sender, EventArgs e)
        {
            // don't show the kbd if we are setting the focus programmatically
            if (!_focusbyprogram)
            {
                // The keyboard is requested only when the user gave focus. Focus set by program
                // sets _focusbyprogram to suppress it.
                if (KeyboardRequested != null)
                {
                    KeyboardRequested(this, new KeyboardRequestedArgs(true)); // show keyboard
                }
            }
        }

        private void textBoxName_LostFocus(object sender, EventArgs e)
        {
            // The hide request is sent whenever focus is lost, even if no show request was sent.
            if (KeyboardRequested != null)
            {
                KeyboardRequested(this, new KeyboardRequestedArgs(false)); // hide keyboard
            }
        }

        /// <summary>
        ///  handler for doing Start Log
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        public delegate void DoStartLogHandler(object sender, EventArgs arg);

        /// <summary>
        /// For invoking start log
        /// </summary>
        public event DoStartLogHandler DoStartLog;

        private void textBoxName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Emptiness is tested before illegal characters here, the reverse of TextChanged.
                // DoStartLog is raised only for a non-empty, safe name, and it is raised with null
                // event args.
                if (textBoxName.Text.Trim().Length > 0)
                {
                    if (!FileRelated.IsSafeName(textBoxName.Text.Trim()))
                    {
                        _instructionmode = InstructionMode.Error;
                        GiveInstructions();
                        return;
                    }

                    // Being in this control implies we are ready to log
                    if (DoStartLog != null)
                    {
                        DoStartLog(this, null);
                    }
                }
                else
                {
                    _instructionmode = InstructionMode.Empty;
                    GiveInstructions();
                }
            }
        }

        // help instructions
        private void GiveInstructions()
        {
            // The modes are exclusive, so at most one branch sets the label. Warnings are shown in
            // red and hints in green.
            if (_instructionmode == InstructionMode.Error)
            {
                labelSupp.Text = "Illegal characters in name, please do not use " + FileRelated.GetBadCharsForDisplay(false);
                labelSupp.Font = FontManager.GetScalableFont();
                labelSupp.ForeColor = Color.Red;
            }

            if (_instructionmode == InstructionMode.Initial)
            {
                labelSupp.Text = "Modify the auto generated name above and press ENTER or click buttons below to start log. Or use the DATE/TIME and OUTDOOR links to generate names.";
                labelSupp.Font = FontManager.GetScalableFont();
                labelSupp.ForeColor = Color.Green;
            }

            if (_instructionmode == InstructionMode.Quick)
            {
                labelSupp.Text = "Press ENTER or button below to start the log.";
                labelSupp.Font = FontManager.GetScalableFont();
                labelSupp.ForeColor = Color.Green;
            }

            if (_instructionmode == InstructionMode.Empty)
            {
                labelSupp.Text = "Enter a log file name.";
                labelSupp.Font = FontManager.GetScalableFont();
                labelSupp.ForeColor = Color.Red;
            }
        }

        private string _root = "";

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.linkLabelOutdoor = new System.Windows.Forms.LinkLabel();
            this.linkLabelTimeStamp = new System.Windows.Forms.LinkLabel();
            this.labelSupp = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(16, 53);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(280, 27);
            this.textBoxName.TabIndex = 0;
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            this.textBoxName.GotFocus += new System.EventHandler(this.textBoxName_GotFocus);
            this.textBoxName.LostFocus += new System.EventHandler(this.textBoxName_LostFocus);
            // 
            // linkLabelOutdoor
            // 
            this.linkLabelOutdoor.Location = new System.Drawing.Point(16, 112);
            this.linkLabelOutdoor.Name = "linkLabelOutdoor";
            this.linkLabelOutdoor.Size = new System.Drawing.Size(127, 42);
            this.linkLabelOutdoor.TabIndex = 2;
            this.linkLabelOutdoor.Text = "Outdoor";
            this.linkLabelOutdoor.Click += new System.EventHandler(this.linkLabelOutdoor_Click);
            // 
            // linkLabelTimeStamp
            // 
            this.linkLabelTimeStamp.Location = new System.Drawing.Point(149, 112);
            this.linkLabelTimeStamp.Name = "linkLabelTimeStamp";
            this.linkLabelTimeStamp.Size = new System.Drawing.Size(127, 42);
            this.linkLabelTimeStamp.TabIndex = 3;
            this.linkLabelTimeStamp.Text = "Date/Time";
            this.linkLabelTimeStamp.Click += new System.EventHandler(this.linkLabelTimeStamp_Click);
            // 
            // labelSupp
            // 
            this.labelSupp.Location = new System.Drawing.Point(19, 156);
            this.labelSupp.Name = "labelSupp";
            this.labelSupp.Size = new System.Drawing.Size(290, 104);
            // 
            // AutoNameControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.labelSupp);
            this.Controls.Add(this.linkLabelTimeStamp);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.linkLabelOutdoor);
            this.Name = "AutoNameControl";
            this.Size = new System.Drawing.Size(331, 492);
            this.ResumeLayout(false);

        }

    }
}
