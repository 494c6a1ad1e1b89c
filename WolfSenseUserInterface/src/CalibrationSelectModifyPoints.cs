/*
 * A wizard step where the user picks which calibration points (low, high or both) to run and may
 * type new set points for them. On load the dialog copies set points, unit names and default
 * choices from the shared Calibration object. Next validates the choices, writes them back into
 * that object and the registry, then starts a one-shot timer. The timer tick asks the core
 * processor to start calibration for the probe and closes the dialog with OK on success. The
 * action processor must be set before Next is used; a missing Calibration makes the form cancel
 * itself on load.
 */
namespace com.PrineRex.WolfSenseUserInterface {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using com.PrineRex.Utilities;
	using com.PrineRex.Shared;
	using com.PrineRex.Shared.Sensors;

	public class CalibrationSelectModifyPoints : System.Windows.Forms.Form, IWolfDialog, ICalibrationWizardDialog {
		private WolfCaptionBar	_wolfcaptionbar;
		private WolfActionProcessor _actionprocessor;
		private Calibration _calibration;

		private string _info = "";

		/// <summary>
		/// Set by either text box's TextChanged. While false, Next keeps the set points already
		/// held in the Calibration and parses nothing.
		/// </summary>
		private bool _modified;

		#region Wolf Designed Sensor Select/  View Sensor Data (AWS_Main_Dialog_1) with custom events
		
		private System.ComponentModel.IContainer	components;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox checkBoxHighPoint;
		private System.Windows.Forms.CheckBox checkBoxModify;
		private System.Windows.Forms.TextBox textBoxHigh;
		private System.Windows.Forms.Label labelUnitHigh;
		private System.Windows.Forms.Label labelLowUnit;
		private System.Windows.Forms.TextBox textBoxLowPoint;
		private System.Windows.Forms.CheckBox checkBoxLowPoint;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Timer timerInitialize;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.LinkLabel linkLabelVOCInfo;



		public CalibrationSelectModifyPoints() {
			InitializeComponent();
			SetupWolfDialog();
			_info = "You may calibrate the low, high or both points. For optimum accuracy, a 2-point calibration is recommended. To modify set points to exactly match your reference value, check the box below.";
		}

		/// <summary>
		/// Styles the form, builds the caption bar and places controls on a 10 by 10 layout grid.
		/// The PositionControl calls run in order, and each RowMode decides whether a control
		/// starts a new row or shares the previous control's row.
		/// </summary>
		public void SetupWolfDialog() {

			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);
			_wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, true, WolfCaptionBar.ButtonType.None); 
			_wolfcaptionbar.AutoSetControlWidth(labelInfo);
			//Change text on buttons:
			WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, false);
			WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
			WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, true);
			LayoutGrid layout = new LayoutGrid(this, this.panelWolfDialog, 10, 10);
			layout.Buttons.AddButton(buttonCancel);		
			layout.Buttons.AddButton(buttonBack);
			layout.Buttons.AddButton(buttonNext);

			layout.CreateLayoutGrid();
			//Set positions of controls:

			layout.PositionControl(checkBoxLowPoint,
				LayoutGrid.RowMode.StartRow,
				LayoutGrid.WidthMode.Fill,
				LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.Normal);

			layout.PositionControl(textBoxLowPoint,
				LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Two,
				LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.Normal,
				LayoutGrid.VertCenterMode.Leave,
				LayoutGrid.HorizCenterMode.Leave,
				2);


			layout.PositionControl(labelLowUnit,
				LayoutGrid.RowMode.SameRow,
				LayoutGrid.WidthMode.Two,
				LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.Normal);



			layout.PositionControl(checkBoxHighPoint,
				LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Fill,
				LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.Normal);

			layout.PositionControl(textBoxHigh,
				LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Two,
				LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.Normal,
				LayoutGrid.VertCenterMode.Leave,
				LayoutGrid.HorizCenterMode.Leave,
				2);


			layout.PositionControl(labelUnitHigh,
				LayoutGrid.RowMode.SameRow,
				LayoutGrid.WidthMode.Two,
				LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.Normal);

			layout.PositionControl(linkLabelVOCInfo,
				LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Fill,
				LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.Normal);


			layout.PositionControl(labelInfo,
				LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Fill,
				LayoutGrid.HeightMode.Quadruple,
				LayoutGrid.FontSizeMode.Normal);

			layout.PositionControl(checkBoxModify,
				LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Fill,
				LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.Normal);

		}

		public WolfActionProcessor WolfActionProcessor {
			set {
				_actionprocessor = value;
			}
		}

		#region ICalibrationWizardDialog Members

		public Calibration Calibration {
			get {
				return _calibration;
			}
			set {
				_calibration = value;
			}
		}

		#endregion

		/// <summary>
		/// At least one point must be checked. Both completion flags are cleared on each attempt,
		/// so a new run starts with neither point marked done.
		/// </summary>
		private void buttonNext_Click_1(object sender, System.EventArgs e) {
			if( !checkBoxHighPoint.Checked && !checkBoxLowPoint.Checked) {
				DisplayError("You must select at least one point to calibrate.");
				return;
			}

			_calibration.CalHigh = checkBoxHighPoint.Checked;
			_calibration.CalLow = checkBoxLowPoint.Checked;
			_calibration.CalCompleteHigh = false;
			_calibration.CalCompleteLow = false;

			// Typed values are parsed only after an edit. The high value is parsed and checked
			// even when only the low point is selected. Any failure in this block, including the
			// negative checks, lands in the catch, and a high value assigned before a later
			// failure stays in the Calibration.
			if(_modified) {//Value in the Low or High points have been modified:
				try{
					_calibration.SetpointHigh = Parser.AutoSenseDouble(textBoxHigh.Text);
					_calibration.SetpointLow = Parser.AutoSenseDouble(textBoxLowPoint.Text);

					// This limit check applies only when the high point is selected. Unit code 4
					// above 1, or unit code 51 above 1000, asks for confirmation, and any answer
					// but Yes keeps the dialog open.
					if(Sensors.IsHCHO_EC(_calibration.Sensor) && _calibration.CalHigh) {
						bool limitExceeded = false;
						if(_calibration.Unit == 4 && _calibration.SetpointHigh > 1) {
							limitExceeded = true;
						}
						if(_calibration.Unit == 51 && _calibration.SetpointHigh > 1000) {
							limitExceeded = true;
						}
						if(limitExceeded) {
							string msgs = "The high set-point chosen for HCHO is too high and may " + 
								"contaminate and/or damage the sensor. " +
								"Please choose a HCHO span setpoint that is <1ppm (<1000ppb). Would you like " +
								"to continue anyway (NOT RECOMMENDED)?";
													
							if(DialogResult.Yes != WolfMessageBox.DisplayMessage(this, msgs,
								"Calibration", WolfMessageBox.MessageType.Warning, 
								WolfMessageBox.MessageButtons.YesNo)) {
	
								return;							
							}
						}


					}

					// Negative set points throw into the catch below, so the user sees the same
					// message as for text that cannot be parsed.
					if(_calibration.SetpointHigh < 0)
						throw new Exception("No Negatives");
					if(_calibration.SetpointLow < 0)
						throw new Exception("No Negatives");

					// Accepted values are stored per sensor under HI_ and LOW_ keys; sensor 7
					// writes HI_7 and LOW_7.
					WolfRegistry reg = new WolfRegistry("Calibration");
					reg.WriteRegistryDouble("HI_" + _calibration.Sensor.ToString(), _calibration.SetpointHigh);
					reg.WriteRegistryDouble("LOW_" + _calibration.Sensor.ToString(), _calibration.SetpointLow);

				}
				catch {
					DisplayError("Modified Set Points are not valid numbers.");
					return;
				}
				// This prompt runs after the registry write, so declining here leaves the new set
				// points saved even though calibration does not start.
				if(Sensors.IsCO2(_calibration.Sensor) && _calibration.SetpointLow < 300) {
					string msgs = "INFO: PrineRex recommends using a CO2 reference gas nearer to 375 ppm for the low " + 
						"'zero' calibration if the intended use is for indoor air quality measurement, as" +
						" this will help optimize the accuracy over the range most important for IAQ testing. Would you like " +
						"to continue?"; 


					if(DialogResult.Yes != WolfMessageBox.DisplayMessage(this, msgs, "Calibration", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.YesNo)) {
						return;
					}
				}
			}

			// Disables navigation and hands the core call to the timer, so this handler returns
			// first and the wait text can be drawn. Clearing checkBoxModify also disables the text
			// boxes through its change handler.
			Cursor.Current = Cursors.WaitCursor;
			labelInfo.Text = "Please wait...";
			buttonBack.Enabled = false;
			buttonNext.Enabled = false;
			checkBoxModify.Checked = false;
			SetChecks();
			timerInitialize.Interval = 200;
			timerInitialize.Enabled = true;
		}


		private void checkBoxModify_CheckStateChanged(object sender, System.EventArgs e) {
			SetChecks();
		}

		/// <summary>
		/// The text boxes are editable only while Modify Set Points is checked. This runs on load,
		/// on Next and whenever that box changes.
		/// </summary>
		private void SetChecks() {
			if(checkBoxModify.Checked) {
				textBoxLowPoint.Enabled = true;
				textBoxHigh.Enabled = true;	
			}else {
				textBoxLowPoint.Enabled = false;
				textBoxHigh.Enabled = false;							
			}
		}

		private void CalibrationSelectModifyPoints_Load(object sender, System.EventArgs e) {
			InitForm();
		}
		/// <summary>
		/// Sensors for which Sensors.IsHCHO_EC is true start with the high point unchecked, while
		/// the low point always starts checked. Filling the text boxes raises TextChanged and sets
		/// _modified, so _modified is reset last; moving that reset earlier would make Next parse
		/// unedited values.
		/// </summary>
		private void InitForm() {
			// Without a Calibration, the form reports the error and cancels itself instead of
			// filling its controls.
			if(_calibration == null) {
				DisplayError("Error processing calibration data.");
				DialogResult  = DialogResult.Cancel;
				return;

			}

			textBoxHigh.Text = _calibration.SetpointHigh.ToString();
			textBoxLowPoint.Text = _calibration.SetpointLow.ToString();

			if(Sensors.IsHCHO_EC(_calibration.Sensor)) {
				checkBoxHighPoint.Checked = false;
			}
			else {
				checkBoxHighPoint.Checked = true;
			}
			checkBoxLowPoint.Checked = true;


			Units units = new Units();
			labelLowUnit.Text = units.LookupUnitName(_calibration.Unit);			
			labelUnitHigh.Text = units.LookupUnitName(_calibration.Unit);
			checkBoxModify.Checked = false;

			SetChecks();
			
			// The VOC help link is shown only for sensors that Sensors.IsPID accepts.
			linkLabelVOCInfo.Visible = Sensors.IsPID(_calibration.Sensor);
			labelInfo.Text = _info;
			_modified = false;
		}

		private void DisplayError(string err) {
			WolfMessageBox.DisplayMessage(this, err, "Calibration", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
		}

		private void textBoxLowPoint_TextChanged(object sender, System.EventArgs e) {
			_modified = true;
		}

		private void textBoxHigh_TextChanged(object sender, System.EventArgs e) {
			_modified = true;		
		}

		/// <summary>
		/// Disabling the timer first makes it fire once per Next click. On failure, the buttons and
		/// info text are restored so the user can retry or go back. On success, DialogResult OK
		/// ends the dialog.
		/// </summary>
		private void timerInitialize_Tick(object sender, System.EventArgs e) {
			timerInitialize.Enabled = false;  //one shot timer
			Parameters pars = new Parameters();
			pars.Add("probeid", _calibration.ProbeID);
			Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "StartCalibration", pars);
			Cursor.Current = Cursors.Default;
			if(response.IsOK) {
				DialogResult  = DialogResult.OK;

			}else {
				DisplayError("Error initializing calibration.");
				buttonNext.Enabled = true;
				buttonBack.Enabled = true;
				labelInfo.Text = _info;
			}

		}

		/// <summary>
		/// Each text box starts caption-bar input when it gains focus and ends it when focus
		/// leaves. The Closing handler also ends input when the form closes.
		/// </summary>
		private void textBoxLowPoint_GotFocus(object sender, System.EventArgs e) {
			_wolfcaptionbar.StartInput();
		}

		private void textBoxLowPoint_LostFocus(object sender, System.EventArgs e) {
			_wolfcaptionbar.EndInput();
		}

		private void textBoxHigh_GotFocus(object sender, System.EventArgs e) {
			_wolfcaptionbar.StartInput();
		}

		private void textBoxHigh_LostFocus(object sender, System.EventArgs e) {
			_wolfcaptionbar.EndInput();
		}


		private void CalibrationSelectModifyPoints_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			_wolfcaptionbar.EndInput();
		}


		private void linkLabel1_Click(object sender, System.EventArgs e) {
			string sg = "The low point value for PID (VOC) sensors needs to reflect the accuracy " +
				"of the reference gas when 'hydrocarbon-free' calibration gas is utilized, as is recommended. " +
				"PrineRex suggests using a small positive offset. For portable gas cylinders, which typically have a <100 ppb certification, " +
				"PrineRex recommends setting the low point to 50 ppb, rather than 0 ppb (alternatively set to 100ppb, to be fully conservative). " +
				"For larger cylinders, which typically have a <10 ppb certification, PrineRex recommends setting the low point to 10ppb. " +
				"Refer to Sensor Tips or contact PrineRex support for more information.";


			WolfMessageBox.DisplayMessage(this, sg, "VOC", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose call, not from a
			// finalizer, before the base form cleans up.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.checkBoxHighPoint = new System.Windows.Forms.CheckBox();
			this.checkBoxModify = new System.Windows.Forms.CheckBox();
			this.textBoxHigh = new System.Windows.Forms.TextBox();
			this.labelUnitHigh = new System.Windows.Forms.Label();
			this.labelLowUnit = new System.Windows.Forms.Label();
			this.textBoxLowPoint = new System.Windows.Forms.TextBox();
			this.checkBoxLowPoint = new System.Windows.Forms.CheckBox();
			this.labelInfo = new System.Windows.Forms.Label();
			this.timerInitialize = new System.Windows.Forms.Timer();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.linkLabelVOCInfo = new System.Windows.Forms.LinkLabel();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonBack
			// 
			this.buttonBack.DialogResult = System.Windows.Forms.DialogResult.No;
			this.buttonBack.Location = new System.Drawing.Point(75, 213);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(64, 39);
			this.buttonBack.TabIndex = 5;
			this.buttonBack.Text = "<< Back";
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(145, 213);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(64, 39);
			this.buttonNext.TabIndex = 4;
			this.buttonNext.Text = "Next >>";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click_1);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(5, 213);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 39);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// checkBoxHighPoint
			// 
			this.checkBoxHighPoint.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.checkBoxHighPoint.Location = new System.Drawing.Point(15, 52);
			this.checkBoxHighPoint.Name = "checkBoxHighPoint";
			this.checkBoxHighPoint.Size = new System.Drawing.Size(124, 20);
			this.checkBoxHighPoint.TabIndex = 6;
			this.checkBoxHighPoint.Text = "Calibrate High Point";
			// 
			// checkBoxModify
			// 
			this.checkBoxModify.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.checkBoxModify.Location = new System.Drawing.Point(15, 189);
			this.checkBoxModify.Name = "checkBoxModify";
			this.checkBoxModify.Size = new System.Drawing.Size(175, 20);
			this.checkBoxModify.TabIndex = 7;
			this.checkBoxModify.Text = "Modify Set Points";
			this.checkBoxModify.CheckStateChanged += new System.EventHandler(this.checkBoxModify_CheckStateChanged);
			// 
			// textBoxHigh
			// 
			this.textBoxHigh.Location = new System.Drawing.Point(69, 73);
			this.textBoxHigh.Name = "textBoxHigh";
			this.textBoxHigh.Size = new System.Drawing.Size(46, 23);
			this.textBoxHigh.TabIndex = 8;
			this.textBoxHigh.TextChanged += new System.EventHandler(this.textBoxHigh_TextChanged);
			this.textBoxHigh.GotFocus += new System.EventHandler(this.textBoxHigh_GotFocus);
			this.textBoxHigh.LostFocus += new System.EventHandler(this.textBoxHigh_LostFocus);
			// 
			// labelUnitHigh
			// 
			this.labelUnitHigh.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelUnitHigh.Location = new System.Drawing.Point(121, 77);
			this.labelUnitHigh.Name = "labelUnitHigh";
			this.labelUnitHigh.Size = new System.Drawing.Size(57, 16);
			this.labelUnitHigh.Text = "unit";
			// 
			// labelLowUnit
			// 
			this.labelLowUnit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelLowUnit.Location = new System.Drawing.Point(121, 28);
			this.labelLowUnit.Name = "labelLowUnit";
			this.labelLowUnit.Size = new System.Drawing.Size(57, 16);
			this.labelLowUnit.Text = "unit";
			// 
			// textBoxLowPoint
			// 
			this.textBoxLowPoint.Location = new System.Drawing.Point(69, 24);
			this.textBoxLowPoint.Name = "textBoxLowPoint";
			this.textBoxLowPoint.Size = new System.Drawing.Size(46, 23);
			this.textBoxLowPoint.TabIndex = 11;
			this.textBoxLowPoint.TextChanged += new System.EventHandler(this.textBoxLowPoint_TextChanged);
			this.textBoxLowPoint.GotFocus += new System.EventHandler(this.textBoxLowPoint_GotFocus);
			this.textBoxLowPoint.LostFocus += new System.EventHandler(this.textBoxLowPoint_LostFocus);
			// 
			// checkBoxLowPoint
			// 
			this.checkBoxLowPoint.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.checkBoxLowPoint.Location = new System.Drawing.Point(15, 3);
			this.checkBoxLowPoint.Name = "checkBoxLowPoint";
			this.checkBoxLowPoint.Size = new System.Drawing.Size(124, 20);
			this.checkBoxLowPoint.TabIndex = 10;
			this.checkBoxLowPoint.Text = "Calibrate Low Point";
			// 
			// labelInfo
			// 
			this.labelInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelInfo.Location = new System.Drawing.Point(6, 120);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(202, 67);
			this.labelInfo.Text = "Info...";
			// 
			// timerInitialize
			// 
			this.timerInitialize.Tick += new System.EventHandler(this.timerInitialize_Tick);
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.linkLabelVOCInfo);
			this.panelWolfDialog.Controls.Add(this.checkBoxLowPoint);
			this.panelWolfDialog.Controls.Add(this.labelInfo);
			this.panelWolfDialog.Controls.Add(this.buttonCancel);
			this.panelWolfDialog.Controls.Add(this.labelLowUnit);
			this.panelWolfDialog.Controls.Add(this.buttonNext);
			this.panelWolfDialog.Controls.Add(this.textBoxLowPoint);
			this.panelWolfDialog.Controls.Add(this.buttonBack);
			this.panelWolfDialog.Controls.Add(this.checkBoxHighPoint);
			this.panelWolfDialog.Controls.Add(this.labelUnitHigh);
			this.panelWolfDialog.Controls.Add(this.checkBoxModify);
			this.panelWolfDialog.Controls.Add(this.textBoxHigh);
			this.panelWolfDialog.Location = new System.Drawing.Point(2, 1);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(211, 255);
			// 
			// linkLabelVOCInfo
			// 
			this.linkLabelVOCInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.linkLabelVOCInfo.Location = new System.Drawing.Point(15, 100);
			this.linkLabelVOCInfo.Name = "linkLabelVOCInfo";
			this.linkLabelVOCInfo.Size = new System.Drawing.Size(175, 16);
			this.linkLabelVOCInfo.TabIndex = 14;
			this.linkLabelVOCInfo.Text = "Special Info for PID Cal";
			this.linkLabelVOCInfo.Click += new System.EventHandler(this.linkLabel1_Click);
			// 
			// CalibrationSelectModifyPoints
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(215, 257);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CalibrationSelectModifyPoints";
			this.Text = "Calibration";
			this.Load += new System.EventHandler(this.CalibrationSelectModifyPoints_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CalibrationSelectModifyPoints_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}


}
