/*
 * Lets the user define a derived volume-flow reading on an air-speed probe by entering a duct's
 * area, diameter or height × width, and sends it to the probe service or clears such readings from
 * every listed probe. The constructor builds and lays out the controls, then starts a one-shot
 * timer whose tick runs Init. Init queries the probes, fills the probe list and three parallel
 * lists indexed like its items, and restores the last inputs from the "Analysis" registry section.
 * DoSelect and SetUnits keep the selected probe's id, unit codes and unit label in step with the
 * controls. buttonAdd_Click turns the inputs into an area and calls "AddDerivedReading", and
 * closing the form saves the inputs back to the registry.
 */
namespace com.PrineRex.WolfSenseUserInterface
{
    using com.PrineRex.Shared.Sensors;
    using com.PrineRex.Utilities;
    using static com.PrineRex.Utilities.International;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class AddVolumeFlow : Form, IWolfDialog, IActionDialog
    {
        private Panel panelWolfDialog;
        private Label label1;
        private Label labelInfo;
        private Button buttonClose;
        private Button buttonClearAll;
        private ComboBox comboBoxProbes;
        private Button buttonAdd;
        private Label labelUnits;
        private RadioButton radioButtonHW;
        private RadioButton radioButtonDiam;
        private RadioButton radioButtonArea;
        private ComboBox comboBoxMetric;
        private RadioButton radioButtonActual;
        private RadioButton radioButtonStandard;
        private Panel panel2;
        private Panel panel1;
        private LinkLabel linkLabelHelp;
        private Label labelEnviroInfo;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, and read through GetNum2
        /// only for the H x W mode.
        /// </summary>
        private numericControl numericUpDown2;
        private numericControl numericUpDown1;
        /// <summary>
        /// One-shot timer that runs Init after the constructor has returned; its tick handler
        /// disables it before calling Init.
        /// </summary>
        private Timer initTimer = new Timer();
        /// <summary>
        /// Channel, probe id and unit code per entry of comboBoxProbes; index i in each of these
        /// three lists matches combo item i, and DoSelect reads all three with the same index.
        /// </summary>
        private ArrayList _chanmap = new ArrayList();
        private ArrayList _idmap = new ArrayList();
        private ArrayList _unitmap = new ArrayList();
        private WolfCaptionBar _wolfcaptionbar;
        private WolfActionProcessor _actionprocessor;
        /// <summary>
        /// These stay -1 until DoSelect runs with a valid selection; _targetunit also stays -1 when
        /// the probe's unit code matches none of the cases in DoSelect.
        /// </summary>
        private int _selectedid = -1;
        private int _selectedchan = -1;
        private int _srcunitcode = -1;
        private int _targetunit = -1;
        private IContainer components;

        /// <summary>
        /// Order matters: the two numeric controls must exist before SetupWolfDialog passes them to
        /// the layout grid, and the Closing handler and timer are wired last so Init runs only
        /// after the form is built.
        /// </summary>
        public AddVolumeFlow(WolfActionProcessor ap)
        {
            this._actionprocessor = ap;
            this.InitializeComponent();

            this.numericUpDown2 = new WolfSenseUserInterface.numericControl();
            this.numericUpDown1 = new WolfSenseUserInterface.numericControl();
            // numericUpDown1
            this.numericUpDown1.Location = new System.Drawing.Point(14, 98);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.TabIndex = 37;
            // numericUpDown2
            this.numericUpDown2.Location = new System.Drawing.Point(77, 98);
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.TabIndex = 38;
            // Both numeric controls go into the main dialog panel beside the designer controls so
            // the layout grid can place them there.
            this.panelWolfDialog.Controls.Add(this.numericUpDown2);
            this.panelWolfDialog.Controls.Add(this.numericUpDown1);

            this.Closing += AddVolumeFlow_Closing;

            this.SetupWolfDialog();
            // The metric combo holds two unit names; DoSelect maps its index 0 to unit code 12 and
            // index 1 to unit code 9, so the order of these two Add calls must match.
            Units units = new Units();
            this.comboBoxMetric.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMetric.Items.Add(units.LookupUnitName(12));
            this.comboBoxMetric.Items.Add(units.LookupUnitName(9));
            this.Text = "Add Volume Flow";
            // Starts with an empty status line in the success colour.
            this.ClearErrorCondition("");
            this.initTimer.Tick += this.initTimer_Tick;
            this.initTimer.Interval = 100;
            this.initTimer.Enabled = true;
        }

        /// <summary>
        /// Saves the entered sizes and the chosen modes so Init can restore them next time. Area
        /// mode is stored as 1, Diameter as 2, H x W as 3; Standard as 1 and Actual as 2. If no
        /// radio button in a group is checked, the default 1 is written.
        /// </summary>
        private void AddVolumeFlow_Closing(object sender, CancelEventArgs e)
        {
            WolfRegistry reg = new WolfRegistry("Analysis");

            reg.WriteRegistryDouble("VF_1", this.GetNum1());
            reg.WriteRegistryDouble("VF_2", this.GetNum2());

            int atype = 1;
            if (this.radioButtonArea.Checked)
            {
                atype = 1;
            }
            if (this.radioButtonDiam.Checked)
            {
                atype = 2;
            }
            if (this.radioButtonHW.Checked)
            {
                atype = 3;
            }

            reg.WriteRegistryItem("AreaType", atype);

            int vtype = 1;
            if (this.radioButtonStandard.Checked)
            {
                vtype = 1;
            }
            if (this.radioButtonActual.Checked)
            {
                vtype = 2;
            }

            reg.WriteRegistryItem("VolumeType", vtype);

        }

        /// <summary>
        /// Disabling first keeps Init from running again on later ticks.
        /// </summary>
        private void initTimer_Tick(object sender, EventArgs e)
        {
            this.initTimer.Enabled = false;
            this.Init();
        }

        /// <summary>
        /// Asks the probe service for all possible readings and lists each channel whose sensor
        /// number is 5 or 0x59. It also records whether a barometric-pressure sensor and a sensor
        /// numbered 0 are present, because Actual mode is offered only when both are found. Any
        /// failure ends in SetErrorCondition, which leaves only Close and Help usable.
        /// </summary>
        private void Init()
        {
            Response resp = this._actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", (Parameters)null);
            if (!resp.IsOK)
            {
                this.SetErrorCondition("Unable to get information from probes.");
            }
            else
            {
                ProbeChannelsDecode pcd = new ProbeChannelsDecode(resp.StructuredData, true);
                if (pcd.ProbeNames.Length == 0)
                {
                    this.SetErrorCondition(GlobalResources.Resource.Lookup(GenericMessage.NoProbesFound));
                }
                else
                {
                    int[] sensornums = pcd.SensorNums;
                    bool foundPressure = false;
                    bool foundTemperature = false;
                    for (int i = 0; i < sensornums.Length; i++)
                    {
                        if ((sensornums[i] == 5) || (sensornums[i] == 0x59))
                        {
                            string item = pcd.ProbeNames[i] + " ID = " + pcd.Ids[i].ToString();
                            // 0x59 is 89, so every channel with that sensor number is shown as
                            // "Pitot Tube", as is any channel whose probe id is 11.
                            if ((pcd.Ids[i] == 11) || (sensornums[i] == 89))
                            {
                                item = "Pitot Tube";
                            }
                            // The combo item and the three list entries are added together so that
                            // their indices stay aligned.
                            this.comboBoxProbes.Items.Add(item);
                            this._chanmap.Add(pcd.Channels[i]);
                            this._idmap.Add(pcd.Ids[i]);
                            this._unitmap.Add(pcd.UnitCodes[i]);
                        }
                        if (Sensors.IsBarometricPressure(sensornums[i]))
                        {
                            foundPressure = true;
                        }
                        if (sensornums[i] == 0)
                        {
                            foundTemperature = true;
                        }
                    }
                    if (this._idmap.Count == 0)
                    {
                        this.SetErrorCondition("AirSpeed sensor not present.");
                    }
                    else
                    {
                        // Setting the index raises SelectedIndexChanged, so DoSelect runs here and
                        // sets _selectedid, _srcunitcode and _targetunit before the saved values
                        // are restored.
                        this.comboBoxProbes.SelectedIndex = 0;
                        this.comboBoxProbes.DropDownStyle = ComboBoxStyle.DropDownList;


                        WolfRegistry reg = new WolfRegistry("Analysis");

                     
                        double num1 = reg.GetRegistryDouble("VF_1", 0.0);


                        double num2 = reg.GetRegistryDouble("VF_2", 0.0);
                        // The registry doubles are cast to decimal for the numeric controls; both
                        // default to 0.0 when nothing is stored.
                        this.numericUpDown1.Value = (decimal)num1;
                        this.numericUpDown2.Value = (decimal)num2;

                        int atype = (int)reg.GetRegistryItem("AreaType", 1);

                        // Checking a radio button raises its CheckedChanged handler, which calls
                        // DoSelect again and refreshes the unit label. An unknown stored value
                        // leaves the designer default in place.
                        if (atype == 1)
                        {
                            this.radioButtonArea.Checked = true;
                        }
                        if (atype == 2)
                        {
                            this.radioButtonDiam.Checked = true;
                        }
                        if (atype == 3)
                        {
                            this.radioButtonHW.Checked = true;
                        }

                        int vtype = (int)reg.GetRegistryItem("VolumeType", 1);
                        // Without both readings, the stored choice is overridden to Standard and
                        // both volume-type buttons are locked.
                        if (!foundTemperature || !foundPressure)
                        {
                            vtype = 1;
                            this.radioButtonStandard.Enabled = false;
                            this.radioButtonActual.Enabled = false;
                        }

                        if (vtype == 1)
                        {
                            this.radioButtonStandard.Checked = true;
                        }
                        if (vtype == 2)
                        {
                            this.radioButtonActual.Checked = true;
                        }

                        // Called directly because the Actual handler fires only when Actual
                        // changes state; restoring Standard while Actual is already unchecked
                        // would not update the info text.
                        this.UpdateRBLabels();

                        this.SetUnits();
                    }
                }
            }
        }

        /// <summary>
        /// Shows m in green and leaves every control's enabled state unchanged, so it does not undo
        /// an earlier SetErrorCondition.
        /// </summary>
        private void ClearErrorCondition(string m)
        {
            this.labelInfo.Text = m;
            this.labelInfo.ForeColor = Color.DarkGreen;
        }

        /// <summary>
        /// Shows m in red and disables all inputs, the Add and Clear All buttons and the
        /// volume-type buttons; Close, Help and the metric combo are not touched.
        /// </summary>
        private void SetErrorCondition(string m)
        {
            this.labelInfo.Text = m;
            this.labelInfo.ForeColor = Color.DarkRed;
            this.comboBoxProbes.Enabled = false;
            this.buttonClearAll.Enabled = false;
            this.buttonAdd.Enabled = false;
            this.radioButtonArea.Enabled = false;
            this.radioButtonDiam.Enabled = false;
            this.radioButtonHW.Enabled = false;
            this.numericUpDown1.Enabled = false;
            this.numericUpDown2.Enabled = false;
            this.radioButtonStandard.Enabled = false;
            this.radioButtonActual.Enabled = false;
        }

        /// <summary>
        /// Styles the form, adds a caption bar with a Close button, and places the controls with
        /// LayoutGrid. Controls are positioned in call order: StartRow and NewRow begin a row,
        /// SameRow continues it, and SkipRow is used before the Add button. panel2 and panel1 each
        /// get their own grid for the area-mode buttons and for the volume-type buttons with their
        /// info label.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);
            this._wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
            this._wolfcaptionbar.CaptionButtonClicked += this._wolfcaptionbar_CaptionButtonClicked;
            WolfFormStyles.SetButtonText(this.buttonClose, WolfFormStyles.ButtonText.Close, false);
            WolfFormStyles.SetButtonText(this.linkLabelHelp, WolfFormStyles.ButtonText.Help, false);
            LayoutGrid layoutGrid = new LayoutGrid(this, this.panelWolfDialog, 10, 6);
            layoutGrid.Buttons.AddButton(this.buttonClearAll);
            layoutGrid.Buttons.AddButton(this.buttonClose);
            layoutGrid.CreateLayoutGrid();
            layoutGrid.PositionControl(this.label1, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Headline);
            layoutGrid.PositionControl(this.comboBoxProbes, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            layoutGrid.PositionControl(this.panel2, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            layoutGrid.PositionControl(this.numericUpDown1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            layoutGrid.PositionControl(this.numericUpDown2, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            layoutGrid.PositionControl(this.labelUnits, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            layoutGrid.PositionControl(this.linkLabelHelp, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Leave);
            layoutGrid.PositionControl(this.panel1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.AutoScale);

            layoutGrid.PositionControl(this.buttonAdd, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            layoutGrid.PositionControl(this.comboBoxMetric, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Leave);



            layoutGrid.PositionControl(this.labelInfo, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);

         


            LayoutGrid layoutGrid2 = new LayoutGrid(this, this.panel2, 1, 3);
            layoutGrid2.OverrideSpacing(2, 2, 4, 4);
            layoutGrid2.CreateLayoutGrid();
            layoutGrid2.PositionControl(this.radioButtonArea, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            layoutGrid2.PositionControl(this.radioButtonDiam, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            layoutGrid2.PositionControl(this.radioButtonHW, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);



            LayoutGrid layoutGrid3 = new LayoutGrid(this, this.panel1, 3, 2);
            layoutGrid3.OverrideSpacing(2, 2, 4, 4);
            layoutGrid3.CreateLayoutGrid();
            layoutGrid3.PositionControl(this.radioButtonStandard, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            layoutGrid3.PositionControl(this.radioButtonActual, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            layoutGrid3.PositionControl(this.labelEnviroInfo, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Leave);

        }

        /// <summary>
        /// The caption bar's button result becomes the dialog result, which closes a modal dialog.
        /// </summary>
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            this.DialogResult = arg.result;
        }

        /// <summary>
        /// Write-only; replaces the processor that Init and the button handlers call through.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                this._actionprocessor = value;
            }
        }

        /// <summary>
        /// Converts the inputs to an area and requests a derived reading on the selected probe.
        /// Example in Diameter mode with 10 entered on an imperial probe: (10/2)² × 3.141592 =
        /// 78.5398, divided by 144 gives about 0.5454, which is sent as d1 with decimal 0 and
        /// rounder 1.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            double area = 0.0;
            double size1 = this.GetNum1();
            double size2 = this.GetNum2();
            int sensor = 7;

            // The first value is checked in every mode; the second only in H x W mode, the only
            // mode that reads it.
            if (size1 == 0.0)
            {
                WolfMessageBox.DisplayMessage(this,"Values can not be zero.", "Zero", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                return;
            }
            if (this.radioButtonArea.Checked)
            {
                area = size1;
            }
            if (this.radioButtonDiam.Checked)
            {
                area = ((size1 / 2.0) * (size1 / 2.0)) * 3.141592;
            }
            if (this.radioButtonHW.Checked)
            {
                if (size2 == 0.0)
                {
                    WolfMessageBox.DisplayMessage(this,"Values can not be zero.", "Zero", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                    return;
                }
                area = size1 * size2;
            }

           


            // Sensor code 7 is sent for Standard and 172 for Actual.
            if (this.radioButtonActual.Checked)
            {
                sensor = 172;
            }

           
            Parameters parms = new Parameters();
            parms.Add("probeid", this._selectedid);
            parms.Add("sensor", sensor);
            parms.Add("unit", this._targetunit);
            parms.Add("d2", 0);
            parms.Add("d3", 0);
            // Metric probes divide by 10000 (square centimetres per square metre) and request one
            // decimal place with rounder 10. All other unit codes divide by 144 (square inches per
            // square foot) and request whole numbers.
            if (this._srcunitcode == UnitsLib.UTCMPS)
            {
                area = area / 10000.0;
                parms.Add("decimal", 1);
                parms.Add("rounder", 10);
            }
            else
            {
                area = area / 144.0;
                parms.Add("decimal", 0);
                parms.Add("rounder", 1);
            }
            parms.Add("d1", area);
            if (this._actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "AddDerivedReading", parms).IsOK)
            {
                this.ClearErrorCondition("Successfully added reading.");
                // Setting DialogResult closes the modal dialog after a successful add.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // A failed call disables the inputs, so the user can only close the dialog.
                this.SetErrorCondition("Error adding reading.");
            }
        }

        /// <summary>
        /// Sends sensor -1 with all other values zero for each listed entry; an id listed for
        /// several channels is sent once per entry. A failure does not stop the loop, and a single
        /// failure shows the error state, which disables the inputs.
        /// </summary>
        private void buttonClearAll_Click(object sender, EventArgs e)
        {
            bool flag = true;
            for (int i = 0; i < this._idmap.Count; i++)
            {
                int probeid = (int)this._idmap[i];
                Parameters parms = new Parameters();
                parms.Add("probeid", probeid);
                parms.Add("sensor", -1);
                parms.Add("unit", 0);
                parms.Add("decimal", 0);
                parms.Add("rounder", 0);
                parms.Add("d1", 0);
                parms.Add("d2", 0);
                parms.Add("d3", 0);
                if (!this._actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "AddDerivedReading", parms).IsOK)
                {
                    flag = false;
                }
            }
            if (flag)
            {
                this.ClearErrorCondition("Successfully removed readings.");
            }
            else
            {
                this.SetErrorCondition("Error removing readings.");
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void comboBoxProbes_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.DoSelect();
        }

        /// <summary>
        /// Copies the selected entry's channel, id and unit code from the parallel lists, then
        /// chooses the target flow unit and button texts. Imperial speed units map to UCFM with
        /// "SCFM"/"ACFM" labels. For metric speed the metric combo is shown and its index picks
        /// unit 12 or 9. When the combo has no selection yet, setting index 0 raises
        /// comboBoxMetric_SelectedIndexChanged, which runs DoSelect again and sets _targetunit to
        /// 12 before this call continues.
        /// </summary>
        private void DoSelect()
        {
            int selectedIndex = this.comboBoxProbes.SelectedIndex;
            if (selectedIndex >= 0)
            {
                this._selectedchan = (int)this._chanmap[selectedIndex];
                this._selectedid = (int)this._idmap[selectedIndex];
                this._srcunitcode = (int)this._unitmap[selectedIndex];
                if (this._srcunitcode == UnitsLib.UTFPM)
                {
                    this._targetunit = UnitsLib.UCFM;
                }
                if (this._srcunitcode == UnitsLib.UTCFPM)
                {
                    this._targetunit = UnitsLib.UCFM;
                }
                // Defaults for every probe; the metric branch below replaces them with
                // "Standard"/"Actual".
                this.radioButtonStandard.Text = "SCFM";
                this.radioButtonActual.Text = "ACFM";
                if (this._srcunitcode == UnitsLib.UTCMPS)
                {
                    this.comboBoxMetric.Visible = true;
                    if (this.comboBoxMetric.SelectedIndex < 0)
                    {
                        this.comboBoxMetric.SelectedIndex = 0;
                    }
                    else
                    {
                        if (this.comboBoxMetric.SelectedIndex == 0)
                        {
                            this._targetunit = 12;
                        }
                        if (this.comboBoxMetric.SelectedIndex == 1)
                        {
                            this._targetunit = 9;
                        }
                    }
                    this.radioButtonStandard.Text = "Standard";
                    this.radioButtonActual.Text = "Actual";
                }
                else
                {
                    this.comboBoxMetric.Visible = false;
                }
                this.SetUnits();
            }
        }

        /// <summary>
        /// Shares DoSelect so a change of metric unit also updates _targetunit and the unit label.
        /// </summary>
        private void comboBoxMetric_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.DoSelect();
        }

        /// <summary>
        /// Only the H x W mode enables the second field. The label reads inches when _targetunit is
        /// UCFM and centimetres for any other value, including -1. If no area-mode button is
        /// checked, nothing changes.
        /// </summary>
        private void SetUnits()
        {
            if (this.radioButtonArea.Checked)
            {
                this.numericUpDown1.Enabled = true;
                this.numericUpDown2.Enabled = false;
                if (this._targetunit == UnitsLib.UCFM)
                {
                    this.labelUnits.Text = "sq in";
                }
                else
                {
                    this.labelUnits.Text = "sq cm";
                }
            }
            if (this.radioButtonDiam.Checked)
            {
                this.numericUpDown1.Enabled = true;
                this.numericUpDown2.Enabled = false;
                if (this._targetunit == UnitsLib.UCFM)
                {
                    this.labelUnits.Text = "in";
                }
                else
                {
                    this.labelUnits.Text = "cm";
                }
            }
            if (this.radioButtonHW.Checked)
            {
                this.numericUpDown1.Enabled = true;
                this.numericUpDown2.Enabled = true;
                if (this._targetunit == UnitsLib.UCFM)
                {
                    this.labelUnits.Text = "in";
                }
                else
                {
                    this.labelUnits.Text = "cm";
                }
            }
        }

        /// <summary>
        /// Each area-mode button re-runs DoSelect, which ends in SetUnits. Each button fires once
        /// when it is unchecked and once when it is checked, so a single switch runs DoSelect
        /// twice.
        /// </summary>
        private void radioButtonArea_CheckedChanged(object sender, EventArgs e)
        {
            this.DoSelect();
        }

        private void radioButtonDiam_CheckedChanged(object sender, EventArgs e)
        {
            this.DoSelect();
        }

        private void radioButtonHW_CheckedChanged(object sender, EventArgs e)
        {
            this.DoSelect();
        }

        private void linkLabelHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelpText("addvolumeflow", this);
        }

        /// <summary>
        /// Checking Standard unchecks Actual in the same panel, so this one handler covers changes
        /// in both directions.
        /// </summary>
        private void radioButtonActual_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateRBLabels();
        }

        private void UpdateRBLabels()
        {
            if (this.radioButtonStandard.Checked)
            {
                this.labelEnviroInfo.Text = "STANDARD: Volume Flow calculated using standard environment values (STP).";
            }
            else
            {
                this.labelEnviroInfo.Text = "ACTUAL: Volume Flow calculated using measured Temp, RH and Barometric pressure.";
            }

        }

      

        /// <summary>
        /// Any exception while reading or converting Value yields 0.0, which buttonAdd_Click
        /// rejects as zero.
        /// </summary>
        private double GetNum1()
        {
            try
            {
                return (double)this.numericUpDown1.Value;
            }
            catch
            {
            }
            return 0.0;
        }

        /// <summary>
        /// Same fallback as GetNum1, for the second field.
        /// </summary>
        private double GetNum2()
        {
            try
            {
                return (double)this.numericUpDown2.Value;
            }
            catch
            {
            }
            return 0.0;
        }


        /// <summary>
        /// Releases the designer component container, if one exists, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the designer controls, nests them in panelWolfDialog, panel2 and panel1, sets
        /// their initial sizes, positions and texts, and wires all event handlers except those for
        /// the numeric controls and Closing. SetupWolfDialog later passes the controls to
        /// LayoutGrid for placement.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelWolfDialog = new Panel();
            this.linkLabelHelp = new LinkLabel();
            this.panel2 = new Panel();
            this.radioButtonArea = new RadioButton();
            this.radioButtonDiam = new RadioButton();
            this.radioButtonHW = new RadioButton();
            this.panel1 = new Panel();
            this.labelEnviroInfo = new Label();
            this.radioButtonStandard = new RadioButton();
            this.radioButtonActual = new RadioButton();
            this.comboBoxMetric = new ComboBox();
            this.buttonAdd = new Button();
            this.labelUnits = new Label();
            this.label1 = new Label();
            this.labelInfo = new Label();
            this.buttonClose = new Button();
            this.buttonClearAll = new Button();
            this.comboBoxProbes = new ComboBox();
            this.panelWolfDialog.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.panelWolfDialog.Controls.Add(this.linkLabelHelp);
            this.panelWolfDialog.Controls.Add(this.panel2);
            this.panelWolfDialog.Controls.Add(this.panel1);
            this.panelWolfDialog.Controls.Add(this.comboBoxMetric);
            this.panelWolfDialog.Controls.Add(this.buttonAdd);
            this.panelWolfDialog.Controls.Add(this.labelUnits);
            this.panelWolfDialog.Controls.Add(this.label1);
            this.panelWolfDialog.Controls.Add(this.labelInfo);
            this.panelWolfDialog.Controls.Add(this.buttonClose);
            this.panelWolfDialog.Controls.Add(this.buttonClearAll);
            this.panelWolfDialog.Controls.Add(this.comboBoxProbes);
            this.panelWolfDialog.Location = new Point(5, 7);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new Size(0xff, 329);
            this.linkLabelHelp.Font = new Font("Tahoma", 8f, FontStyle.Underline);
            this.linkLabelHelp.Location = new Point(0xb6, 100);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.Size = new Size(0x2a, 0x14);
            this.linkLabelHelp.TabIndex = 0x18;
            this.linkLabelHelp.Text = "Help";
            this.linkLabelHelp.Click += new EventHandler(this.linkLabelHelp_Click);
            this.panel2.Controls.Add(this.radioButtonArea);
            this.panel2.Controls.Add(this.radioButtonDiam);
            this.panel2.Controls.Add(this.radioButtonHW);
            this.panel2.Location = new Point(14, 0x45);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0xca, 0x1a);
            this.radioButtonArea.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.radioButtonArea.Location = new Point(3, 3);
            this.radioButtonArea.Name = "radioButtonArea";
            this.radioButtonArea.Size = new Size(0x36, 20);
            this.radioButtonArea.TabIndex = 7;
            this.radioButtonArea.Text = "Area";
            this.radioButtonArea.CheckedChanged += new EventHandler(this.radioButtonArea_CheckedChanged);
            this.radioButtonDiam.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.radioButtonDiam.Location = new Point(0x3f, 3);
            this.radioButtonDiam.Name = "radioButtonDiam";
            this.radioButtonDiam.Size = new Size(0x45, 20);
            this.radioButtonDiam.TabIndex = 8;
            this.radioButtonDiam.Text = "Diameter";
            this.radioButtonDiam.CheckedChanged += new EventHandler(this.radioButtonDiam_CheckedChanged);
            this.radioButtonHW.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.radioButtonHW.Location = new Point(0x8a, 3);
            this.radioButtonHW.Name = "radioButtonHW";
            this.radioButtonHW.Size = new Size(0x3d, 20);
            this.radioButtonHW.TabIndex = 9;
            this.radioButtonHW.Text = "H x W";
            this.radioButtonHW.CheckedChanged += new EventHandler(this.radioButtonHW_CheckedChanged);
            this.panel1.Controls.Add(this.labelEnviroInfo);
            this.panel1.Controls.Add(this.radioButtonStandard);
            this.panel1.Controls.Add(this.radioButtonActual);
            this.panel1.Location = new Point(3, 0x7d);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0xf9, 0x43);
            this.labelEnviroInfo.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.labelEnviroInfo.Location = new Point(3, 0x1a);
            this.labelEnviroInfo.Name = "labelEnviroInfo";
            this.labelEnviroInfo.Size = new Size(0xf3, 0x26);
            this.labelEnviroInfo.Text = "Info";
            this.radioButtonStandard.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.radioButtonStandard.Location = new Point(11, 3);
            this.radioButtonStandard.Name = "radioButtonStandard";
            this.radioButtonStandard.Size = new Size(0x51, 20);
            this.radioButtonStandard.TabIndex = 0x16;
            this.radioButtonStandard.Text = "SCFM";
            this.radioButtonActual.Font = new Font("Tahoma", 8f, FontStyle.Regular);
            this.radioButtonActual.Location = new Point(0x62, 3);
            this.radioButtonActual.Name = "radioButtonActual";
            this.radioButtonActual.Size = new Size(0x56, 20);
            this.radioButtonActual.TabIndex = 0x17;
            this.radioButtonActual.Text = "ACFM";
            this.radioButtonActual.CheckedChanged += new EventHandler(this.radioButtonActual_CheckedChanged);
            this.comboBoxMetric.Location = new Point(0x80, 0xc6);
            this.comboBoxMetric.Name = "comboBoxMetric";
            this.comboBoxMetric.Size = new Size(0x51, 0x1b);
            this.comboBoxMetric.TabIndex = 0x12;
            this.comboBoxMetric.SelectedIndexChanged += new EventHandler(this.comboBoxMetric_SelectedIndexChanged);
            this.buttonAdd.Location = new Point(3, 0xc0);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(0x70, 0x24);
            this.buttonAdd.TabIndex = 14;
            this.buttonAdd.Text = "Add to Display";
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            this.labelUnits.Location = new Point(0x84, 0x66);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new Size(0x37, 20);
            this.labelUnits.Text = "units";
            this.label1.Location = new Point(14, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(100, 20);
            this.label1.Text = "Select Probe:";
            this.labelInfo.ForeColor = Color.FromArgb(0, 0, 0);
            this.labelInfo.Location = new Point(3, 0xe7);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(0xe1, 0x16);
            this.labelInfo.Text = "label1";
            this.buttonClose.Location = new Point(0x84, 0x109);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(0x48, 0x24);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            this.buttonClearAll.Location = new Point(0x11, 0x109);
            this.buttonClearAll.Name = "buttonClearAll";
            this.buttonClearAll.Size = new Size(0x44, 0x24);
            this.buttonClearAll.TabIndex = 2;
            this.buttonClearAll.Text = "Clear All";
            this.buttonClearAll.Click += new EventHandler(this.buttonClearAll_Click);
            this.comboBoxProbes.Location = new Point(14, 0x17);
            this.comboBoxProbes.Name = "comboBoxProbes";
            this.comboBoxProbes.Size = new Size(0xa7, 0x1b);
            this.comboBoxProbes.TabIndex = 1;
            this.comboBoxProbes.SelectedIndexChanged += new EventHandler(this.comboBoxProbes_SelectedIndexChanged);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.AutoScroll = true;
            this.ClientSize = new Size(0x109, 0x158);
            base.Controls.Add(this.panelWolfDialog);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AddVolumeFlow";
            this.Text = "AddVolumeFlow";
            this.panelWolfDialog.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

    }
}
