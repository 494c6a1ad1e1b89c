/*
 * Shows a pick list of compounds read from a tvoc.csv file in the application folder, with a
 * detail text and a factor for the selected entry, and lets the user add that compound as a
 * derived reading on the first PID sensor found among the probe readings. Loading is deferred: the
 * constructor lays out the form and starts a one-shot timer whose tick runs Init, which fills the
 * combo box, records a jump index per letter group and looks for the PID sensor. Selecting an
 * entry updates the factor and sensor fields. The Add button stays disabled unless both a PID
 * sensor is present and the selected factor is above zero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class TVOCList : System.Windows.Forms.Form, IWolfDialog, IResizableDialog, IActionDialog
	{
		/// <summary>
		/// Set by the constructor or the property and used for every core call in Init and
		/// buttonAdd_Click.
		/// </summary>
		WolfActionProcessor _actionprocessor;
		WolfCaptionBar _wolfcaptionbar;
		TVOCCompoundList _tvocdata;
		/// <summary>
		/// Becomes true only when Init finds a PID sensor; the selection handler needs it before it
		/// will enable Add.
		/// </summary>
		bool _pid_present = false;

		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_actionprocessor = value;
			}
		}

		/// <summary>
		/// One-shot timer that runs Init after the constructor returns instead of inside it.
		/// </summary>
		System.Windows.Forms.Timer _inittimer = new System.Windows.Forms.Timer();

		#region Constructors
		public TVOCList(WolfActionProcessor ap)
		{
			_actionprocessor = ap;
			InitializeComponent();
			this.Text = "VOC List";

			// Sets up dialog - must be called first
			SetupWolfDialog();

			comboBoxCompound.DropDownStyle = ComboBoxStyle.DropDownList;

			this.Resize += new EventHandler(TVOCList_Resize);

			// Delay init.
			_inittimer.Interval = 100;
			_inittimer.Tick += new EventHandler(_inittimer_Tick);
			// Fires after 100 ms on the UI thread, once the form has been created.
			_inittimer.Enabled = true;
		}

		private void _inittimer_Tick(object sender, EventArgs e)
		{
			// Disabled before Init so the tick cannot run Init a second time.
			_inittimer.Enabled = false;
			Init();
		}

		#region Dialog setup and formatting Code
		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this, true);
			// List is need to be larger, say 1.1 vertically
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);

			// This just moves the panelWolfDialog in the Parent form
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			WolfFormStyles.SetButtonText(buttonClose, WolfFormStyles.ButtonText.Close, false);

			LayoutSize(this.ClientSize);
		}

		/// <summary>
		/// Copies the caption bar button's result into DialogResult, which closes the form when it
		/// is shown modally.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			DialogResult = arg.result;
		}

		private void TVOCList_Resize(object sender, System.EventArgs e)
		{
			LayoutSize(this.ClientSize);
		}

		/// <summary>
		/// Rebuilds the whole layout grid on every resize: the Add and Close buttons, the combo box
		/// on the first row, the eight letter links on one row half a row lower, and the info box
		/// filling what is left.
		/// </summary>
		public void LayoutSize(System.Drawing.Size sz)
		{
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 2);
			LayoutGrid g = new LayoutGrid(this, panelWolfDialog, 5, 20, 8);

			g.Buttons.AddButton(buttonAdd, 215);
			g.Buttons.AddButton(buttonClose);
			g.CreateLayoutGrid();

			g.PositionControl(comboBoxCompound, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

			g.PositionControl(linkLabelABC, LayoutGrid.RowMode.NewRowPlusHalf, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Smaller);
			g.PositionControl(linkLabelDEF, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Smaller);
			g.PositionControl(linkLabelGHI, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Smaller);
			g.PositionControl(linkLabelJKL, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Smaller);
			g.PositionControl(linkLabelMNO, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Smaller);
			g.PositionControl(linkLabelPQR, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Smaller);
			g.PositionControl(linkLabelTUV, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Smaller);
			g.PositionControl(linkLabelXYZ, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Smaller);

			g.PositionControl(textBoxInfo, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Fill, LayoutGrid.FontSizeMode.AutoScale);
		}
		#endregion Dialog setup and formatting Code

		#endregion Constructors

		/// <summary>
		/// Combo box index of the first compound in each letter group, or -1 when no name matched;
		/// the link-label handlers jump to these.
		/// </summary>
		private int _abc = -1;
		private int _def = -1;
		private int _ghi = -1;
		private int _jkl = -1;
		private int _mno = -1;
		private int _pqrs = -1;
		private int _tuv = -1;
		private int _wxyz = -1;

		/// <summary>
		/// Probe id, sensor, channel and unit of the first PID reading found by Init; all stay -1
		/// until then.
		/// </summary>
		private int _pid_probeid = -1;
		private int _pid_sensor = -1;
		private int _pid_channel = -1;
		private int _pid_unit = -1;

		private int _tvocsensor = -1;
		/// <summary>
		/// Factor of the selected compound; double.MinValue until a selection is made, which keeps
		/// it from passing the above-zero test.
		/// </summary>
		private double _tvocfactor = double.MinValue;

		private void Init()
		{
			string filepath;
			int x;

			WolfPaths w = new WolfPaths();
			filepath = w.ApplicationFolder + @"tvoc.csv";

			_tvocdata = new TVOCCompoundList(filepath);
			// If the compound file produced no names, the list stays empty and the probe lookup is
			// skipped, so Add stays disabled.
			if (_tvocdata.ShortName == null)
			{
				return;
			}
			foreach (string s in _tvocdata.ShortName)
			{
				x = comboBoxCompound.Items.Add(s);

				string t = s.ToUpper();
				// Only names of two or more characters can set a jump index; each index keeps the
				// first match because of the less-than-zero checks.
				if (t != null && t.Length > 1)
				{
					if (_abc < 0)
					{
						if (t[0] == 'A' || t[0] == 'B')
						{
							_abc = x;
						}
					}
					if (_def < 0)
					{
						if (t[0] == 'D' || t[0] == 'D')
						{
							_def = x;
						}
					}
					if (_ghi < 0)
					{
						if (t[0] == 'G' || t[0] == 'I')
						{
							_ghi = x;
						}
					}
					if (_jkl < 0)
					{
						if (t[0] == 'K' || t[0] == 'L')
						{
							_jkl = x;
						}
					}
					if (_mno < 0)
					{
						if (t[0] == 'M' || t[0] == 'N')
						{
							_mno = x;
						}
					}
					if (_pqrs < 0)
					{
						if (t[0] == 'P' || t[0] == 'Q')
						{
							_pqrs = x;
						}
					}
					if (_tuv < 0)
					{
						if (t[0] == 'T' || t[0] == 'U')
						{
							_tuv = x;
						}
					}
					if (_wxyz < 0)
					{
						if (t[0] == 'W' || t[0] == 'X')
						{
							_wxyz = x;
						}
					}
				}
			}
			// Raises SelectedIndexChanged, which loads the first entry's detail, factor and sensor
			// before the probe lookup below runs.
			comboBoxCompound.SelectedIndex = 0;

			// Disabled here because no PID sensor is known yet; the loop below is the only place
			// that enables it.
			buttonAdd.Enabled = false;

			Response r;

			r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null);
			if (!r.IsOK)
			{
				return;
			}

			ProbeChannelsDecode pnames = new ProbeChannelsDecode(r.StructuredData, true);

			if (pnames.ProbeNames.Length == 0)
			{
				return;
			}

			int[] sensornums = pnames.SensorNums;
			for (int x1 = 0; x1 < sensornums.Length; x1++)
			{
				if (Sensors.IsPID(sensornums[x1]))
				{
					// Uses the factor already set by the first selection, so an entry with a
					// factor of zero or less keeps Add disabled.
					buttonAdd.Enabled = _tvocfactor > 0;
					_pid_probeid = pnames.Ids[x1];
					_pid_sensor = sensornums[x1];
					_pid_channel = pnames.Channels[x1];
					_pid_unit = pnames.UnitCodes[x1];
					_pid_present = true;
					// Stops at the first PID sensor, so only one probe reading is ever targeted
					// and the focus call below is skipped.
					return;
				}
			}

			comboBoxCompound.Focus();
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			// Unit codes 7 and 23 are refused with the message below and nothing is sent to the
			// probe.
			if (_pid_unit == 7 || _pid_unit == 23)
			{
				WolfMessageBox.DisplayMessage(this,
					"VOC compounds can not be added to the display when µg/m3 or mg/m3 units are selected.",
					"Incorrect Units", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
				return;
			}

			// Decimal places and rounder for the new reading: sensor 87 gives decimal 2 and
			// rounder 3, any other sensor gives 1 and 2.
			int dec = 1;
			if (_pid_sensor == 87)
			{
				dec = 2;
			}

			WolfPaths w = new WolfPaths();
			Parameters p = new Parameters();
			p.Add("key", "Directories");
			p.Add("item", "Program");
			p.Add("type", "string");
			p.Add("value", w.ApplicationFolder);
			// Writes the application folder under Directories/Program before the derived reading
			// is added; its response is not checked.
			_actionprocessor.WolfCoreProcessor.SafeFunctionCall("System", "SetRegistryValue", p);

			p = new Parameters();
			p.Add("probeid", _pid_probeid);
			p.Add("sensor", _tvocsensor);
			p.Add("unit", _pid_unit);
			p.Add("decimal", dec);
			p.Add("rounder", dec+1);
			// The compound factor goes in d1, with d2 and d3 passed as zero.
			p.Add("d1", _tvocfactor);
			p.Add("d2", 0);
			p.Add("d3", 0);

			// On success the dialog closes with OK; on failure it stays open and shows an error.
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "AddDerivedReading", p);
			if (r.IsOK)
			{
				DialogResult = DialogResult.OK;
				return;
			}

			WolfMessageBox.DisplayMessage(this, "Error adding VOC Compound to display.", "Error", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		private void comboBoxCompound_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				int index = comboBoxCompound.SelectedIndex;
				if (index >= 0)
				{
					// Detail, Data and SensorNum are read at the combo index, so they must line up
					// with ShortName item by item.
					textBoxInfo.Text = _tvocdata.Detail[index];
					_tvocfactor = _tvocdata.Data[index];
					_tvocsensor = _tvocdata.SensorNum[index];
					// trap for errors + disable add button when data <=0
					if (_tvocfactor <= 0)
						buttonAdd.Enabled = false;
					else
						buttonAdd.Enabled = _pid_present;
				}
			}
			catch
			{
				// Any exception here, such as an index beyond one of the arrays, is shown as text
				// in the info box and not thrown on.
				textBoxInfo.Text = "An error has occurred.";
			}
		}

		private void TVOCList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_wolfcaptionbar.EndInput();
		}



		/// <summary>
		/// Each letter link jumps to its stored index; at -1 the click does nothing.
		/// </summary>
		private void linkLabelABC_Click(object sender, EventArgs e)
		{
			if (_abc >= 0)
			{
				comboBoxCompound.SelectedIndex = _abc;
			}
		}

		private void linkLabelDEF_Click(object sender, EventArgs e)
		{
			if (_def >= 0)
			{
				comboBoxCompound.SelectedIndex = _def;
			}
		}

		private void linkLabelGHI_Click(object sender, EventArgs e)
		{
			if (_ghi >= 0)
			{
				comboBoxCompound.SelectedIndex = _ghi;
			}
		}

		private void linkLabelJKL_Click(object sender, EventArgs e)
		{
			if (_jkl >= 0)
			{
				comboBoxCompound.SelectedIndex = _jkl;
			}
		}

		private void linkLabelMNO_Click(object sender, EventArgs e)
		{
			if (_mno >= 0)
			{
				comboBoxCompound.SelectedIndex = _mno;
			}
		}

		private void linkLabelPQR_Click(object sender, EventArgs e)
		{
			if (_pqrs >= 0)
			{
				comboBoxCompound.SelectedIndex = _pqrs;
			}
		}

		private void linkLabelTUV_Click(object sender, EventArgs e)
		{
			if (_tuv >= 0)
			{
				comboBoxCompound.SelectedIndex = _tuv;
			}
		}

		private void linkLabelXYZ_Click(object sender, EventArgs e)
		{
			if (_wxyz >= 0)
			{
				comboBoxCompound.SelectedIndex = _wxyz;
			}
		}


		#region Windows Form Designer generated code
		///<summary>
		/// Clean up any resources being used.
		///</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Designer-created controls, all hosted in panelWolfDialog, which LayoutSize sizes and
		/// positions.
		/// </summary>
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.ComboBox comboBoxCompound;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.TextBox textBoxInfo;
		private System.Windows.Forms.LinkLabel linkLabelJKL;
		private System.Windows.Forms.LinkLabel linkLabelGHI;
		private System.Windows.Forms.LinkLabel linkLabelDEF;
		private System.Windows.Forms.LinkLabel linkLabelABC;
		private System.Windows.Forms.LinkLabel linkLabelXYZ;
		private System.Windows.Forms.LinkLabel linkLabelTUV;
		private System.Windows.Forms.LinkLabel linkLabelPQR;
		private System.Windows.Forms.LinkLabel linkLabelMNO;
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TVOCList));
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.linkLabelXYZ = new System.Windows.Forms.LinkLabel();
			this.linkLabelTUV = new System.Windows.Forms.LinkLabel();
			this.linkLabelPQR = new System.Windows.Forms.LinkLabel();
			this.linkLabelMNO = new System.Windows.Forms.LinkLabel();
			this.linkLabelJKL = new System.Windows.Forms.LinkLabel();
			this.linkLabelGHI = new System.Windows.Forms.LinkLabel();
			this.linkLabelDEF = new System.Windows.Forms.LinkLabel();
			this.linkLabelABC = new System.Windows.Forms.LinkLabel();
			this.textBoxInfo = new System.Windows.Forms.TextBox();
			this.comboBoxCompound = new System.Windows.Forms.ComboBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			//
			//panelWolfDialog
			//
			this.panelWolfDialog.Controls.Add(this.linkLabelXYZ);
			this.panelWolfDialog.Controls.Add(this.linkLabelTUV);
			this.panelWolfDialog.Controls.Add(this.linkLabelPQR);
			this.panelWolfDialog.Controls.Add(this.linkLabelMNO);
			this.panelWolfDialog.Controls.Add(this.linkLabelJKL);
			this.panelWolfDialog.Controls.Add(this.linkLabelGHI);
			this.panelWolfDialog.Controls.Add(this.linkLabelDEF);
			this.panelWolfDialog.Controls.Add(this.linkLabelABC);
			this.panelWolfDialog.Controls.Add(this.textBoxInfo);
			this.panelWolfDialog.Controls.Add(this.comboBoxCompound);
			this.panelWolfDialog.Controls.Add(this.buttonAdd);
			this.panelWolfDialog.Controls.Add(this.buttonClose);
			this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(273, 311);
			//
			//linkLabelXYZ
			//
			this.linkLabelXYZ.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelXYZ.Location = new System.Drawing.Point(230, 234);
			this.linkLabelXYZ.Name = "linkLabelXYZ";
			this.linkLabelXYZ.Size = new System.Drawing.Size(38, 20);
			this.linkLabelXYZ.TabIndex = 11;
			this.linkLabelXYZ.Text = "WXYZ";
			this.linkLabelXYZ.Click += new System.EventHandler(this.linkLabelXYZ_Click);
			//
			//linkLabelTUV
			//
			this.linkLabelTUV.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelTUV.Location = new System.Drawing.Point(198, 234);
			this.linkLabelTUV.Name = "linkLabelTUV";
			this.linkLabelTUV.Size = new System.Drawing.Size(38, 20);
			this.linkLabelTUV.TabIndex = 10;
			this.linkLabelTUV.Text = "TUV";
			this.linkLabelTUV.Click += new System.EventHandler(this.linkLabelTUV_Click);
			//
			//linkLabelPQR
			//
			this.linkLabelPQR.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelPQR.Location = new System.Drawing.Point(163, 234);
			this.linkLabelPQR.Name = "linkLabelPQR";
			this.linkLabelPQR.Size = new System.Drawing.Size(38, 20);
			this.linkLabelPQR.TabIndex = 9;
			this.linkLabelPQR.Text = "PQRS";
			this.linkLabelPQR.Click += new System.EventHandler(this.linkLabelPQR_Click);
			//
			//linkLabelMNO
			//
			this.linkLabelMNO.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelMNO.Location = new System.Drawing.Point(128, 234);
			this.linkLabelMNO.Name = "linkLabelMNO";
			this.linkLabelMNO.Size = new System.Drawing.Size(38, 20);
			this.linkLabelMNO.TabIndex = 8;
			this.linkLabelMNO.Text = "MNO";
			this.linkLabelMNO.Click += new System.EventHandler(this.linkLabelMNO_Click);
			//
			//linkLabelJKL
			//
			this.linkLabelJKL.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelJKL.Location = new System.Drawing.Point(98, 234);
			this.linkLabelJKL.Name = "linkLabelJKL";
			this.linkLabelJKL.Size = new System.Drawing.Size(36, 20);
			this.linkLabelJKL.TabIndex = 7;
			this.linkLabelJKL.Text = "JKL";
			this.linkLabelJKL.Click += new System.EventHandler(this.linkLabelJKL_Click);
			//
			//linkLabelGHI
			//
			this.linkLabelGHI.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelGHI.Location = new System.Drawing.Point(69, 234);
			this.linkLabelGHI.Name = "linkLabelGHI";
			this.linkLabelGHI.Size = new System.Drawing.Size(36, 20);
			this.linkLabelGHI.TabIndex = 6;
			this.linkLabelGHI.Text = "GHI";
			this.linkLabelGHI.Click += new System.EventHandler(this.linkLabelGHI_Click);
			//
			//linkLabelDEF
			//
			this.linkLabelDEF.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelDEF.Location = new System.Drawing.Point(38, 234);
			this.linkLabelDEF.Name = "linkLabelDEF";
			this.linkLabelDEF.Size = new System.Drawing.Size(36, 20);
			this.linkLabelDEF.TabIndex = 5;
			this.linkLabelDEF.Text = "DEF";
			this.linkLabelDEF.Click += new System.EventHandler(this.linkLabelDEF_Click);
			//
			//linkLabelABC
			//
			this.linkLabelABC.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelABC.Location = new System.Drawing.Point(8, 234);
			this.linkLabelABC.Name = "linkLabelABC";
			this.linkLabelABC.Size = new System.Drawing.Size(36, 20);
			this.linkLabelABC.TabIndex = 4;
			this.linkLabelABC.Text = "ABC";
			this.linkLabelABC.Click += new System.EventHandler(this.linkLabelABC_Click);
			//
			//textBoxInfo
			//
			this.textBoxInfo.AcceptsReturn = true;
			this.textBoxInfo.Location = new System.Drawing.Point(12, 37);
			this.textBoxInfo.Multiline = true;
			this.textBoxInfo.Name = "textBoxInfo";
			this.textBoxInfo.ReadOnly = true;
			this.textBoxInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxInfo.Size = new System.Drawing.Size(241, 190);
			this.textBoxInfo.TabIndex = 3;
			//
			//comboBoxCompound
			//
			this.comboBoxCompound.Location = new System.Drawing.Point(12, 8);
			this.comboBoxCompound.Name = "comboBoxCompound";
			this.comboBoxCompound.Size = new System.Drawing.Size(241, 27);
			this.comboBoxCompound.TabIndex = 2;
			this.comboBoxCompound.SelectedIndexChanged += new System.EventHandler(this.comboBoxCompound_SelectedIndexChanged);
			//
			//buttonAdd
			//
			this.buttonAdd.Location = new System.Drawing.Point(71, 257);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(104, 44);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = "Add to Display";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			//
			//buttonClose
			//
			this.buttonClose.Location = new System.Drawing.Point(181, 257);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(72, 44);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			//
			//TVOCList
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(282, 321);
			this.Controls.Add(this.panelWolfDialog);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TVOCList";
			this.Text = "TVOCList";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TVOCList_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	} // End Class
} // End Namespace
