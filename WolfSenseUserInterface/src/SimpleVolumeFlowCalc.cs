/*
 * Computes a volume flow from an air-velocity probe channel: after the form opens it lists the
 * eligible channels, samples the chosen one repeatedly, averages the readings and multiplies the
 * average by a cross-section area entered as an area, a diameter or height × width. It can also
 * convert the standard result to an actual one using environment readings. Control runs from the
 * constructor through initTimer into Init, then buttonStart_Click arms timerSample, each tick adds
 * one reading, and FinishCalc passes the average to DoCalc. DoSelect keeps the source and target
 * unit fields in step with the combo boxes. Input settings are saved to the registry on closing
 * and read back in Init.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using com.PrineRex.Analysis;
using static com.PrineRex.Utilities.International;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for SimpleVolumeFlowCalc.
	/// </summary>

	public class SimpleVolumeFlowCalc : System.Windows.Forms.Form , IWolfDialog, IActionDialog
	{
	
		#region properties and instance variables

		#endregion
	
		/// <summary>
		/// When set, a successful DoCalc closes the dialog with DialogResult.OK instead of
		/// re-enabling the controls.
		/// </summary>
		private bool							_autoclose = false;
		/// <summary>
		/// One-shot timer that defers Init by 100 ms, so the probe query runs after the constructor
		/// has finished.
		/// </summary>
		private Timer							initTimer = new Timer ();
		
		/// <summary>
		/// These three lists run parallel to comboBoxProbes.Items: Init appends to all four
		/// together, so DoSelect can read each list by the combo's SelectedIndex.
		/// </summary>
		private ArrayList						_chanmap = new ArrayList ();
		private ArrayList						_idmap = new ArrayList ();
		private ArrayList						_unitmap = new ArrayList ();
		
		/// <summary>
		/// Double.MinValue means no result; DoCalc sets it back to this value when the ACFM step
		/// fails.
		/// </summary>
		double									_calcvolflow = Double.MinValue;
		
		/// <summary>
		/// Stays -1 until DoSelect copies values from the maps; timerSample_Tick sends these to the
		/// probe.
		/// </summary>
		int										_selectedid = -1;
		int										_selectedchan = -1;
		int										_srcunitcode = -1;
		/// <summary>
		/// Output unit code: UnitsLib.UCFM for the imperial sources, or 12 or 9 for a metric
		/// source, chosen by comboBoxMetric.
		/// </summary>
		int										_targetunit = -1;
		WolfCaptionBar							_wolfcaptionbar;
		WolfActionProcessor						_actionprocessor = null;

		/// <summary>
		/// Set while DoSelect runs, so that the SelectedIndexChanged event DoSelect raises on
		/// comboBoxMetric does not call DoSelect again.
		/// </summary>
		private bool							_inselect;
		private System.Windows.Forms.Panel 		panelWolfDialog;
		private System.Windows.Forms.Label 		labelInfo;

		private System.Windows.Forms.Label 		labelUnits;
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.NumericUpDown		numericUpDown1;
		private System.Windows.Forms.RadioButton		radioButtonHW;
		private System.Windows.Forms.RadioButton		radioButtonDiam;
		private System.Windows.Forms.RadioButton		radioButtonArea;
		private System.Windows.Forms.ComboBox			comboBoxMetric;
		private System.Windows.Forms.Label				labelUnitType;
		private System.Windows.Forms.Label			labelSampleTime;
		private System.Windows.Forms.NumericUpDown		numericUpDownSampleTime;
		private System.Windows.Forms.Button 			buttonStart;
		private System.Windows.Forms.ComboBox			comboBoxProbes;
		private System.Windows.Forms.Timer 				timerSample;
		private System.Windows.Forms.Timer 				timer2;
		private System.Windows.Forms.Label 		label1;
		/// <summary>
		/// Readings parsed in timerSample_Tick; FinishCalc averages them.
		/// </summary>
		private int								_numsamplestotake = 0;
		private ArrayList						_values = new ArrayList ();
		private System.Windows.Forms.RadioButton radioButtonStandard;
		private System.Windows.Forms.RadioButton radioButtonActual;
		private System.Windows.Forms.Panel 	panel1;
		#region constructor
		
		public SimpleVolumeFlowCalc(WolfActionProcessor ap)
		{
			_actionprocessor = ap;

			InitializeComponent();

			this.Closing += new CancelEventHandler(SimpleVolumeFlowCalc_Closing);
			
			SetupWolfDialog ();

			Units _u = new Units ();
			
			comboBoxMetric.DropDownStyle = ComboBoxStyle.DropDownList;
			// Index 0 holds the name of unit 12 and index 1 the name of unit 9, the same order
			// DoSelect uses to map the selected index to _targetunit.
			comboBoxMetric.Items.Add (_u.LookupUnitName(12));
			comboBoxMetric.Items.Add (_u.LookupUnitName(9));
			comboBoxMetric.Visible = true;	
			
			// Empties the message label and sets it to the normal colour until Init fills it.
			ClearErrorCondition ("");
		
			initTimer.Tick += new EventHandler(initTimer_Tick);
  			initTimer.Interval = 100;  
 			initTimer.Enabled = true;			
		}
	
		#endregion		
	
		#region Form overrides
	
		private void SimpleVolumeFlowCalc_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The timers are stopped before the settings are saved, so no sample tick can run
			// while the dialog is closing.
			timer2.Enabled = false;
			timerSample.Enabled = false;
			this.initTimer.Enabled = false;
			this.initTimer.Tick -= new EventHandler(initTimer_Tick);
			
			WolfRegistry wolfengine = new WolfRegistry("Analysis");
			wolfengine.WriteRegistryDouble("VF_1", (double)this.numericUpDown1.Value);
			wolfengine.WriteRegistryDouble("VF_2", (double)this.numericUpDown2.Value);
			wolfengine.WriteRegistryDouble("Samples", (double)this.numericUpDownSampleTime.Value);
			// AreaType is 1 for area, 2 for diameter and 3 for H × W; VolumeType is 1 for standard
			// and 2 for actual. Init reads back the same keys with the same codes.
			int _at = 1;
			if(this.radioButtonArea.Checked)	_at = 1;
			if(this.radioButtonDiam.Checked)	_at = 2;
			if(this.radioButtonHW.Checked)		_at = 3;
			wolfengine.WriteRegistryItem("AreaType", _at);
			int _vt = 1;
			if(this.radioButtonActual.Checked)	_vt = 2;
			wolfengine.WriteRegistryItem("VolumeType", _vt);
		}

		#endregion

		#region public methods
		
		public bool AutoClose
		{
		  set {_autoclose = value ;}
		}
	
		
		private void initTimer_Tick(object sender, EventArgs e)
		{
			// Disabled first so Init runs only once.
			initTimer.Enabled = false;
			Init ();
		}

		private void Init ()
		{
			// The channel list is read from the core. If this call fails, or if no channel
			// qualifies, the controls are disabled and the dialog shows only the message.
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall ("Probe", "GetAllPossibleReadings", null);
			
			if (!r.IsOK)
			{
				SetErrorCondition ("Unable to get information from probes.");
				// SetErrorCondition re-enables the controls, so EnableButtons(false) has to come
				// after it.
				EnableButtons (false);
				return;
			}
			
			com.PrineRex.Utilities.ProbeChannelsDecode probes = new com.PrineRex.Utilities.ProbeChannelsDecode(r.StructuredData, true);

			if (probes.ProbeNames.Length == 0)
			{
				SetErrorCondition (com.PrineRex.Utilities.GlobalResources.Resource.Lookup (GenericMessage.No_channels_available));
				EnableButtons (false);
				return;
			}

			int[] _sensors = probes.SensorNums;
			
			bool gotstandard = false;
			bool gotbaro = false;
			
			for (int i = 0 ; i < _sensors.Length ; i++)
			{					
				// Only sensor numbers 5 and 89 are offered. Each match adds one combo entry and
				// one entry in each map, so all four lists keep the same indexes.
				if (_sensors[i] == 5 || _sensors[i] == 89)
				{
						string _pname = probes.ProbeNames[i] + " ID = " + probes.Ids[i].ToString ();
						
						if (probes.Ids[i] == 11 || _sensors[i] == 89)
							_pname = "Pitot Tube";
						
						comboBoxProbes.Items.Add (_pname);
						
						_chanmap.Add (probes.Channels[i]);
						_idmap.Add (probes.Ids[i]);
						_unitmap.Add (probes.UnitCodes[i]);
				}
				// The SCFM/ACFM choice needs both a sensor numbered 0 and a barometric sensor
				// somewhere in the list.
				if (_sensors[i] == 0)
					gotstandard = true;
				
				if (Sensors.IsBarometricPressure (_sensors[i]))
					gotbaro = true;				

			}

			if (_idmap.Count == 0)
			{
				SetErrorCondition ("AirSpeed sensor not present.");
				EnableButtons (false);
				return;
			}
			
			// Setting the index raises SelectedIndexChanged, which calls DoSelect, so the unit
			// fields are set before the saved settings are restored.
			comboBoxProbes.SelectedIndex = 0;
			comboBoxProbes.DropDownStyle = ComboBoxStyle.DropDownList;

			labelInfo.Text = "Enter values, then press CALCULATE while moving the Air Velocity sensor slowly over the sample area.";

		
			// get previous saved stuff
			
			WolfRegistry wolfengine = new WolfRegistry ("Analysis");

			this.numericUpDown1.Value = (decimal)wolfengine.GetRegistryDouble ("VF_1", 0);
			this.numericUpDown2.Value = (decimal)wolfengine.GetRegistryDouble ("VF_2", 0);

			// The saved sample count defaults to 15 and is clamped to the range 5–300. For
			// example, a stored 2 becomes 5 and a stored 500 becomes 300. Maximum is raised from
			// the designer's 60 before Value is assigned, so values above 60 are accepted.
			decimal _dsamples = (decimal)wolfengine.GetRegistryDouble ("Samples", 15);
			if (_dsamples < 5) _dsamples = 5;
			this.numericUpDownSampleTime.Minimum = 5;
			this.numericUpDownSampleTime.Maximum = 300;
			if (_dsamples > 300) _dsamples = 300;
			this.numericUpDownSampleTime.Value = _dsamples;

			// An AreaType other than 1, 2 or 3 leaves every area radio button in its designer
			// state.
			int _at = (int)wolfengine.GetRegistryItem("AreaType", 1);
			if(_at == 1)	this.radioButtonArea.Checked = true;
			if(_at == 2)	this.radioButtonDiam.Checked = true;
			if(_at == 3)	this.radioButtonHW.Checked = true;

			int _vt = (int)wolfengine.GetRegistryItem("VolumeType", 1);

			// If either sensor is missing, standard volume is forced and both radio buttons are
			// disabled.
			if(!gotstandard || !gotbaro)
			{
				// cannot use alternative volume options
				_vt = 1;
				this.radioButtonStandard.Enabled = false;
				this.radioButtonActual.Enabled = false;
			}

			if(_vt == 1)	this.radioButtonStandard.Checked = true;
			if(_vt == 2)	this.radioButtonActual.Checked = true;
			

			SetUnits ();
		}
	
		private void ClearErrorCondition (string m)
		{
			labelInfo.Text = m;
			labelInfo.ForeColor = System.Drawing.Color.DarkGreen;
		}
		
		/// <summary>
		/// Besides showing the message in red, this re-enables the controls, so a failed sample or
		/// calculation leaves the inputs editable again.
		/// </summary>
		private void SetErrorCondition (string m)
		{
			this.labelInfo.Text = m;
			labelInfo.ForeColor = System.Drawing.Color.DarkRed;	
			
			EnableButtons (true);
		}

		private void EnableButtons (bool e)
		{	
			comboBoxProbes.Enabled = e;
			buttonStart.Enabled = e;
			radioButtonArea.Enabled = e;
			radioButtonDiam.Enabled = e;
			radioButtonHW.Enabled = e;
			numericUpDown1.Enabled = e;
			numericUpDown2.Enabled = e;
			numericUpDownSampleTime.Enabled = e;
		}
	
		#endregion
	
		#region Initialization
		public void SetupWolfDialog ()
		{
			WolfFormStyles.SetStyle (this);
			// The controls are placed in order, top to bottom: NewRow starts a grid row and
			// SameRow continues it.
			WolfFormStyles.SetWorkingClientSize (this, panelWolfDialog, 3);

			_wolfcaptionbar = new WolfCaptionBar (this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
			
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			
			LayoutGrid _lg = new LayoutGrid (this, panelWolfDialog, 10, 4);

			_lg.Buttons.AddButton (buttonStart);

			_lg.CreateLayoutGrid ();
			
			_lg.PositionControl (comboBoxProbes, LayoutGrid.RowMode.StartRow);
			
			_lg.PositionControl (radioButtonArea, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.One);
			_lg.PositionControl (radioButtonDiam, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two);
			_lg.PositionControl (radioButtonHW, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);
			
			_lg.PositionControl (numericUpDown1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.One);
			_lg.PositionControl (numericUpDown2, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);
			_lg.PositionControl (labelUnits,LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);
			
			_lg.PositionControl (labelUnitType, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);
			_lg.PositionControl (comboBoxMetric, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two);
			
			_lg.PositionControl (labelSampleTime, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);
			_lg.PositionControl (numericUpDownSampleTime, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);
			_lg.PositionControl (label1, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);
			_lg.PositionControl (panel1, LayoutGrid.RowMode.NewRow);
			
			_lg.PositionControl(labelInfo, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.AutoScale);
		}
	
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			// Setting DialogResult closes the form when it is shown modally.
			DialogResult = arg.result;
		}
	
		public WolfActionProcessor WolfActionProcessor
		{
		  set	{_actionprocessor = value;}
		}

		#endregion
	
		/// <summary>
		/// Computes the area in the user's units. Example: a diameter of 10 gives 5 × 5 × 3.141592
		/// = 78.54. A zero first value is rejected in every mode, but a zero second value only for
		/// H × W. If no area mode is checked, the method returns true with an area of 0.
		/// </summary>
		private bool CheckInput (out double calcarea)
		{
			calcarea = 0;
			
			double _v1 = (double)this.numericUpDown1.Value;
			double _v2 = (double)this.numericUpDown2.Value;
			
			if (_v1 == 0)
			{
				SetErrorCondition ("Area values cannot be zero.");
				return false;
			}
			
			if (radioButtonArea.Checked)
			{
				calcarea = _v1;
			}
			
			if (radioButtonDiam.Checked)
			{	
				calcarea = ((_v1 / 2) * (_v1 / 2) * 3.141592);;
			}
			
			if (radioButtonHW.Checked)
			{
				if (_v2 == 0)
				{
					SetErrorCondition ("Area values cannot be zero.");
					return false;
				}
				
				calcarea = _v1 * _v2;
			}
			
			return true;
		}

		private void DoCalc (double avgvelocity)
		{
			double _area = 0;

			if (!CheckInput(out _area))
				return;
			
			// A cm/s source takes its area in square centimetres, which are divided by 10000 to
			// give m². Every other source is treated as square inches, divided by 144 to give ft².
			if (_srcunitcode == UnitsLib.UTCMPS)
				_area = _area / 10000.0;
			else
				_area = _area / 144;	// sqfoot
			

			// Only codes 6, 47 and 5 set a result. For code 47 the area×velocity product is
			// multiplied by 60 (cfm); for code 5 (m³/s) by 1000 for L/s or by 3600 for m³/h.
			if (_srcunitcode == UnitsLib.UTFPM)
			{
				// Example: 12 in × 12 in = 144 sq in, which is 1 ft², so 500 ft/min gives 500. For
				// metric, 100 sq cm is 0.01 m², and a velocity of 2 gives 20 with target 12 or 72
				// with target 9.
				_calcvolflow = (_area * avgvelocity );
			}
			if (_srcunitcode == UnitsLib.UTCFPM)
			{
				_calcvolflow = (_area * avgvelocity * 60);
			}
			if (_srcunitcode == UnitsLib.UTCMPS)
			{
				_calcvolflow = (_area * avgvelocity * (_targetunit == 12 ? 1000 : 3600));
			}
			
			// now i have scfm
			// should i convert to acfm ?
			
			if(this.radioButtonActual.Checked)
			{
				// get environment vars from probe
				try{

					double _psambar = 0;
					double _pambar = 0;
					double _rhsair = 0;
					double _rhrair = 0;
					double _TsC = 0;
					double _TaC = 0;
					bool gotenviro = true;
					
					// legacy and newer method, same function
					
					Parameters _p = new Parameters ();
					// The level -1 call supplies the values named _TsC, _pambar and _rhsair; the
					// level 2 call supplies _TaC, _psambar and _rhrair.
					_p.Add ("level", -1);
					
					Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall ("Probe", "GetEnviroVars", _p);
					if (r.IsOK)
					{
						_TsC = Parser.WolfCoreDouble (r.GetData ("temp"));	// ignore faults - use code
    					_pambar = Parser.WolfCoreDouble (r.GetData ("baro"));
     					_rhsair = Parser.WolfCoreDouble (r.GetData ("rh"));	
					}
					else
					{
						gotenviro = false;
					}

					_p = new Parameters ();
					_p.Add ("level", 2);
					
					r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall ("Probe", "GetEnviroVars", _p);
					if (r.IsOK)
					{
						_TaC = Parser.WolfCoreDouble (r.GetData ("temp"));	// ignore faults - use code
    					_psambar = Parser.WolfCoreDouble (r.GetData ("baro"));
     					_rhrair = Parser.WolfCoreDouble (r.GetData ("rh"));	
					}
					else
					{
						gotenviro = false;
					}

					// A failed call throws into the catch below, which resets the result to
					// Double.MinValue and shows an error.
					if (!gotenviro)
						throw new Exception ();
					
					double _acfm;
					double _pbarmbar;
					
					// Pb and Pa both receive the level -1 pressure, so the Pb/Pr factor in the
					// conversion is 1. The level 2 values go to the Ps, RHs and TsC parameters,
					// and the level -1 values to RHa and TaC.
					_pbarmbar = _pambar;

					if(ConvertSCFMtoACFM (_calcvolflow, out _acfm,
						_psambar, _pbarmbar, _pambar, _rhrair, _rhsair, _TaC, _TsC))
					{
						_calcvolflow = _acfm;
					}
					else
						throw new Exception ();
				}
				catch
				{
					_calcvolflow = Double.MinValue;
					SetErrorCondition ("An error occured during ACFM Calculation.");
					return;
				}
			
			}
			
			
			
			// The rounded value is both the one displayed and the one CalcVolFlow returns.
			_calcvolflow = Mathematics.LimitDecimals (_calcvolflow, 2);
			
			Units _u = new Units ();
			string _name = _u.LookupUnitName (_targetunit);
			labelInfo.Text = "Complete. Volume Flow = " + _calcvolflow.ToString () + " " + _name;

			// With AutoClose set, the dialog closes here with OK. FinishCalc still calls
			// EnableButtons(true) after this returns.
			if (_autoclose)
			{
				DialogResult = DialogResult.OK;
				return;
			}

			EnableButtons (true);
		}
	
		public double CalcVolFlow
		{
			get {return _calcvolflow;}
		}	
		
		public int TargetVolFlowUnits
		{
			get {return _targetunit;}
		}

		private void comboBoxProbes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DoSelect ();
		}

		/// <summary>
		/// Copies the map entries for the selected probe. Velocity sources other than cm/s replace
		/// the metric list with a single, disabled CFM entry. A cm/s source maps comboBoxMetric
		/// index 0 to unit 12 and index 1 to unit 9, choosing index 0 when nothing is selected. The
		/// radio button handlers also call this method so that SetUnits runs.
		/// </summary>
		private void DoSelect ()
		{
			_inselect = true;
			int _i = comboBoxProbes.SelectedIndex;
			
			if (_i >= 0)
			{
				_selectedchan = (int)_chanmap[_i];
				_selectedid = (int)_idmap[_i];
				_srcunitcode = (int)_unitmap[_i];
				
				if (_srcunitcode == UnitsLib.UTFPM)
				{
					_targetunit = UnitsLib.UCFM;
				}
				if (_srcunitcode == UnitsLib.UTCFPM)
				{
					_targetunit = UnitsLib.UCFM;
				}
				if (_srcunitcode == UnitsLib.UTCMPS) 
				{
					// two options
					if (comboBoxMetric.SelectedIndex < 0)
					{
						// This raises comboBoxMetric_SelectedIndexChanged, which _inselect stops
						// from re-entering.
						comboBoxMetric.SelectedIndex = 0;
						_targetunit = 12;	
					}
					else
					{
						if (this.comboBoxMetric.SelectedIndex == 0)
							_targetunit = 12;	

						if (this.comboBoxMetric.SelectedIndex == 1)
							_targetunit = 9;	
					}
				}
				else
				{
					comboBoxMetric.Items.Clear ();
					Units _u = new Units ();
					comboBoxMetric.Items.Add (_u.LookupUnitName (UnitsLib.UCFM));	
					
					_targetunit = UnitsLib.UCFM;	
					comboBoxMetric.SelectedIndex = 0;
					comboBoxMetric.Enabled = false;	
				}
				
				SetUnits ();
			}
			_inselect = false;
		}

		private void comboBoxMetric_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_inselect)
				DoSelect ();
		}

		/// <summary>
		/// The unit label shows inches when the target is CFM and centimetres otherwise. The second
		/// input is enabled only for H × W, although EnableButtons(true) later enables both inputs.
		/// </summary>
		private void SetUnits ()
		{
			if (radioButtonArea.Checked)
			{
				numericUpDown1.Enabled = true;
				numericUpDown2.Enabled = false;
				if (_targetunit == UnitsLib.UCFM)
					labelUnits.Text = "sq in";
				else
					labelUnits.Text = "sq cm";
			}
			
			if (radioButtonDiam.Checked)
			{
				numericUpDown1.Enabled = true;
				numericUpDown2.Enabled = false;
				if (_targetunit == UnitsLib.UCFM)
					labelUnits.Text = "in";
				else
					labelUnits.Text = "cm";
			}			
			if (radioButtonHW.Checked)
			{	
				numericUpDown1.Enabled = true;
				numericUpDown2.Enabled = true;
				if (_targetunit == UnitsLib.UCFM)
					labelUnits.Text = "in";
				else
					labelUnits.Text = "cm";
			}
		}

		/// <summary>
		/// CheckedChanged fires for both the button being unchecked and the button being checked,
		/// so one click can run DoSelect twice.
		/// </summary>
		private void radioButtonArea_CheckedChanged(object sender, System.EventArgs e)
		{
			DoSelect ();
		}

		private void radioButtonDiam_CheckedChanged(object sender, System.EventArgs e)
		{
			DoSelect ();
		}

		private void radioButtonHW_CheckedChanged(object sender, System.EventArgs e)
		{
			DoSelect ();	
		}

		private void timerSample_Tick(object sender, System.EventArgs e)
		{
			// One-shot behaviour: the timer is re-armed below only after a good reading, so any
			// failure stops the sampling.
			timerSample.Enabled = false;
			
			if (_values.Count == 0)
				SystemSounds.MessageBeep ();
				  
			Parameters _p = new Parameters ();
			
			_p.Add ("probeid", _selectedid);
			_p.Add ("channel", _selectedchan);
			
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall ("Probe", "GetValue", _p);
			
			if (r.IsOK)
			{		
				try
				{
					// If "ready" is missing or not a boolean, this throws into the catch, which
					// reports the error.
					bool.Parse (r.GetData ("ready"));
					double val = Parser.WolfCoreDouble(r.GetData ("data").Trim());
					string _val = r.GetData ("value");
					// The remaining count is taken before Add, so sampling stops when the count
					// exceeds N. Example: with N = 5 the display shows 5, 4, 3, 2, 1, 0, and the
					// sixth reading makes Count 6, which triggers FinishCalc.
					int _rem = _numsamplestotake - this._values.Count;;
					labelInfo.Text = "Measuring: " + _val + "\r\n" + "remaining " + _rem + " s";
					_values.Add (val);
					
					if (_values.Count > _numsamplestotake)
					{
						SystemSounds.MessageBeep ();
						FinishCalc ();
					}
					else
					{
						timerSample.Interval = 1000;
						timerSample.Enabled = true;
					}
				}
				catch
				{
					SetErrorCondition ("Error retrieving value.");
				}
			}
			else
			{
				SetErrorCondition ("Cannot retrieve value.");
			}
		}

		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			// The area is checked here only to reject bad input before sampling starts; DoCalc
			// computes it again from the controls.
			double _area = 0;

			if (!CheckInput(out _area))
				return;

			_numsamplestotake = (int)this.numericUpDownSampleTime.Value;
			
			_values.Clear ();
			labelInfo.Text = "Begin sampling by moving the air velocity sensor" +
				" slowly over the sample area.";
		
			// The first reading comes 4 s after the click; later readings come every 1 s.
			timerSample.Interval = 4000;
			timerSample.Enabled = true;
			
			EnableButtons (false);
		}
		
		private void FinishCalc ()
	    {
			
			double _avg = Mathematics.SimpleAverage (ref _values);
			
			// The average is compared with double.MinValue, which marks a failed average.
			if (_avg == double.MinValue)
			{
				SetErrorCondition ("Unable to calculate average.");	
			}
			else
			{
				DoCalc (_avg);	
			}

			EnableButtons (true) ;  
		}
	
		/// <summary>
		/// Returns the saturation vapour pressure in psi. The coefficient pair switches at 0 °C.
		/// Example: T = 20 gives 610.78 × e^(345.38 / 257.3), about 2338 Pa, which is about 0.339
		/// psi.
		/// </summary>
		double			Es(double T)
		{
			// Newer version (2003) from Buck:
 			//    Es = 0.61121 * exp( ((18.678 - (T/234.5)) * T ) / (257.14 + T) )
			// Older version (1981):
 			//		Es = 0.61 * e^(17.269 * T / (T + 237.3))
			// 100% RH = Ps = Es is true at both saturation points, (NOT TO BE CONFUSED WITH DEW POINT)

			double A,B;

			if(T>0)
			{
				A = 17.269;
				B = 237.3;
			}
			else
			{
				A = 21.875;
				B = 265.5;
			}
											
			double Es = 610.78 * System.Math.Exp(A*T/(T+B));	// pascals
			double Esinpsi = .000145037738 * Es;
											
			return(Esinpsi);
		}

		/// <summary>
		/// Pressures in mbar are multiplied by 0.0145037738 to give psia, and temperatures become
		/// Rankine (°F + 460). The result scales scfm by the ratio of dry pressures (Ps − RHs% ×
		/// Esat)/(Pb − RHa% × Er), by Tr/Ts and by Pb/Pr. It returns false when Ps − RHs% × Esat,
		/// Ts or Pr is zero, or when an exception occurs.
		/// </summary>
		bool	ConvertSCFMtoACFM(double scfm, out double acfm, double PsMbar, double PbMbar, double PaMbar, double RHs, double RHa, double TsC, double TaC)
		{
			acfm =0;
			
			try
			{
 			
				double	Ps, Pb, Pr;
				double	Ts, Tr;
				double	Esat, Er;
 			
 				Ps = PsMbar*.0145037738;		// into psia
 				Pb = PbMbar*.0145037738;		// into psia
				Pr = PaMbar*.0145037738;		// into psia
				
				// Example: 20 °C is 68 °F, which is 528 °R.
				Ts = TsC*9/5+32+460;					// into Rankine
				Tr = TaC*9/5+32+460;				// into Rankine
									
				Esat = Es(TsC);			// saturation for given temp
				Er = Es(TaC);			// saturation for given temp
 				
 				if(((Ps-RHs/100*Esat)==0) || Ts==0 || Pr == 0) return false;

				acfm = scfm * ((Ps - RHs/100 * Esat)/(Pb-RHa/100*Er)) * (Tr/Ts) * (Pb/ Pr);
				
				return true;
			}
			catch {}
			
			return false;
		}





		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// The designer's sample-time range of 1–60 and value of 1 are replaced in Init.
		/// radioButtonStandard and radioButtonActual sit in panel1, so they form an exclusive group
		/// separate from the area radio buttons. The two dimension inputs allow whole numbers from
		/// 0 to 32767.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.radioButtonStandard = new System.Windows.Forms.RadioButton();
			this.radioButtonActual = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxProbes = new System.Windows.Forms.ComboBox();
			this.labelSampleTime = new System.Windows.Forms.Label();
			this.numericUpDownSampleTime = new System.Windows.Forms.NumericUpDown();
			this.labelUnitType = new System.Windows.Forms.Label();
			this.comboBoxMetric = new System.Windows.Forms.ComboBox();
			this.labelUnits = new System.Windows.Forms.Label();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.radioButtonHW = new System.Windows.Forms.RadioButton();
			this.radioButtonDiam = new System.Windows.Forms.RadioButton();
			this.radioButtonArea = new System.Windows.Forms.RadioButton();
			this.labelInfo = new System.Windows.Forms.Label();
			this.buttonStart = new System.Windows.Forms.Button();
			this.timerSample = new System.Windows.Forms.Timer();
			this.timer2 = new System.Windows.Forms.Timer();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelWolfDialog.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.panel1);
			this.panelWolfDialog.Controls.Add(this.label1);
			this.panelWolfDialog.Controls.Add(this.comboBoxProbes);
			this.panelWolfDialog.Controls.Add(this.labelSampleTime);
			this.panelWolfDialog.Controls.Add(this.numericUpDownSampleTime);
			this.panelWolfDialog.Controls.Add(this.labelUnitType);
			this.panelWolfDialog.Controls.Add(this.comboBoxMetric);
			this.panelWolfDialog.Controls.Add(this.labelUnits);
			this.panelWolfDialog.Controls.Add(this.numericUpDown2);
			this.panelWolfDialog.Controls.Add(this.numericUpDown1);
			this.panelWolfDialog.Controls.Add(this.radioButtonHW);
			this.panelWolfDialog.Controls.Add(this.radioButtonDiam);
			this.panelWolfDialog.Controls.Add(this.radioButtonArea);
			this.panelWolfDialog.Controls.Add(this.labelInfo);
			this.panelWolfDialog.Controls.Add(this.buttonStart);
			this.panelWolfDialog.Location = new System.Drawing.Point(5, 7);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(255, 329);
			// 
			// radioButtonStandard
			// 
			this.radioButtonStandard.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.radioButtonStandard.Location = new System.Drawing.Point(10, 3);
			this.radioButtonStandard.Name = "radioButtonStandard";
			this.radioButtonStandard.Size = new System.Drawing.Size(81, 20);
			this.radioButtonStandard.TabIndex = 37;
			this.radioButtonStandard.Text = "SCFM";
			// 
			// radioButtonActual
			// 
			this.radioButtonActual.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.radioButtonActual.Location = new System.Drawing.Point(73, 3);
			this.radioButtonActual.Name = "radioButtonActual";
			this.radioButtonActual.Size = new System.Drawing.Size(86, 20);
			this.radioButtonActual.TabIndex = 38;
			this.radioButtonActual.Text = "ACFM";
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(192, 153);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 22);
			this.label1.Text = "secs";
			// 
			// comboBoxProbes
			// 
			this.comboBoxProbes.Location = new System.Drawing.Point(14, 12);
			this.comboBoxProbes.Name = "comboBoxProbes";
			this.comboBoxProbes.Size = new System.Drawing.Size(224, 23);
			this.comboBoxProbes.TabIndex = 32;
			this.comboBoxProbes.SelectedIndexChanged += new System.EventHandler(this.comboBoxProbes_SelectedIndexChanged);
			// 
			// labelSampleTime
			// 
			this.labelSampleTime.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.labelSampleTime.Location = new System.Drawing.Point(14, 153);
			this.labelSampleTime.Name = "labelSampleTime";
			this.labelSampleTime.Size = new System.Drawing.Size(112, 22);
			this.labelSampleTime.Text = "Sample Time:";
			// 
			// numericUpDownSampleTime
			// 
			this.numericUpDownSampleTime.Location = new System.Drawing.Point(132, 152);
			this.numericUpDownSampleTime.Maximum = new System.Decimal(new int[] {
            60,
            0,
            0,
            0});
			this.numericUpDownSampleTime.Minimum = new System.Decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownSampleTime.Name = "numericUpDownSampleTime";
			this.numericUpDownSampleTime.Size = new System.Drawing.Size(54, 24);
			this.numericUpDownSampleTime.TabIndex = 26;
			this.numericUpDownSampleTime.Value = new System.Decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// labelUnitType
			// 
			this.labelUnitType.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.labelUnitType.Location = new System.Drawing.Point(14, 117);
			this.labelUnitType.Name = "labelUnitType";
			this.labelUnitType.Size = new System.Drawing.Size(103, 22);
			this.labelUnitType.Text = "Calculate as:";
			// 
			// comboBoxMetric
			// 
			this.comboBoxMetric.Location = new System.Drawing.Point(132, 117);
			this.comboBoxMetric.Name = "comboBoxMetric";
			this.comboBoxMetric.Size = new System.Drawing.Size(88, 23);
			this.comboBoxMetric.TabIndex = 18;
			this.comboBoxMetric.SelectedIndexChanged += new System.EventHandler(this.comboBoxMetric_SelectedIndexChanged);
			// 
			// labelUnits
			// 
			this.labelUnits.Location = new System.Drawing.Point(132, 75);
			this.labelUnits.Name = "labelUnits";
			this.labelUnits.Size = new System.Drawing.Size(55, 20);
			this.labelUnits.Text = "units";
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Location = new System.Drawing.Point(74, 73);
			this.numericUpDown2.Maximum = new System.Decimal(new int[] {
            32767,
            0,
            0,
            0});
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(52, 24);
			this.numericUpDown2.TabIndex = 12;
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(14, 73);
			this.numericUpDown1.Maximum = new System.Decimal(new int[] {
            32767,
            0,
            0,
            0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(54, 24);
			this.numericUpDown1.TabIndex = 11;
			// 
			// radioButtonHW
			// 
			this.radioButtonHW.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.radioButtonHW.Location = new System.Drawing.Point(152, 41);
			this.radioButtonHW.Name = "radioButtonHW";
			this.radioButtonHW.Size = new System.Drawing.Size(68, 20);
			this.radioButtonHW.TabIndex = 9;
			this.radioButtonHW.Text = "H x W";
			this.radioButtonHW.CheckedChanged += new System.EventHandler(this.radioButtonHW_CheckedChanged);
			// 
			// radioButtonDiam
			// 
			this.radioButtonDiam.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.radioButtonDiam.Location = new System.Drawing.Point(73, 41);
			this.radioButtonDiam.Name = "radioButtonDiam";
			this.radioButtonDiam.Size = new System.Drawing.Size(77, 20);
			this.radioButtonDiam.TabIndex = 8;
			this.radioButtonDiam.Text = "Diameter";
			this.radioButtonDiam.CheckedChanged += new System.EventHandler(this.radioButtonDiam_CheckedChanged);
			// 
			// radioButtonArea
			// 
			this.radioButtonArea.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.radioButtonArea.Location = new System.Drawing.Point(14, 41);
			this.radioButtonArea.Name = "radioButtonArea";
			this.radioButtonArea.Size = new System.Drawing.Size(54, 20);
			this.radioButtonArea.TabIndex = 7;
			this.radioButtonArea.Text = "Area";
			this.radioButtonArea.CheckedChanged += new System.EventHandler(this.radioButtonArea_CheckedChanged);
			// 
			// labelInfo
			// 
			this.labelInfo.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.labelInfo.Location = new System.Drawing.Point(14, 207);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(224, 60);
			this.labelInfo.Text = "label1";
			// 
			// buttonStart
			// 
			this.buttonStart.Location = new System.Drawing.Point(167, 272);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(72, 36);
			this.buttonStart.TabIndex = 4;
			this.buttonStart.Text = "Calculate";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// timerSample
			// 
			this.timerSample.Tick += new System.EventHandler(this.timerSample_Tick);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.radioButtonActual);
			this.panel1.Controls.Add(this.radioButtonStandard);
			this.panel1.Location = new System.Drawing.Point(14, 177);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(159, 25);
			// 
			// SimpleVolumeFlowCalc
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(265, 344);
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SimpleVolumeFlowCalc";
			this.Text = "Volume Flow";
			this.panelWolfDialog.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
