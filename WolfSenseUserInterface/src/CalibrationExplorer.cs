/*
 * A Windows Forms dialog that lists probes in a drop-down and shows the calibration details of the
 * chosen probe in a read-only text box. It runs in two modes: built from a file name, it reads
 * calibration data from that file; built from a WolfActionProcessor, it asks the live core for
 * probe status, a calibration summary and, for some probe models, OEM constants. On Load,
 * DisplayProbes fills the drop-down and sets a selection. That fires the selection handler, which
 * disables the drop-down and starts a timer whose tick runs DisplayParameters and then re-enables
 * it. Each resize runs LayoutSize again to place the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Shared.DSII;
using com.PrineRex.Utilities;
using ST = System.Timers;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class CalibrationExplorer : Form, IWolfDialog, IActionDialog, IResizableDialog
	{
		#region Data Members
		/// <summary>
		/// Caption bar with a single Ok button; its click handler copies the button's result into
		/// DialogResult, which closes the dialog.
		/// </summary>
		WolfCaptionBar _wolfcaptionbar;

		WolfActionProcessor _actionprocessor;
		/// <summary>
		/// The selection handler indexes this array with the drop-down's SelectedIndex, so its
		/// order must match the order of the drop-down items.
		/// </summary>
		ProbeInfo[] _probeinfo;
		ProbeInfo _selectedprobeinfo;
		/// <summary>
		/// In file mode this is built once in the constructor. In live mode it stays null until
		/// DisplayParameters gets a successful summary, and it is replaced on each later selection.
		/// </summary>
		CalibrationInfo _calinfo;

		new private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelSelProbe;
		private System.Windows.Forms.ComboBox comboBoxProbes;
		private System.Windows.Forms.Timer timerSelectProbe;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.Label labelCaption;
		#endregion

		#region Constructors

		/// <summary>
		/// File mode, with no action processor. Any name containing ".loc" has its extension
		/// swapped for the calibration note extension, so "run1.loc" becomes "run1." plus that
		/// extension.
		/// </summary>
		public CalibrationExplorer(string filename, string caption)
		{
			_actionprocessor = null;
            InitializeComponent();
            SetupWolfDialog();
			
			this.comboBoxProbes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Text = "Calibration";
			this.textBox1.Text = "Please wait....";

			labelSelProbe.Font = FontManager.GetFont(FontManager.FontSize.Small);
			labelCaption.Text = caption;
			labelCaption.Font = FontManager.GetFont(FontManager.FontSize.Small);
			if (filename.IndexOf(".loc")>=0)
			{
				filename = DirectoryRelated.RemoveExt(filename) + "." + Notes.GetExtension(Notes.NoteType.Calibration);
			}
			_calinfo = new CalibrationInfo(filename);
		}



		/// <summary>
		/// Live mode: probes and calibration data come from the core processor rather than from a
		/// file.
		/// </summary>
		public CalibrationExplorer(WolfActionProcessor ap)
		{
			_actionprocessor = ap;
            InitializeComponent();
            SetupWolfDialog();

			this.comboBoxProbes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Text = "Active Calibration";
			this.textBox1.Text = "Please wait....";
			labelCaption.Text = "Active Calibration";
			labelCaption.Font = FontManager.GetFont(FontManager.FontSize.Small);
		}
		#endregion

		#region Form Setup
		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoBig);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			
			// Lays the controls out once before the Resize handler is attached.
			LayoutSize(this.ClientSize);
			FormBorderStyle = FormBorderStyle.Sizable;
			
			Resize += new EventHandler(CalibrationExplorer_Resize);
		}
		
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			DialogResult = arg.result;
		}
		
		void CalibrationExplorer_Resize(object sender, EventArgs e)
		{
			LayoutSize(ClientSize);
		}
		
		/// <summary>
		/// Stacks the selection label, drop-down and caption in rows; the text box takes the
		/// remaining height.
		/// </summary>
		public void LayoutSize(Size sz)
		{
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			
			LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 7, 40, 1);
			lg.CreateLayoutGrid();
			lg.PositionControl(labelSelProbe, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill);
			lg.PositionControl(comboBoxProbes,LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
			lg.PositionControl(labelCaption,LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
			lg.PositionControl(textBox1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Fill, LayoutGrid.FontSizeMode.Normal);		
		}
		#endregion

		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_actionprocessor = value;
			}
		}

		private void DisplayError(string err)
		{
			WolfMessageBox.DisplayMessage(this, err, "Calibration", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		private void DisplayProbes()
		{
			comboBoxProbes.Items.Clear();
			if (_actionprocessor==null)
			{
				// File mode: the calibration data fills both the drop-down and the probe array.
				_calinfo.PopulateProbeDropDown(ref comboBoxProbes, ref _probeinfo);
				if (comboBoxProbes.Items.Count>0)
				{
					// Setting SelectedIndex raises SelectedIndexChanged, which starts loading that
					// probe's details.
					comboBoxProbes.SelectedIndex = 0;
				}
			}
			else
			{
				string command = Function.Encode("Probe", "GetStatus");
				Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(command);
				if (response.IsOK)
				{
					ProbeStatusDecode psd = new ProbeStatusDecode(response.StructuredData);
					
					if (psd.NumProbes <= 0)
					{
						// With no probes there is nothing to show, so the error is reported and
						// the dialog is cancelled.
						DisplayError(GlobalResources.Resource.Lookup(com.PrineRex.Utilities.International.GenericMessage.NoProbesFoundCalibration));
						DialogResult = DialogResult.Cancel;
						return;
					}
					
					// The last probe whose id is below 8 or is a DSII id is selected, and the
					// first item otherwise. If ids 3 and 5 both qualify, the item for 5, added
					// later, is chosen.
					int chosen_index = 0;
					_probeinfo = psd.Probes;
					for (int i=0 ; i<_probeinfo.Length ; i++)
					{
						int j = comboBoxProbes.Items.Add(_probeinfo[i].name + " (" + _probeinfo[i].id.ToString() + ") " + _probeinfo[i].serial);
						int n = _probeinfo[i].id;
						
						if (n < 8 || DSIIConstants.IsDSIIProbeID(n))
							chosen_index = j;
					}
					comboBoxProbes.SelectedIndex = chosen_index;
				}
			}
		}

		private void comboBoxProbes_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
			int index = comboBoxProbes.SelectedIndex;
			_selectedprobeinfo = _probeinfo[index];
			
			// The details load on a later timer tick, after this handler returns. The drop-down
			// stays disabled until that tick so no second selection can start meanwhile.
			comboBoxProbes.Enabled = false;
			
			Cursor.Current = Cursors.WaitCursor;
			
			timerSelectProbe.Interval = 100;
			timerSelectProbe.Enabled = true;
		}

		private void DisplayParameters()
		{
			try
			{
				// defaultConstants is true only when the OEM call succeeds and every point passes.
				// displayConstants is set for models outside the DSII range, and it suppresses the
				// PASS/FAIL line.
				bool defaultConstants = false;
				bool displayConstants = false;
				OEMDecode dec = null;
				
				if (_actionprocessor!= null)
				{
					Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "GetCalibrationSummary");
					if (response.IsOK)
					{
						CalibrationDecode calinfo = new CalibrationDecode(response.StructuredDataText);
						_calinfo = new CalibrationInfo(calinfo, -1);
					}
					
					// Both ends of the model-number range are inclusive.
					if ( _selectedprobeinfo.probemodelnum>=DSIIConstants.PROBE_DSII_START && _selectedprobeinfo.probemodelnum<=DSIIConstants.PROBE_DSII_END )
					{
						Parameters paras = new Parameters();
						paras.Add("probeid", _selectedprobeinfo.id);
						
						response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "GetOEMConstants", paras);
						if (response.IsOK)
						{
							dec = new OEMDecode(response.StructuredDataText);
							if (dec.AllOEMPointsPassed())
							{
								defaultConstants=true;
							}
							else
							{
								defaultConstants=false;
							}
							
						}
					}
					else
						displayConstants = true;
				}
				
				// In file mode nothing is checked, so no pass/fail line is added below.
				_calinfo.PopulateTextControl(textBox1, _selectedprobeinfo.id, _selectedprobeinfo.probemodelnum);
				
				// Platforms other than Notebook get a fixed 8-point sans-serif font.
				if (WolfSensePlatform.Platform != Platform.Notebook)
				{
					textBox1.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8F, System.Drawing.FontStyle.Regular);
				}
	
				// A DSII probe whose OEM call failed also reports FAIL, but with no failed-point
				// list, because dec stays null.
				if (!displayConstants && _actionprocessor != null)
				{
					if (defaultConstants)
					{
						textBox1.Text += "\r\n\r\nCalibration constants PASS";
					}
					else
					{
						textBox1.Text += "\r\n\r\nCalibration constants FAIL\r\n";
						if (dec != null)
							textBox1.Text += dec.OEMPointsFail();
					}
				}
				textBox1.ReadOnly = true;
				textBox1.BackColor = System.Drawing.Color.White;
				// Puts the caret at the start with nothing selected, so the text shows from the
				// top.
				textBox1.Select(0,0);

				// With debug logging on, the calibration data in use is also saved as calinfo.xml
				// at the path from MakeErrorLoggerFile.
				if (_actionprocessor != null && _actionprocessor.DebugLogging)
				{
					WolfPaths p = new WolfPaths();
					_calinfo.Save(p.MakeErrorLoggerFile("calinfo.xml"));
				}
			}
			catch (Exception)
			{
				// This is not a fatal error, simply report it.
				DisplayError("Unable to display calibration info.");
			}
		}

		private void CalibrationExplorer_Load(object sender, EventArgs e)
		{
			DisplayProbes();			
		}

		private void timerSelectProbe_Tick(object sender, EventArgs e)
		{
			// Stops the timer first so the load runs once per selection rather than every 100 ms.
			timerSelectProbe.Enabled = false;
			DisplayParameters();
			Cursor.Current = Cursors.Default;
			
			comboBoxProbes.Enabled = true;
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on explicit disposal, not from a finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout; at run time SetupWolfDialog and LayoutSize resize and reposition these
		/// controls.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationExplorer));
			this.labelSelProbe = new System.Windows.Forms.Label();
			this.comboBoxProbes = new System.Windows.Forms.ComboBox();
			this.timerSelectProbe = new System.Windows.Forms.Timer();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.labelCaption = new System.Windows.Forms.Label();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			//
			// labelSelProbe
			//
			this.labelSelProbe.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.labelSelProbe.Location = new System.Drawing.Point(4, 5);
			this.labelSelProbe.Name = "labelSelProbe";
			this.labelSelProbe.Size = new System.Drawing.Size(221, 16);
			this.labelSelProbe.Text = "Select Probe";
			//
			// comboBoxProbes
			//
			this.comboBoxProbes.Location = new System.Drawing.Point(4, 24);
			this.comboBoxProbes.Name = "comboBoxProbes";
			this.comboBoxProbes.Size = new System.Drawing.Size(221, 23);
			this.comboBoxProbes.TabIndex = 5;
			this.comboBoxProbes.SelectedIndexChanged += new System.EventHandler(this.comboBoxProbes_SelectedIndexChanged_1);
			//
			// timerSelectProbe
			//
			this.timerSelectProbe.Tick += new System.EventHandler(this.timerSelectProbe_Tick);
			//
			// textBox1
			//
			this.textBox1.Location = new System.Drawing.Point(4, 71);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(221, 190);
			this.textBox1.TabIndex = 11;
			//
			// panelWolfDialog
			//
			this.panelWolfDialog.Controls.Add(this.labelCaption);
			this.panelWolfDialog.Controls.Add(this.labelSelProbe);
			this.panelWolfDialog.Controls.Add(this.textBox1);
			this.panelWolfDialog.Controls.Add(this.comboBoxProbes);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(228, 264);
			//
			// labelCaption
			//
			this.labelCaption.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.labelCaption.Location = new System.Drawing.Point(4, 52);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(221, 16);
			this.labelCaption.Text = "Caption";
			//
			// CalibrationExplorer
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(234, 269);
			this.Controls.Add(this.panelWolfDialog);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CalibrationExplorer";
			this.Text = "CalibrationExplorer";
			this.Load += new System.EventHandler(this.CalibrationExplorer_Load);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
