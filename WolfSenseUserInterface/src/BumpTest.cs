/*
 * Runs a modal bump-test dialog for one probe sensor. It lists the attached probes, then the
 * bump-testable calibration parameters of the chosen probe, then the LOW or HIGH point to test,
 * and then polls the live reading of the matching data channel. Control moves through timers and
 * selection events rather than direct calls: the constructor starts timerInit, filling
 * comboBoxProbes fires the probe handler, that handler starts timerSelectProbe to run
 * DisplayParameters, and its first parameter selection fills the point list and enables
 * buttonTest. Device requests go through the core processor's SafeFunctionCall, and a unit change
 * made when the test starts is undone by Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using com.PrineRex.Utilities;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// State passes between handlers through fields. The probe handler sets _id, the test button
    /// sets _channel, _sensornum and the unit fields, and the polling timer and Cancel read them
    /// back.
    /// </summary>
    public class BumpTest : Form, IWolfDialog, IActionDialog
    {
        /// <summary>
        /// These values are also the integer Value of the items in comboBoxPointToTest, so LOW is 0
        /// and HIGH is 1 when buttonTest_Click compares them.
        /// </summary>
        enum BumpType
        {
            LOW,
            HIGH,
        };

        WolfActionProcessor _actionprocessor;
        WolfCaptionBar _wolfcaptionbar;

        bool _inselectstate = true;
        Point _saveLabelInfo = Point.Empty;
        /// <summary>
        /// Set while the probe list is cleared or filled. Clearing a list that has a selection
        /// fires SelectedIndexChanged with index -1, and the handler would then index _probeinfo
        /// with it.
        /// </summary>
        bool _sellock = false;

        /// <summary>
        /// Same order as the comboBoxProbes items, so a combo index is also an index into this
        /// array.
        /// </summary>
        ProbeInfo[] _probeinfo;
        ProbeInfo _selectedprobeinfo;
        /// <summary>
        /// Kept parallel to the comboBoxParameter items. DisplayParameters clears both together and
        /// appends to both together, so the combo's SelectedIndex indexes this list.
        /// </summary>
        List<CalibrationParameterItemDecode> _parameterdecode = new List<CalibrationParameterItemDecode>();

        double _BumpThreshold = 0.0;

        string _bumptesttext = "";
        BumpType _BumpTestType;
        string _unitsym = "";
        /// <summary>
        /// These hold the parameter under test and the chosen probe. _channel stays -1 until a data
        /// channel matching probe and sensor is found.
        /// </summary>
        int _sensornum = -1;
        int _unitnum = -1;
        int _id = -1;
        int _channel = -1;
        /// <summary>
        /// Holds a unit code, not a channel. It is the channel's unit before the test switched it,
        /// or -1 when no switch was made, and buttonCancel_Click checks for that -1.
        /// </summary>
        int _originalchannel = -1;

        System.ComponentModel.IContainer components = null;
        Panel panelWolfDialog;
        Button buttonCancel;
        Button buttonTest;
        Label labelInfo;
        Label labelInstruct1;
        Label labelInstruct2;
        ComboBox comboBoxParameter;
        System.Windows.Forms.Timer timerInit;
        ComboBox comboBoxProbes;
        System.Windows.Forms.Timer timerSelectProbe;
        ComboBox comboBoxPointToTest;
        Button buttonHelp;
        System.Windows.Forms.Timer timerStartTest;

        #region Constructor

        /// <summary>
        /// The order matters. SetupWolfDialog records _saveLabelInfo, and SetControls(true, ...)
        /// moves labelInfo back to that spot, so the setup must come first. Enabling timerInit
        /// defers the probe query to the first tick on the message loop, after the constructor has
        /// returned and "Initializing..." can show.
        /// </summary>
        public BumpTest(WolfActionProcessor ap)
        {
            _actionprocessor = ap;
            InitializeComponent();
            SetupWolfDialog();
            comboBoxParameter.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxPointToTest.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxProbes.DropDownStyle = ComboBoxStyle.DropDownList;
            SetControls(true, false);
            labelInfo.Text = "";
            labelInstruct1.Text = "Initializing...";
            labelInstruct2.Text = "";
            timerInit.Enabled = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Setter only; it replaces the processor that every later request in this dialog goes
        /// through.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor { set { _actionprocessor = value; } }

        #endregion

        #region Public Functions

        /// <summary>
        /// Applies the shared form styles, then lays out the buttons and the remaining controls top
        /// to bottom in grid rows. labelInfo gets a triple-height row so multi-line status and
        /// reading text fits.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.None);

            WolfFormStyles.SetButtonText(buttonTest, WolfFormStyles.ButtonText.Next, false);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
            WolfFormStyles.SetButtonText(buttonHelp, WolfFormStyles.ButtonText.Help, false);

            LayoutGrid grid = new LayoutGrid(this, panelWolfDialog, 10, 4);
            grid.Buttons.AddButton(buttonHelp);
            grid.Buttons.AddButton(buttonCancel);
            grid.Buttons.AddButton(buttonTest, 100);
            grid.CreateLayoutGrid();
            buttonTest.BackColor = System.Drawing.Color.Green;

            grid.PositionControl(labelInstruct1, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            grid.PositionControl(comboBoxProbes, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            grid.PositionControl(comboBoxParameter, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            grid.PositionControl(labelInstruct2, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            grid.PositionControl(comboBoxPointToTest, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            grid.PositionControl(labelInfo, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.AutoScale);

            // remember where the info label belongs in setup mode.
            _saveLabelInfo = labelInfo.Location;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// With insetup true the selection screen shows, and en decides both whether the three
        /// combo boxes are visible and whether buttonTest is enabled. With insetup false the test
        /// screen shows: all selection controls are hidden and labelInfo moves up to
        /// labelInstruct1's place. In that mode en is ignored and buttonTest keeps its current
        /// state.
        /// </summary>
        void SetControls(bool insetup, bool en)
        {
            if (insetup)
            {
                labelInfo.Location = _saveLabelInfo;
                buttonTest.Enabled = en;
                comboBoxParameter.Visible = en;
                comboBoxProbes.Visible = en;
                comboBoxPointToTest.Visible = en;
                labelInstruct1.Visible = true;
                labelInstruct2.Visible = true;
            }
            else
            {
                labelInfo.Location = labelInstruct1.Location;
                comboBoxParameter.Visible = false;
                labelInstruct1.Visible = false;
                labelInstruct2.Visible = false;
                comboBoxProbes.Visible = false;
                comboBoxPointToTest.Visible = false;
            }
        }

        #endregion

        #region Private Event Functions

        /// <summary>
        /// The form has no control box, so this is the only way to leave while a test runs. Polling
        /// stops first so that no further GetValue request follows the close.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            timerStartTest.Enabled = false;
            // A channel switched to the calibration unit for the test gets its own unit back.
            if (_originalchannel >= 0)
            {
                Parameters parms = new Parameters();
                parms.Add("probeid", this._id);
                parms.Add("channel", this._channel);
                parms.Add("unit", this._originalchannel);
                _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", parms);
            }
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// A one-shot tick, since the timer disables itself first. If GetStatus fails, nothing
        /// further is shown and labelInstruct1 keeps "Initializing...".
        /// </summary>
        private void timerInit_Tick(object sender, EventArgs e)
        {
            timerInit.Enabled = false;
            _sellock = true;
            comboBoxProbes.Items.Clear();
            _sellock = false;

            string request = Function.Encode("Probe", "GetStatus");
            Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(request);
            if (response.IsOK)
            {
                ProbeStatusDecode psd = new ProbeStatusDecode(response.StructuredData);
                // Check for probes that are still initializing.
                if (psd.AllProbesReady == false)
                {
                    labelInfo.ForeColor = System.Drawing.Color.Red;
                    labelInfo.Text = "Probes are not fully stabilized.";
                    return;
                }

                if (psd.NumProbes > 0)
                {
                    // ok we have at least 1 probe.
                    // select lowest id
                    int minidindex = 0;
                    int minid = 999;
                    _probeinfo = psd.Probes;
                    _sellock = true;
                    for (int i = 0; i < _probeinfo.Length; i++)
                    {
                        comboBoxProbes.Items.Add(_probeinfo[i].name + " (" + _probeinfo[i].id.ToString() + ") " + _probeinfo[i].serial);

                        // Preselects the lowest probe id below 8, and index 0 stays selected when
                        // none is below 8. For example, ids 9, 3, 5 give minidindex 1 and minid 3,
                        // because 9 fails the below-8 test and 5 is not below 3.
                        if ((_probeinfo[i].id < 8) && (_probeinfo[i].id < minid))
                        {
                            minidindex = i;
                            minid = _probeinfo[i].id;
                        }
                    }
                    _sellock = false;
                    comboBoxProbes.Enabled = true;
                    // _sellock is clear and the list was just rebuilt with no selection, so this
                    // fires comboBoxProbes_SelectedIndexChanged, which starts the parameter load.
                    comboBoxProbes.SelectedIndex = minidindex;
                }
                else
                {
                    labelInfo.ForeColor = System.Drawing.Color.Red;
                    labelInfo.Text = "No probes attached.";
                    return;
                }
            }
        }

        /// <summary>
        /// Ignored while _sellock is set. The calibration query is deferred to timerSelectProbe, so
        /// the wait text and the wait cursor are set before DisplayParameters blocks on its
        /// requests.
        /// </summary>
        private void comboBoxProbes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_sellock == true) return;

            int si = comboBoxProbes.SelectedIndex;
            _selectedprobeinfo = _probeinfo[si];

            // now get parameters...
            _id = _probeinfo[si].id;

            labelInfo.Text = "Please wait....";
            Cursor.Current = Cursors.WaitCursor;
            timerSelectProbe.Interval = 300;
            timerSelectProbe.Enabled = true;
        }

        /// <summary>
        /// Rebuilds the point list for the chosen parameter from its low and high values. Each
        /// value is formatted for the sensor and followed by the unit name.
        /// </summary>
        private void comboBoxParameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            int si = comboBoxParameter.SelectedIndex;
            if (si >= 0)
            {
                try
                {
                    comboBoxPointToTest.Items.Clear();
                    // Setup Low and High point descriptions
                    Units u = new Units();
                    Sensors s = new Sensors();
                    string unitsym = u.LookupUnitName(this._parameterdecode[si].unitcode);
                    int sensor = this._parameterdecode[si].sensornum;

                    int addPointsToTest = 1;

                    bool showPointToTest = true;
                    // we do not want to show EC or CO2 LOW points to test as they may require dry air
                    // or high concentration of CO2 to get to zero.
                    if (Sensors.IsHCHO_EC(sensor)) showPointToTest = false;
                    if (Sensors.IsCO2(sensor)) showPointToTest = false;

                    if (showPointToTest)
                    {
                        string value = s.FormatValBasedOnSensor(this._parameterdecode[si].low, sensor, true);
                        ComboBoxItem item = new ComboBoxItem("Test LOW point " + value + " " + unitsym, (int)BumpType.LOW);
                        comboBoxPointToTest.Items.Add(item);
                    }

                    // addPointsToTest is fixed at 1, so HIGH is always listed. For HCHO EC and CO2
                    // sensors HIGH is therefore the only item, and index 0 selects it.
                    if (addPointsToTest != 0)
                    {
                        string value = s.FormatValBasedOnSensor(this._parameterdecode[si].high, sensor, true);
                        ComboBoxItem item = new ComboBoxItem("Test HIGH point " + value + " " + unitsym, (int)BumpType.HIGH);
                        comboBoxPointToTest.Items.Add(item);
                    }

                    comboBoxPointToTest.SelectedIndex = 0;
                    SetControls(true, true);

                    labelInstruct2.Text = "Select point to bump test.";
                    labelInfo.Text = "Ready to start test.";
                }
                catch (Exception)
                {
                    // A failed unit lookup, formatting call or list index lands here, and the test
                    // cannot start for this parameter.
                    labelInfo.Text = "Unable to display calibration points.";
                    buttonTest.Enabled = false;
                }
            }
            else
            {
                // A cleared parameter list (index -1) hides the selection controls and disables
                // the test.
                SetControls(true, false);
            }
        }

        /// <summary>
        /// A one-shot tick like timerInit. It also restores the cursor that the probe handler
        /// changed.
        /// </summary>
        private void timerSelectProbe_Tick(object sender, EventArgs e)
        {
            timerSelectProbe.Enabled = false;
            DisplayParameters();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds the parameter list for _selectedprobeinfo from the calibration summary and
        /// keeps only the bump-testable sensor types. For the matching probe it then queries
        /// channels 0 to 7 for an HCHO EC sensor. If one is found, a built-in parameter is appended
        /// with low 10 and high 600 in unit code 51, so that sensor can be tested without a stored
        /// calibration entry.
        /// </summary>
        void DisplayParameters()
        {
            bool ok = false;
            bool anyHCHO_EC = false;

            _parameterdecode.Clear();
            comboBoxParameter.Items.Clear();

            Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "GetCalibrationSummary");
            if (response.IsOK)
            {
                CalibrationDecode decode = new CalibrationDecode(response.StructuredDataText);
                for (int i = 0; i < decode.Probes.Length; i++)
                {
                    if (decode.Probes[i].probeid == _selectedprobeinfo.id)
                    {
                        if (decode.Probes[i].Parameters.Length > 0)
                        {
                            for (int j = 0; j < decode.Probes[i].Parameters.Length; j++)
                            {
                                CalibrationParameterItemDecode pd = decode.Probes[i].Parameters[j];
                                // if this is a bump testable parameter.
                                if (Sensors.IsEC(pd.sensornum) || Sensors.IsPID(pd.sensornum) || Sensors.IsGas(pd.sensornum) || Sensors.IsPID(pd.sensornum) || Sensors.IsHCHO_EC(pd.sensornum) || Sensors.IsCO2(pd.sensornum))
                                {
                                    _parameterdecode.Add(pd);
                                    comboBoxParameter.Items.Add(pd.sensorname);
                                    ok = true;
                                }
                            }
                        }

                        // see if any HCHO_EC sensors listed.
                        for (int j = 0; j < 8; j++)
                        {
                            // Each of the eight channels is queried, even after a match; a failed
                            // reply just skips that channel.
                            Parameters p = new Parameters();
                            p.Add("probeid", decode.Probes[i].probeid);
                            p.Add("channel", j);

                            response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetChannelInfo", p);
                            if (response.IsOK)
                            {
                                if (Sensors.IsHCHO_EC(int.Parse(response.GetData("sensor"))))
                                {
                                    anyHCHO_EC = true;
                                }
                            }
                        }
                    }
                }
            }

            if (anyHCHO_EC)
            {
                // add the HCHO EC parameter to the end of the list even if it has not been calibrated.
                int sensornum = 191; // anyhcho
                Sensors s = new Sensors();

                CalibrationParameterItemDecode softParameter = new CalibrationParameterItemDecode();
                softParameter.gwserial = 10001;
                softParameter.sensornum = sensornum;
                softParameter.sensorname = s.LookupSensorName(sensornum);
                softParameter.lastcaldate = DateTime.Now;
                softParameter.stabtime = 60;
                softParameter.unitcode = 51; // ppm.
                softParameter.low = 10;
                softParameter.high = 600;
                _parameterdecode.Add(softParameter);
                comboBoxParameter.Items.Add(s.LookupSensorName(sensornum));
                ok = true;
            }

            // ok is set by any listed parameter, including the added HCHO EC one.
            if (ok)
            {
                labelInstruct1.Text = "Select probe and parameter...";
                comboBoxParameter.Visible = true;
                // Setting index 0 fires comboBoxParameter_SelectedIndexChanged, which fills the
                // point list and enables buttonTest.
                comboBoxParameter.SelectedIndex = 0;
                comboBoxProbes.Visible = true;
            }
            else
            {
                // The probe list stays visible so a different probe can be chosen.
                labelInfo.Text = "No sensors can be user-calibrated.";
                SetControls(true, false);
                comboBoxProbes.Visible = true;
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the prompt and threshold for the chosen point and asks the user to start gas
        /// flow. Once they accept, it switches to the test screen, finds the data channel reading
        /// this probe's sensor, forces that channel to the parameter's unit if it differs, and
        /// starts polling.
        /// </summary>
        private void buttonTest_Click(object sender, EventArgs e)
        {
            int si = comboBoxParameter.SelectedIndex;
            if (si >= 0)
            {
                int scount;

                try
                {
                    Units u = new Units();
                    Sensors s = new Sensors();
                    string unitsym = u.LookupUnitName(this._parameterdecode[si].unitcode);
                    _unitsym = unitsym;
                    _unitnum = _parameterdecode[si].unitcode;

                    ComboBoxItem value = (ComboBoxItem)comboBoxPointToTest.SelectedItem;
                    string valuetestpoint;
                    string surrogate = "";
                    string startstr = "";
                    double span;
                    string _sensorname = this._parameterdecode[si].sensorname;
                    this._sensornum = this._parameterdecode[si].sensornum;
                    double latitude = 10.0;  // 10% of span bump test acceptable.
                    // span is the distance between the two points whatever their order; low 10 and
                    // high 600 give 590.
                    span = Math.Max(this._parameterdecode[si].high, this._parameterdecode[si].low) - Math.Min(this._parameterdecode[si].high, this._parameterdecode[si].low);

                    if (value.Value == (int)BumpType.LOW)
                    {
                        valuetestpoint = s.FormatValBasedOnSensor(this._parameterdecode[si].low, this._parameterdecode[si].sensornum, true);
                        startstr = "Ready to bump test " + _sensorname + " LOW point " + valuetestpoint + " " + unitsym + ".";
                        this._bumptesttext = "Bump test in progress for " + _sensorname + " LOW point " + valuetestpoint + " " + unitsym + ".";
                        _BumpTestType = BumpType.LOW;
                        // The 10 percent tolerance sits above the LOW point; with low 10 and span
                        // 590 this gives 10 + 59 = 69.
                        _BumpThreshold = this._parameterdecode[si].low + (latitude * span) / 100.0;
                        surrogate = "Please start flow on zero or hydrocarbon free gas.";
                    }
                    if (value.Value == (int)BumpType.HIGH)
                    {
                        valuetestpoint = s.FormatValBasedOnSensor(this._parameterdecode[si].high, this._parameterdecode[si].sensornum, true);
                        startstr = "Ready to bump test " + _sensorname + " HIGH point " + valuetestpoint + " " + unitsym + ".";
                        this._bumptesttext = "Bump test in progress for " + _sensorname + " HIGH point " + valuetestpoint + " " + unitsym + ".";
                        _BumpTestType = BumpType.HIGH;
                        // The 10 percent tolerance sits below the HIGH point; with high 600 and
                        // span 590 this gives 600 - 59 = 541.
                        _BumpThreshold = this._parameterdecode[si].high - (latitude * span) / 100.0;
                        surrogate = "\r\n" + "\r\n" + "Please start flow on SPAN gas with is either " + valuetestpoint + " " + unitsym + " " + _sensorname + " or a surrogate gas that will illicit the same response.";
                    }
                    // Setting DialogResult on a modal form closes it once this handler returns.
                    if (WolfMessageBox.DisplayMessage(this, startstr + surrogate, "Bump Test", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.CancelOK) == DialogResult.Cancel)
                    {
                        DialogResult = DialogResult.Cancel;
                        return;
                    }
                    // maintain a good copy of message.
                    SetControls(false, true);
                    labelInfo.Text = this._bumptesttext;

                    // Reset so that a failed search below shows up as -1.
                    _channel = -1;
                    Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings");
                    if (response.IsOK == false)
                    {
                        labelInfo.Text = "Error finding data channel to test.";
                        return;
                    }
                    ProbeChannelsDecode decode = new ProbeChannelsDecode(response.StructuredData, true);
                    if (decode.ProbeNames.Length == 0)
                    {
                        labelInfo.Text = "Error finding data channel to test.";
                        return;
                    }

                    int[] ids = decode.Ids;
                    int[] channels = decode.Channels;
                    int[] sensornums = decode.SensorNums;
                    int[] unitcodes = decode.UnitCodes;
                    // An entry matches on both probe id and sensor number. The loop breaks only
                    // after a unit change; when the units already agree it keeps going, so the
                    // last matching entry sets _channel.
                    for (int i = 0; i < ids.Length; i++)
                    {
                        if ((ids[i] == this._id) && (sensornums[i] == this._sensornum))
                        {
                            _channel = channels[i];
                            if (_unitnum != unitcodes[i])
                            {
                                // The channel's current unit code is kept in _originalchannel,
                                // and Cancel (the only way out once the test runs) restores it.
                                _originalchannel = unitcodes[i];
                                // force channel to our preferred unit.....
                                Parameters parms = new Parameters();
                                parms.Add("probeid", this._id);
                                parms.Add("channel", this._channel);
                                parms.Add("unit", this._unitnum);
                                response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", parms);
                                break;
                            }
                        }
                    }

                    // On this and the earlier error returns the test screen stays up with the
                    // error text, and Cancel remains available.
                    if (_channel < 0)
                    {
                        labelInfo.Text = "Unable to find data channel to test.";
                        return;
                    }

                    // Disabling buttonTest keeps the search and unit change from running again
                    // while polling goes on.
                    timerStartTest.Enabled = true;
                    buttonTest.Enabled = false;
                }
                catch
                {
                    // Any exception in the sequence ends here, including a failed cast of the
                    // selected point item or a failing request.
                    labelInfo.Text = "Unable to display calibration points.";
                    buttonTest.Enabled = false;
                }
            }
            else
            {
                SetControls(true, false);
            }
        }

        /// <summary>
        /// Polls the channel value at timerStartTest's 500 ms interval. The timer is stopped during
        /// the synchronous request and restarted at the end, even after an error, so ticks do not
        /// overlap and polling goes on until Cancel.
        /// </summary>
        private void timerStartTest_Tick(object sender, EventArgs e)
        {
            timerStartTest.Enabled = false;
            try
            {
                Parameters parms = new Parameters();
                parms.Add("probeid", _id);
                parms.Add("channel", _channel);

                string request = Function.Encode("Probe", "GetValue", parms);
                Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(request);
                // Both parses must succeed before the label updates. A non-numeric "data" or
                // non-boolean "ready" field sends this tick to the error text even when "value" is
                // present.
                double sensorreading = double.Parse(response.GetData("data"));
                bool isready = bool.Parse(response.GetData("ready"));
                string displayvalue = response.GetData("value");

                labelInfo.Text = this._bumptesttext + Environment.NewLine + Environment.NewLine + displayvalue;
            }
            catch
            {
                labelInfo.Text = "Error...";
            }
            timerStartTest.Enabled = true;
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null and only the base
        /// disposal runs here.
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
        /// Creates the controls with fixed positions and sizes, which SetupWolfDialog later
        /// rearranges through the layout grid. timerStartTest gets its 500 ms polling interval
        /// here. timerInit keeps the default Timer interval, and code sets timerSelectProbe's
        /// interval before each start.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.comboBoxPointToTest = new System.Windows.Forms.ComboBox();
            this.comboBoxProbes = new System.Windows.Forms.ComboBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelInstruct1 = new System.Windows.Forms.Label();
            this.labelInstruct2 = new System.Windows.Forms.Label();
            this.comboBoxParameter = new System.Windows.Forms.ComboBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonTest = new System.Windows.Forms.Button();
            this.timerInit = new System.Windows.Forms.Timer();
            this.timerSelectProbe = new System.Windows.Forms.Timer();
            this.timerStartTest = new System.Windows.Forms.Timer();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.buttonHelp);
            this.panelWolfDialog.Controls.Add(this.comboBoxPointToTest);
            this.panelWolfDialog.Controls.Add(this.comboBoxProbes);
            this.panelWolfDialog.Controls.Add(this.labelInfo);
            this.panelWolfDialog.Controls.Add(this.labelInstruct1);
            this.panelWolfDialog.Controls.Add(this.labelInstruct2);
            this.panelWolfDialog.Controls.Add(this.comboBoxParameter);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonTest);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(311, 448);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point(20, 384);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(72, 51);
            this.buttonHelp.TabIndex = 27;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // comboBoxPointToTest
            // 
            this.comboBoxPointToTest.Location = new System.Drawing.Point(20, 158);
            this.comboBoxPointToTest.Name = "comboBoxPointToTest";
            this.comboBoxPointToTest.Size = new System.Drawing.Size(263, 27);
            this.comboBoxPointToTest.TabIndex = 23;
            // 
            // comboBoxProbes
            // 
            this.comboBoxProbes.Location = new System.Drawing.Point(20, 38);
            this.comboBoxProbes.Name = "comboBoxProbes";
            this.comboBoxProbes.Size = new System.Drawing.Size(263, 27);
            this.comboBoxProbes.TabIndex = 19;
            this.comboBoxProbes.SelectedIndexChanged += new System.EventHandler(this.comboBoxProbes_SelectedIndexChanged);
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(20, 203);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(263, 154);
            this.labelInfo.Text = "label1";
            // 
            // labelInstruct1
            // 
            this.labelInstruct1.Location = new System.Drawing.Point(20, 12);
            this.labelInstruct1.Name = "labelInstruct1";
            this.labelInstruct1.Size = new System.Drawing.Size(100, 20);
            this.labelInstruct1.Text = "label1";
            // 
            // labelInstruct2
            // 
            this.labelInstruct2.Location = new System.Drawing.Point(20, 110);
            this.labelInstruct2.Name = "labelInstruct2";
            this.labelInstruct2.Size = new System.Drawing.Size(100, 20);
            this.labelInstruct2.Text = "label1";
            // 
            // comboBoxParameter
            // 
            this.comboBoxParameter.Location = new System.Drawing.Point(20, 74);
            this.comboBoxParameter.Name = "comboBoxParameter";
            this.comboBoxParameter.Size = new System.Drawing.Size(263, 27);
            this.comboBoxParameter.TabIndex = 18;
            this.comboBoxParameter.SelectedIndexChanged += new System.EventHandler(this.comboBoxParameter_SelectedIndexChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(124, 382);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 53);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonTest
            // 
            this.buttonTest.Location = new System.Drawing.Point(199, 384);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(98, 51);
            this.buttonTest.TabIndex = 14;
            this.buttonTest.Text = "StartTest";
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // timerInit
            // 
            this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
            // 
            // timerSelectProbe
            // 
            this.timerSelectProbe.Tick += new System.EventHandler(this.timerSelectProbe_Tick);
            // 
            // timerStartTest
            // 
            this.timerStartTest.Interval = 500;
            this.timerStartTest.Tick += new System.EventHandler(this.timerStartTest_Tick);
            // 
            // BumpTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 455);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BumpTest";
            this.Text = "BumpTest";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
