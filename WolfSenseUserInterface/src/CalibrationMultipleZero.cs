/*
 * Runs a wizard step that zeroes several sensor channels of one probe in a single pass. When the
 * form loads, a short one-shot timer fills the channel list from the Calibration object, asks the
 * core processor to start calibration, and starts a one-second timer that polls every channel's
 * factory value. After the user clicks Start Calibration and then Measure (and gets past the
 * probe-status, PID and CO2 prompts), raw readings are summed per channel for about fifteen
 * seconds. Each channel's average is stored as its zero error point, and Next closes with OK only
 * after that finishes. Calibration and WolfActionProcessor must both be set before the dialog is
 * shown, because the init timer uses both.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;
using static com.PrineRex.Utilities.International;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{

	public class CalibrationMultipleZero : System.Windows.Forms.Form, IWolfDialog, ICalibrationWizardDialog
	{
		private WolfActionProcessor _actionprocessor;
		private WolfCaptionBar		_wolfcaptionbar;
		private Calibration			_calibration;
		/// <summary>
		/// Number of readings-timer ticks during Measure mode, counted whether or not each channel
		/// read succeeded; used as the divisor only for a channel that had no successful reads.
		/// </summary>
		private int					_measurecount;
		/// <summary>
		/// Per-channel running sums of raw readings, stored as boxed doubles. The indexes line up
		/// with the Calibration MultiZero arrays, and the list is rebuilt on every Measure click.
		/// </summary>
		private ArrayList			_measuresums = new ArrayList();
		/// <summary>
		/// Per-channel counts of successful reads, stored as boxed ints in the same order as
		/// _measuresums.
		/// </summary>
		private ArrayList			_measurecounts = new ArrayList();
		/// <summary>
		/// Reset when Start Calibration is clicked; drives the Elapsed label and the two-minute
		/// stabilization warning.
		/// </summary>
		private DateTime			_elapsedtime = DateTime.Now;
		/// <summary>
		/// Start of the measuring window; it stays MaxValue until Measure is accepted.
		/// </summary>
		private DateTime			_measurestated = DateTime.MaxValue;
		private MeasureMode			_measuremode;
		/// <summary>
		/// Toggled on every measuring tick so the wait icon blinks once per second.
		/// </summary>
		private bool				_flashwait;
		/// <summary>
		/// Set only when a measurement completes; Next refuses to close until it is true.
		/// </summary>
		private bool				_measured;
		/// <summary>
		/// List row whose live display value is shown, or -1 when none is selected. Its default of
		/// 0 shows the first channel before the user selects anything.
		/// </summary>
		private int					_selectedindex;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Timer timerReadings;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.TextBox textBoxInfo;
		private System.Windows.Forms.ImageList imageListIcon;
		private TransparentIconHolder transparentIconHolder1;
		private System.Windows.Forms.Label labelTiming;
		private System.Windows.Forms.Label labelReading;
		private System.Windows.Forms.Button buttonMeasure;
		private System.Windows.Forms.ListView listViewECs;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Timer timerInit;
		private System.Windows.Forms.LinkLabel linkLabelMoreInfo;
		private System.Windows.Forms.Button buttonStartCal;

		
		/// <summary>
		/// In Reading and Measure modes the timer polls the channels, and only Measure accumulates
		/// readings. Complete stops polling and keeps the finished screen.
		/// </summary>
		private enum MeasureMode
		{
			Reading=0,
			Measure=1,
			Complete=2
		}

		public CalibrationMultipleZero()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Layout needs the designer-created controls, so it has to run after
			// InitializeComponent.
			SetupWolfDialog();
			transparentIconHolder1.Visible = false;
			transparentIconHolder1.Image = imageListIcon.Images[0];
			listViewECs.MultiSelect = false;
			columnHeader1.Width = 300;
			// The Start button stays hidden until the init tick has sent StartCalibration. The
			// reading and timing labels and Measure button appear only after Start is clicked.
			buttonStartCal.Visible = false;
			buttonMeasure.Visible = false;
			labelReading.Visible = false;
			labelTiming.Visible = false;
			transparentIconHolder1.Visible = false;
		}

		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_actionprocessor = value;
			}
		}

		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this,WolfFormStyles.ExpandMode.AutoWidthScreen);
			WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog,3);
			_wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog,false,WolfCaptionBar.ButtonType.None);

			WolfFormStyles.SetButtonText(buttonBack,WolfFormStyles.ButtonText.Back,false);
			WolfFormStyles.SetButtonText(buttonCancel,WolfFormStyles.ButtonText.Cancel,false);
			WolfFormStyles.SetButtonText(buttonNext,WolfFormStyles.ButtonText.Next,true);
			_wolfcaptionbar.AutoSetControlWidth(textBoxInfo);
			_wolfcaptionbar.AutoSetControlWidth(listViewECs);

			//Control Layout grid.
			LayoutGrid L = new LayoutGrid(this,panelWolfDialog,9,3);
			L.Buttons.AddButton(buttonCancel);
			L.Buttons.AddButton(buttonBack);
			L.Buttons.AddButton(buttonNext);
			L.CreateLayoutGrid();

			L.PositionControl(textBoxInfo,LayoutGrid.RowMode.StartRow,LayoutGrid.WidthMode.Fill,LayoutGrid.HeightMode.Double,LayoutGrid.FontSizeMode.Normal);
			L.PositionControl(listViewECs,LayoutGrid.RowMode.NewRow,LayoutGrid.WidthMode.Fill,LayoutGrid.HeightMode.Quadruple,LayoutGrid.FontSizeMode.Normal);
			L.PositionControl(linkLabelMoreInfo,LayoutGrid.RowMode.NewRow,LayoutGrid.WidthMode.Fill,LayoutGrid.HeightMode.Single,LayoutGrid.FontSizeMode.Normal);
			L.PositionControl(buttonStartCal,LayoutGrid.RowMode.NewRow,LayoutGrid.WidthMode.Fill,LayoutGrid.HeightMode.Single,LayoutGrid.FontSizeMode.Normal);
			


			// A second grid is built from the Start button's final bounds, so it must come after
			// that button is positioned. It places the reading label, Measure button and timing
			// label in the same area, which works because Start and these controls are never
			// visible together.
			LayoutGrid L2 = new LayoutGrid(new System.Drawing.Rectangle(buttonStartCal.Location.X,buttonStartCal.Location.Y,buttonStartCal.Width,buttonStartCal.Height+5),1,3);
			L2.PositionControl(labelReading,LayoutGrid.RowMode.StartRow,LayoutGrid.WidthMode.One,LayoutGrid.HeightMode.Single,LayoutGrid.FontSizeMode.Normal,LayoutGrid.VertCenterMode.Center,LayoutGrid.HorizCenterMode.Center);
			L2.PositionControl(buttonMeasure,LayoutGrid.RowMode.SameRow,LayoutGrid.WidthMode.One,LayoutGrid.HeightMode.Single,LayoutGrid.FontSizeMode.Normal);
			L2.PositionControl(labelTiming,LayoutGrid.RowMode.SameRow,LayoutGrid.WidthMode.One,LayoutGrid.HeightMode.Single,LayoutGrid.FontSizeMode.Normal,LayoutGrid.VertCenterMode.Center,LayoutGrid.HorizCenterMode.Center);
			

			// The wait icon sits over the Measure button, which is hidden while measuring, so the
			// icon blinks in its place.
			LayoutGrid.CenterControlinControl(transparentIconHolder1,buttonMeasure);
		}

		private void DisplayError(string err)
		{
			WolfMessageBox.DisplayMessage(this,err,"Calibration",WolfMessageBox.MessageType.Error,WolfMessageBox.MessageButtons.OK);
		}

		/// <summary>
		/// Must be set before the init timer fires; every handler reads the MultiZero arrays from
		/// it.
		/// </summary>
		public Calibration Calibration
		{
			get { return _calibration; }
			set
			{
				_calibration = value;
			}
		}


		private void buttonNext_Click_1(object sender, System.EventArgs e)
		{
			if (!_measured)
			{
				DisplayError("No measurements were taken! Please use the MEASURE button.");
				return;
			}
			// Polling stops before returning OK, so the values written to the Calibration stay
			// fixed.
			timerReadings.Enabled = false;
			this.DialogResult = DialogResult.OK;
		}

		private void buttonMeasure_Click(object sender, System.EventArgs e)
		{
			// Measured from the Start Calibration click; under two minutes, the user must confirm
			// Yes to go on.
			TimeSpan t = (DateTime.Now-this._elapsedtime);
			if (t.TotalMinutes<2)
			{
				if(DialogResult.Yes!=WolfMessageBox.DisplayMessage(this,"WARNING: The elapsed time for stabiliztion is less than 2 minutes, are you sure you want to proceed with calibration? Have you confirmed that all parameters have stabilized?","Warning",WolfMessageBox.MessageType.Warning,WolfMessageBox.MessageButtons.YesNo))
				{
					return;
				}
			}


			string cmd;
			Response response;


			// Probe check: only the entry whose id matches the calibration's probe is tested. If
			// the status call fails or no entry matches, measuring continues without the check.
			cmd = Function.Encode("Probe","GetStatus",null);
			response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(cmd);
			if (response.IsOK)
			{
				ProbeStatusDecode pcd = new ProbeStatusDecode(response.StructuredData);
				ProbeInfo [] infos = pcd.Probes;
				for (int i=0;i<infos.Length;i++)
				{
					ProbeInfo info = infos[i];
					if (info.id==_calibration.ProbeID)
					{
						if (!info.batteryok)
						{
							DisplayError("Probe battery is too low to calibrate!");
							return;
						}
						else
						if (!info.ready)
						{
							DisplayError(Resource.Lookup(GenericMessage.ProbeNotAvailable));
							return;
						}
					}
				}
			}
			
			// Only enabled channels are scanned. A PID triggers the hydrocarbon-free prompt, and
			// sensor values 4 or 0x82 trigger the CO2 reference prompt.
			bool haspid = false;
			bool has_co2 = false;
			for (int i=0;i<_calibration.MultiZeroSensors.Length;i++)
			{
				if (_calibration.MultiZeroEnabled[i])
				{
					if (Sensors.IsPID(_calibration.MultiZeroSensors[i]))
						haspid = true;
					if (4 == _calibration.MultiZeroSensors[i])
						has_co2 = true;
					if (0x82 == _calibration.MultiZeroSensors[i])
						has_co2 = true;
				}
			}
			if (haspid)
			{
				string S =
						"Since a PID is included, make sure your zero gas is hydrocarbon-free.";
				if(DialogResult.Cancel==WolfMessageBox.DisplayMessage(this,S,"Calibration",WolfMessageBox.MessageType.Info,WolfMessageBox.MessageButtons.CancelOK))
				{
					return;
				}
			}	

			if (has_co2)
			{
				string S =
						"PrineRex recommends using a CO2 reference gas nearer to 375 ppm for the low 'zero' calibration if the intended use is for indoor air quality measurement, as this will help optimize the accuracy over the range most important for IAQ testing. Would you like to continue?";
				if(DialogResult.No==WolfMessageBox.DisplayMessage(this,S,"Calibration",WolfMessageBox.MessageType.Info,WolfMessageBox.MessageButtons.YesNo))
				{
					return;
				}
			}	

			_measuremode = MeasureMode.Measure;
			_measurecount = 0;
			_measuresums.Clear();
			_measurecounts.Clear();
			// The zero is held in a double so each sum boxes as double. Adding the literal 0 would
			// box an int, and the (double) unbox in the tick would then throw.
			double z = 0;
			for (int i=0;i<this._calibration.MultiZeroCount;i++)
			{
				this._measuresums.Add(z);
				this._measurecounts.Add(0);
			}
			_measurestated = DateTime.Now;
			// Back, Next, Measure and the list are disabled so channel checks and selection can't
			// change until Complete re-enables Next and Back.
			buttonMeasure.Enabled = false;
			buttonNext.Enabled = false;
			buttonBack.Enabled = false;
			listViewECs.Enabled = false;
			listViewECs.Focus();
		}

		/// <summary>
		/// The real start-up work is deferred to the 200 ms init timer, so the form can show its
		/// wait text first.
		/// </summary>
		private void CalibrationMeasure_Load(object sender, System.EventArgs e)
		{
			//Prevent flicker.
			textBoxInfo.Font = FontManager.GetFont(FontManager.FontSize.Small);
			textBoxInfo.Text = "Please wait...";
			textBoxInfo.ReadOnly = true;
			buttonMeasure.Enabled = false;

			timerInit.Enabled = true;
			Cursor.Current = Cursors.WaitCursor;
		}

		/// <summary>
		/// Adds one row per multi-zero channel in array order, so a row index equals the channel's
		/// MultiZero index, and Tag holds the channel number. It then sends StartCalibration for
		/// the probe, ignores the response, and starts polling every second.
		/// </summary>
		private void DoStartCalibration()
		{
			Units unit_conversions = new Units();

			string t = "The following sensors will be zeroed: (Click each parameter to view raw readings.)";
			textBoxInfo.Font = FontManager.GetFont(FontManager.FontSize.Small);
			textBoxInfo.Text = t;
			textBoxInfo.ReadOnly = true;
			if (t.Length>275)
			{
				textBoxInfo.ScrollBars = ScrollBars.Vertical;
			}

			for (int i=0;i<this._calibration.MultiZeroCount;i++)
			{
				ListViewItem li = new ListViewItem(_calibration.MultiZeroParameters[i]);
				// Rows start checked; unchecking one goes through ItemCheck to
				// EnableMultiZeroChannel, which controls the MultiZeroEnabled flags checked when
				// Measure is clicked.
				li.Checked = true;
				li.Tag = _calibration.MultiZeroChannels[i];
				listViewECs.Items.Add(li);
			}
			Parameters p = new Parameters();
			p.Add("probeid",_calibration.ProbeID);
			_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration","StartCalibration",p);
			timerReadings.Interval=1000;
			timerReadings.Enabled = true;
		}


		private void timerReadings_Tick(object sender, System.EventArgs e)
		{
			try
			{
				double d = 0;


				// Every channel is polled on each tick in both modes, including unchecked ones.
				if (_measuremode==MeasureMode.Reading || _measuremode==MeasureMode.Measure)
				{
					string units = "";

					for(int i=0;i<this._calibration.MultiZeroCount;i++)
					{
						int channel = _calibration.MultiZeroChannels[i];
						Parameters p = new Parameters();
						p.Add("channel",channel);
						Response response = this._actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration","GetFactoryValue",p);
						if (response.IsOK)
						{
							// If parsing fails for one channel, only that channel is skipped for
							// this tick, and its read count is not incremented.
							try
							{
								double raw = Parser.WolfCoreDouble(response.GetData("raw_value"));
								double ppm = Parser.WolfCoreDouble(response.GetData("display_value"));
								double temp = Parser.WolfCoreDouble(response.GetData("temperature"));
								// Raw values are accumulated, while the display value is used only
								// for the label. CalTemp is overwritten on each read, so the last
								// temperature read wins.
								if (_measuremode==MeasureMode.Measure)
								{
									double x = (double)this._measuresums[i];
									x += raw;
									_measuresums[i]=x;
									_measurecounts[i] = (int)_measurecounts[i] + 1;
									this._calibration.CalTemp = temp;
								}
								// If nothing is selected or the selected read failed, d stays 0
								// and units stays empty, so the label shows "0 ".
								if (i==_selectedindex)
								{
									units = this._calibration.MultiZeroUnits[i];
									d = ppm;
								}
							}
							catch
							{
							}
						}
					}
					if (_measuremode==MeasureMode.Measure)
					{
						_measurecount+=1;
					}
					labelReading.Text = d.ToString() + " " + units;
				}

				TimeSpan t = DateTime.Now-_elapsedtime;
				if (_measuremode==MeasureMode.Measure)
				{
					transparentIconHolder1.Visible = _flashwait;
					buttonMeasure.Visible = false;
					_flashwait = !_flashwait;
					// Example: Measure accepted at 10:00:00 and ticking at 10:00:06.4 gives ts
					// 6.4, truncated to 6, so the label shows "Measuring: 9 secs". Averaging runs
					// on the first tick past fifteen seconds, once at least one tick has been
					// counted.
					int measuretime = 15; //default measure interval.  Must wait for expiration.
					TimeSpan ts = DateTime.Now - _measurestated;
					int countdown = measuretime - (int) ts.TotalSeconds;
					labelTiming.Text = "Measuring: "+countdown.ToString() +" secs";
					if (ts.TotalSeconds>measuretime && _measurecount>0)
					{
						for (int i=0;i<this._calibration.MultiZeroCount;i++)
						{
							// Each sum is divided by that channel's own successful reads; the
							// tick count is used only when the channel had none.
							double count = (int)_measurecounts[i] > 0 ? (double)(int)_measurecounts[i] : (double) _measurecount;
							// Example: a channel read 14 times over 16 ticks gives sum/14. A
							// channel with no successful reads has a sum of 0, so its error point
							// is 0.
							double ds = (double)_measuresums[i] / count;
							_calibration.SetMultiZeroErrorPoint(i,ds);
						}
						// Setting Complete here lets the Complete block below update the screen on
						// this same tick.
						_measuremode = MeasureMode.Complete;
						_calibration.CalDateTime = DateTime.Now;
					}
				}
				if (_measuremode == MeasureMode.Reading)
				{
					labelTiming.Text = "Elapsed: " + t.TotalSeconds.ToString("N0") + " secs";
					transparentIconHolder1.Visible = false;
				}
				// This block reruns on every later tick until the dialog closes. Measure is shown
				// but disabled, so measuring can't be repeated from this screen.
				if (_measuremode == MeasureMode.Complete)
				{
					buttonMeasure.Visible = true;
					transparentIconHolder1.Visible = false;
					labelTiming.Text = "Complete.";
					textBoxInfo.Text = "Press NEXT to continue.";
					textBoxInfo.ScrollBars = ScrollBars.None;
					_measured = true;
					buttonMeasure.Enabled = false;
					buttonNext.Enabled = true;
					buttonBack.Enabled = true;
				}

			}
			catch
			{
				// The timer keeps running after an error, so the next tick retries the polling.
				labelReading.Text = "Error";
			}

		}

		private void CalibrationMeasure_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancel and Back close through their DialogResult without the Next handler, so
			// polling is stopped here instead.
			timerReadings.Enabled = false;
		}

		private void listViewECs_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			try
			{
				int i = e.Index;
				// The row index is used directly as the MultiZero index. Exceptions are swallowed,
				// so a checkbox can change even if the calibration rejects it.
				_calibration.EnableMultiZeroChannel(i,e.NewValue==CheckState.Checked);
			}
			catch
			{
			}

		}

		private void listViewECs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// MultiSelect is off, so the first selected index is the only one.
				_selectedindex = -1;
				if (listViewECs.SelectedIndices.Count>0)
				{
					_selectedindex = listViewECs.SelectedIndices[0];
				}
			}
			catch
			{
				_selectedindex = -1;
			}
		}

		private void timerInit_Tick(object sender, System.EventArgs e)
		{
			// The timer disables itself first so it fires only once, even though
			// DoStartCalibration can take longer than the 200 ms interval.
			timerInit.Enabled = false;
			DoStartCalibration();
			Cursor.Current = Cursors.Default;
			buttonStartCal.Visible = true;
		}

		private void linkLabelMoreInfo_Click(object sender, System.EventArgs e)
		{
			Help.Show("multizerocal",this);
		}

		private void buttonStartCal_Click(object sender, System.EventArgs e)
		{
			// Restarts the stabilization clock and swaps the Start button for the measuring
			// controls that share its area.
			_elapsedtime = DateTime.Now;
			buttonStartCal.Visible = false;
			buttonMeasure.Visible = true;
			buttonMeasure.Enabled = true;
			labelReading.Visible = true;
			labelTiming.Visible = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationMultipleZero));
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.timerReadings = new System.Windows.Forms.Timer();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.linkLabelMoreInfo = new System.Windows.Forms.LinkLabel();
			this.listViewECs = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.transparentIconHolder1 = new TransparentIconHolder();
			this.textBoxInfo = new System.Windows.Forms.TextBox();
			this.labelTiming = new System.Windows.Forms.Label();
			this.labelReading = new System.Windows.Forms.Label();
			this.buttonMeasure = new System.Windows.Forms.Button();
			this.imageListIcon = new System.Windows.Forms.ImageList();
			this.timerInit = new System.Windows.Forms.Timer();
			this.buttonStartCal = new System.Windows.Forms.Button();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonBack
			// 
			this.buttonBack.DialogResult = System.Windows.Forms.DialogResult.No;
			this.buttonBack.Location = new System.Drawing.Point(73, 211);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(64, 39);
			this.buttonBack.TabIndex = 5;
			this.buttonBack.Text = "<< Back";
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(143, 211);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(64, 39);
			this.buttonNext.TabIndex = 4;
			this.buttonNext.Text = "Next >>";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click_1);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(3, 211);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 39);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// timerReadings
			// 
			this.timerReadings.Tick += new System.EventHandler(this.timerReadings_Tick);
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.buttonStartCal);
			this.panelWolfDialog.Controls.Add(this.linkLabelMoreInfo);
			this.panelWolfDialog.Controls.Add(this.listViewECs);
			this.panelWolfDialog.Controls.Add(this.transparentIconHolder1);
			this.panelWolfDialog.Controls.Add(this.textBoxInfo);
			this.panelWolfDialog.Controls.Add(this.buttonCancel);
			this.panelWolfDialog.Controls.Add(this.buttonNext);
			this.panelWolfDialog.Controls.Add(this.labelTiming);
			this.panelWolfDialog.Controls.Add(this.buttonBack);
			this.panelWolfDialog.Controls.Add(this.labelReading);
			this.panelWolfDialog.Controls.Add(this.buttonMeasure);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(210, 252);
			// 
			// linkLabelMoreInfo
			// 
			this.linkLabelMoreInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.linkLabelMoreInfo.Location = new System.Drawing.Point(6, 135);
			this.linkLabelMoreInfo.Name = "linkLabelMoreInfo";
			this.linkLabelMoreInfo.Size = new System.Drawing.Size(100, 18);
			this.linkLabelMoreInfo.TabIndex = 23;
			this.linkLabelMoreInfo.Text = "More Info";
			this.linkLabelMoreInfo.Click += new System.EventHandler(this.linkLabelMoreInfo_Click);
			// 
			// listViewECs
			// 
			this.listViewECs.CheckBoxes = true;
			this.listViewECs.Columns.Add(this.columnHeader1);
			this.listViewECs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewECs.Location = new System.Drawing.Point(3, 53);
			this.listViewECs.Name = "listViewECs";
			this.listViewECs.Size = new System.Drawing.Size(204, 78);
			this.listViewECs.TabIndex = 20;
			this.listViewECs.View = System.Windows.Forms.View.Details;
			this.listViewECs.SelectedIndexChanged += new System.EventHandler(this.listViewECs_SelectedIndexChanged);
			this.listViewECs.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewECs_ItemCheck);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "ColumnHeader";
			this.columnHeader1.Width = 60;
			// 
			// transparentIconHolder1
			// 
			this.transparentIconHolder1.Location = new System.Drawing.Point(147, 166);
			this.transparentIconHolder1.Name = "transparentIconHolder1";
			this.transparentIconHolder1.Size = new System.Drawing.Size(32, 16);
			this.transparentIconHolder1.TabIndex = 16;
			// 
			// textBoxInfo
			// 
			this.textBoxInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxInfo.Location = new System.Drawing.Point(3, 3);
			this.textBoxInfo.Multiline = true;
			this.textBoxInfo.Name = "textBoxInfo";
			this.textBoxInfo.ReadOnly = true;
			this.textBoxInfo.Size = new System.Drawing.Size(204, 44);
			this.textBoxInfo.TabIndex = 13;
			this.textBoxInfo.Text = "Wait...";
			// 
			// labelTiming
			// 
			this.labelTiming.Location = new System.Drawing.Point(3, 175);
			this.labelTiming.Name = "labelTiming";
			this.labelTiming.Size = new System.Drawing.Size(115, 20);
			this.labelTiming.Text = "Elapsed 20 secs";
			this.labelTiming.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelReading
			// 
			this.labelReading.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.labelReading.Location = new System.Drawing.Point(3, 155);
			this.labelReading.Name = "labelReading";
			this.labelReading.Size = new System.Drawing.Size(115, 20);
			this.labelReading.Text = "770 ppm";
			this.labelReading.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// buttonMeasure
			// 
			this.buttonMeasure.Location = new System.Drawing.Point(127, 157);
			this.buttonMeasure.Name = "buttonMeasure";
			this.buttonMeasure.Size = new System.Drawing.Size(72, 33);
			this.buttonMeasure.TabIndex = 7;
			this.buttonMeasure.Text = "Measure";
			this.buttonMeasure.Click += new System.EventHandler(this.buttonMeasure_Click);
			// 
			// imageListIcon
			// 
			this.imageListIcon.ImageSize = new System.Drawing.Size(32, 16);
			this.imageListIcon.Images.Clear();
			this.imageListIcon.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			// 
			// timerInit
			// 
			this.timerInit.Interval = 200;
			this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
			// 
			// buttonStartCal
			// 
			this.buttonStartCal.Location = new System.Drawing.Point(6, 156);
			this.buttonStartCal.Name = "buttonStartCal";
			this.buttonStartCal.Size = new System.Drawing.Size(192, 33);
			this.buttonStartCal.TabIndex = 26;
			this.buttonStartCal.Text = "Start Calibration Procedure";
			this.buttonStartCal.Click += new System.EventHandler(this.buttonStartCal_Click);
			// 
			// CalibrationMultipleZero
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(214, 256);
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CalibrationMultipleZero";
			this.Text = "Measure";
			this.Load += new System.EventHandler(this.CalibrationMeasure_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CalibrationMeasure_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
}
}
