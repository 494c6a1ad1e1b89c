/*
 * Lets the user choose which probe and meter families are scanned for, keeping each choice as a
 * boolean under the "Probe" registry key. The constructor builds the controls, adds the help link,
 * lays out and relabels everything through SetupWolfDialog, loads the stored flags, and then
 * forces BLE off when it is not enabled. Platform checks disable some boxes. The OK button and the
 * caption button both go through DoOK, which writes all eight flags and closes with OK. Cancel
 * writes nothing here.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using com.PrineRex.Analysis;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Dialog that picks which probe and meter families are scanned for on connect. Each checkbox
	/// maps to one SCAN_* value under the "Probe" registry key; the values are read in the
	/// constructor and written back only when OK or the caption button is used.
	/// </summary>
	public class SelectMeters : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
		/// <summary>
		/// Must be non-null when the constructor runs, because DevicePlatform is read both there
		/// and in SetupWolfDialog.
		/// </summary>
		private WolfActionProcessor _actionprocessor;
        /// <summary>
        /// Built in SetupWolfDialog with an Ok button whose click saves exactly as btnOK does.
        /// </summary>
        private WolfCaptionBar _wolfcaptionbar;
		private System.ComponentModel.IContainer components;
        private Panel panelWolfDialog;
        private Button btnCancel;
        private CheckBox chkLightHouse;
        private CheckBox chkParticleCountersPP;
        /// <summary>
        /// Created here rather than in InitializeComponent, so the constructor must add it to the
        /// panel before SetupWolfDialog positions it.
        /// </summary>
        private LinkLabel lnkPPHelp = new LinkLabel();
        private CheckBox chkAV101;
        private CheckBox chkDS2;
        private CheckBox chkDS1;
        private Button btnOK;
        private CheckBox chkFM801;
        private Label lblInstructs;
        private CheckBox chkASRH2;
        private CheckBox chkBLE;

        /// <summary>
        /// Replacing the processor after construction does not re-apply the PDAAS rules, because
        /// they are read only while the constructor and SetupWolfDialog run.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor { set { _actionprocessor = value; } }

		public SelectMeters( WolfActionProcessor ap )
		{
			_actionprocessor = ap;
			// Every control must exist before anything below touches it.
			InitializeComponent();

            // Must happen before SetupWolfDialog, which places lnkPPHelp on the same row as
            // chkParticleCountersPP.
            panelWolfDialog.Controls.Add(lnkPPHelp);
            lnkPPHelp.Location = new System.Drawing.Point(20, 187);
            lnkPPHelp.Name = "lnkPPHelp";
            lnkPPHelp.Size = new System.Drawing.Size(100, 10);
            lnkPPHelp.TabIndex = 8;
            lnkPPHelp.Text = "Settings";
            lnkPPHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LnkPPHelp_LinkClicked);

            // Runs before the registry is read, so the PDAAS rule that clears chkDS2 is
            // applied again when the stored SCAN_DS2 value is read.
            SetupWolfDialog();
            WolfRegistry wreg = new WolfRegistry("Probe");

            chkDS1.Checked = wreg.GetRegistryBool("SCAN_DS1", false);
            // DirectSense II is the one family scanned by default when nothing has been stored
            // yet.
            chkDS2.Checked = _actionprocessor.DevicePlatform != Platform.PDAAS && wreg.GetRegistryBool("SCAN_DS2", true);
            // Every family other than DirectSense II defaults to unchecked when no value is
            // stored.
            chkAV101.Checked = wreg.GetRegistryBool("SCAN_AV101", false);
            chkFM801.Checked = wreg.GetRegistryBool("SCAN_FM801", false);
            // Control names and keys do not line up: chkLightHouse pairs with SCAN_PC3016 and
            // chkParticleCountersPP with SCAN_PC4000. Keep these pairings the same as in DoOK.
            chkLightHouse.Checked = wreg.GetRegistryBool("SCAN_PC3016", false);
            chkBLE.Checked = wreg.GetRegistryBool("SCAN_BLE", false);
            chkParticleCountersPP.Checked = wreg.GetRegistryBool("SCAN_PC4000", false);
            chkASRH2.Checked = wreg.GetRegistryBool("SCAN_ASRH2", false);

            // Only the OK click is wired here; Cancel's handler is wired in InitializeComponent.
            // Adding the same handler there as well would run DoOK twice per click.
            btnOK.Click += new System.EventHandler(this.btnOK_Click);

            // When BLE is not enabled, the box is forced off and SCAN_BLE is written as false
            // right away, even if the dialog is later cancelled.
            if(!wreg.GetRegistryBool("BLE_ENABLED", false))
            {
                // The box is also disabled, so DoOK later writes false again for SCAN_BLE.
                chkBLE.Checked = false;
                chkBLE.Enabled = false;
                wreg.WriteRegistryItem("SCAN_BLE", false);
            }

		}

        private void LnkPPHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Help.Show("pc4000set", this);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            DoOK();
        }

        public void SetupWolfDialog()
        {
            // Expansion and client sizing come before the layout grid is built, since the grid
            // divides the resulting panel into 10 rows by 8 columns.
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            // Styling runs after expansion and client sizing, so it acts on the final size.
            WolfFormStyles.SetStyle(this);

            WolfFormStyles.SetButtonText(btnCancel, WolfFormStyles.ButtonText.Cancel, false);
            WolfFormStyles.SetButtonText(btnOK, WolfFormStyles.ButtonText.Ok, false);

            LayoutGrid layout = new LayoutGrid(this, panelWolfDialog, 10, 8);
            layout.Buttons.AddButton(btnCancel);
            layout.Buttons.AddButton(btnOK);
            layout.CreateLayoutGrid();

            layout.PositionControl(lblInstructs, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            layout.PositionControl(chkBLE, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
            layout.PositionControl(chkDS1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
            layout.PositionControl(chkDS2, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
            layout.PositionControl(chkFM801, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
            // Six columns leave room for the two-column help link placed on the same row next.
            layout.PositionControl(chkParticleCountersPP, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Six);
            layout.PositionControl(lnkPPHelp, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
            layout.PositionControl(chkLightHouse, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
            layout.PositionControl(chkASRH2, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
            layout.PositionControl(chkAV101, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);

            // The caption bar gets an Ok button, so the dialog can be confirmed from either the
            // caption or btnOK.
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
            // AV101 is shown on every platform. On PDAAS it is only disabled, so DoOK still writes
            // its stored value back.
            chkAV101.Visible = true;

            // These texts replace the designer texts, so edit labels here rather than in
            // InitializeComponent.
            chkDS1.Text = "DirectSense Probes";
            chkDS2.Text = "DirectSense II Probes";
            chkFM801.Text = "FM-801 Formaldehyde Meter";
            chkLightHouse.Text = "PC-3016 Particle Counter";
            chkBLE.Text = "Bluetooth Low Energy (BLE) Devices";
            chkParticleCountersPP.Text = "PC-3500/4000/5000 Particle Counter";
            // The label differs from the SCAN_AV101 key it saves to; change the key only together
            // with the constructor and DoOK.
            chkAV101.Text = "Zephyr LDP";

            // External meters are disabled but keep their stored checked state, which DoOK writes
            // back unchanged.
            if(!PlatformCapabilities.ExternalProbesAllowed)
            {
                chkFM801.Enabled = false;
                chkLightHouse.Enabled = false;
                chkParticleCountersPP.Enabled = false;
                // The help link goes disabled together with the particle counter box it belongs
                // to.
                lnkPPHelp.Enabled = false;
            }

            if (_actionprocessor.DevicePlatform == Platform.PDAAS)
            {
                // The relabelled box still reads and writes SCAN_DS1, so on PDAAS the same stored
                // flag stands for the air speed probe.
                chkDS1.Text = "AS201/202A Air Speed Probe";
                chkAV101.Enabled = false;
                chkDS2.Enabled = false;
                // This setting survives the registry read that follows, because the PDAAS test
                // short-circuits before SCAN_DS2 is read. On PDAAS, then, DoOK always writes
                // SCAN_DS2 as false.
                chkDS2.Checked = false;
            }
        }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            DoOK();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a modally shown form closes it. No flag is written on this
            // path.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Writes every flag, including disabled ones, so a disabled box still saves whatever state
        /// it shows.
        /// </summary>
        private void DoOK()
        {
            // All eight keys are written in turn, and none of the writes is checked for failure.
            WolfRegistry wreg = new WolfRegistry("Probe");
            wreg.WriteRegistryItem("SCAN_DS1", chkDS1.Checked);
            wreg.WriteRegistryItem("SCAN_DS2", chkDS2.Checked);
            wreg.WriteRegistryItem("SCAN_AV101", chkAV101.Checked);
            wreg.WriteRegistryItem("SCAN_FM801", chkFM801.Checked);
            wreg.WriteRegistryItem("SCAN_PC3016", chkLightHouse.Checked);
            wreg.WriteRegistryItem("SCAN_BLE", chkBLE.Checked);
            wreg.WriteRegistryItem("SCAN_PC4000", chkParticleCountersPP.Checked);
            wreg.WriteRegistryItem("SCAN_ASRH2", chkASRH2.Checked);
            // Set only after every write, so the dialog closes with OK once the flags have been
            // saved.
            DialogResult = System.Windows.Forms.DialogResult.OK;

        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components is never assigned in this class, so the null test is what keeps
				// Dispose from failing.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            panelWolfDialog = new Panel();
            this.chkASRH2 = new System.Windows.Forms.CheckBox();
            this.lblInstructs = new System.Windows.Forms.Label();
            this.chkFM801 = new System.Windows.Forms.CheckBox();
            this.chkLightHouse = new System.Windows.Forms.CheckBox();
            this.chkParticleCountersPP = new System.Windows.Forms.CheckBox();
            this.chkAV101 = new System.Windows.Forms.CheckBox();
            this.chkDS2 = new System.Windows.Forms.CheckBox();
            this.chkDS1 = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkBLE = new System.Windows.Forms.CheckBox();
            panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.chkASRH2);
            this.panelWolfDialog.Controls.Add(this.lblInstructs);
            this.panelWolfDialog.Controls.Add(this.chkFM801);
            this.panelWolfDialog.Controls.Add(this.chkBLE);
            this.panelWolfDialog.Controls.Add(this.chkLightHouse);
            this.panelWolfDialog.Controls.Add(this.chkParticleCountersPP);
            this.panelWolfDialog.Controls.Add(this.chkAV101);
            this.panelWolfDialog.Controls.Add(this.chkDS2);
            this.panelWolfDialog.Controls.Add(this.chkDS1);
            this.panelWolfDialog.Controls.Add(this.btnOK);
            this.panelWolfDialog.Controls.Add(this.btnCancel);
            this.panelWolfDialog.Location = new System.Drawing.Point(12, 14);
            this.panelWolfDialog.Margin = new System.Windows.Forms.Padding(4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(350, 412);
            this.panelWolfDialog.TabIndex = 0;
            // 
            // chkASRH2
            // 
            this.chkASRH2.Location = new System.Drawing.Point(25, 286);
            this.chkASRH2.Margin = new System.Windows.Forms.Padding(4);
            this.chkASRH2.Name = "chkASRH2";
            this.chkASRH2.Size = new System.Drawing.Size(125, 12);
            this.chkASRH2.TabIndex = 10;
            this.chkASRH2.Text = "AS-RH2 Temp/RH";
            // 
            // lblInstructs
            // 
            this.lblInstructs.Location = new System.Drawing.Point(25, 24);
            this.lblInstructs.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblInstructs.Name = "lblInstructs";
            this.lblInstructs.Size = new System.Drawing.Size(125, 25);
            this.lblInstructs.TabIndex = 11;
            this.lblInstructs.Text = "Select Probes and Meters:";
            // 
            // chkFM801
            // 
            this.chkFM801.Location = new System.Drawing.Point(25, 266);
            this.chkFM801.Margin = new System.Windows.Forms.Padding(4);
            this.chkFM801.Name = "chkFM801";
            this.chkFM801.Size = new System.Drawing.Size(125, 12);
            this.chkFM801.TabIndex = 9;
            this.chkFM801.Text = "FM-801 HCHO Meter";
            // 
            // chkLightHouse
            // 
            this.chkLightHouse.Location = new System.Drawing.Point(25, 200);
            this.chkLightHouse.Margin = new System.Windows.Forms.Padding(4);
            this.chkLightHouse.Name = "chkLightHouse";
            this.chkLightHouse.Size = new System.Drawing.Size(125, 12);
            this.chkLightHouse.TabIndex = 7;
            this.chkLightHouse.Text = "PC3016";
            // 
            // chkParticleCountersPP
            // 
            this.chkParticleCountersPP.Location = new System.Drawing.Point(25, 168);
            this.chkParticleCountersPP.Margin = new System.Windows.Forms.Padding(4);
            this.chkParticleCountersPP.Name = "chkParticleCountersPP";
            this.chkParticleCountersPP.Size = new System.Drawing.Size(125, 12);
            this.chkParticleCountersPP.TabIndex = 6;
            this.chkParticleCountersPP.Text = "PC3500/4000/5000";
            // 
            // chkAV101
            // 
            this.chkAV101.Location = new System.Drawing.Point(25, 135);
            this.chkAV101.Margin = new System.Windows.Forms.Padding(4);
            this.chkAV101.Name = "chkAV101";
            this.chkAV101.Size = new System.Drawing.Size(125, 12);
            this.chkAV101.TabIndex = 5;
            this.chkAV101.Text = "AV101";
            // 
            // chkDS2
            // 
            this.chkDS2.Location = new System.Drawing.Point(25, 101);
            this.chkDS2.Margin = new System.Windows.Forms.Padding(4);
            this.chkDS2.Name = "chkDS2";
            this.chkDS2.Size = new System.Drawing.Size(125, 12);
            this.chkDS2.TabIndex = 4;
            this.chkDS2.Text = "DirectSense II";
            // 
            // chkDS1
            // 
            this.chkDS1.Location = new System.Drawing.Point(25, 68);
            this.chkDS1.Margin = new System.Windows.Forms.Padding(4);
            this.chkDS1.Name = "chkDS1";
            this.chkDS1.Size = new System.Drawing.Size(125, 12);
            this.chkDS1.TabIndex = 3;
            this.chkDS1.Text = "DirectSense Probes";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(230, 360);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(78, 350);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(94, 36);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkBLE
            // 
            this.chkBLE.Location = new System.Drawing.Point(25, 234);
            this.chkBLE.Margin = new System.Windows.Forms.Padding(4);
            this.chkBLE.Name = "chkBLE";
            this.chkBLE.Size = new System.Drawing.Size(125, 12);
            this.chkBLE.TabIndex = 8;
            this.chkBLE.Text = "BLE Probes";
            // 
            // SelectMeters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(378, 431);
            this.Controls.Add(this.panelWolfDialog);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectMeters";
            this.Text = "Probe Discovery";
            panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

	}


}
