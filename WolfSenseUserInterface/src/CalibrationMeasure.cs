/*
 * Runs one calibration point, low or high, for a sensor as a step of a wizard dialog. Load builds
 * the instructions from the sensor code and calibration index and starts a one-second timer that
 * polls the factory reading. Start reveals the reading area and restarts the elapsed clock.
 * Measure checks the probe, then switches the timer into averaging raw readings for 15 seconds.
 * When averaging completes, the timer stores the average in the shared Calibration object, and
 * Next sends it with SetCalibration and closes the dialog. Calibration and WolfActionProcessor
 * must be set before the form loads, because Load and every timer tick use both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using com.PrineRex.Shared.Sensors;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Works as a modal wizard step: Back and Cancel close it through their preset DialogResult
	/// values, and Next closes it only after a completed measurement has been stored.
	/// </summary>
	public class CalibrationMeasure : Form, IWolfDialog, ICalibrationWizardDialog
	{
		private WolfActionProcessor _actionprocessor;
		private WolfCaptionBar _wolfcaptionbar;
		private Calibration _calibration;
		private string _moreinfo = "";
		private string _unitname = "";
		private string _messageafterstart = "";
		private string _procedurename = "";
		/// <summary>
		/// Set at construction and reset when Start is clicked; both the two-minute warning in
		/// Measure and the orange reading colour count from this time.
		/// </summary>
		private DateTime _elapsedtime = DateTime.Now;
		/// <summary>
		/// Appended to the More Information text only for CO2 and PID sensors, because only those
		/// get stability colouring in MeasureReadingColor.
		/// </summary>
		private const string ColorExplanations = "\r\n\r\nReadings will change color to assist in calibration. Orange indicates the minimum 2 minute warmup has not been reached. Red indicates the readings are changing too much to be considered stable. Green indicates the readings are stable enough to measure for calibration."; // Do not localize
		private const string ReadingBasedOnFactory = "\r\n\r\nReadings shown during calibration are based on Factory Calibration. Offset from true readings is due to sensor drift."; // Do not localize

		private IContainer components = null;
		private Button buttonBack;
		private Button buttonNext;
		private Button buttonCancel;
		private Button buttonMeasure;
		private Label labelReading;
		private Label labelTiming;
		private Timer timerReadings;
		private LinkLabel linkLabelVideo;
		private LinkLabel linkLabelMoreInfo;
		private Panel panelWolfDialog;
		private ImageList imageListIcon;
		private TransparentIconHolder transparentIconHolder1;
		private MultiPlatformTextDisplay textBoxInfo;
		private Button buttonStart;
		private Timer timerLaunchVideoHelp;

		/// <summary>
		/// Only the start button is visible at first; the reading, timing and measure controls take
		/// its place once Start is clicked.
		/// </summary>
		public CalibrationMeasure()
        {
			InitializeComponent();
			SetupWolfDialog();
			transparentIconHolder1.Visible = false;
			transparentIconHolder1.Image = imageListIcon.Images[0];
			buttonStart.Text = "Click to Start"; // Do not localize
			buttonStart.Visible = true;
			labelReading.Visible = false;
			buttonMeasure.Visible = false;
			labelTiming.Visible = false;
			linkLabelVideo.Enabled = true;
			// This replaces the caption set a few lines above, so it is the text the button shows.
			buttonStart.Text = "START CALIBRATION PROCEDURE"; // Do not localize
			VoiceOver.Play(VoiceOver.VoiceOverTypes.Notification, false);
		}

		public WolfActionProcessor WolfActionProcessor
        {
			set
            {
				_actionprocessor = value;
			}
		}

		/// <summary>
		/// Lays out the controls on a 7-row, 4-column grid, then builds a 1-row, 7-column grid over
		/// the start button's rectangle (5 pixels taller). Reading (2 columns), measure (2) and
		/// timing (3) therefore fill the same space the start button leaves when it is hidden. The
		/// second grid reads buttonStart's position, so it must come after that button is placed.
		/// </summary>
		public void SetupWolfDialog()
        {
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);
			WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, false);
			WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
			WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, true);
			_wolfcaptionbar.AutoSetControlWidth(textBoxInfo);
			_wolfcaptionbar.AutoSetControlWidth(buttonStart);
			LayoutGrid layoutgrid = new LayoutGrid(this, panelWolfDialog, 7, 4);
			layoutgrid.Buttons.AddButton(buttonCancel);
			layoutgrid.Buttons.AddButton(buttonBack);
			layoutgrid.Buttons.AddButton(buttonNext);
			layoutgrid.CreateLayoutGrid();
			layoutgrid.PositionControl(textBoxInfo, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Quadruple, LayoutGrid.FontSizeMode.Normal);
			layoutgrid.PositionControl(buttonStart, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
			layoutgrid.PositionControl(linkLabelVideo, LayoutGrid.RowMode.SkipRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
			layoutgrid.PositionControl(linkLabelMoreInfo, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
			LayoutGrid layoutgrid1 = new LayoutGrid(new Rectangle(buttonStart.Location.X, buttonStart.Location.Y, buttonStart.Width, buttonStart.Height + 5), 1, 7);
			layoutgrid1.PositionControl(labelReading, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Center);
			layoutgrid1.PositionControl(buttonMeasure, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
			layoutgrid1.PositionControl(labelTiming, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Smaller, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Center);
			// The wait icon sits over the measure button, which is hidden while measuring, so the
			// blinking icon appears in its place.
			LayoutGrid.CenterControlinControl(transparentIconHolder1, buttonMeasure);
		}
		private void DisplayError(string err)
        {
			WolfMessageBox.DisplayMessage(this, err, "Calibration", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK); // Do not localize
		}
		private void DisplayInfo(string mess)
		{
			WolfMessageBox.DisplayMessage(this, mess, "Information", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK); // Do not localize
		}
		/// <summary>
		/// Moves from Reading to Measure when Measure is clicked, and to Complete when the timer
		/// finishes the 15-second average; no code shown returns it to Reading.
		/// </summary>
		private enum MeasureMode
        {
			Reading,
			Measure,
			Complete
        };
		private MeasureMode _measuremode = MeasureMode.Reading;

		/// <summary>
		/// The dialog writes its results into this shared object (CalTemp, the error points,
		/// CalDateTime and the completion flags), so the caller can read them after the dialog
		/// closes.
		/// </summary>
		public Calibration Calibration
        {
			set
            {
				_calibration = value;
			}
			get
            {
				return _calibration;
			}
		}

        /// <summary>
        /// Sends the stored point to the core only after a completed measurement, using the low
        /// setpoint and error point for Calibrate0 and the high ones for Calibrate1.
        /// </summary>
        private void buttonNext_Click_1(object sender, EventArgs e)
        {
			if (_measuremode != MeasureMode.Complete)
            {
				DisplayError("No measurement was taken. Please press the MEASURE button, wait for the reading to be averaged and then press NEXT."); // Do not localize
				return;
			}
			// Polling stops before storing, so later ticks cannot change CalTemp or the error
			// points while they are being sent.
			timerReadings.Enabled = false;
			Response response = null;
			if (_calibration.CurrentCalIndex == CalIndex.Calibrate0)
			{
				Parameters p0 = new Parameters();
				p0.Add("sensor", _calibration.Sensor);
				p0.Add("index", (int)_calibration.CurrentCalIndex);
				p0.Add("filter", 3);
				p0.Add("setpoint", _calibration.SetpointLow);
				p0.Add("errorpoint", _calibration.ErrorpointLow);
				p0.Add("temperature", _calibration.CalTemp);
				p0.Add("unit", _calibration.Unit);
				p0.Add("stabtime", _calibration.StabilityTime);
				p0.Add("gwserialnum", (double)_calibration.GWSerial);
				response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "SetCalibration", p0);
			}
			if (_calibration.CurrentCalIndex == CalIndex.Calibrate1)
			{
				Parameters p1 = new Parameters();
				p1.Add("sensor", _calibration.Sensor);
				p1.Add("index", (int)_calibration.CurrentCalIndex);
				p1.Add("filter", 3);
				p1.Add("setpoint", _calibration.SetpointHigh);
				p1.Add("errorpoint", _calibration.ErrorpointHigh);
				p1.Add("temperature", _calibration.CalTemp);
				p1.Add("unit", _calibration.Unit);
				p1.Add("stabtime", _calibration.StabilityTime);
				p1.Add("gwserialnum", (double)_calibration.GWSerial);
				response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "SetCalibration", p1);
			}
			// A null response means the index was neither Calibrate0 nor Calibrate1 (or the call
			// returned none); the dialog stays open with no DialogResult set.
			if (response == null)
            {
				DisplayError("Unable to store calibration data!"); // Do not localize
				return;
			}
			if (response.IsError)
            {
				DisplayError("An error occured while storing calibration information."); // Do not localize
				// A storage error closes the dialog as cancelled rather than leaving the user on
				// this step.
				DialogResult = DialogResult.Cancel;
				return;
			}
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Starts the 15-second averaging window after optional safety checks. Under two minutes
		/// since Start, the user must answer Yes to continue. Then the probe status is checked: any
		/// probe whose id matches ProbeID with a low battery or not ready aborts the click.
		/// </summary>
		private void buttonMeasure_Click(object sender, EventArgs e)
        {
			TimeSpan elapsed = DateTime.Now - _elapsedtime;
			if (elapsed.TotalMinutes < 2)
            {
				if (WolfMessageBox.DisplayMessage(this, "WARNING: The elapsed time for stabiliztion is less than 2 minutes, are you sure you want to proceed with calibration? Have you confirmed that all parameters have stabilized?", "Warning", WolfMessageBox.MessageType.Warning, WolfMessageBox.MessageButtons.YesNo) != DialogResult.Yes)
                {
					return;
				} 
			}

            string function = Function.Encode("Probe", "GetStatus", null);
			Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(function);

			// If the status call is not OK, or no probe matches ProbeID, the checks are skipped
			// and measurement starts anyway.
			if (response.IsOK)
            {
				com.PrineRex.Utilities.ProbeInfo[] probeinfo = new ProbeStatusDecode(response.StructuredData).Probes;
				for (int index= 0; index < probeinfo.Length; index++)
                {
					if (probeinfo[index].id == _calibration.ProbeID)
                    {
						if (!probeinfo[index].batteryok)
                        {
							DisplayError("Probe battery is too low to calibrate!"); // Do not localize
							return;
						}
						if (!probeinfo[index].ready)
                        {
							DisplayError(GlobalResources.Resource.Lookup(com.PrineRex.Utilities.International.GenericMessage.ChannelStatusNotOK));
							return;
						}
					}
				}
			}

			// The counters reset here so that a new window averages only its own samples. Back,
			// Next and Measure stay disabled until the timer reaches Complete.
			_measuremode = MeasureMode.Measure;
			_measurecount = 0;
			_measuresum = 0;
			_measurestated = DateTime.Now;
			buttonMeasure.Enabled = false;
			buttonNext.Enabled = false;
			buttonBack.Enabled = false;
		}
		/// <summary>
		/// Count and sum of the raw readings taken during the measuring window; _measurestated
		/// marks the window's start, and _flashwait toggles each tick to blink the wait icon.
		/// </summary>
		private int _measurecount = 0;
		private DateTime _measurestated = DateTime.MaxValue;
		private double _measuresum = 0;
		private bool _flashwait = false;
		/// <summary>
		/// Starts polling once per second and builds the instruction text and the More Information
		/// text for the current sensor and calibration index. Load runs once per form, so the
		/// appends to _moreinfo happen once. _procedurename stays empty if the index is neither
		/// Calibrate0 nor Calibrate1.
		/// </summary>
		private void CalibrationMeasure_Load(object sender, EventArgs e)
        {
			timerReadings.Interval = 1000;
			timerReadings.Enabled = true;
			Units units = new Units();
			_unitname = units.LookupUnitName(_calibration.Unit);

			_moreinfo = "If stabilization takes much longer than 5 minutes, this may indicate that the sensor is nearing the end of it's useful life, and may need replacement. Contact PrineRex for assistance.";

			string instructions = "";
			if (_calibration.CurrentCalIndex == CalIndex.Calibrate0)
            {
				_procedurename = "Low point " + _calibration.SetpointLow.ToString() + " " + _unitname + " calibration. ";
			}
			if (_calibration.CurrentCalIndex == CalIndex.Calibrate1)
			{
				_procedurename = "High point " + _calibration.SetpointHigh.ToString() + " " + _unitname + " calibration. ";
			}
			instructions = "Prepare to start " + _procedurename;


			// Clear 
			_messageafterstart = "";

			if (Sensors.IsEC(_calibration.Sensor))
            {
				_moreinfo = "If stabilization takes much longer than 5 minutes, this may indicate that the sensor is nearing the end of it's useful life, and may need replacement. Contact PrineRex for assistance.";
			}
			// Sensor code 0 gets the temperature-stabilization text and code 1 the
			// calibration-salt text; these codes are checked before the PID and generic gas cases.
			if (_calibration.Sensor == 0)
            {
				instructions += "Place probe in stable temperature environment and then click the START CALIBRATION PROCEDURE button below. ";
				_messageafterstart = "Allow the temperature to stabilize. This will usually take a few minutes. Min. recommended stabilization time is " + _calibration.StabilityTime.ToString() + " secs. ";
				_messageafterstart += " When stable, press the MEASURE button and then WAIT for the 15 second countdown to complete BEFORE removing the hood.";
			}
			else if (_calibration.Sensor == 1)
            {
				instructions += "Place probe in container with calibration salt and then click the START CALIBRATION PROCEDURE button below.";
				_messageafterstart = "Allow the RH value to stabilize. This will usually take 30-60 minutes  (as the reference humidity for each salt takes that long to equilibrate).";
				_messageafterstart += " When stable, press the MEASURE button and then WAIT for the 15 second countdown to complete BEFORE removing the hood.";
			}
			else if (Sensors.IsPID(_calibration.Sensor))
			{
				_moreinfo = "If stabilization takes much longer than 10 minutes, this may indicate that the sensor has been contaminated and needs to be 'burned in' (powered on approximately 12 hours) to burn off the contaminants. If the sensor is still sluggish after a burn-in, contact PrineRex for assistance as a lamp cleaning or replacement may be indicated.";

				// The PID low-point and high-point texts differ only in the expected stabilization
				// time: 3-5 minutes for the low point and 5-7 minutes for the high point.
				if (_calibration.CurrentCalIndex != CalIndex.Calibrate1)
                {
					instructions += "Probe must be powered on for at least 20 minutes before starting calibration. Place hood over probe, start the gas flow and then click the START CALIBRATION PROCEDURE button below. ";
					// Low point
					_messageafterstart = "Allow the gas to flow until the reading below stabilizes, which is normally within 3-5 minutes. Min. recommended stabilization time is " + _calibration.StabilityTime.ToString() + " secs (a small amount of “noise” bouncing around the stab. value is not unusual). When stable, press the MEASURE button and then WAIT for the 15 second countdown to complete BEFORE removing the hood.";
				}
				if (_calibration.CurrentCalIndex == CalIndex.Calibrate1)
				{
					instructions += "Probe must be powered on for at least 20 minutes before starting calibration. Place hood over probe, start the gas flow and then click the START CALIBRATION PROCEDURE button below. ";
					// HIgh point
					_messageafterstart = "Allow the gas to flow until the reading below stabilizes, which is normally within 5-7 minutes. Min. recommended stabilization time is " + _calibration.StabilityTime.ToString() + " secs (a small amount of “noise” bouncing around the stab. value is not unusual). When stable, press the MEASURE button and then WAIT  for the 15 second countdown to complete BEFORE removing the hood.";
				}
			}
			else
			{
				instructions += "Place hood over probe, start the gas flow and then click the START CALIBRATION PROCEDURE button below.";
				_messageafterstart = "Allow the gas to flow until the reading below stabilizes, which is normally within 3 minutes. Min. recommended stabilization time is " + _calibration.StabilityTime.ToString() + " secs (a small amount of 'noise' bouncing around the stab. value is not unusual). When stable, press the MEASURE button and then WAIT for the 15 second countdown to complete BEFORE removing the hood.";
			}
			if (Sensors.IsCO2(_calibration.Sensor) || Sensors.IsPID(_calibration.Sensor))
			{
				_moreinfo += ColorExplanations;
			}
			
			// _moreinfo ends up as the sensor-specific advice, then the colour explanation for CO2
			// or PID, then the factory-reading note.
			_moreinfo += ReadingBasedOnFactory;
			textBoxInfo.Text = instructions;
			textBoxInfo.FontSize = FontManager.FontSize.Small;
			textBoxInfo.CutOff = 275;
		}
		/// <summary>
		/// Sliding window of recent display values for AddValue. It is one list shared by every
		/// call, whatever threshold and period are passed.
		/// </summary>
		private List<double> _valuearray = new List<double>();
		protected enum StabilizationStatus
		{
			Insufficient,
			OK,
			TooMuch
		}
		/// <summary>
		/// Returns Insufficient until the window holds period values. From then on, each call drops
		/// the oldest value, so the range is taken over the last period-1 values; a range equal to
		/// threshold counts as OK. For example, with period 5 and threshold 5.0, the fifth call
		/// keeps 4 values; readings 100, 102, 104, 103 give a range of 4, so the result is OK.
		/// </summary>
		protected StabilizationStatus AddValue(double d, double threshold, int period)
        {
			_valuearray.Add(d);
			if (_valuearray.Count < period)
            {
				return StabilizationStatus.Insufficient;
			}
			_valuearray.RemoveAt(0);
			double min = double.MaxValue;
			double max = double.MinValue;
			for (int index = 0; index < _valuearray.Count; index++)
            {
				if (_valuearray[index] < min)
                {
					min = _valuearray[index];
				}
				if (_valuearray[index] > max)
                {
					max = _valuearray[index];
				}
			}
			if (max - min <= threshold)
            {
				return StabilizationStatus.OK;
			}
			return StabilizationStatus.TooMuch;
		}
		/// <summary>
		/// Picks the reading colour: orange for the first two minutes after Start, black by
		/// default, and green or red from the window's range for CO2 and PID sensors. The orange
		/// case returns early, so the stability window only starts filling after two minutes. The
		/// timer calls this once per second, so period 10 covers about the last 9 seconds of
		/// readings.
		/// </summary>
		public Color MeasureReadingColor(double value, TimeSpan span)
        {
			Color c = Color.Black;
			if (span.TotalMinutes < 2)
            {
				c = Color.Orange;
				return c;
			}
			int sensor = _calibration.Sensor;
			if (span.TotalMinutes > 2)
            {
				c = Color.Black;
			}
			if (Sensors.IsCO2(sensor))
            {
				// CO2 sensors count as stable when the last 4 readings span 5.0 or less.
				if (this.AddValue(value, 5.0, 5) == StabilizationStatus.OK)
                {
					c = Color.Green;
				}
				else
                {
					c = Color.Red;
				}
			}
			if (Sensors.IsPID(sensor))
            {
				if (_calibration.Unit == 51) // PPB
				{
					if (AddValue(value, 5.0, 10) == StabilizationStatus.OK)
					{
						c = Color.Green;
					}
					else
					{
						c = Color.Red;
					}
				}
				if (_calibration.Unit == 4) // PPM
				{
					// In PPM, PID readings need a tighter spread (3) over the same 10-sample
					// period.
					if (AddValue(value, 3, 10) == StabilizationStatus.OK)
					{
						c = Color.Green;
					}
					else
					{
						c = Color.Red;
					}
				}
			}
			return c;
		}
		/// <summary>
		/// Counts ticks between "please wait" voice prompts. The prompt plays at 0, and the value
		/// is reset once it has passed 4: 0→1→2→3→4→5, then the next tick resets it to 0, so the
		/// prompt repeats every 6 ticks (about 6 seconds).
		/// </summary>
		private int _talktimer = 0;
		/// <summary>
		/// Each second, reads the factory raw value, display value and temperature for the
		/// calibration channel. It updates the reading and, during measuring, accumulates the raw
		/// values and finishes the 15-second average. Any exception in parsing or updating shows
		/// "Error" and skips the rest of that tick.
		/// </summary>
		private void timerReadings_Tick(object sender, EventArgs e)
        {
			Parameters p = new Parameters();
			p.Add("channel", _calibration.Channel);
			com.PrineRex.Utilities.Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "GetFactoryValue", p);

			// Don't show this if not connected
			if (response.IsOK)
			{
				try
				{
					double raw = Parser.WolfCoreDouble(response.GetData("raw_value"));
					double display = Parser.WolfCoreDouble(response.GetData("display_value"));
					double t = Parser.WolfCoreDouble(response.GetData("temperature"));

					// The latest temperature is kept in CalTemp so that Next sends the temperature
					// from the last tick before storing.
					_calibration.CalTemp = t;
					TimeSpan span = DateTime.Now - _elapsedtime;
					labelReading.ForeColor = MeasureReadingColor(display, span);
					labelReading.Text = display.ToString() + " " + _unitname;
					if (_measuremode == MeasureMode.Measure)
					{ 
						if (_talktimer == 0)
                        {
							VoiceOver.Play(VoiceOver.VoiceOverTypes.PleaseWait, false);
						}
						if (_talktimer++ > 4)
						{
							_talktimer = 0;
						}
						// The average is built from the raw value, not the displayed
						// factory-calibrated value.
						_measuresum += raw;
						_measurecount += 1;
						transparentIconHolder1.Visible = _flashwait;
						buttonMeasure.Visible = false;
						_flashwait = !_flashwait;
						int period = 15;
						TimeSpan ts = DateTime.Now - _measurestated;
						// The countdown truncates elapsed seconds; for example, 7.6 seconds
						// elapsed gives 15 - 7 = 8, shown as "8 secs".
						int seconds = period - (int)ts.TotalSeconds;
						labelTiming.Text = "Measuring: " + seconds.ToString() + " secs"; // Do not localize
						// Completes on the first tick more than 15 seconds after Measure was
						// clicked, which is normally about 16 samples; if they sum to 1600, the
						// stored error point is 100. The count check prevents dividing by zero.
						if (ts.TotalSeconds > period && _measurecount > 0)
						{
							double n = _measurecount;
							double avg = _measuresum / n;
							_measuremode = MeasureMode.Complete;
							if (_calibration.CurrentCalIndex == CalIndex.Calibrate1)
							{
								_calibration.ErrorpointHigh = avg;
							}
							if (_calibration.CurrentCalIndex == CalIndex.Calibrate0)
							{
								_calibration.ErrorpointLow = avg;
							}
							_calibration.CalDateTime = DateTime.Now;
						}
					}
					if (_measuremode == MeasureMode.Reading)
					{
						labelTiming.Text = "Elapsed: " + span.TotalSeconds.ToString("N0") + " secs"; // Do not localize
						transparentIconHolder1.Visible = false;
					}
					// Because the mode changes above within the same tick, this block runs on the
					// completing tick and on every later tick until the timer is stopped. It marks
					// the point complete and re-enables Next and Back.
					if (_measuremode == MeasureMode.Complete)
					{
						buttonMeasure.Visible = true;
						transparentIconHolder1.Visible = false;
						labelTiming.Text = "Complete."; // Do not localize
						textBoxInfo.FontSize = FontManager.FontSize.Regular;
						textBoxInfo.Text = "Press NEXT to continue."; // Do not localize
						if (_calibration.CurrentCalIndex == CalIndex.Calibrate0)
						{
							_calibration.CalCompleteLow = true;
							VoiceOver.Play(VoiceOver.VoiceOverTypes.LowRefUpdate, false);
						}
						if (_calibration.CurrentCalIndex == CalIndex.Calibrate1)
						{
							_calibration.CalCompleteHigh = true;
							VoiceOver.Play(VoiceOver.VoiceOverTypes.HighRefUpdated, false);
						}
						buttonMeasure.Enabled = false;
						buttonNext.Enabled = true;
						buttonBack.Enabled = true;
					}
				}
				catch
				{
					labelReading.Text = "Error"; // Do not localize
				}
			}
        }

        /// <summary>
        /// Shows the text built in Load for this sensor and index.
        /// </summary>
        private void linkLabelMoreInfo_Click(object sender, EventArgs e)
        {
			DisplayInfo(_moreinfo);
		}
		private string _helptarget = "";
        /// <summary>
        /// Opens video help: a fixed web page in stand-alone mode, otherwise the local video found
        /// for the "Calibration" topic. The keyword is "salt" for sensor code 1 and "gas" for all
        /// others. If no local video is found, the web page opens instead.
        /// </summary>
        private void linkLabelVideo_Click(object sender, EventArgs e)
        {
			// Launch a browser
			if (_calibration.StandAloneMode)
			{
				ProgramControl.ShellOpen("https://help.example/on-board-video-help/");
				return;
			}
			// Launch service app
			WolfPaths wolfpaths = new WolfPaths();
			string topic = "";
			string keyword = "";
			_helptarget = "";
			topic = "Calibration";
			if (1 == _calibration.Sensor)
			{
				keyword = "salt";
			}
			else
			{
				keyword = "gas";
			}
			_helptarget = Help.FindVideoHelp(topic, keyword);
			if (_helptarget != null)
			{
				Cursor.Current = Cursors.WaitCursor;
				// The timer launches the help target and restores the default cursor on its first
				// tick, so the wait cursor shows briefly.
				timerLaunchVideoHelp.Enabled = true;
			}
			else
            {
				ProgramControl.ShellOpen("https://help.example/on-board-video-help/");
			}
		}

        /// <summary>
        /// Stops polling so no tick touches the controls or the Calibration object after the form
        /// starts closing.
        /// </summary>
        private void CalibrationMeasure_Closing(object sender, CancelEventArgs e)
        {
			timerReadings.Enabled = false;
		}

        /// <summary>
        /// Replaces the instructions with the full procedure text and shows the reading controls.
        /// Polling has been running since Load, but restarting _elapsedtime here means the
        /// two-minute warmup and the elapsed display count from this click.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
			textBoxInfo.Text = "Start " + _procedurename + " " + _messageafterstart; // Do not localize
			buttonStart.Visible = false;
			labelReading.Visible = true;
			buttonMeasure.Visible = true;
			labelTiming.Visible = true;
			_elapsedtime = DateTime.Now;
		}

        /// <summary>
        /// Disables itself first so the help target opens only once per click.
        /// </summary>
        private void timerLaunchVideoHelp_Tick(object sender, EventArgs e)
        {
			timerLaunchVideoHelp.Enabled = false;
			ProgramControl.ShellOpen(_helptarget);
			Cursor.Current = Cursors.Default;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls with their starting positions; SetupWolfDialog repositions them
		/// afterwards. Back and Cancel carry DialogResult values, so clicking them closes the modal
		/// dialog without a handler, while Next has none and sets the result in its Click handler.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CalibrationMeasure));
			buttonBack = new Button();
			buttonNext = new Button();
			buttonCancel = new Button();
			buttonMeasure = new Button();
			labelReading = new Label();
			labelTiming = new Label();
			timerReadings = new Timer();
			linkLabelVideo = new LinkLabel();
			linkLabelMoreInfo = new LinkLabel();
			panelWolfDialog = new Panel();
			buttonStart = new Button();
			textBoxInfo = new MultiPlatformTextDisplay();
			transparentIconHolder1 = new TransparentIconHolder();
			imageListIcon = new ImageList();
			timerLaunchVideoHelp = new Timer();
			panelWolfDialog.SuspendLayout();
			SuspendLayout();
			// 
			// buttonBack
			// 
			buttonBack.DialogResult = DialogResult.No;
			buttonBack.Location = new Point(73, 211);
			buttonBack.Name = "buttonBack";
			buttonBack.Size = new Size(64, 39);
			buttonBack.TabIndex = 5;
			buttonBack.Text = "<< Back";
			// 
			// buttonNext
			// 
			buttonNext.Location = new Point(143, 211);
			buttonNext.Name = "buttonNext";
			buttonNext.Size = new Size(64, 39);
			buttonNext.TabIndex = 4;
			buttonNext.Text = "Next >>";
			buttonNext.Click += new EventHandler(buttonNext_Click_1);
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(3, 211);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(64, 39);
			buttonCancel.TabIndex = 3;
			buttonCancel.Text = "Cancel";
			// 
			// buttonMeasure
			// 
			buttonMeasure.Location = new Point(127, 128);
			buttonMeasure.Name = "buttonMeasure";
			buttonMeasure.Size = new Size(72, 33);
			buttonMeasure.TabIndex = 7;
			buttonMeasure.Text = "Measure";
			buttonMeasure.Click += new EventHandler(buttonMeasure_Click);
			// 
			// labelReading
			// 
			labelReading.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			labelReading.Location = new Point(3, 126);
			labelReading.Name = "labelReading";
			labelReading.Size = new Size(115, 20);
			labelReading.Text = "770 ppm";
			labelReading.TextAlign = ContentAlignment.TopRight;
			// 
			// labelTiming
			// 
			labelTiming.Location = new Point(3, 146);
			labelTiming.Name = "labelTiming";
			labelTiming.Size = new Size(115, 20);
			labelTiming.Text = "Elapsed 20 secs";
			labelTiming.TextAlign = ContentAlignment.TopRight;
			// 
			// timerReadings
			// 
			timerReadings.Tick += new EventHandler(timerReadings_Tick);
			// 
			// linkLabelVideo
			// 
			linkLabelVideo.Location = new Point(3, 180);
			linkLabelVideo.Name = "linkLabelVideo";
			linkLabelVideo.Size = new Size(73, 20);
			linkLabelVideo.TabIndex = 9;
			linkLabelVideo.Text = "Video Help";
			linkLabelVideo.Click += new EventHandler(linkLabelVideo_Click);
			// 
			// linkLabelMoreInfo
			// 
			linkLabelMoreInfo.Location = new Point(92, 180);
			linkLabelMoreInfo.Name = "linkLabelMoreInfo";
			linkLabelMoreInfo.Size = new Size(117, 20);
			linkLabelMoreInfo.TabIndex = 10;
			linkLabelMoreInfo.Text = "More Information";
			linkLabelMoreInfo.Click += new EventHandler(linkLabelMoreInfo_Click);
			// 
			// panelWolfDialog
			// 
			panelWolfDialog.Controls.Add(buttonStart);
			panelWolfDialog.Controls.Add(textBoxInfo);
			panelWolfDialog.Controls.Add(transparentIconHolder1);
			panelWolfDialog.Controls.Add(linkLabelMoreInfo);
			panelWolfDialog.Controls.Add(buttonCancel);
			panelWolfDialog.Controls.Add(linkLabelVideo);
			panelWolfDialog.Controls.Add(buttonNext);
			panelWolfDialog.Controls.Add(labelTiming);
			panelWolfDialog.Controls.Add(buttonBack);
			panelWolfDialog.Controls.Add(labelReading);
			panelWolfDialog.Controls.Add(buttonMeasure);
			panelWolfDialog.Location = new Point(3, 3);
			panelWolfDialog.Name = "panelWolfDialog";
			panelWolfDialog.Size = new Size(210, 252);
			// 
			// buttonStart
			// 
			buttonStart.Location = new Point(3, 126);
			buttonStart.Name = "buttonStart";
			buttonStart.Size = new Size(202, 40);
			buttonStart.TabIndex = 22;
			buttonStart.Text = "Start";
			buttonStart.Click += new EventHandler(buttonStart_Click);
			// 
			// textBoxInfo
			// 
			textBoxInfo.Location = new Point(2, 4);
			textBoxInfo.Name = "textBoxInfo";
			textBoxInfo.Size = new Size(203, 118);
			textBoxInfo.TabIndex = 19;
			// 
			// transparentIconHolder1
			// 
			transparentIconHolder1.Location = new Point(147, 137);
			transparentIconHolder1.Name = "transparentIconHolder1";
			transparentIconHolder1.Size = new Size(32, 16);
			transparentIconHolder1.TabIndex = 16;
			// 
			// imageListIcon
			// 
			imageListIcon.ImageSize = new Size(32, 16);
			imageListIcon.Images.Clear();
			imageListIcon.Images.Add((Image)resources.GetObject("resource"));
			// 
			// timerLaunchVideoHelp
			// 
			timerLaunchVideoHelp.Tick += new EventHandler(timerLaunchVideoHelp_Tick);
			// 
			// CalibrationMeasure
			// 
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			AutoScroll = true;
			ClientSize = new Size(214, 256);
			Controls.Add(panelWolfDialog);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CalibrationMeasure";
			Text = "Measure";
			Load += new EventHandler(CalibrationMeasure_Load);
			Closing += new CancelEventHandler(CalibrationMeasure_Closing);
			panelWolfDialog.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
