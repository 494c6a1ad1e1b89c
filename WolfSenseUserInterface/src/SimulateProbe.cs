/*
 * Adds simulated probes to the core by letting the user pick a probe type and, for some types, a
 * parameter set, then sending a Probe AddSimulatedProbe call through the action processor's core
 * processor. The constructor fills the type list, and each change of type rebuilds the parameter
 * list through UpdateParameters. DoAdd reads both selections by position, turns them into a Type
 * and Data pair and sends them. _probesadded counts successful adds, is reset by Clear All, and
 * lets OK add the current selection when nothing has been added yet. Both combo boxes are read by
 * index, so list order and the DemoProbeType values must stay in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class SimulateProbe : System.Windows.Forms.Form, IActionDialog, IWolfDialog
    {
        /// <summary>
        /// Supplied by the constructor and replaceable through the WolfActionProcessor setter;
        /// every probe call goes through its WolfCoreProcessor.
        /// </summary>
        WolfActionProcessor _wolfactionprocessor;
        /// <summary>
        /// Number of successful AddSimulatedProbe calls since the dialog opened or since the last
        /// successful Clear All; a failed add leaves it unchanged.
        /// </summary>
        int _probesadded;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxProbeType;
        private System.Windows.Forms.ComboBox comboBoxParameters;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Panel panelWolfDialog;
              
        /// <summary>
        /// Exposes _probesadded so callers can read how many adds succeeded.
        /// </summary>
        public int AddedProbeCount
        {
            get
            {
                return _probesadded;
            }
        }

        public SimulateProbe(WolfActionProcessor ap)
        {
            _wolfactionprocessor = ap;

            // The designer controls must exist before SetupWolfDialog styles and lays them out.
            InitializeComponent();

            // Overrides the designer position of (4, 5) for the first label.
            label1.Location = new Point(4, 2);
            
            SetupWolfDialog();

            Text = Resource.Lookup("SIMPROBE", "Simulate Probe");

            // DropDownList blocks free text, so SelectedIndex is either a list position or -1.
            comboBoxProbeType.DropDownStyle = ComboBoxStyle.DropDownList;

            comboBoxParameters.DropDownStyle = ComboBoxStyle.DropDownList;


            // Entries are added in DemoProbeType order: index 0 casts to the first enum value and
            // index 8 to the ninth.
            comboBoxProbeType.Items.Add("DSII");
            comboBoxProbeType.Items.Add("IQ-610 IAQ Probe w/PID");
            comboBoxProbeType.Items.Add("IQ-410/604 IAQ Probe");
            comboBoxProbeType.Items.Add("TG-501 Toxic Gas Probe");
            comboBoxProbeType.Items.Add("TG-503 Multi-Gas PID Probe");
            comboBoxProbeType.Items.Add("AS-201/202A Air Velocity Probe");
            comboBoxProbeType.Items.Add("GW3016 Particle Counter");
            comboBoxProbeType.Items.Add("pDR-1500 Particulates");
            comboBoxProbeType.Items.Add("FM-801 Formaldehyde Meter");

            // The tenth entry exists only on these platforms; when present, its index 9 casts to
            // DEMOPROBE_AV101, which DoAdd sends as type AV101.
            if (WolfSensePlatform.IsAdvancedSense() || WolfSensePlatform.IsWolfPack())
            {
                comboBoxProbeType.Items.Add("Internal ΔP, ΔT, Barometric");
            }


            // Moving from -1 to 0 raises SelectedIndexChanged, and UpdateParameters below fills
            // the parameter list for this first entry.
            comboBoxProbeType.SelectedIndex = 0;

            UpdateParameters();

            
        }
        /// <summary>
        /// Rebuilds the parameter list for the selected type. Only four types get entries; for the
        /// others the list ends up empty and the parameter box is disabled and hidden, so DoAdd
        /// then sees SelectedIndex -1. Whenever entries exist, the first one is selected.
        /// </summary>
        void UpdateParameters()
        {
            DemoProbeType p = DemoProbeType.None;

            if (comboBoxProbeType.SelectedIndex >= 0)
            {
                // Relies on the combo position matching the enum value; a position with no
                // matching branch below leaves the list empty.
                p = (DemoProbeType)comboBoxProbeType.SelectedIndex;
            }

            comboBoxParameters.Items.Clear();

            // The order of entries in each block is the index that DoAdd's switch for the same
            // type uses to choose a data code.
            if (DemoProbeType.DEMOPROBE_TG501 == p)
            {
                comboBoxParameters.Items.Add("H2S/O3/NH3/NO/SO2");
                comboBoxParameters.Items.Add("SO2/NO/NO2/O2/H2S");
                comboBoxParameters.Items.Add("AsH3/Cl2/HCl/HCN/EtO");
                comboBoxParameters.Items.Add("HF/F2/PH3/ClO2/COCl2");
                comboBoxParameters.Items.Add("SiH4/AsH3");
            }

            if (DemoProbeType.DEMOPROBE_DSII == p)
            {
                comboBoxParameters.Items.Add("DSII-8 IAQ PPB/CO2/CO/O3/NH3/NO2/%RH/T");
                comboBoxParameters.Items.Add("DSII-8 TOX PPM/O2/CO/SO2/H2S/CL2/%RH/T");
                comboBoxParameters.Items.Add("DSII-5 PPB/CO/O3/%RH/T");
                comboBoxParameters.Items.Add("DSII-3 H2S/%RH/T");
            }

            if (DemoProbeType.DEMOPROBE_IQ610 == p)
            {
                comboBoxParameters.Items.Add("PPB/CO2/CO/O3/%RH/T");
                comboBoxParameters.Items.Add("PPB/CO2/NH3/CO/%RH/T");
                comboBoxParameters.Items.Add("PPB/CO2/CO/NO2/%RH/T");
            }

            if (DemoProbeType.DEMOPROBE_TG503 == p)
            {
                comboBoxParameters.Items.Add("PPM/CO2/HCl/HCN/%RH/T");
                comboBoxParameters.Items.Add("PPM/CO2/NO/SO2/%RH/T");
            }

            if (comboBoxParameters.Items.Count > 0)
            {
                comboBoxParameters.SelectedIndex = 0;
                comboBoxParameters.Enabled = true;
                comboBoxParameters.Visible = true;
            }
            else
            {
                comboBoxParameters.Enabled = false;
                comboBoxParameters.Visible = false;
            }
        }
        
        /// <summary>
        /// Lets the owner replace the processor after construction; there is no getter.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _wolfactionprocessor = value;
            }
        }
        /// <summary>
        /// Asks the core to remove every probe, passing no parameters. On success, the local count
        /// restarts at 0, so OK will add again; on failure, the count is kept. Either way
        /// DialogResult becomes Cancel, which closes the form when it is shown modally.
        /// </summary>
        private void buttonClear_Click(object sender, System.EventArgs e)
        {
            WolfFunctionReply w;

            w = _wolfactionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "ClearAllProbes", (Parameters)null);
            if (w.IsOK)
            {
                _probesadded = 0;
                labelStatus.Text = Resource.Lookup("PROBESREMOVED", "All probes removed.");
            }
            else
            {
                labelStatus.Text = Resource.Lookup("CANTREMOVE", "Unable to remove probes.");
            }

            DialogResult = DialogResult.Cancel;

        }
        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            DoAdd();
        }
        /// <summary>
        /// Values are the positions of the type entries added in the constructor; None (99) marks
        /// no selection.
        /// </summary>
        protected enum DemoProbeType
        {
            DEMOPROBE_DSII = 0,
            DEMOPROBE_IQ610 = 1,
            DEMOPROBE_IQ410 = 2,
            DEMOPROBE_TG501 = 3,
            DEMOPROBE_TG503 = 4,
            DEMOPROBE_AS201 = 5,
            DEMOPROBE_GW3016 = 6,
            DEMOPROBE_PDR = 7,
            DEMOPROBE_FM801 = 8,
            DEMOPROBE_AV101 = 9,

            None = 99
        }
        /// <summary>
        /// Maps the two selections to a Type string and a Data code, encodes them as a Probe
        /// AddSimulatedProbe call and sends it. Types without a parameter list send an empty Data
        /// value, and an unmatched type, including None, sends an empty Type and Data. Only a reply
        /// with IsOK raises the count and updates the status text; a failed call leaves the label
        /// as it was.
        /// </summary>
        void DoAdd()
        {
            // Is -1 when the parameter box was cleared and has no entries.
            int parametersindex = comboBoxParameters.SelectedIndex;

            DemoProbeType type = DemoProbeType.None;

            if (comboBoxProbeType.SelectedIndex >= 0)
            {
                type = (DemoProbeType)comboBoxProbeType.SelectedIndex;
            }

            string demodata = "";

            string probetype = "";

            if (DemoProbeType.DEMOPROBE_AS201 == type)
            {
                probetype = "AS201";
            }

            if (DemoProbeType.DEMOPROBE_IQ410 == type)
            {
                probetype = "IQ410";
            }

            if (DemoProbeType.DEMOPROBE_GW3016 == type)
            {
                probetype = "GW3016";
            }

            if (DemoProbeType.DEMOPROBE_PDR == type)
            {
                probetype = "PDR";
            }

            if (DemoProbeType.DEMOPROBE_AV101 == type)
            {
                probetype = "AV101";
            }

            if (DemoProbeType.DEMOPROBE_FM801 == type)
            {
                probetype = "FM801";
            }

            if (DemoProbeType.DEMOPROBE_TG501 == type)
            {
                probetype = "TG501";

                // Parameter entry 0 has no case of its own and falls to default, so it and any
                // out-of-range index send the default code.
                switch (parametersindex)
                {
                    case 1:
                        {
                            demodata = "11117";
                            break;
                        }
                    case 2:
                        {
                            demodata = "E35C4";
                            break;
                        }
                    case 3:
                        {
                            demodata = "DHAJI";
                            break;
                        }
                    case 4:
                        {
                            demodata = "FF000";
                            break;
                        }
                    default:
                        {
                            demodata = "A2227";
                            break;
                        }

                }
            }
            if (DemoProbeType.DEMOPROBE_IQ610 == type)
            {
                probetype = "IQ610";

                // Index 0 and the default case send the same code, so -1 behaves like the first
                // entry.
                switch (parametersindex)
                {
                    case 0:
                        {
                            demodata = "3199";
                            break;
                        }
                    case 1:
                        {
                            demodata = "3136";
                            break;
                        }
                    case 2:
                        {
                            demodata = "3193";
                            break;
                        }
                    default:
                        {
                            demodata = "3199";
                            break;
                        }
                }
            }
            if (DemoProbeType.DEMOPROBE_DSII == type)
            {
                // Preset so that the default branch, reached only for an index outside 0 to 3,
                // still sends a type, while Data stays empty; each case sets the type again
                // because the chosen entry selects the model variant.
                probetype = "DSII-8";

                switch (parametersindex)
                {
                    case 0:
                        {
                            probetype = "DSII-8";
                            demodata = "81";
                            break;
                        }
                    case 1:
                        {
                            probetype = "DSII-8";
                            demodata = "82";
                            break;
                        }
                    case 2:
                        {
                            probetype = "DSII-5";
                            demodata = "51";
                            break;
                        }
                    case 3:
                        {
                            probetype = "DSII-3";
                            demodata = "31";
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            if (DemoProbeType.DEMOPROBE_TG503 == type)
            {
                probetype = "TG503";

                // Any index other than 0, including -1, picks the second code.
                if (parametersindex == 0)
                {
                    demodata = "11C5";
                }
                else
                {
                    demodata = "1122";
                }
            }


            Parameters p = new Parameters();

            p.Add("Type", probetype);
            p.Add("Data", demodata);

            // Builds one command string from the group, the function name and the parameters;
            // Clear All uses the overload that takes these separately.
            string encodedcommand = Function.Encode("Probe", "AddSimulatedProbe", p);

            if (_wolfactionprocessor.WolfCoreProcessor.SafeFunctionCall(encodedcommand).IsOK)
            {
                _probesadded++;
                // For example, a count of 3 gives "3 " followed by the looked-up text.
                labelStatus.Text = _probesadded.ToString() + " " + Resource.Lookup("ADDEDPROBES", "probe(s) added.");
            }
        }

        /// <summary>
        /// Keeps the parameter list matched to the newly chosen type.
        /// </summary>
        private void comboBoxProbeType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateParameters();
        }

        /// <summary>
        /// Calls EndInput on the caption bar created in SetupWolfDialog whenever the form closes.
        /// </summary>
        private void SimulateProbe_Closing(object sender, CancelEventArgs e)
        {
            _wolfcaptionbar.EndInput();
        }
        WolfCaptionBar _wolfcaptionbar;

        /// <summary>
        /// Applies the shared form style, widens the form, sizes the client area around the panel
        /// with a margin of 3, and only then builds the caption bar over that panel and lays out
        /// the three buttons inside it.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            
	    _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);

            WolfButtonLayout wbl = new WolfButtonLayout(panelWolfDialog);

            wbl.AddButton(buttonClear, 100);
            wbl.AddButton(buttonAdd, 100);
            wbl.AddButton(buttonOK, 70);
            wbl.Layout();

            _wolfcaptionbar.AutoSetControlWidth(comboBoxParameters);
            _wolfcaptionbar.AutoSetControlWidth(comboBoxProbeType);
            _wolfcaptionbar.AutoSetControlWidth(labelStatus);

            comboBoxParameters.Font = FontManager.GetScalableFont();
            comboBoxProbeType.Font = FontManager.GetScalableFont();
        }

        /// <summary>
        /// If nothing has been added yet, the current selection is added first, so OK alone adds
        /// one probe; after any successful add, OK only closes. The result is OK even when that add
        /// fails, because DoAdd returns nothing.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if (_probesadded == 0)
            {
                DoAdd();
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Disposes the designer container when called with disposing true, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the controls, wires the click, selection and Closing handlers,
        /// and places everything inside panelWolfDialog, which SetupWolfDialog then sizes and
        /// styles.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxProbeType = new System.Windows.Forms.ComboBox();
            this.comboBoxParameters = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxProbeType
            // 
            this.comboBoxProbeType.Location = new System.Drawing.Point(4, 28);
            this.comboBoxProbeType.Name = "comboBoxProbeType";
            this.comboBoxProbeType.Size = new System.Drawing.Size(219, 23);
            this.comboBoxProbeType.TabIndex = 0;
            this.comboBoxProbeType.SelectedIndexChanged += new System.EventHandler(this.comboBoxProbeType_SelectedIndexChanged);
            // 
            // comboBoxParameters
            // 
            this.comboBoxParameters.Location = new System.Drawing.Point(4, 84);
            this.comboBoxParameters.Name = "comboBoxParameters";
            this.comboBoxParameters.Size = new System.Drawing.Size(219, 23);
            this.comboBoxParameters.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "Probe to add:";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(176, 213);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(47, 35);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(11, 213);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(69, 35);
            this.buttonClear.TabIndex = 6;
            this.buttonClear.Text = "Clear All";
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Text = "Parameters:";
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(84, 213);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(86, 35);
            this.buttonAdd.TabIndex = 11;
            this.buttonAdd.Text = "Add Probe";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(4, 120);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(220, 44);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.label1);
            this.panelWolfDialog.Controls.Add(this.labelStatus);
            this.panelWolfDialog.Controls.Add(this.comboBoxProbeType);
            this.panelWolfDialog.Controls.Add(this.buttonAdd);
            this.panelWolfDialog.Controls.Add(this.comboBoxParameters);
            this.panelWolfDialog.Controls.Add(this.label2);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Controls.Add(this.buttonClear);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(233, 262);
            // 
            // SimulateProbe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(239, 267);
            this.Controls.Add(this.panelWolfDialog);
            this.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimulateProbe";
            this.Text = "Simulate Probe";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SimulateProbe_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
