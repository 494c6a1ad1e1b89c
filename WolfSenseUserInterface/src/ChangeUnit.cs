/*
 * Lets the user pick a probe reading and change the unit it is reported in. The constructor stores
 * the action processor. InitParameters then asks the core for every reading and fills the
 * parameter list from a ProbeChannelsDecode. That decode holds parallel arrays (Ids, Channels,
 * Units, Parameters, ProbeNames) that share one index with the list. Choosing a parameter refills
 * the unit list through InitChannel, which asks for the units that probe channel supports and
 * preselects the current one. OK runs DoApply, which maps the chosen unit name to a code and sends
 * a ChangeUnit command before the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Shared;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class ChangeUnit : System.Windows.Forms.Form, IActionDialog, IWolfDialog
	{
        /// <summary>
        /// Null until InitParameters gets an OK reply; its parallel arrays are indexed by the
        /// parameter list's SelectedIndex.
        /// </summary>
        private com.PrineRex.Utilities.ProbeChannelsDecode _decode = null;
        private WolfActionProcessor _actionprocessor;

        private WolfCaptionBar _wolfcaptionbar = null;


        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ComboBox comboBoxParameter;
        private System.Windows.Forms.ComboBox comboBoxUnits;
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds only the designer controls: no styling, no processor and no data loading.
		/// </summary>
		public ChangeUnit()
		{
			InitializeComponent();
		}

		public ChangeUnit(WolfActionProcessor ap)
		{
            InitializeComponent();

            AutoScroll = false;

            SetupWolfDialog();

            comboBoxParameter.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxUnits.DropDownStyle = ComboBoxStyle.DropDownList;

            // Must be stored before InitParameters and InitChannel, because both call through it.
            _actionprocessor = ap;

			InitParameters();
            // InitParameters already triggered InitChannel by selecting index 0; this repeat is
            // harmless because InitChannel clears the unit list first.
            InitChannel();
        }

        public WolfActionProcessor WolfActionProcessor{set{_actionprocessor = value;}}


        /// <summary>
        /// Adds one entry per decoded reading; for example Parameters "pH", ProbeNames "P1" and
        /// Channels 2 give "pH (P1:2)". When the reply is not OK or holds no readings, the list
        /// stays empty, so setting SelectedIndex to 0 throws. The catch then disables both lists
        /// and OK and returns false.
        /// </summary>
        private bool InitParameters()
        {
            try
            {
                string x = Function.Encode("Probe", "GetAllPossibleReadings", null);
                Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(x);
                if (r.IsOK)
                {
                    _decode = new ProbeChannelsDecode(r.StructuredData, false);

                    int n = _decode.ProbeNames.Length;
                    for (int i = 0; i < n; i++)
                    {
                        string itemdesc = _decode.Parameters[i] + " (" + _decode.ProbeNames[i] + ":" + _decode.Channels[i].ToString() + ")";
                        comboBoxParameter.Items.Add(itemdesc);
                    }
                }

                comboBoxParameter.SelectedIndex = 0;

                return true;
            }
            catch{}

            comboBoxParameter.Enabled = false;
            comboBoxUnits.Enabled = false;
            buttonOK.Enabled = false;

            return false;
        }

        /// <summary>
        /// Sends the selected probe id and channel to GetAvailableUnits, adds each CSV item and
        /// preselects the one matching the decoded current unit, ignoring case. With no match the
        /// first item is chosen; for example items "°C","°F" with current "°f" select index 1. An
        /// empty or failed reply disables the unit list. If _decode is null the lookup throws, and
        /// the catch returns false with the list left empty.
        /// </summary>
        private bool InitChannel()
        {
            try
            {
                comboBoxUnits.Items.Clear();

                int idx = comboBoxParameter.SelectedIndex;

                int probeid = _decode.Ids[idx];
                int channel = _decode.Channels[idx];
                string curunitname = _decode.Units[idx];

                int unitidx = 0;

			    Parameters p = new Parameters();
                p.Add("probeid", probeid);
                p.Add("channel", channel);
                Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAvailableUnits", p);

                if (r.IsOK)
                {
                    string[] items = r.CSVData;
                    if (items != null && items.Length > 0)
                    {
                        for (int i = 0; i < items.Length; i++)
                        {
                            comboBoxUnits.Items.Add(items[i]);
                            if (curunitname.ToLower().CompareTo(items[i].ToLower()) == 0)
                                unitidx = i;
                        }
                        comboBoxUnits.SelectedIndex = unitidx;
                        comboBoxUnits.Enabled = true;

                        return true;
                    }
                }
                comboBoxUnits.Enabled = false;
            }
            catch{}

            return false;
        }

        /// <summary>
        /// A unit name not found as it stands is retried with the degree sign removed, so "°C"
        /// becomes " C" and then "C" after Trim; if that lookup also fails, the negative code is
        /// sent as it is. The confirmation voice plays after the error handler whatever the reply
        /// held, and exceptions stop at the catch.
        /// </summary>
        private void DoApply()
        {
            try
            {
                int idx = comboBoxParameter.SelectedIndex;

                int probeid = _decode.Ids[idx];
                int channel = _decode.Channels[idx];

                string selectedunitname = (string)comboBoxUnits.Items[comboBoxUnits.SelectedIndex];

                Units units = new Units();


                int unitcode = units.LookupUnitCode(selectedunitname);

                if (unitcode < 0)
                {
                    char degChar = '\u00B0';
                    string tempName = selectedunitname.Replace(degChar, ' ').Trim();
                    unitcode = units.LookupUnitCode(tempName);
                }

                Parameters p = new Parameters();
                p.Add("probeid", probeid.ToString());
                p.Add("channel", channel.ToString());
                p.Add("unit", unitcode.ToString());

                Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", p);
                _actionprocessor.WolfCoreProcessor.GenericErrorHandler(r);

                VoiceOver.Play(VoiceOver.VoiceOverTypes.Confirmed, false);
            }
            catch{}
        }

        #region WolfFormStyles.SetStyle(this) --> SetupWolfDialog()

        /// <summary>
        /// Applies the shared dialog style, sizing and caption bar, then lays out the controls. The
        /// buttons are registered before CreateLayoutGrid, and the four controls are then placed
        /// top to bottom: the first starts a row and each later one opens a new row.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);

            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);

            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);

            LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 6, 1);

            lg.Buttons.AddButton(buttonCancel);
            lg.Buttons.AddButton(buttonOK);
            
            lg.CreateLayoutGrid();

            lg.PositionControl(label1, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

            lg.PositionControl(comboBoxParameter, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

            lg.PositionControl(label2, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

            lg.PositionControl(comboBoxUnits, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
        }

        #endregion


        // OS events...handling 

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// The designer also gives this button DialogResult.Cancel.
			DialogResult = DialogResult.Cancel;
		}

        /// <summary>
        /// DoApply catches its own errors, so DialogResult is always set to OK here.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            DoApply();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Also fires when InitParameters selects the first entry.
        /// </summary>
        private void comboBoxParameter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            InitChannel();
        }

        private void ChangeUnit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_wolfcaptionbar != null)
                _wolfcaptionbar.EndInput();
        }

        #region AutoGenned Windows Form Designer stuff...

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxParameter = new System.Windows.Forms.ComboBox();
            this.comboBoxUnits = new System.Windows.Forms.ComboBox();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.label1);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Controls.Add(this.label2);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.comboBoxParameter);
            this.panelWolfDialog.Controls.Add(this.comboBoxUnits);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(193, 239);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 20);
            this.label1.Text = "Parameter:";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(124, 190);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(62, 32);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 20);
            this.label2.Text = "Unit:";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(56, 190);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(62, 32);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // comboBoxParameter
            // 
            this.comboBoxParameter.Location = new System.Drawing.Point(8, 30);
            this.comboBoxParameter.Name = "comboBoxParameter";
            this.comboBoxParameter.Size = new System.Drawing.Size(184, 23);
            this.comboBoxParameter.TabIndex = 2;
            this.comboBoxParameter.SelectedIndexChanged += new System.EventHandler(this.comboBoxParameter_SelectedIndexChanged);
            // 
            // comboBoxUnits
            // 
            this.comboBoxUnits.Location = new System.Drawing.Point(8, 101);
            this.comboBoxUnits.Name = "comboBoxUnits";
            this.comboBoxUnits.Size = new System.Drawing.Size(184, 23);
            this.comboBoxUnits.TabIndex = 3;
            // 
            // ChangeUnit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(202, 245);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeUnit";
            this.Text = "Change Units";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ChangeUnit_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
