/*
 * Dialog for choosing an external particle counter and an external formaldehyde meter, writing
 * each choice straight into the shared WolfSettings probe settings as the combo selections change.
 * _lookup maps each particle combo index to a probe code, and the formaldehyde combo stores code 6
 * for its second item and 0 for None. Close reads those settings back and asks the core processor,
 * through the action processor, to add a port on the platforms that need one and then to set up
 * the meters. The dialog returns OK only when that setup reports success.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class ExternalProbeSelect : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
	
		private System.Windows.Forms.ComboBox comboBoxExternals;
		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Object shared with the caller; the combo handlers write into it directly, so the new
		/// choices stay in it even when Close ends with Cancel.
		/// </summary>
		private WolfSettings				_settings;
		private System.Windows.Forms.LinkLabel linkLabelInstruct;
		/// <summary>
		/// Parallel to comboBoxExternals items: entry i is the probe code for item i, so codes and
		/// captions must be added together in the same order.
		/// </summary>
		private ArrayList					_lookup;
		private System.Windows.Forms.Label labelSelectParticleCounter;
		private System.Windows.Forms.Panel		panelWolfDialog;
		private WolfActionProcessor			_actionprocessor;
		private WolfCaptionBar			_wolfcaptionbar;
		private System.Windows.Forms.Label labelHCHO;
		private System.Windows.Forms.ComboBox comboBoxSelectHCHO;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Must be set before Close is pressed; without it Close returns Cancel and no setup call
		/// is made.
		/// </summary>
		public WolfActionProcessor WolfActionProcessor
		{
			set{ _actionprocessor = value;  }
		}

		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

			_wolfcaptionbar   = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

			WolfFormStyles.SetButtonText(this.buttonClose, WolfFormStyles.ButtonText.Close, false);

			LayoutGrid layoutgrid = new LayoutGrid(this, panelWolfDialog, 10, 1);

			layoutgrid.Buttons.AddButton(this.buttonClose);

			layoutgrid.CreateLayoutGrid();

			layoutgrid.PositionControl(this.labelSelectParticleCounter, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Bigger, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			layoutgrid.PositionControl(this.comboBoxExternals, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

			layoutgrid.PositionControl(this.labelHCHO, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Bigger, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			layoutgrid.PositionControl(this.comboBoxSelectHCHO, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

			layoutgrid.PositionControl(this.linkLabelInstruct, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
		}

		public ExternalProbeSelect(WolfSettings settings)
		{
			InitializeComponent();
			SetupWolfDialog();

			comboBoxExternals.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxSelectHCHO.DropDownStyle = ComboBoxStyle.DropDownList;

			_settings = settings;
			_lookup   = new ArrayList();

			comboBoxExternals.Items.Clear();
			
			_lookup.Add(WolfExternalProbes.ExternalProbeCodes.None);
			comboBoxExternals.Items.Add("None");

			_lookup.Add(WolfExternalProbes.ExternalProbeCodes.GW3016);
			comboBoxExternals.Items.Add("GW3016 Particle Counter");

			_lookup.Add(WolfExternalProbes.ExternalProbeCodes.PDR1500);
			comboBoxExternals.Items.Add("pDR-1500 Particulates");

			_lookup.Add(WolfExternalProbes.ExternalProbeCodes.ThermoPDR);
			comboBoxExternals.Items.Add("Thermo pDR Particulates");

			_lookup.Add(WolfExternalProbes.ExternalProbeCodes.PC3500);
			comboBoxExternals.Items.Add("PC-3500 Particle Counter");

			_lookup.Add(WolfExternalProbes.ExternalProbeCodes.PC4000);
			comboBoxExternals.Items.Add("PC-4000 Particle Counter");

			comboBoxSelectHCHO.Items.Add("None");
			comboBoxSelectHCHO.Items.Add("FM-801 Formaldehyde Meter");

			// The loop keeps the last index whose code matches the stored value; if none matches,
			// select stays 0, the None item.
			int probe = _settings.ProbeSettings.SearchExternalProbes;
			int select = 0;

			for ( int i = 0 ; i < _lookup.Count ; i++ )
			{
				if ( (int)_lookup[i] == probe )
				{
					select = i;
				}
			}

			// Setting SelectedIndex raises SelectedIndexChanged, which writes the code back, so an
			// unmatched stored code is replaced with the None code.
			comboBoxExternals.SelectedIndex = select;

			// Only 6 selects the meter item; any other value shows None, and the handler then
			// writes 0 back into the settings.
			if ( _settings.ProbeSettings.SearchHCHOProbes == 6 ) 
			{
				comboBoxSelectHCHO.SelectedIndex = 1;
			}
			else 
			{
				comboBoxSelectHCHO.SelectedIndex = 0;
			}


		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			if ( _actionprocessor != null ) 
			{
				// These are the values the combo handlers have already written, not the combo
				// selections themselves.
				int particleprobe = _settings.ProbeSettings.SearchExternalProbes;
				int hchoprobe     = _settings.ProbeSettings.SearchHCHOProbes;

				// Both platform checks are independent, so if both were true both ports (5 and 6)
				// would be added; the AddPort results are not checked.
				if ( hchoprobe > 0 && WolfSensePlatform.IsFT4() == true )
				{
					Parameters hchotype = new Parameters();
					hchotype.Add("port"        , 5);
					hchotype.Add("noexternals" , false );

					_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe","AddPort", hchotype);
				}

				if ( hchoprobe > 0 && WolfSensePlatform.IsAnders() == true )
				{
					Parameters hchotype = new Parameters();
					hchotype.Add("port"        , 6);
					hchotype.Add("noexternals" , false);

					_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe","AddPort", hchotype);
				}

				// call the core processor to setup external probe //
				Parameters parms = new Parameters();
				parms.Add("particlecountertype",  particleprobe);
				parms.Add("hchometertype",        hchoprobe);

				// Only an OK result from setupexternalmeters leads to DialogResult.OK.
				if ( _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe","setupexternalmeters", parms).IsOK == true )
				{
					// For particle codes 7 and 8 the "pc4000set" help text is shown, and only when
					// Help returns non-empty text.
					if ( particleprobe == 8 || particleprobe == 7 )
					{
						String msg = Help.Get("pc4000set");

						if ( msg != null && msg.Length > 0 )
						{
							WolfMessageBox.TryToDisplayMessage(this, msg, WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK, "PC4000Set");
						}
					}

					DialogResult = DialogResult.OK;
					return;
				}
			}

			// Reached when there is no action processor or the setup call did not report OK.
			DialogResult = DialogResult.Cancel;
		}

		private void comboBoxExternals_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = comboBoxExternals.SelectedIndex;
			int probe = 0;

			// SelectedIndex is -1 when nothing is selected, which maps to probe code 0.
			if ( index >= 0 ) 
			{
				probe = (int)_lookup[index];
			}

			_settings.ProbeSettings.SearchExternalProbes = probe;
		}

		private void linkLabelInstruct_Click(object sender, System.EventArgs e)
		{
			Help.Show("externalprobe",this);
		}

		private void comboBoxSelectHCHO_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = comboBoxSelectHCHO.SelectedIndex;

			// Any item past None becomes code 6, e.g. index 1 stores 6 while index 0 stores 0.
			if  ( index > 0 ) { index = 6; }

			_settings.ProbeSettings.SearchHCHOProbes = index;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.comboBoxExternals = new System.Windows.Forms.ComboBox();
			this.buttonClose = new System.Windows.Forms.Button();
			this.linkLabelInstruct = new System.Windows.Forms.LinkLabel();
			this.labelSelectParticleCounter = new System.Windows.Forms.Label();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.labelHCHO = new System.Windows.Forms.Label();
			this.comboBoxSelectHCHO = new System.Windows.Forms.ComboBox();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxExternals
			// 
			this.comboBoxExternals.Location = new System.Drawing.Point(13, 34);
			this.comboBoxExternals.Name = "comboBoxExternals";
			this.comboBoxExternals.Size = new System.Drawing.Size(189, 23);
			this.comboBoxExternals.TabIndex = 0;
			this.comboBoxExternals.SelectedIndexChanged += new System.EventHandler(this.comboBoxExternals_SelectedIndexChanged);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(129, 208);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(78, 40);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// linkLabelInstruct
			// 
			this.linkLabelInstruct.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.linkLabelInstruct.Location = new System.Drawing.Point(13, 128);
			this.linkLabelInstruct.Name = "linkLabelInstruct";
			this.linkLabelInstruct.Size = new System.Drawing.Size(183, 20);
			this.linkLabelInstruct.TabIndex = 5;
			this.linkLabelInstruct.Text = "Setup Instructions";
			this.linkLabelInstruct.Click += new System.EventHandler(this.linkLabelInstruct_Click);
			// 
			// labelSelectParticleCounter
			// 
			this.labelSelectParticleCounter.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.labelSelectParticleCounter.Location = new System.Drawing.Point(13, 7);
			this.labelSelectParticleCounter.Name = "labelSelectParticleCounter";
			this.labelSelectParticleCounter.Size = new System.Drawing.Size(207, 22);
			this.labelSelectParticleCounter.Text = "Select External Particle Counter:";
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.labelHCHO);
			this.panelWolfDialog.Controls.Add(this.comboBoxSelectHCHO);
			this.panelWolfDialog.Controls.Add(this.labelSelectParticleCounter);
			this.panelWolfDialog.Controls.Add(this.comboBoxExternals);
			this.panelWolfDialog.Controls.Add(this.linkLabelInstruct);
			this.panelWolfDialog.Controls.Add(this.buttonClose);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(223, 270);
			// 
			// labelHCHO
			// 
			this.labelHCHO.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.labelHCHO.Location = new System.Drawing.Point(13, 64);
			this.labelHCHO.Name = "labelHCHO";
			this.labelHCHO.Size = new System.Drawing.Size(206, 22);
			this.labelHCHO.Text = "Select External Formaldehyde Meter:";
			// 
			// comboBoxSelectHCHO
			// 
			this.comboBoxSelectHCHO.Location = new System.Drawing.Point(13, 89);
			this.comboBoxSelectHCHO.Name = "comboBoxSelectHCHO";
			this.comboBoxSelectHCHO.Size = new System.Drawing.Size(189, 23);
			this.comboBoxSelectHCHO.TabIndex = 7;
			this.comboBoxSelectHCHO.SelectedIndexChanged += new System.EventHandler(this.comboBoxSelectHCHO_SelectedIndexChanged);
			// 
			// ExternalProbeSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(235, 283);
			this.Controls.Add(this.panelWolfDialog);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExternalProbeSelect";
			this.Text = "External Probe Select";
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
