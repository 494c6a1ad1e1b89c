/*
 * Lets the user pick a connected probe and one of its calibratable sensors, then builds a
 * Calibration object that the caller reads through the Calibration property once the dialog
 * closes. On load, DisplayProbes fills the probe combo from a status query, and the auto-selection
 * fires the combo handler. That handler disables the controls and starts a 300 ms timer whose tick
 * runs DisplayParameters and then re-enables them. Next calls StartCalibration and closes with OK.
 * Factory builds a reset request and, after a 2 s timer, sends it to the core processor and closes
 * with Retry. The handlers share _selectedprobeinfo and _calibration, and _sellock stops
 * programmatic combo changes from starting a load.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using com.PrineRex.Utilities;
using com.PrineRex.Shared;

using com.PrineRex.Shared.Sensors;

using com.PrineRex.Shared.DSII;

#endregion

namespace com.PrineRex.WolfSenseUserInterface
{
	public class CalibrationSelectDialog : System.Windows.Forms.Form, IWolfDialog, IActionDialog, ICalibrationWizardDialog
	{
		/// <summary>
		/// Set by DisplayParameters when the selected probe's model is BLE; timerSelectProbe_Tick
		/// reads it to keep Factory disabled for that probe.
		/// </summary>
		bool _isBLEprobe = false;
		#region Event Handlers

		/// <summary>
		/// Closes with No, which lets the caller tell this apart from Cancel.
		/// </summary>
		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.No;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		#endregion

		#region Attributes

		/// <summary>
		/// Supplied through the WolfActionProcessor setter. Every probe and calibration call goes
		/// through its WolfCoreProcessor, so it must be set before Load runs DisplayProbes.
		/// </summary>
		WolfActionProcessor _actionprocessor;

		WolfCaptionBar _wolfcaptionbar;

		/// <summary>
		/// Filled in the same order as the combo items, so combo index i always maps to
		/// _probeinfo[i].
		/// </summary>
		ProbeInfo[] _probeinfo;

		/// <summary>
		/// Set by the combo handler, then read by DisplayParameters, StartCalibration and both
		/// Factory paths.
		/// </summary>
		ProbeInfo _selectedprobeinfo;

		/// <summary>
		/// While true, comboBoxProbes_SelectedIndexChanged returns at once, so clearing or
		/// refilling the combo does not start a parameter load for each change.
		/// </summary>
		bool _sellock = false;

		/// <summary>
		/// Null until StartCalibration or the whole-probe Factory branch builds it; the Calibration
		/// getter returns it as is.
		/// </summary>
		Calibration _calibration = null;

		/// <summary>
		/// True while Factory builds its calibration, so StartCalibration uses the selected sensor
		/// even when multi-zero is checked.
		/// </summary>
		bool _factorysingle = false;

		#endregion

		#region Wolf Dialog

		/// <summary>
		/// Rows are placed top to bottom: caption, probe combo, a six-row sensor list, the info
		/// label sharing its row with the right-aligned help link, then the multi-zero checkbox.
		/// Buttons are added in the order Cancel, Factory, Next.
		/// </summary>
		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);

			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoBig);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

			WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
			WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, true);

			LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 11, 4);
			lg.Buttons.AddButton(buttonCancel);
			lg.Buttons.AddButton(buttonFactory);
			lg.Buttons.AddButton(buttonNext);

			lg.CreateLayoutGrid();

			lg.PositionControl(labelSelProbe, LayoutGrid.RowMode.StartRow,
				LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);

			lg.PositionControl(comboBoxProbes, LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

			lg.PositionControl(listViewDetails, LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Sextuple, LayoutGrid.FontSizeMode.AutoScale);

			lg.PositionControl(labelInfo, LayoutGrid.RowMode.NewRow,
					LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);

			lg.PositionControl(linkLabelMultiHelp, LayoutGrid.RowMode.SameRow,
				LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Right);

			lg.PositionControl(checkBoxMultiZero, LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
		}

		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_actionprocessor = value;
			}
		}


		#endregion

		/// <summary>
		/// advancedmode only controls whether the multi-zero checkbox is shown. When it is hidden
		/// the box is never checked, so StartCalibration always takes the single-sensor path.
		/// </summary>
		public CalibrationSelectDialog(bool advancedmode)
		{
			InitializeComponent();
			SetupWolfDialog();

			// DropDownList blocks typed text, so SelectedIndex always points at a listed probe and
			// can index _probeinfo.
			comboBoxProbes.DropDownStyle = ComboBoxStyle.DropDownList;

			labelInfo.Text = "";

			int halfsize = panelWolfDialog.Width / 2;
			checkBoxMultiZero.Visible = advancedmode;
		}
		
		#region Load

		private void DisplayError(string err)
		{
			WolfMessageBox.DisplayMessage(this, err, "Calibration", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		private void DisplayProbes()
		{
			// Clearing under the lock keeps the handler from reacting to the index reset.
			_sellock = true;
			comboBoxProbes.Items.Clear();
			_sellock = false;
			string fc = Function.Encode("Probe", "GetStatus", null);
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(fc);

			if (r.IsOK)
			{
				ProbeStatusDecode ps = new ProbeStatusDecode(r.StructuredData);

				if (!ps.AllProbesReady)
				{
					DisplayError("Probes are not fully stabilized.");
					// Setting DialogResult during Load closes the modal dialog before the user
					// sees it.
					DialogResult = DialogResult.Cancel;
					return;
				}


				if (ps.NumProbes <= 0)
				{
					DisplayError(GlobalResources.Resource.Lookup(International.GenericMessage.ProbeNotFound_Message));
					DialogResult = DialogResult.Cancel;
					return;
				}

				// Defaults to the first probe. The loop keeps the last probe whose id is below 8
				// or is a DSII id; for ids 9, 3, 12, none of them DSII, it picks index 1.
				int sim8 = 0;

				_probeinfo = ps.Probes;

				_sellock = true;
				for (int i = 0; i < _probeinfo.Length; ++i)
				{
					comboBoxProbes.Items.Add(_probeinfo[i].name + " (" + _probeinfo[i].id.ToString() + ") " + _probeinfo[i].serial);

					int id = _probeinfo[i].id;
					if (id < 8 || DSIIConstants.IsDSIIProbeID(id))
						sim8 = i;
				}
				_sellock = false;

				// The combo was just cleared, so its index is -1 and this assignment fires
				// SelectedIndexChanged outside the lock, which starts the sensor load.
				comboBoxProbes.SelectedIndex = sim8;
			}

		}

		#endregion

		#region Event Handlers

		private void comboBoxProbes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_sellock)
				return;

			int id = comboBoxProbes.SelectedIndex;

			// The combo index is used directly as the _probeinfo index; this relies on both being
			// filled in the same order.
			_selectedprobeinfo = _probeinfo[id];

			labelInfo.Text = "Please wait....";

			listViewDetails.Items.Clear();

			buttonFactory.Enabled = false;
			buttonNext.Enabled = false;
			comboBoxProbes.Enabled = false;
			checkBoxMultiZero.Enabled = false;

			// The wait cursor and disabled controls stay until timerSelectProbe_Tick restores
			// them.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			// The 300 ms delay lets the "Please wait" text and disabled state paint before
			// DisplayParameters blocks the UI thread with its query.
			timerSelectProbe.Interval = 300;
			timerSelectProbe.Enabled = true;
		}

		private void DisplayParameters()
		{
			_isBLEprobe = false;

			listViewDetails.Items.Clear();

			listViewDetails.View = View.Details;
			// Splits the list width, less 10 pixels, evenly between two columns; a width of 197
			// gives 93 each.
			int col = (listViewDetails.Width - 10) / 2;

			listViewDetails.Columns.Clear();
			listViewDetails.Columns.Add("Sensor", col, HorizontalAlignment.Left);
			listViewDetails.Columns.Add("Last Cal", col, HorizontalAlignment.Left);

			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "GetCalibrationSummary");

			if (r.IsOK)
			{
				CalibrationDecode cd = new CalibrationDecode(r.StructuredDataText);

				for (int i = 0; i < cd.Probes.Length; ++i)
				{
					// The summary covers every probe; only entries whose probeid matches the
					// selected probe are listed.
					if (cd.Probes[i].probeid == _selectedprobeinfo.id)
					{
                        // A BLE probe stops here with the list left empty and _isBLEprobe set, so
                        // GetSelectedParameter will refuse to continue.
                        if (DSIIConstants.IsBLEProbe(cd.Probes[i].probeModel) == true)
                        {
                            labelInfo.Text = "BLE Probes cannot be calibrated in this software version. Please connect probe via cable to access calibration.";
                            buttonFactory.Enabled = false;
                            _isBLEprobe = true;
                            return;
                        }

                        if (cd.Probes[i].Parameters.Length > 0)
						{
							for (int j = 0; j < cd.Probes[i].Parameters.Length; j++)
							{
								CalibrationParameterItemDecode cp = cd.Probes[i].Parameters[j];

								ListViewItem lvi = new ListViewItem();

								ListViewItem.ListViewSubItem subitem = new ListViewItem.ListViewSubItem();

								// The added sub-item becomes the "Last Cal" column, and lvi.Text
								// fills the first "Sensor" column.
								subitem.Text = StringRelated.FormatDate(cp.lastcaldate);
								lvi.SubItems.Add(subitem);

								lvi.Text = cp.sensorname;

								// The decoded parameter travels in Tag so that
								// GetSelectedParameter can return it without looking it up again.
								lvi.Tag = cp;

								listViewDetails.Items.Add(lvi);

								// Written again on each pass, always with the probe's factory
								// date.
								labelInfo.Text = "Factory Cal= " + StringRelated.FormatDate(cd.Probes[i].factorycaldate);
							}
						}
						else
						{
							labelInfo.Text = "No sensors to calibrate.";
						}
					}
				}
			}

		}

		/// <summary>
		/// Returns the decoded parameter only when exactly one row is selected. An empty list, no
		/// selection or several selections show a message and return null. Any exception, such as a
		/// Tag of another type, also yields null after an error message.
		/// </summary>
		CalibrationParameterItemDecode GetSelectedParameter()
		{
			try
			{
				if (listViewDetails.Items.Count == 0)
				{
					DisplayError("Probe does not contain any sensors that can be calibrated.");
					return null;
				}

				int count = listViewDetails.SelectedIndices.Count;

				if (count == 0)
				{
					DisplayError("Please select a parameter to calibrate.");
					return null;
				}
				if (count > 1)
				{
					DisplayError("Please select only a single parameter to calibrate.");
					return null;
				}

				int id = listViewDetails.SelectedIndices[0];

				return (CalibrationParameterItemDecode)(listViewDetails.Items[id].Tag);
			}
			catch
			{
				DisplayError("Invalid parameter selected.");
			}

			return null;
		}

		/// <summary>
		/// The setter discards its value; the getter returns whatever StartCalibration or Factory
		/// last built.
		/// </summary>
		public Calibration Calibration
		{
			set
			{
				// Do nothing - we create the calibration information in this object
			}
			get
			{
				return _calibration;
			}

		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			if (StartCalibration())
			{
				// Barometric calibration needs an extra Yes, and answering No cancels the whole
				// dialog rather than returning to the list.
				if (Sensors.IsBarometricPressure(_calibration.Sensor))
				{
					if (DialogResult.No == WolfMessageBox.DisplayMessage(this, "Barometric pressure calibration must be performed against an accurate reference. The barometric pressure sensor is used to compensate several other parameters, including µg/m3, ACFM and derived humidity calculations. Failure to properly calibrate the barometric sensor will result in inaccurately compensated readings. Are you sure you wish to continue?", "Confirm", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
					{
						DialogResult = DialogResult.Cancel;
						return;
					}
				}

				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Builds _calibration from the probe's channel list. Multi-zero takes precedence over any
		/// list selection, except for a Factory reset. Returns false, with an error already shown, when the probe query fails
		/// or no channel matches the selected sensor.
		/// </summary>
		bool StartCalibration()
		{
			// The channel list is fetched before choosing a path because both the multi-zero and
			// the single-sensor branches read it.
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings");

			if (!r.IsOK)
			{
				DisplayError("Unable to query information from probe.");
				return false;
			}

			ProbeChannelsDecode pc = new ProbeChannelsDecode(r.StructuredData, true);

			// Cleared first so a failed match below leaves null rather than an object left over
			// from an earlier attempt.
			_calibration = null;

			if (checkBoxMultiZero.Checked && !_factorysingle)
			{
				_calibration = new Calibration();
				_calibration.ProbeID = _selectedprobeinfo.id;
				_calibration.Simulated = _selectedprobeinfo.simulated;
				_calibration.MultipleZero = true;

				_calibration.Unit = 4;

				Sensors ss = new Sensors();
				Units u = new Units();

				// pc exposes parallel arrays (Ids, SensorNums, Parameters, Channels, BaseUnits)
				// indexed alike, so index i describes one channel.
				for (int i = 0; i < pc.Ids.Length; ++i)
				{
					if (pc.Ids[i] == _selectedprobeinfo.id)
					{
						int sensornum = pc.SensorNums[i];
						string sensorname = pc.Parameters[i];
						int c = pc.Channels[i];
						string unit = u.LookupUnitName(pc.BaseUnits[i]);

						// Only EC, PID and CO2 sensors on the selected probe join the multi-zero
						// set, and sensor number 18 is left out even when it qualifies.
						if (Sensors.IsEC(sensornum) || Sensors.IsPID(sensornum) || Sensors.IsCO2(sensornum))
						{
							if (sensornum != 18)
							{
								_calibration.AddMultiZeroSensor(sensornum, c, sensorname, unit);
							}
						}
					}
				}

				// Returns true even when no sensor was added, and this path attaches no ErrorLog.
				return true;
			}

			
			// Stored setpoints for a sensor, when present, replace the defaults from the summary
			// below.
			WolfRegistry settings = new WolfRegistry("Calibration");

			CalibrationParameterItemDecode cpi = GetSelectedParameter();

			if (cpi == null)
				return false;

			// Every matching channel rebuilds _calibration, so when several channels carry the
			// same sensor number the last one wins.
			for (int i = 0; i < pc.Ids.Length; i++)
			{
				if (pc.Ids[i] == _selectedprobeinfo.id)
				{
					if (pc.SensorNums[i] == cpi.sensornum)
					{
						_calibration = new Calibration();

						_calibration.Channel = pc.Channels[i];

						_calibration.Unit = cpi.unitcode;

						_calibration.SensorName = cpi.sensorname;

						_calibration.Sensor = cpi.sensornum;

						_calibration.ProbeID = _selectedprobeinfo.id;

						_calibration.GWSerial = cpi.gwserial;

						// Keys are the prefix plus the sensor number: sensor 5 reads "HI_5" and
						// falls back to cpi.high when no value is stored.
						_calibration.SetpointHigh = settings.GetRegistryDouble("HI_" + cpi.sensornum.ToString(), cpi.high);

						_calibration.SetpointLow = settings.GetRegistryDouble("LOW_" + cpi.sensornum.ToString(), cpi.low);

						_calibration.StabilityTime = cpi.stabtime;

						_calibration.Simulated = _selectedprobeinfo.simulated;
					}
				}
			}

			if (_calibration == null)
			{
				DisplayError("Unable to retrieve calibration information.");
				return false;
			}


			// Create error logger

			WolfPaths paths = new WolfPaths();

			// Each single-sensor calibration gets a debug-level log file made from the
			// "CalibrationLog" name.
			WolfErrorLog wel = new WolfErrorLog(WolfErrorLog.LogMessageLevel.Debug, paths.MakeErrorLoggerFile("CalibrationLog"), "Calibration");

			_calibration.ErrorLog = wel;

			_calibration.ErrorLog.AutoCleanUp();

			return true;

		}
		#endregion

		private void CalibrationSelectDialog_Load(object sender, System.EventArgs e)
		{
			DisplayProbes();
		}

		/// <summary>
		/// Disabling the timer first makes it fire only once per selection.
		/// </summary>
		private void timerSelectProbe_Tick(object sender, System.EventArgs e)
		{
			timerSelectProbe.Enabled = false;

			DisplayParameters();

			// Factory stays off for BLE probes, while Next, the combo and the checkbox come back
			// on in every case.
			buttonFactory.Enabled = !_isBLEprobe;
			buttonNext.Enabled = true;
			comboBoxProbes.Enabled = true;
			checkBoxMultiZero.Enabled = true;

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// With no row selected this resets the whole probe after two confirmations, using Sensor =
		/// -1. Otherwise StartCalibration resolves the single selected sensor first, even if
		/// multi-zero is checked.
		/// </summary>
		private void buttonFactory_Click(object sender, System.EventArgs e)
		{
			if (listViewDetails.SelectedIndices.Count == 0)
			{
				if (DialogResult.Yes != 
					WolfMessageBox.DisplayMessage(this,
					"Since you have not selected a specific parameter, continuing will remove all USER calibrations for EVERY PARAMETER and return the Probe to Factory Defaults?",
					"Factory Default",
					WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
				{
					return;
				}

				if (DialogResult.Yes != 
					WolfMessageBox.DisplayMessage(this,
					"Are you sure REALLY SURE? This action can not be undone.",
					"Factory Default",
					WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
				{
					return;
				}
			
				// Sensor, Channel and Unit of -1 mark a whole-probe reset; timerFactory_Tick
				// passes Sensor -1 as the sensor to clear.
				_calibration = new Calibration();
				_calibration.Channel = -1;
				_calibration.Unit = -1;
				_calibration.SensorName = "";
				_calibration.Sensor = -1;
				_calibration.ProbeID = _selectedprobeinfo.id;

				buttonFactory.Enabled = false;
				buttonNext.Enabled = false;

				labelInfo.Text = "Please wait...";

				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

				// Need timer to force screen to windows paints before the long task starts
				timerFactory.Interval = 2000;
				timerFactory.Enabled = true;

				return;

			}

			bool started;
			// The flag makes StartCalibration ignore multi-zero and resolve the selected row. The
			// finally block clears it even if StartCalibration throws.
			_factorysingle = true;
			try
			{
				started = StartCalibration();
			}
			finally
			{
				_factorysingle = false;
			}
			// On failure StartCalibration has already shown its error, and the controls are left
			// as they were.
			if (!started) return;
			
			string message = "Are you sure you want to remove all USER calibrations for '" + _calibration.SensorName + "' and return to Factory Defaults?";

			if (DialogResult.Yes != 
				WolfMessageBox.DisplayMessage(this, message, "Factory Default",
				WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
			{
				return;
			}

			buttonFactory.Enabled = false;
			buttonNext.Enabled = false;

			labelInfo.Text = "Please wait...";

			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			// Need timer to force screen to windows paints before the long task starts
			timerFactory.Interval = 2000;
			timerFactory.Enabled = true;
		}

		/// <summary>
		/// Runs the reset with the _calibration built by either Factory path. ClearUserCalibration
		/// is sent only if StartCalibration succeeds.
		/// </summary>
		private void timerFactory_Tick(object sender, System.EventArgs e)
		{
			timerFactory.Enabled = false;

			_calibration.FactoryReset = true;

			Parameters p = new Parameters();
			p.Add("probeid", _calibration.ProbeID);
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "StartCalibration", p);
			if (r.IsOK)
			{
				p = new Parameters();
				p.Add("sensor", _calibration.Sensor);
				p.Add("filter", 3);
				r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "ClearUserCalibration", p);
			}

			System.Windows.Forms.Cursor.Current = Cursors.Default;

			// r holds the last response: the StartCalibration failure, or the ClearUserCalibration
			// result.
			if (r.IsOK)
			{
				// Retry, unlike the OK used by Next, tells the caller that a reset was done rather
				// than a calibration prepared.
				DialogResult = DialogResult.Retry;
				return;
			}

			// After a failure the dialog stays open with Factory and Next still disabled.
			DisplayError("Unable to Factory Reset parameter.");
		}

		/// <summary>
		/// The list is disabled while multi-zero is checked because StartCalibration ignores its
		/// selection then, except when called from Factory.
		/// </summary>
		private void checkBoxMultiZero_CheckStateChanged(object sender, EventArgs e)
		{
			listViewDetails.Enabled = !checkBoxMultiZero.Checked;
		}

		private void linkLabelMultiHelp_Click(object sender, EventArgs e)
		{
			Help.Show("usercal", this);
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the timers and controls are not
			// released separately in this method.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}



		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.comboBoxProbes = new System.Windows.Forms.ComboBox();
			this.checkBoxMultiZero = new System.Windows.Forms.CheckBox();
			this.labelSelProbe = new System.Windows.Forms.Label();
			this.listViewDetails = new System.Windows.Forms.ListView();
			this.labelInfo = new System.Windows.Forms.Label();
			this.timerSelectProbe = new System.Windows.Forms.Timer();
			this.buttonFactory = new System.Windows.Forms.Button();
			this.timerFactory = new System.Windows.Forms.Timer();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.linkLabelMultiHelp = new System.Windows.Forms.LinkLabel();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(2, 214);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 39);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(142, 214);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(64, 39);
			this.buttonNext.TabIndex = 1;
			this.buttonNext.Text = "Next >>";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// comboBoxProbes
			// 
			this.comboBoxProbes.Location = new System.Drawing.Point(2, 25);
			this.comboBoxProbes.Name = "comboBoxProbes";
			this.comboBoxProbes.Size = new System.Drawing.Size(197, 23);
			this.comboBoxProbes.TabIndex = 3;
			this.comboBoxProbes.SelectedIndexChanged += new System.EventHandler(this.comboBoxProbes_SelectedIndexChanged);
			// 
			// checkBoxMultiZero
			// 
			this.checkBoxMultiZero.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.checkBoxMultiZero.Location = new System.Drawing.Point(2, 188);
			this.checkBoxMultiZero.Name = "checkBoxMultiZero";
			this.checkBoxMultiZero.Size = new System.Drawing.Size(174, 20);
			this.checkBoxMultiZero.TabIndex = 4;
			this.checkBoxMultiZero.Text = "Zero Multiple-Gas Sensors";
			this.checkBoxMultiZero.CheckStateChanged += new System.EventHandler(this.checkBoxMultiZero_CheckStateChanged);
			// 
			// labelSelProbe
			// 
			this.labelSelProbe.Location = new System.Drawing.Point(2, 2);
			this.labelSelProbe.Name = "labelSelProbe";
			this.labelSelProbe.Size = new System.Drawing.Size(190, 20);
			this.labelSelProbe.Text = "Select Probe and Parameter";
			// 
			// listViewDetails
			// 
			this.listViewDetails.FullRowSelect = true;
			this.listViewDetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewDetails.Location = new System.Drawing.Point(2, 55);
			this.listViewDetails.Name = "listViewDetails";
			this.listViewDetails.Size = new System.Drawing.Size(197, 107);
			this.listViewDetails.TabIndex = 5;
			this.listViewDetails.View = System.Windows.Forms.View.Details;
			// 
			// labelInfo
			// 
			this.labelInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelInfo.Location = new System.Drawing.Point(2, 166);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(194, 19);
			this.labelInfo.Text = "Info...";
			// 
			// timerSelectProbe
			// 
			this.timerSelectProbe.Tick += new System.EventHandler(this.timerSelectProbe_Tick);
			// 
			// buttonFactory
			// 
			this.buttonFactory.Location = new System.Drawing.Point(72, 214);
			this.buttonFactory.Name = "buttonFactory";
			this.buttonFactory.Size = new System.Drawing.Size(64, 39);
			this.buttonFactory.TabIndex = 7;
			this.buttonFactory.Text = "Factory";
			this.buttonFactory.Click += new System.EventHandler(this.buttonFactory_Click);
			// 
			// timerFactory
			// 
			this.timerFactory.Interval = 200;
			this.timerFactory.Tick += new System.EventHandler(this.timerFactory_Tick);
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.linkLabelMultiHelp);
			this.panelWolfDialog.Controls.Add(this.labelSelProbe);
			this.panelWolfDialog.Controls.Add(this.buttonFactory);
			this.panelWolfDialog.Controls.Add(this.buttonCancel);
			this.panelWolfDialog.Controls.Add(this.labelInfo);
			this.panelWolfDialog.Controls.Add(this.buttonNext);
			this.panelWolfDialog.Controls.Add(this.listViewDetails);
			this.panelWolfDialog.Controls.Add(this.comboBoxProbes);
			this.panelWolfDialog.Controls.Add(this.checkBoxMultiZero);
			this.panelWolfDialog.Location = new System.Drawing.Point(1, 2);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(209, 256);
			// 
			// linkLabelMultiHelp
			// 
			this.linkLabelMultiHelp.Location = new System.Drawing.Point(162, 188);
			this.linkLabelMultiHelp.Name = "linkLabelMultiHelp";
			this.linkLabelMultiHelp.Size = new System.Drawing.Size(44, 20);
			this.linkLabelMultiHelp.TabIndex = 9;
			this.linkLabelMultiHelp.Text = "Help";
			this.linkLabelMultiHelp.Click += new System.EventHandler(this.linkLabelMultiHelp_Click);
			// 
			// CalibrationSelectDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(212, 260);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.Name = "CalibrationSelectDialog";
			this.Text = "Calibration";
			this.Load += new System.EventHandler(this.CalibrationSelectDialog_Load);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonNext;
		private System.ComponentModel.IContainer components;
		private ComboBox comboBoxProbes;
		private CheckBox checkBoxMultiZero;
		private Label labelSelProbe;
		private ListView listViewDetails;
		private Label labelInfo;
		/// <summary>
		/// Both timers act as one-shot delays: each Tick handler disables its timer before doing
		/// work.
		/// </summary>
		private Timer timerSelectProbe;
		private Button buttonFactory;
		private Timer timerFactory;
		private Panel panelWolfDialog;
		private LinkLabel linkLabelMultiHelp;
		#endregion
}
}
