/*
 * Collects a duct's shape, units, traverse method, sizes, averaging time and number of diameters
 * on a page with Back and Next buttons. The constructor builds the controls, lays them out through
 * SetupWolfDialog, then restores earlier choices from ExperimentRegistry in a fixed order: units,
 * then shape (which rebuilds the method list), then method, then the numeric fields. The radio and
 * combo handlers call SetShape and SetUnit so that labels, visible fields and the method list
 * match the chosen shape and units. Back and Next call Extract, which rebuilds the experiment's
 * setup store and writes the same keys to the registry, then set DialogResult to No or Yes so the
 * caller can tell which way the user went.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Analysis;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Setup page for a duct traverse. Reads the last saved choices from ExperimentRegistry and
	/// writes the new ones back to both the experiment setup data and the registry.
	/// </summary>
	public class DuctCalSetup : System.Windows.Forms.Form, IWolfDialog
	{
		/// <summary>
		/// Supplied by the caller; Extract writes the chosen units and setup values into its Data.
		/// </summary>
		private IExperiment _experiment;
		/// <summary>
		/// Created in SetupWolfDialog; its close button sets the dialog result through the
		/// CaptionButtonClicked handler.
		/// </summary>
		private WolfCaptionBar _wolfcaptionbar;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.RadioButton radioButtonCircular;
		private System.Windows.Forms.RadioButton radioButtonRectangle;
		/// <summary>
		/// Holds the width of a rectangular duct or the diameter of a circular one, depending on
		/// which shape is checked.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label labelUnits;
		private System.Windows.Forms.ComboBox comboBoxUnits;
		private System.Windows.Forms.Label labelMethod;
		private System.Windows.Forms.ComboBox comboBoxMethod;
		private System.Windows.Forms.Label labelUnit2;
		private System.Windows.Forms.Label labelNumber2;
		/// <summary>
		/// Height of a rectangular duct; hidden for a circular duct, where numericUpDown3 shows in
		/// the same place instead.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.Label labelUnit1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelNumber1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericUpDownAverage;
		private System.Windows.Forms.LinkLabel linkLabelHelp;
		/// <summary>
		/// Number of diameters for a circular duct; the designer limits it to 2 through 3.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown3;

		/// <summary>
		/// Order matters here: SetShape refills the method list, so the saved method is applied
		/// only after the shape has been restored.
		/// </summary>
		public DuctCalSetup(IExperiment exp)
		{
			_experiment = exp;

			// The controls must exist before SetupWolfDialog positions them and before any
			// registry value is applied to them.
			InitializeComponent();

			SetupWolfDialog();
			comboBoxMethod.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxUnits.DropDownStyle = ComboBoxStyle.DropDownList;


			// The item order matters: SetUnit and Extract treat index 0 as Imperial and any higher
			// index as Metric.
			comboBoxUnits.Items.Add("Imperial");
			comboBoxUnits.Items.Add("Metric");
		

			// Imperial is the fallback; only a saved value equal to "metric", ignoring case,
			// selects Metric.
			comboBoxUnits.SelectedIndex = 0;
			if(((string)ExperimentRegistry.GetItem("units", "Imperial")).ToLower().CompareTo("metric")==0)
			{
				comboBoxUnits.SelectedIndex = 1;
			}

			// Called directly so the unit labels read "in" or "cm" even if setting SelectedIndex
			// did not raise SelectedIndexChanged.
			SetUnit();


			// Any saved shape other than exactly "rectangular" restores as circular.
			if(((string)ExperimentRegistry.GetItem("duct_shape", "rectangular")).CompareTo("rectangular") == 0)
			{
				radioButtonCircular.Checked = false;
				radioButtonRectangle.Checked = true;
			}
			else
			{
				radioButtonCircular.Checked = true;
				radioButtonRectangle.Checked = false;
			}
			// Setting Checked may already have run SetShape through CheckedChanged, but it is
			// called again so the method list is filled even when no Checked value changed.
			SetShape();

			// Only rectangular ducts offer a second method, so a saved "Log Tchebycheff" is
			// ignored for a circular duct.
			string method = (string) ExperimentRegistry.GetItem("ductcal_method", "Equal Area");
			// SetShape has already selected index 0, so any saved value other than "Log
			// Tchebycheff" leaves the first entry selected.
			if (radioButtonRectangle.Checked && method.CompareTo("Log Tchebycheff")==0)
			{
				comboBoxMethod.SelectedIndex = 1;
			}

			// A failed parse or an out-of-range value throws, and the empty catch leaves that
			// control and every later one at its designer default.
			try
			{
				double v = Parser.AutoSenseDouble((string)ExperimentRegistry.GetItem("ductsize1","0.00"));
				// For example, a saved ductsize2 of 1200 passes this line but throws on the next,
				// because the maximum is 1000; the average and diameter count then keep their
				// designer defaults of 1 and 2.
				numericUpDown1.Value = (decimal)v;
				v = Parser.AutoSenseDouble((string)ExperimentRegistry.GetItem("ductsize2","0.00"));
				numericUpDown2.Value = (decimal)v;

				// The saved averaging time and number of diameters are kept as ints and cast
				// straight back; the sizes are parsed from strings.
				int i = (int) ExperimentRegistry.GetItem("duct_avgfor",10);
				// The default of 10 lies inside the control's range of 1 to 60.
				numericUpDownAverage.Value = (decimal)i;

				// The number of diameters is limited to 2 through 3 by its control, so any other
				// saved value throws here.
				i = (int) ExperimentRegistry.GetItem("numdiams", 3);
				numericUpDown3.Value = (decimal)i;

			}
			catch{}

		}


		/// <summary>
		/// Called once from the constructor; the layout grid's PositionControl calls place controls
		/// row by row in the order they appear here, so reordering them moves the controls.
		/// </summary>
		public  void SetupWolfDialog() // IWolfDialog Interface
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, true);
			WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, true);

			const int colcount = 8;
			const int rowcount = 6;

			// The buttons must be added before CreateLayoutGrid, and controls can only be
			// positioned after it.
			LayoutGrid layoutgrid = new LayoutGrid(this, panelWolfDialog, colcount, rowcount);
			layoutgrid.Buttons.AddButton(linkLabelHelp, 15);
			layoutgrid.Buttons.AddButton(buttonBack);
			layoutgrid.Buttons.AddButton(buttonNext);
			layoutgrid.CreateLayoutGrid();

			layoutgrid.PositionControl(label1, LayoutGrid.RowMode.NewRow);

			layoutgrid.PositionControl(radioButtonRectangle, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Three);
			layoutgrid.PositionControl(radioButtonCircular, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Three);

			layoutgrid.PositionControl(labelUnits, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);
			layoutgrid.PositionControl(comboBoxUnits, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Four, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
			layoutgrid.PositionControl(labelMethod, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);
			layoutgrid.PositionControl(comboBoxMethod, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Four, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
			
			layoutgrid.PositionControl(labelNumber1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);
			layoutgrid.PositionControl(numericUpDown1, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
			layoutgrid.PositionControl(labelUnit1, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);

			layoutgrid.PositionControl(labelNumber2, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);
			layoutgrid.PositionControl(numericUpDown2, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
			layoutgrid.PositionControl(labelUnit2, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);
			// The diameter count sits over the height box in the same row; SetShape shows only one
			// of the two at a time.
			layoutgrid.PositionControl(numericUpDown3, LayoutGrid.RowMode.OverlayRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Leave, 2);

			layoutgrid.PositionControl(label3, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Three);
			layoutgrid.PositionControl(numericUpDownAverage, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
			layoutgrid.PositionControl(label2, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);
		}

		/// <summary>
		/// The caption close button passes its own result through as the dialog result.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			// On a form shown with ShowDialog, setting DialogResult closes the form.
			this.DialogResult = arg.result;
		}

		/// <summary>
		/// Back and Next both save the current choices first, so the values are kept whichever way
		/// the user leaves.
		/// </summary>
		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			Extract();
			// No means Back and Yes means Next, so the caller can tell the two exits apart.
			this.DialogResult = System.Windows.Forms.DialogResult.No;
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			Extract();
			this.DialogResult = System.Windows.Forms.DialogResult.Yes;
		}

		/// <summary>
		/// Switching shape changes both radio buttons, so SetShape can run twice per click; this
		/// does no harm because each run rebuilds everything from the current checked state.
		/// </summary>
		private void radioButtonCircular_CheckedChanged(object sender, System.EventArgs e)
		{
			SetShape();
		}

		private void radioButtonRectangle_CheckedChanged(object sender, System.EventArgs e)
		{
			SetShape();
		}
		private void comboBoxUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetUnit();
		}
		/// <summary>
		/// The method list is cleared and refilled each time, so any earlier method selection
		/// resets to the first entry.
		/// </summary>
		private void SetShape()
		{
			// The circular branch leaves labelNumber2 visible so that it labels the diameter count
			// that replaces the height box.
			if(radioButtonCircular.Checked)
			{
				numericUpDown3.Visible = true;
				numericUpDown2.Visible = false;
				labelUnit2.Visible = false;
				labelNumber1.Text = "Diameter:";
				labelNumber2.Text = "# diams:";
				comboBoxMethod.Items.Clear();
				// A circular duct has only this one method, so Extract always stores "Log Linear"
				// for it.
				comboBoxMethod.Items.Add("Log Linear");
				comboBoxMethod.SelectedIndex = 0;
			}
			// If neither button is checked, no branch runs and the controls keep their current
			// state.
			if(radioButtonRectangle.Checked)
			{
				numericUpDown3.Visible = false;
				numericUpDown2.Visible = true;
				labelUnit2.Visible = true;
				labelNumber2.Visible = true;
				labelNumber1.Text = "Width:";
				labelNumber2.Text = "Height:";
				comboBoxMethod.Items.Clear();
				comboBoxMethod.Items.Add("Equal Area");
				comboBoxMethod.Items.Add("Log Tchebycheff");
				comboBoxMethod.SelectedIndex = 0;
			}

		}

		private void SetUnit()
		{
			// Any index other than 0, including -1 for no selection, shows centimetres.
			if(comboBoxUnits.SelectedIndex == 0)
			{
				labelUnit1.Text = "in";
				labelUnit2.Text = "in";
			}
			else
			{
				labelUnit1.Text = "cm";
				labelUnit2.Text = "cm";
			}
		}

		/// <summary>
		/// The setup store is cleared first, so it holds only the keys added here.
		/// </summary>
		private void Extract()
		{
			// Runs on both Back and Next, so the store is rebuilt from the controls every time the
			// page is left.
			_experiment.Data.SetupData.ClearStore();

			string u = "in";
			string units = "Imperial";

			// The typed Units value is set alongside the string key so that both agree with the
			// combo selection.
			_experiment.Data.Units = ExperimentData.UnitType.Imperial;
			// The units string is the combo item text, which keeps it matching what the
			// constructor compares against "metric".
			if(comboBoxUnits.SelectedIndex >= 1)
			{
				// For example, with Metric selected this gives "Metric", which the constructor
				// later lower-cases to "metric" to restore index 1.
				units = comboBoxUnits.Items[comboBoxUnits.SelectedIndex].ToString();

				u = "cm";
				_experiment.Data.Units = ExperimentData.UnitType.Metric;
			}
			_experiment.Data.SetupData.Add("units", units);
			ExperimentRegistry.WriteItem("units", units);


			string shape = "rectangular";
			// Any state other than circular checked, including neither checked, is saved as
			// "rectangular".
			if(radioButtonCircular.Checked)
			{
				shape = "circular";
			}
			_experiment.Data.SetupData.Add("duct_shape", shape);
			ExperimentRegistry.WriteItem("duct_shape", shape);

			// With no method selected, an empty string is stored.
			string method = "";
			if(comboBoxMethod.SelectedIndex >=0)
			{
				method = comboBoxMethod.Items[comboBoxMethod.SelectedIndex].ToString();
			}
			_experiment.Data.SetupData.Add("ductcal_method", method);
			ExperimentRegistry.WriteItem("ductcal_method", method);
	
			// Both sizes are always stored, even the height of a circular duct, and they use the
			// unit suffix chosen above with 2 decimals.
			_experiment.Data.SetupData.Add("ductsize1", (double)numericUpDown1.Value, u, 2);
			_experiment.Data.SetupData.Add("ductsize2", (double)numericUpDown2.Value, u, 2);
			// The averaging time and diameter count are stored as whole numbers; the average gets
			// a "secs" suffix and the count gets none.
			_experiment.Data.SetupData.Add("duct_avgfor", (int)numericUpDownAverage.Value,"secs");
			_experiment.Data.SetupData.Add("numdiams", (int)numericUpDown3.Value, "");

			// The registry writes use the same keys the constructor reads, so the next time the
			// page opens it starts from these values.
			ExperimentRegistry.WriteItem("ductsize1",(double) numericUpDown1.Value);
			ExperimentRegistry.WriteItem("ductsize2", (double)numericUpDown2.Value);
			ExperimentRegistry.WriteItem("numdiams", (int)numericUpDown3.Value);
			ExperimentRegistry.WriteItem("duct_avgfor", (int)numericUpDownAverage.Value);
		}

		private void linkLabelHelp_Click(object sender, System.EventArgs e)
		{
			// Opens the help topic for this page, with this form as the parent.
			Help.Show("ductcalsetup", this);
		}

		/// <summary>
		/// Disposes the designer container when it has been created, then lets the base form
		/// release the controls.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Sets the control ranges the constructor relies on: sizes 0 to 1000, averaging 1 to 60
		/// seconds and diameters 2 to 3. numericUpDown2 and numericUpDown3 share one position, and
		/// the locations set here are later replaced by the layout grid.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
			this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDownAverage = new System.Windows.Forms.NumericUpDown();
			this.labelUnit2 = new System.Windows.Forms.Label();
			this.labelNumber2 = new System.Windows.Forms.Label();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.labelUnit1 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.labelNumber1 = new System.Windows.Forms.Label();
			this.labelMethod = new System.Windows.Forms.Label();
			this.comboBoxMethod = new System.Windows.Forms.ComboBox();
			this.labelUnits = new System.Windows.Forms.Label();
			this.comboBoxUnits = new System.Windows.Forms.ComboBox();
			this.radioButtonCircular = new System.Windows.Forms.RadioButton();
			this.radioButtonRectangle = new System.Windows.Forms.RadioButton();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.numericUpDown3);
			this.panelWolfDialog.Controls.Add(this.linkLabelHelp);
			this.panelWolfDialog.Controls.Add(this.label2);
			this.panelWolfDialog.Controls.Add(this.label3);
			this.panelWolfDialog.Controls.Add(this.numericUpDownAverage);
			this.panelWolfDialog.Controls.Add(this.labelUnit2);
			this.panelWolfDialog.Controls.Add(this.labelNumber2);
			this.panelWolfDialog.Controls.Add(this.numericUpDown2);
			this.panelWolfDialog.Controls.Add(this.labelUnit1);
			this.panelWolfDialog.Controls.Add(this.label1);
			this.panelWolfDialog.Controls.Add(this.labelNumber1);
			this.panelWolfDialog.Controls.Add(this.labelMethod);
			this.panelWolfDialog.Controls.Add(this.comboBoxMethod);
			this.panelWolfDialog.Controls.Add(this.labelUnits);
			this.panelWolfDialog.Controls.Add(this.comboBoxUnits);
			this.panelWolfDialog.Controls.Add(this.radioButtonCircular);
			this.panelWolfDialog.Controls.Add(this.radioButtonRectangle);
			this.panelWolfDialog.Controls.Add(this.numericUpDown1);
			this.panelWolfDialog.Controls.Add(this.buttonBack);
			this.panelWolfDialog.Controls.Add(this.buttonNext);
			this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(232, 238);
			// 
			// numericUpDown3
			// 
			this.numericUpDown3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.numericUpDown3.Location = new System.Drawing.Point(82, 133);
			this.numericUpDown3.Maximum = new System.Decimal(new int[] {3, 0, 0, 0});
			this.numericUpDown3.Minimum = new System.Decimal(new int[] {2, 0, 0, 0});
			this.numericUpDown3.Name = "numericUpDown3";
			this.numericUpDown3.Size = new System.Drawing.Size(62, 24);
			this.numericUpDown3.TabIndex = 41;
			this.numericUpDown3.Value = new System.Decimal(new int[] {2, 0, 0, 0});
			// 
			// linkLabelHelp
			// 
			this.linkLabelHelp.Location = new System.Drawing.Point(34, 199);
			this.linkLabelHelp.Name = "linkLabelHelp";
			this.linkLabelHelp.Size = new System.Drawing.Size(24, 20);
			this.linkLabelHelp.TabIndex = 31;
			this.linkLabelHelp.Text = "?";
			this.linkLabelHelp.Click += new System.EventHandler(this.linkLabelHelp_Click);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(150, 160);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 20);
			this.label2.Text = "secs";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(13, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 20);
			this.label3.Text = "Average for:";
			// 
			// numericUpDownAverage
			// 
			this.numericUpDownAverage.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.numericUpDownAverage.Location = new System.Drawing.Point(99, 160);
			this.numericUpDownAverage.Maximum = new System.Decimal(new int[] {60, 0, 0, 0});
			this.numericUpDownAverage.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.numericUpDownAverage.Name = "numericUpDownAverage";
			this.numericUpDownAverage.Size = new System.Drawing.Size(45, 24);
			this.numericUpDownAverage.TabIndex = 23;
			this.numericUpDownAverage.Value = new System.Decimal(new int[] {1, 0, 0, 0});
			// 
			// labelUnit2
			// 
			this.labelUnit2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelUnit2.Location = new System.Drawing.Point(150, 133);
			this.labelUnit2.Name = "labelUnit2";
			this.labelUnit2.Size = new System.Drawing.Size(63, 20);
			this.labelUnit2.Text = "units";
			// 
			// labelNumber2
			// 
			this.labelNumber2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelNumber2.Location = new System.Drawing.Point(13, 133);
			this.labelNumber2.Name = "labelNumber2";
			this.labelNumber2.Size = new System.Drawing.Size(63, 20);
			this.labelNumber2.Text = "Height:";
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.numericUpDown2.Location = new System.Drawing.Point(82, 133);
			this.numericUpDown2.Maximum = new System.Decimal(new int[] {1000, 0, 0, 0});
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(62, 24);
			this.numericUpDown2.TabIndex = 18;
			// 
			// labelUnit1
			// 
			this.labelUnit1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelUnit1.Location = new System.Drawing.Point(150, 103);
			this.labelUnit1.Name = "labelUnit1";
			this.labelUnit1.Size = new System.Drawing.Size(63, 20);
			this.labelUnit1.Text = "units";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(3, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(214, 20);
			this.label1.Text = "Duct Shape and Size:";
			// 
			// labelNumber1
			// 
			this.labelNumber1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelNumber1.Location = new System.Drawing.Point(13, 103);
			this.labelNumber1.Name = "labelNumber1";
			this.labelNumber1.Size = new System.Drawing.Size(63, 20);
			this.labelNumber1.Text = "Height:";
			// 
			// labelMethod
			// 
			this.labelMethod.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelMethod.Location = new System.Drawing.Point(13, 72);
			this.labelMethod.Name = "labelMethod";
			this.labelMethod.Size = new System.Drawing.Size(63, 20);
			this.labelMethod.Text = "Method:";
			// 
			// comboBoxMethod
			// 
			this.comboBoxMethod.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.comboBoxMethod.Location = new System.Drawing.Point(99, 73);
			this.comboBoxMethod.Name = "comboBoxMethod";
			this.comboBoxMethod.Size = new System.Drawing.Size(110, 23);
			this.comboBoxMethod.TabIndex = 9;
			// 
			// labelUnits
			// 
			this.labelUnits.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelUnits.Location = new System.Drawing.Point(13, 48);
			this.labelUnits.Name = "labelUnits";
			this.labelUnits.Size = new System.Drawing.Size(63, 20);
			this.labelUnits.Text = "Units:";
			// 
			// comboBoxUnits
			// 
			this.comboBoxUnits.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.comboBoxUnits.Location = new System.Drawing.Point(99, 49);
			this.comboBoxUnits.Name = "comboBoxUnits";
			this.comboBoxUnits.Size = new System.Drawing.Size(110, 23);
			this.comboBoxUnits.TabIndex = 6;
			this.comboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
			// 
			// radioButtonCircular
			// 
			this.radioButtonCircular.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.radioButtonCircular.Location = new System.Drawing.Point(130, 22);
			this.radioButtonCircular.Name = "radioButtonCircular";
			this.radioButtonCircular.Size = new System.Drawing.Size(99, 20);
			this.radioButtonCircular.TabIndex = 5;
			this.radioButtonCircular.Text = "Circular";
			this.radioButtonCircular.CheckedChanged += new System.EventHandler(this.radioButtonCircular_CheckedChanged);
			// 
			// radioButtonRectangle
			// 
			this.radioButtonRectangle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.radioButtonRectangle.Location = new System.Drawing.Point(13, 22);
			this.radioButtonRectangle.Name = "radioButtonRectangle";
			this.radioButtonRectangle.Size = new System.Drawing.Size(111, 20);
			this.radioButtonRectangle.TabIndex = 4;
			this.radioButtonRectangle.Text = "Rectangluar";
			this.radioButtonRectangle.CheckedChanged += new System.EventHandler(this.radioButtonRectangle_CheckedChanged);
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.numericUpDown1.Location = new System.Drawing.Point(82, 103);
			this.numericUpDown1.Maximum = new System.Decimal(new int[] {1000, 0, 0, 0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(62, 24);
			this.numericUpDown1.TabIndex = 3;
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(73, 199);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(75, 33);
			this.buttonBack.TabIndex = 2;
			this.buttonBack.Text = "Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(154, 199);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(75, 33);
			this.buttonNext.TabIndex = 1;
			this.buttonNext.Text = "Next";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// DuctCalSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(245, 245);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DuctCalSetup";
			this.Text = "Duct Cal";
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
