/*
 * Runs a hood face-velocity test or a duct traverse in a dialog. A SetUp method reads the
 * experiment's setup values, picks metric or imperial units and builds the grid on the
 * AirVelocityMeasurementGrid control. It returns false when no usable grid results or the user
 * declines a large one. The user steps through points with Next and Back; on the last point or on
 * Complete, DoCompleteTest writes per-point details and summary rows into the experiment through
 * StoreDataHOOD or StoreDataDUCT, chosen by the type the SetUp call recorded. The _completed flag
 * lets the Closing handler tell a finished test from a user trying to quit.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Analysis;
using com.PrineRex.Utilities;
using com.PrineRex.Shared.Sensors;


namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Visual and code to run a measurement of Face velocity for HoodCal tests.
	/// </summary>
	public class HoodCalMeasure : System.Windows.Forms.Form, IActionDialog, IWolfDialog
	{
		/// <summary>
		/// If complete just close Form.
		/// </summary>
	
			private bool	_completed = false;
		/// <summary>
		/// Set by whichever SetUp method ran last; DoCompleteTest sends DUCT to StoreDataDUCT and
		/// every other value to StoreDataHOOD.
		/// </summary>
		private ExperimentTypes _experimenttype=ExperimentTypes.HOODED;

		/// <summary>
		/// Null until a SetUp method stores it; both store methods return without writing anything
		/// while it is still null.
		/// </summary>
		IExperiment			_experiment = null;
		/// <summary>
		/// Velocity unit code used when the experiment is imperial. It is read during SetUp to
		/// configure the grid and again in StoreDataHOOD to pick the flow formula, so set it before
		/// calling SetUp.
		/// </summary>
		public int ImperialAirVelocityUnits
		{
			get { return _imperialAirVelocityUnits; }
			set { _imperialAirVelocityUnits = value; }
		}
		private int _imperialAirVelocityUnits = UnitsLib.UTCFPM;
		/// <summary>
		/// Recolect reference on main title bar for use.
		/// </summary>
		private WolfCaptionBar _wolfcaptionbar = null;
		/// <summary>
		/// Handed to the grid only inside the SetUp methods, so replacing it through the
		/// WolfActionProcessor property after setup does not reach the grid.
		/// </summary>
		private WolfActionProcessor _actionprocessor = null;

		
		/// <summary>
		/// Result counters start at zero and are only incremented by the store methods;
		/// DoCompleteTest reads _pointschecked afterwards to choose the dialog result.
		/// </summary>
		private int _pointschecked = 0;
		private int _pointsfailed = 0;
		private int _pointspassed = 0;
		private int _pointsskipped = 0;
/// <summary>
/// Design-time components.
/// </summary>
private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelWolfDialog;
		private AirVelocityMeasurementGrid airVelocityMeasurementGrid1;
		private System.Windows.Forms.Button buttonCompleteTest;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.LinkLabel linkLabelHelp;

		/// <summary>
		/// InitializeComponent must run before SetupWolfDialog, because the styling and layout code
		/// works on the controls it creates.
		/// </summary>
		public HoodCalMeasure(WolfActionProcessor actionprocessor)
		{
			_actionprocessor = actionprocessor;

			InitializeComponent();
			SetupWolfDialog();

			//Make sure someone doesn't just close the form.. ending
			//the CalibrationGridTest //System.Windows.Forms.DialogResult.Cancel will be returned.
			this.Closing += new CancelEventHandler(HoodCalMeasure_Closing);

		}


		/// <summary>
		/// Check to make sure we were properly exited. Don't allow 'X' closure of Dialog.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HoodCalMeasure_Closing(object sender, CancelEventArgs e)
		{
			//Allow exit if Finished is clicked.
			if (_completed)
				return;

			//User just tried to close the Form, May need to warn them..
			if (DialogResult.Yes   != 
				WolfMessageBox.DisplayMessage(this,
				"Are you sure you want to quit the test?",
				"Quit",
				WolfMessageBox.MessageType.Question,
				WolfMessageBox.MessageButtons.YesNo))
				//Cancel close!
				e.Cancel = true;
		}

		/// <summary>
		/// Returns true when a hood grid was built and is either 35 points or fewer, or the user
		/// accepted a larger count; returns false when no grid could be made or the user chose No.
		/// </summary>
		public bool  SetUpHoodCalGrid(IExperiment experiment)
		{
			_experiment = experiment;
			_experimenttype = ExperimentTypes.HOODED;

			this.Text = "HoodCal";

			ArrayList warnings = new ArrayList();
			// Width and height go straight to the grid in the experiment's length unit,
			// centimetres for metric and inches for imperial, matching the LengthUnitCode set
			// below.
			double width = experiment.Data.SetupData.GetDouble("width", ref warnings);
			double height = experiment.Data.SetupData.GetDouble("height", ref warnings);
			int averageFor = experiment.Data.SetupData.GetInt("averagefor", ref warnings);

			airVelocityMeasurementGrid1.AverageSeconds = averageFor;

			double maxgrdsz = experiment.Data.SetupData.GetDouble("maxgridsize", ref warnings);
			double mingrdsz = experiment.Data.SetupData.GetDouble("mingridsize", ref warnings);

			// A zero or double.MinValue grid size falls back to a default, for example mingridsize
			// 0 becomes 5 and maxgridsize 0 becomes 20.
			if ((maxgrdsz==0) || (maxgrdsz==double.MinValue))
				maxgrdsz = 20;
			
			if ((mingrdsz==0) || (mingrdsz==double.MinValue))
				mingrdsz = 5;

			// Metric is the default; only an Imperial experiment switches to the configured
			// imperial velocity code and inches.
			airVelocityMeasurementGrid1.VelocityUnitCode = UnitsLib.UTCMPS;
			airVelocityMeasurementGrid1.LengthUnitCode = UnitsLib.ULCM;
			if (experiment.Data.Units == ExperimentData.UnitType.Imperial)
			{
				airVelocityMeasurementGrid1.VelocityUnitCode = _imperialAirVelocityUnits;
				airVelocityMeasurementGrid1.LengthUnitCode = UnitsLib.ULIN;
			}

			airVelocityMeasurementGrid1.SetUpHoodCalGrid(width,height,mingrdsz,maxgrdsz);

			airVelocityMeasurementGrid1.ActionProcessor = _actionprocessor;

			// NumberOfGrids is read after SetUpHoodCalGrid, so it reflects the pattern just
			// computed from the size limits.
			if (airVelocityMeasurementGrid1.NumberOfGrids<=0)
			{
				WolfMessageBox.DisplayMessage(this,
					"HoodCal is not able to create a grid patern suitable for " +
					"measuring your Fumehood. Try adjusting the Minimum & Maximum Grid Size.",
					"Error",
					WolfMessageBox.MessageType.Error,
					WolfMessageBox.MessageButtons.OK);

				return false;

			}
			// A grid count above 35 needs explicit confirmation: Yes continues with the grid, No
			// returns false so the caller can let the sizes be adjusted.
			if (airVelocityMeasurementGrid1.NumberOfGrids>35)
				return(DialogResult.Yes==
					WolfMessageBox.DisplayMessage(this,
					"The grid patern computed for your Fumehood will require a large number " +
					 "of measurement points (" + airVelocityMeasurementGrid1.NumberOfGrids.ToString() + "). " +
					 "Press NO to adjust the Minimum & Maximum Grid Size or YES to Continue.",
					"Error",
					WolfMessageBox.MessageType.Error,
					WolfMessageBox.MessageButtons.YesNo));

			return true;
		}
		/// <summary>
		/// Same contract as SetUpHoodCalGrid, but the confirmation threshold is 60 points and the
		/// layout depends on duct shape and traverse method.
		/// </summary>
		public bool SetUpDuctCalGrid(IExperiment experiment)
		{
			_experiment = experiment;
			_experimenttype = ExperimentTypes.DUCT;

			this.Text = "DuctCal";

			//Must edit data displayed....
			ArrayList warnings = new ArrayList();
			bool rectDuctTraverseReqd=true;
			// Any duct_shape other than exactly "circular" is treated as rectangular.
			if (experiment.Data.SetupData.GetString("duct_shape", ref warnings).CompareTo("circular")==0)
				rectDuctTraverseReqd=false;

			string ductcal_method = experiment.Data.SetupData.GetString("ductcal_method", ref warnings);


			// ductsize1 serves as the rectangular height and as the circular diameter; ductsize2
			// is used only for rectangular ducts.
			double ductHeight     = experiment.Data.SetupData.GetDouble("ductsize1", ref warnings);

			double ductWidth     = experiment.Data.SetupData.GetDouble("ductsize2", ref warnings);

			int averageFor = experiment.Data.SetupData.GetInt("duct_avgfor", ref warnings);

			airVelocityMeasurementGrid1.AverageSeconds = averageFor;

			int numDiameters = experiment.Data.SetupData.GetInt("numdiams", ref warnings);

			airVelocityMeasurementGrid1.ActionProcessor = _actionprocessor;

			airVelocityMeasurementGrid1.VelocityUnitCode = UnitsLib.UTCMPS;
			airVelocityMeasurementGrid1.LengthUnitCode = UnitsLib.ULCM;
			if (experiment.Data.Units == ExperimentData.UnitType.Imperial)
			{
				airVelocityMeasurementGrid1.VelocityUnitCode = _imperialAirVelocityUnits;
				airVelocityMeasurementGrid1.LengthUnitCode = UnitsLib.ULIN;
			}

			// If the method string matches none of the branches for the chosen shape, no grid
			// setup call is made here, and the NumberOfGrids check below decides the outcome.
			if (rectDuctTraverseReqd)
			{
				//Must use EqualArea or LogTchebycheff
				if (ductcal_method.CompareTo("Equal Area")==0)
				{
					double xstart = 0;
					double xspace = 0;
					int xnpts = 0;
					double ystart = 0;
					double yspace = 0;
					int ynpts = 0;
					// Spacing is computed once per side: ductHeight yields the x start, spacing
					// and count, and ductWidth yields the y values.
					DuctCal.EqualAreaSpacing(ductHeight, experiment.Data.Units==ExperimentData.UnitType.Metric,
						out xstart,out xspace,out xnpts);
					DuctCal.EqualAreaSpacing(ductWidth, experiment.Data.Units==ExperimentData.UnitType.Metric,
						out ystart,out yspace,out ynpts);
					airVelocityMeasurementGrid1.SetUpEqualAreaGrid(ductHeight,ductWidth,
						xstart,xspace,xnpts,
							ystart,yspace,ynpts);
				}
				if (ductcal_method.CompareTo("Log Tchebycheff")==0)
				{
					// Each side gets its own point count from its length and the unit system, then
					// the factor list for that count.
					ArrayList xfactors=DuctCal.RECTFactor(DuctCal.NumPointsRequiredRECT(ductHeight, 
						experiment.Data.Units==ExperimentData.UnitType.Metric));

					ArrayList yfactors=DuctCal.RECTFactor(DuctCal.NumPointsRequiredRECT(ductWidth, 
						experiment.Data.Units==ExperimentData.UnitType.Metric));

					airVelocityMeasurementGrid1.SetUpRectLogTGrid(ductHeight,ductWidth,
																xfactors,
																yfactors);
				}
			}
			else
			{
				//Must be circular
				if (ductcal_method.CompareTo("Log Linear")==0)
				{
					// The point count depends on the number of diameters, the diameter and the
					// unit system; the same diameter count is then used to generate the point
					// list.
					ArrayList pnts = DuctCal.LogLinearPoints(DuctCal.NumPointsRequiredCIRC(numDiameters, ductHeight,
						experiment.Data.Units==ExperimentData.UnitType.Metric),numDiameters, ductHeight);
					airVelocityMeasurementGrid1.SetUpRectLogLinearGrid(ductHeight,pnts);


				}

			}

			if (airVelocityMeasurementGrid1.NumberOfGrids<=0)
			{
				WolfMessageBox.DisplayMessage(this,
					"DuctCal is not able to create a grid patern suitable for " +
					"measuring your Duct.",
					"Error",
					WolfMessageBox.MessageType.Error,
					WolfMessageBox.MessageButtons.OK);

				return false;

			}
			// Above 60 points the user must answer Yes to keep the grid; No returns false.
			if (airVelocityMeasurementGrid1.NumberOfGrids>60)
				return(DialogResult.Yes==
					WolfMessageBox.DisplayMessage(this,
					"The duct size you have input will generate a large number " +
					"of measurement points (" + airVelocityMeasurementGrid1.NumberOfGrids.ToString() + "). " +
					"Press NO to adjust the Duct Size.",
					"Error",
					WolfMessageBox.MessageType.Error,
					WolfMessageBox.MessageButtons.YesNo));

			return true;
		}

		/// <summary>
		/// The ordering comments below matter: button text sizing and the caption bar both depend
		/// on the working client size already being set.
		/// </summary>
		public void SetupWolfDialog()
		{
			//Must set up Dialog in code so that scaling algorithms can be applied..
			//Pocket PCs and Laptops will require a set up that OS doesn't see as traditional dlg.
			WolfFormStyles.SetStyle(this);

			//Stretch Dialog into a more readable size on full sized laptop screens..
			//"this" is a reference to the disaplyed dialog...
			WolfFormStyles.ExpandLaptopSize(this,WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);
			
			//Must call SetWorkingClientSize to force desired working space onto the  panel in a
			//manner consistent with the device being used...
			WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog, 3);

			//Call after SetWorkingClientSize.
			_wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
			// A caption bar Close copies the bar's result into DialogResult, which goes through
			// the Closing handler and its quit prompt unless the test is already completed.
			_wolfcaptionbar.CaptionButtonClicked+=new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			_wolfcaptionbar.AutoSetControlWidth(airVelocityMeasurementGrid1);

			//Set buttons to match design. Size is based on text, so must be called
			//AFTER SetWorkingClientSize.
			WolfFormStyles.SetButtonText(buttonCompleteTest, WolfFormStyles.ButtonText.Done, false);
			WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, true);
			WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, false);

			WolfButtonLayout wbl = new WolfButtonLayout(panelWolfDialog);
			wbl.AddButton(linkLabelHelp, 15);
			wbl.AddButton(buttonBack);
			wbl.AddButton(buttonNext);
			wbl.AddButton(buttonCompleteTest);

			wbl.Layout();


			//Size the grid to fill the panel above the buttons.
			airVelocityMeasurementGrid1.Width = panelWolfDialog.Width-5;
			// The grid height stops 15 pixels above the laid-out buttons, so this must follow
			// wbl.Layout(), which positions them.
			airVelocityMeasurementGrid1.Height = buttonCompleteTest.Location.Y - 15;
			

		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			DialogResult = arg.result;
		}

		/*****************IActionDialog**************************************/

		public WolfActionProcessor WolfActionProcessor
		{
			set { _actionprocessor = value; }
		}
		
		private void buttonCompleteTest_Click(object sender, System.EventArgs e)
		{
			DoCompleteTest();
		}
		/// <summary>
		/// Asks for confirmation when points are unmeasured, stores the data, then sets _completed
		/// before DialogResult. Setting DialogResult last is what lets the close through without
		/// the quit prompt. The result is Yes when at least one point was stored and Cancel when
		/// none were.
		/// </summary>
		private void DoCompleteTest()
		{
			//Let user decide if Test is complete before closing..
			if ((!airVelocityMeasurementGrid1.AllPointsMeasured()) &&
				(DialogResult.Yes != WolfMessageBox.DisplayMessage(this,
				"You have not collected all the data points required for this test. Are you sure you would like to continue?",
				"Incomplete",
				WolfMessageBox.MessageType.Warning,
				WolfMessageBox.MessageButtons.YesNo)))
				return;

			//Now, send data to Experiment for storage.
			if (_experimenttype == ExperimentTypes.DUCT)
				StoreDataDUCT();
			else
				StoreDataHOOD();

			//No exceptions? Then we are complete.
			//Stops Dialog from being closed on exit. Must be done before DialogResult is set!
			_completed = true;

			//Anything done?
			if (_pointschecked>0)
				//Indicate to container we are done!
				DialogResult = DialogResult.Yes;
			else
				DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Writes hood results in two passes over the measured points: the first finds their
		/// average, and the second tests each point against that average's tolerance band and
		/// against the fixed velocity limits.
		/// </summary>
		private void StoreDataHOOD()
		{

			if (null == _experiment)
				return;

			int velUnitCode = airVelocityMeasurementGrid1.VelocityUnitCode;
			com.PrineRex.Shared.Sensors.Units unitSystem = new com.PrineRex.Shared.Sensors.Units();
			string velUnitStr = unitSystem.LookupUnitName(velUnitCode);
			string lengthUnitStr = unitSystem.LookupUnitName(UnitsLib.ULCM);
			string tempUnitStr = unitSystem.LookupUnitName(0);
			string humUnitStr = unitSystem.LookupUnitName(UnitsLib.UHPCT);
			string pressUnitStr = unitSystem.LookupUnitName(55);

			if (_experiment.Data.Units == ExperimentData.UnitType.Imperial)
			{
				lengthUnitStr = unitSystem.LookupUnitName(UnitsLib.ULIN);
				tempUnitStr = unitSystem.LookupUnitName(UnitsLib.UTFAH);
				pressUnitStr = unitSystem.LookupUnitName(UnitsLib.USINHG);
			}

			string areaunits = "sq " + lengthUnitStr;

			ArrayList warnings = new ArrayList();

			double minvelCM = _experiment.Data.SetupData.GetDouble("minfacevelocity", ref warnings);

			double  maxvelCM = _experiment.Data.SetupData.GetDouble("maxfacevelocity", ref warnings);

			// The tolerance percentage is an integer, for example 20, which becomes 0.2.
			double  rangeper = _experiment.Data.SetupData.GetInt("percenttolerance", ref warnings)/100.0;

			double tempC = _experiment.Data.SetupData.GetDouble("ambienttemperature", ref warnings);

			double rh = _experiment.Data.SetupData.GetDouble("ambientrh", ref warnings);

			double mmHg = _experiment.Data.SetupData.GetDouble("ambientpressure", ref warnings);

			int averageFor = _experiment.Data.SetupData.GetInt("averagefor", ref warnings);

			ArrayList al = airVelocityMeasurementGrid1.MeasurePoints;

			double width     = _experiment.Data.SetupData.GetDouble("width", ref warnings);
			double height     = _experiment.Data.SetupData.GetDouble("height", ref warnings);

			double totalvel = 0;
			double pntscntr = 0;

			//Check if invalid rangeper specified - just use zero in this case.
			if (rangeper<0)
				rangeper = 0;

			// These opening summary rows are added before the no-data check, so they stay in the
			// results even when the method later aborts.
			_experiment.Data.ResultsSummary.Add("GridSize", airVelocityMeasurementGrid1.GridSize, lengthUnitStr,1);
			_experiment.Data.ResultsSummary.Add("Width of Opening Tested",width, lengthUnitStr,2);
			_experiment.Data.ResultsSummary.Add("Height of Opening Tested",height, lengthUnitStr,2);
			_experiment.Data.ResultsSummary.Add("Area of Opening Tested",width*height, areaunits,2);

			//'Add Avgfor setting and other setttings to report.
			_experiment.Data.ResultsSummary.Add("Points averaged for",averageFor,"seconds");

			// Starting at the extremes means the first measured point replaces both values; they
			// are reported only when at least one point was measured.
			double minv=double.MaxValue;
			double maxv=double.MinValue;

			// Average of the measured points, used as the centre of the tolerance band.
			double avgband = 0;
			// nband counts the measured points; if none are measured, avgband stays 0 and the
			// second loop only records skipped points.
			int nband = 0;
			foreach (AirVelocityMeasurePoint bp in al)
			{
				if (bp.Measured)
				{
					avgband += bp.Data.Velocity;
					nband ++;
				}
			}
			if (nband > 0)
				avgband /= nband;

			foreach (AirVelocityMeasurePoint pt in al)
			{
				if (pt.Measured)
				{
					double v = (pt.Data.Velocity);
					totalvel += v;
					pntscntr ++;
					if (v>maxv)
						maxv = v;
					if (v<minv)
						minv = v;


					//Do tests..

					_pointschecked ++;
					// A point fails at most once: the tolerance test runs first, and the range
					// test runs only when the point is still passing.
					bool passed=true;
				
					//Relative numbers..
					double rel = avgband*rangeper;
					// The band is taken around the average of the measured points, avg ± avg·rangeper.
					double vmin = avgband - rel;
					// With measured velocities 0.4, 0.5 and 0.6 and a 20% tolerance, avgband is
					// 0.5 and rel is 0.1, giving a band of 0.4 to 0.6, so all three points pass
					// the tolerance test.
					double vmax = avgband + rel;

					// A tolerance of zero, including one clamped up from a negative value, skips
					// the band test entirely.
					if (rangeper > 0.0)
					{
						if ((v<vmin) || (v>vmax))
						{
							_experiment.Data.ResultsDetail.Add(pt.Data.Position, "Failed (> % tolerance).");
							_pointsfailed ++;
							passed=false;
						}

					}

					// A point already failed on tolerance keeps its single detail entry and count.
					if (passed && ((v<minvelCM) || (v>maxvelCM)))
					{
						_experiment.Data.ResultsDetail.Add(pt.Data.Position, "Failed (out of range).");
						_pointsfailed ++;
						passed=false;
					}

					if (passed)
					{
						_pointspassed ++;
						_experiment.Data.ResultsDetail.Add(pt.Data.Position, "Passed");
					}


					// Each measured point gets its status row followed by its average, minimum and
					// maximum velocity rows.
					_experiment.Data.ResultsDetail.Add("Avg Velocity at " + pt.Data.Position,v,velUnitStr,2);
					_experiment.Data.ResultsDetail.Add("Min Velocity at " + pt.Data.Position,pt.Data.MinVelocity,velUnitStr,2);
					_experiment.Data.ResultsDetail.Add("Max Velocity at " + pt.Data.Position,pt.Data.MaxVelocity,velUnitStr,2);
				}
				else
				{
					// Unmeasured points count as skipped and never take part in the average,
					// minimum or maximum.
					_pointsskipped ++;
					_experiment.Data.ResultsDetail.Add(pt.Data.Position, "Not Measured");
				}
			}

			// With no measured points, a fatal warning is recorded and the flow and count rows are
			// not written.
			if (pntscntr<=0)
			{
				_experiment.Data.Warnings.AddWarning(com.PrineRex.Analysis.ExpDataStore.WarningLabels.Fatal,
					"No test data was collected. Test aborted.");
				return;

			}

			// This covers the same measured points as avgband, so it has the same value.
			double avgvel = totalvel/pntscntr;

			// The recommended minimum is six checked points; fewer only adds a warning and does
			// not stop the results.
			if (_pointschecked<6)
				_experiment.Data.Warnings.AddWarning(com.PrineRex.Analysis.ExpDataStore.WarningLabels.Warning,
					"The recommended minumum of 6 measured grids was not met!");

			_experiment.Data.ResultsSummary.Add("Number of Points Checked",_pointschecked);
			_experiment.Data.ResultsSummary.Add("Number of Points Failed",_pointsfailed);
			_experiment.Data.ResultsSummary.Add("Number of Points Passed",_pointspassed);
			_experiment.Data.ResultsSummary.Add("Number of Points Skipped",_pointsskipped);

			_experiment.Data.ResultsSummary.Add("Minimum Measured Velocity",minv,velUnitStr,2);

			_experiment.Data.ResultsSummary.Add("Maximum Measured Velocity",maxv,velUnitStr,2);

			_experiment.Data.ResultsSummary.Add("Overall Average Velocity",avgvel,velUnitStr,2);

			if (_experiment.Data.Units == ExperimentData.UnitType.Imperial)
			{
				// Width and height are in inches here, so dividing each by 12 gives square feet;
				// for example, 60 in by 30 in gives 5 ft by 2.5 ft, or 12.5 sq ft.
				double imperialArea = ((width / 12))*((height / 12));
				double qi = 0;

				// When the velocity code is neither of the two tested codes, qi stays 0.
				if (_imperialAirVelocityUnits == UnitsLib.UTCFPM)
				{
					qi = imperialArea * avgvel / 60;
				}
				if (_imperialAirVelocityUnits == UnitsLib.UTFPM)
				{
					qi = imperialArea * avgvel;
				}

				_experiment.Data.ResultsSummary.Add("Volume Flow Rate", qi,"cfm",2);//' flow rate in CFM
			}
			else
			{
				//Get fume opening area in meters
				double metricArea = (width / 100) * (height / 100);
				//Convert avgvel to fume hood flow rate in liters/min
				double qm = avgvel*metricArea*1000*60;
				// Width and height are in centimetres; for example, 150 cm by 80 cm gives 1.2 m²,
				// and an average of 0.5 gives 0.5 × 1.2 × 1000 × 60 = 36000 l/min.
				_experiment.Data.ResultsSummary.Add("Volume Flow Rate", qm,"l/min",2);//' flow rate in L/min

			}

			// The configured limits and tolerance are echoed into the summary, with the tolerance
			// turned back into a percentage, for example 0.2 becomes 20.
			_experiment.Data.ResultsSummary.Add("Minimum Allowed Face Velocity",minvelCM ,velUnitStr,2);

			_experiment.Data.ResultsSummary.Add("Maximum Allowed Face Velocity",maxvelCM ,velUnitStr,2);

			_experiment.Data.ResultsSummary.Add("Specified Range (+/- Avg)",100*rangeper ,"%",0);

			_experiment.Data.ResultsSummary.Add("Lab Temperature", tempC, tempUnitStr,2);

			_experiment.Data.ResultsSummary.Add("Lab RH", rh, humUnitStr,1);

			_experiment.Data.ResultsSummary.Add("Barometric Pressure", mmHg , pressUnitStr,2);
		}
		/// <summary>
		/// Writes duct results with no pass or fail test: only the per-point velocities, the
		/// average velocity and a flow computed from the duct area.
		/// </summary>
		private void StoreDataDUCT()
		{

			if (null == _experiment)
				return;

			int velUnitCode = airVelocityMeasurementGrid1.VelocityUnitCode;
			com.PrineRex.Shared.Sensors.Units unitSystem = new com.PrineRex.Shared.Sensors.Units();
			string velUnitStr = unitSystem.LookupUnitName(velUnitCode);
			// Length labels are fixed strings here rather than unit-table lookups.
			string lengthUnitStr="cm";
			string  volumeUnitStr="";

			if (_experiment.Data.Units == ExperimentData.UnitType.Imperial)
			{
				//Must be supported because date has been entered in in.
				lengthUnitStr = "in";
			
			}

			ArrayList warnings = new ArrayList();

			int averageFor = _experiment.Data.SetupData.GetInt("duct_avgfor", ref warnings);

			ArrayList al = airVelocityMeasurementGrid1.MeasurePoints;

			double ductHeight     = _experiment.Data.SetupData.GetDouble("ductsize1", ref warnings);
			double ductWidth     = _experiment.Data.SetupData.GetDouble("ductsize2", ref warnings);
		
			double totalvel = 0;
			double pntscntr = 0;

			string ductcalmethod = _experiment.Data.SetupData.GetString("ductcal_method", ref warnings);
			double areainsqr = 0;
			// The two rectangular methods use side × side for the area; every other method string
			// takes the circular path, which uses π(d/2)², with ductsize1 as the diameter.
			if ((ductcalmethod.CompareTo("Equal Area")==0) || (ductcalmethod.CompareTo("Log Tchebycheff")==0))
			{
				_experiment.Data.ResultsSummary.Add("Width of Duct",ductHeight ,lengthUnitStr,2);

				_experiment.Data.ResultsSummary.Add("Height of Duct",ductWidth,lengthUnitStr,2);
				areainsqr = ductHeight * ductWidth;
			}
			else
			{
				_experiment.Data.ResultsSummary.Add("Diameter of Duct",ductHeight ,lengthUnitStr,2);
				int numdiams = _experiment.Data.SetupData.GetInt("numdiams", ref warnings);
				_experiment.Data.ResultsSummary.Add("Number of Diameters",numdiams,"");
				areainsqr = System.Math.PI*System.Math.Pow((ductHeight/2),2);
			}

			// Measured points add to the running total and the checked count; unmeasured points
			// are only counted and marked as skipped.
			foreach (AirVelocityMeasurePoint pt in al)
			{
				if (pt.Measured)
				{
					totalvel += (pt.Data.Velocity);
					pntscntr ++;

					_pointschecked ++;
					_experiment.Data.ResultsDetail.Add("Avg Velocity at " + pt.Data.Position,(pt.Data.Velocity),velUnitStr,2);
					_experiment.Data.ResultsDetail.Add("Min Velocity at " + pt.Data.Position,pt.Data.MinVelocity,velUnitStr,2);
					_experiment.Data.ResultsDetail.Add("Max Velocity at " + pt.Data.Position,pt.Data.MaxVelocity,velUnitStr,2);
				}
				else
				{
					_pointsskipped ++;
					_experiment.Data.ResultsDetail.Add(pt.Data.Position, "Not Measured");
				}
			}

			// Without any measured points, only the fatal warning is added and the flow rows are
			// skipped.
			if (pntscntr<=0)
			{
				_experiment.Data.Warnings.AddWarning(com.PrineRex.Analysis.ExpDataStore.WarningLabels.Fatal,
					"No test data was collected. Test aborted.");
				return;

			}

			double avgvel = totalvel/pntscntr;
			double alrthrough=0;
			int digitsToShow=2;

			if (_experiment.Data.Units==ExperimentData.UnitType.Imperial)
			{
				volumeUnitStr = unitSystem.LookupUnitName(UnitsLib.UCFM);
				//Convert sq in to sq ft
				double areasqft = areainsqr*0.00694444;
				// Square inches times 0.00694444 (1/144) gives square feet; with a velocity code
				// other than UTFPM the average is multiplied by 60. For example, a 12 in by 24 in
				// duct is 288 sq in, or about 2.0 sq ft, and 500 UTFPM gives about 1000.
				alrthrough = avgvel*((velUnitCode == UnitsLib.UTFPM) ? 1 : 60)*areasqft;
				digitsToShow=3;

			}
			else
			{
				volumeUnitStr = unitSystem.LookupUnitName(UnitsLib.UCMPS);
				double areasqdm = areainsqr*0.0001; //Convert sq cm to sq m

				// For example, a 20 cm diameter gives about 314.16 sq cm, which times 0.0001 is
				// 0.0314; an average of 5 then gives a flow of about 0.157.
				alrthrough = areasqdm * avgvel;


				digitsToShow=4;
			}

			//Store Resutls
			_experiment.Data.ResultsSummary.Add("Computed Duct Velocity", avgvel,velUnitStr,2);
			// Imperial flow is shown with 3 decimals and metric flow with 4.
			_experiment.Data.ResultsSummary.Add("Computed Volume Flow", alrthrough,volumeUnitStr,digitsToShow);
			_experiment.Data.ResultsSummary.Add("Number of Points Checked",_pointschecked);
			_experiment.Data.ResultsSummary.Add("Number of Points Skipped",_pointsskipped);
			_experiment.Data.ResultsSummary.Add("Points averaged for",averageFor,"seconds");
			_experiment.Data.ResultsSummary.Add("Duct Traverse Method",ductcalmethod);
		}

		/// <summary>
		/// MoveNext returns OK only after the last grid, and that finishes the test through the
		/// same path as the Complete button, including its unmeasured-points prompt.
		/// </summary>
		private void buttonNext_Click_1(object sender, System.EventArgs e)
		{
			//If this is the last grid, Movenext returns OK.
			//At this point we want the test to be finished.

			if (DialogResult.OK == airVelocityMeasurementGrid1.MoveNext())
				//Same as buttonCompleteTest_Click
				DoCompleteTest();
		}

		/// <summary>
		/// Any MoveBack result other than No ends the dialog with Retry. Because _completed is
		/// still false, this close passes through the quit prompt.
		/// </summary>
		private void buttonBack_Click_1(object sender, System.EventArgs e)
		{
			//Hood Cal only, may allow Back button to show restart screen. This will
			//prompt user to re-create/adjust the grid pattern based on their survery measurements..
			if (DialogResult.No != airVelocityMeasurementGrid1.MoveBack())
				DialogResult = DialogResult.Retry;
		}

		private void linkLabelHelp_Click(object sender, System.EventArgs e)
		{
			//Show Help Top Page..
			Help.Show("airvelocitymeasurement", this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// The sizes and texts set here are only starting values: SetupWolfDialog restyles the
		/// buttons, re-lays them out and resizes the grid, and each SetUp method replaces the
		/// title.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonCompleteTest = new System.Windows.Forms.Button();
			this.airVelocityMeasurementGrid1 = new AirVelocityMeasurementGrid();
			this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.linkLabelHelp);
			this.panelWolfDialog.Controls.Add(this.buttonBack);
			this.panelWolfDialog.Controls.Add(this.buttonNext);
			this.panelWolfDialog.Controls.Add(this.buttonCompleteTest);
			this.panelWolfDialog.Controls.Add(this.airVelocityMeasurementGrid1);
			this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(232, 222);
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(19, 186);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(66, 33);
			this.buttonBack.TabIndex = 3;
			this.buttonBack.Text = "Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click_1);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(91, 186);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(66, 33);
			this.buttonNext.TabIndex = 2;
			this.buttonNext.Text = "Next";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click_1);
			// 
			// buttonCompleteTest
			// 
			this.buttonCompleteTest.Location = new System.Drawing.Point(163, 186);
			this.buttonCompleteTest.Name = "buttonCompleteTest";
			this.buttonCompleteTest.Size = new System.Drawing.Size(66, 33);
			this.buttonCompleteTest.TabIndex = 1;
			this.buttonCompleteTest.Text = "Complete";
			this.buttonCompleteTest.Click += new System.EventHandler(this.buttonCompleteTest_Click);
			// 
			// airVelocityMeasurementGrid1
			// 
			this.airVelocityMeasurementGrid1.Location = new System.Drawing.Point(3, 13);
			this.airVelocityMeasurementGrid1.Name = "airVelocityMeasurementGrid1";
			this.airVelocityMeasurementGrid1.Size = new System.Drawing.Size(215, 167);
			this.airVelocityMeasurementGrid1.TabIndex = 0;
			// 
			// linkLabelHelp
			// 
			this.linkLabelHelp.Location = new System.Drawing.Point(3, 196);
			this.linkLabelHelp.Name = "linkLabelHelp";
			this.linkLabelHelp.Size = new System.Drawing.Size(13, 14);
			this.linkLabelHelp.TabIndex = 4;
			this.linkLabelHelp.Text = "?";
			this.linkLabelHelp.Click += new System.EventHandler(this.linkLabelHelp_Click);
			// 
			// HoodCalMeasure
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(245, 235);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HoodCalMeasure";
			this.Text = "Duct Cal";
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
