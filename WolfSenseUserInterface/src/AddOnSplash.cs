/*
 * Shows an introductory splash for one add-on experiment type and lets the user start it. The
 * constructor stores the experiment type and action processor, builds and lays out the controls,
 * and checks the license; an unlicensed type hides the GO button and shows a license note. For
 * Vent, Pressure and Sample, three radio buttons choose a VentCal method; each choice sets the
 * workflow command and is saved under "vcmode". Duct and HoodCal show only an image and a
 * description. GO either closes with OK or runs the chosen workflow through the action processor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for AddOnSplash.
	/// </summary>
	public class AddOnSplash : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
		/// <summary>
		/// Set by the constructor before anything else, because the licensing check and GO both use
		/// it.
		/// </summary>
		private WolfActionProcessor _actionprocessor;
		private WolfCaptionBar _wolfcaptionbar;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.RadioButton radioButtonAR;
		private System.Windows.Forms.RadioButton radioButtonTD;
		private System.Windows.Forms.Button buttonGO;
		private com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay multiPlatformTextDisplayDescript;
        public ExperimentTypes _experiment = ExperimentTypes.Viewer;// this is for HOOD = 4 or ductCal=3 if 0,1,2 is vent!
		private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Workflow command name set by the radio handlers; it stays empty until a VentCal method
        /// is chosen.
        /// </summary>
        private string _command = "";
		private MultiPlatformTextDisplay multiPlatformTextDisplayLicense;
		private Container components = null;

		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_actionprocessor = value;
			}
		}
		public AddOnSplash(WolfActionProcessor ap,ExperimentTypes etype)
		{
			// These two are stored before InitializeComponent, since the rest of the constructor
			// reads both.
			_experiment = etype;
			_actionprocessor = ap;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SetupWolfDialog();
            // Replaces the designer's "VentCal" title with the name for the actual experiment
            // type.
            Text = ExperimentNames.GetName(etype);
			multiPlatformTextDisplayLicense.Visible = false;
			multiPlatformTextDisplayLicense.BackColor = Color.White;
			multiPlatformTextDisplayDescript.BackColor = Color.White;

			multiPlatformTextDisplayDescript.FontSize = FontManager.FontSize.Small;
			multiPlatformTextDisplayLicense.FontSize = FontManager.FontSize.XSmall;
			// The Pro platform gets fixed sizes, and the license note moves up to y=234 after the
			// grid layout has placed it.
			if(WolfSensePlatform.Platform == Platform.WolfSensePro)
			{
				multiPlatformTextDisplayDescript.Size = new Size(222,60);
				multiPlatformTextDisplayLicense.Size = new Size(222,55);
				multiPlatformTextDisplayLicense.Location = new Point(5,234);
			}
			// When the type is unlicensed, GO is hidden, so the dialog can only be closed from the
			// caption bar.
			if(!_actionprocessor.CheckLicensing(etype))
			{
				string name = ExperimentNames.GetName(etype);
				buttonGO.Visible = false;
				multiPlatformTextDisplayLicense.Text = name+" is a licensed product. Please contact sales@vendor.example for information on purchasing "+name+".";
				multiPlatformTextDisplayLicense.Visible = true;
			}
			if(etype == ExperimentTypes.Vent || etype == ExperimentTypes.Pressure  || etype == ExperimentTypes.Sample)
			{
				// Reads the saved method, defaulting to 0. Checking a radio button raises its
				// CheckedChanged handler, which fills _command and the description. A stored value
				// outside 0–2 checks no button, so _command stays empty.
				int _vertstate=(int)new WolfRegistry("Analysis").GetRegistryItem("vcmode",0);
				pictureBox1.Image = imageList1.Images[0];
				if(_vertstate==0) radioButtonTD.Checked = true;
				if(_vertstate==1) radioButtonAR.Checked = true;
				if(_vertstate==2) radioButton2.Checked = true;
				panelWolfDialog.BackColor = Color.White;
				BackColor = Color.White;
			}
			else
			{
				// Types other than Duct and HoodCal reach this branch too; they get no image and
				// no description.
				radioButtonTD.Visible = false;
				radioButtonAR.Visible = false;
				radioButton2.Visible = false;
				if(etype == ExperimentTypes.Duct)
				{
					pictureBox1.Image = imageList1.Images[1];
					multiPlatformTextDisplayDescript.Text = "The DuctCal Test calculates Air Volume Flow by traversing Circular or Rectangular ducts using the Equal Area, Log T-chebycheff or Log Linear methods.";
				}
				if(etype == ExperimentTypes.HoodCal)
				{
					pictureBox1.Image = imageList1.Images[2];
					multiPlatformTextDisplayDescript.Text = "The HoodCal Face Velocity Test calculates the min, max and average velocity of a lab hood.";
				}
			}
		
			// Moves GO 2 pixels down from where the layout grid put it.
			buttonGO.Location = new Point(buttonGO.Location.X,buttonGO.Location.Y + 2);
		}

		/// <summary>
		/// Layout order matters: style, laptop expansion and working size are applied before the
		/// caption bar and grid use the panel's size. Controls are then placed row by row: the
		/// picture is three rows high, each radio button gets its own row, the description four
		/// rows and the license note two.
		/// </summary>
		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this,WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog,3);
			_wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog,false,WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			LayoutGrid grid = new LayoutGrid(this,panelWolfDialog,11,7);
			grid.Buttons.AddButton(buttonGO);
			grid.CreateLayoutGrid();
			grid.PositionControl(pictureBox1,LayoutGrid.RowMode.StartRow,LayoutGrid.WidthMode.Leave,LayoutGrid.HeightMode.Triple,LayoutGrid.FontSizeMode.Normal,LayoutGrid.VertCenterMode.Center,LayoutGrid.HorizCenterMode.Center);
			grid.PositionControl(radioButtonTD,LayoutGrid.RowMode.NewRow);
			grid.PositionControl(radioButtonAR,LayoutGrid.RowMode.NewRow);
			grid.PositionControl(radioButton2,LayoutGrid.RowMode.NewRow);
			grid.PositionControl(multiPlatformTextDisplayDescript,LayoutGrid.RowMode.NewRow,LayoutGrid.WidthMode.Fill,LayoutGrid.HeightMode.Quadruple,LayoutGrid.FontSizeMode.Normal);
			grid.PositionControl(multiPlatformTextDisplayLicense,LayoutGrid.RowMode.NewRow,LayoutGrid.WidthMode.Fill,LayoutGrid.HeightMode.Double,LayoutGrid.FontSizeMode.Normal);
		}

		/// <summary>
		/// The caption bar's Close button closes the dialog with whatever result the bar reports.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			DialogResult = arg.result;
		}

		/// <summary>
		/// Duct and HoodCal close with OK and run nothing; the caller acts on the result. The
		/// Vent-type types run their chosen workflow and then close. With no method chosen, the
		/// dialog stays open and shows a prompt instead.
		/// </summary>
		private void buttonGO_Click(object sender, System.EventArgs e)
		{
			if(_experiment == ExperimentTypes.HoodCal)
			{
				DialogResult =  DialogResult.OK;
				return;
			}
			if(_experiment == ExperimentTypes.Duct)
			{
				DialogResult =  DialogResult.OK;
				return;
			}
			if(_command.Length > 0)
			{
				_actionprocessor.Execute("workflow",_command,null,null);
				DialogResult =  DialogResult.OK;
			}
			else
				multiPlatformTextDisplayDescript.Text = "Please choose a VentCal method.";
		}

		/// <summary>
		/// Choosing Tracer Decay stores "ventcaltd" and writes vcmode 0, so the next splash for a
		/// Vent-type experiment opens with this method selected.
		/// </summary>
		private void radioButtonTD_CheckedChanged(object sender, System.EventArgs e)
		{
			_command = "ventcaltd";
			multiPlatformTextDisplayDescript.Text = "The VentCal Tracer Decay test uses CO2 as a tracer gas to determine the rate of ventilation in a zone. CO2 is injected into the zone and the rate of decay is measured.";
			new WolfRegistry("Analysis").WriteRegistryItem("vcmode",0);
		}

		/// <summary>
		/// Air Ratio maps to "ventcalar" and vcmode 1.
		/// </summary>
		private void radioButtonAR_CheckedChanged(object sender, System.EventArgs e)
		{
			_command = "ventcalar";
			multiPlatformTextDisplayDescript.Text = "The Air Ratio test calculates % of Outdoor Air (%OA) by measuring the balance of CO2 concentration between outside air and indoor air.";
			new WolfRegistry("Analysis").WriteRegistryItem("vcmode",1);
		}

		/// <summary>
		/// Equilibrium maps to "ventcaleq" and vcmode 2.
		/// </summary>
		private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			_command = "ventcaleq";
			multiPlatformTextDisplayDescript.Text = "The Equilibrium Tracer test calculates Air Changes per hour by analyzing the equalized CO2 concentration of indoor air and comparing it to the concentration of outside air.";
			new WolfRegistry("Analysis").WriteRegistryItem("vcmode",2);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// The images are added in the order the constructor indexes them: 0 for the Vent-type
		/// experiments, 1 for Duct, 2 for HoodCal.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddOnSplash));
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.multiPlatformTextDisplayDescript = new com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButtonAR = new System.Windows.Forms.RadioButton();
			this.radioButtonTD = new System.Windows.Forms.RadioButton();
			this.buttonGO = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.multiPlatformTextDisplayLicense = new com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.BackColor = System.Drawing.Color.White;
			this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplayDescript);
			this.panelWolfDialog.Controls.Add(this.radioButton2);
			this.panelWolfDialog.Controls.Add(this.radioButtonAR);
			this.panelWolfDialog.Controls.Add(this.radioButtonTD);
			this.panelWolfDialog.Controls.Add(this.buttonGO);
			this.panelWolfDialog.Controls.Add(this.pictureBox1);
			this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplayLicense);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(232, 289);
			// 
			// multiPlatformTextDisplayDescript
			// 
			this.multiPlatformTextDisplayDescript.Location = new System.Drawing.Point(5, 166);
			this.multiPlatformTextDisplayDescript.Name = "multiPlatformTextDisplayDescript";
			this.multiPlatformTextDisplayDescript.Size = new System.Drawing.Size(222, 70);
			this.multiPlatformTextDisplayDescript.TabIndex = 13;
			// 
			// radioButton2
			// 
			this.radioButton2.Location = new System.Drawing.Point(14, 140);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(165, 20);
			this.radioButton2.TabIndex = 12;
			this.radioButton2.Text = "Equilibrium";
			this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// radioButtonAR
			// 
			this.radioButtonAR.Location = new System.Drawing.Point(14, 115);
			this.radioButtonAR.Name = "radioButtonAR";
			this.radioButtonAR.Size = new System.Drawing.Size(165, 20);
			this.radioButtonAR.TabIndex = 11;
			this.radioButtonAR.Text = "Air Ratio";
			this.radioButtonAR.CheckedChanged += new System.EventHandler(this.radioButtonAR_CheckedChanged);
			// 
			// radioButtonTD
			// 
			this.radioButtonTD.Location = new System.Drawing.Point(14, 90);
			this.radioButtonTD.Name = "radioButtonTD";
			this.radioButtonTD.Size = new System.Drawing.Size(165, 20);
			this.radioButtonTD.TabIndex = 10;
			this.radioButtonTD.Text = "Tracer Decay";
			this.radioButtonTD.CheckedChanged += new System.EventHandler(this.radioButtonTD_CheckedChanged);
			// 
			// buttonGO
			// 
			this.buttonGO.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.buttonGO.Location = new System.Drawing.Point(156, 253);
			this.buttonGO.Name = "buttonGO";
			this.buttonGO.Size = new System.Drawing.Size(67, 31);
			this.buttonGO.TabIndex = 9;
			this.buttonGO.Text = "Analyze";
			this.buttonGO.Click += new System.EventHandler(this.buttonGO_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(3, 3);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(226, 81);
			// 
			// multiPlatformTextDisplayLicense
			// 
			this.multiPlatformTextDisplayLicense.Location = new System.Drawing.Point(5, 240);
			this.multiPlatformTextDisplayLicense.Name = "multiPlatformTextDisplayLicense";
			this.multiPlatformTextDisplayLicense.Size = new System.Drawing.Size(222, 43);
			this.multiPlatformTextDisplayLicense.TabIndex = 14;
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(233, 83);
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
			this.imageList1.Images.Add((System.Drawing.Image)resources.GetObject("resource1"));
			this.imageList1.Images.Add((System.Drawing.Image)resources.GetObject("resource2"));
			// 
			// AddOnSplash
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(238, 295);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VentSplash";
			this.Text = "VentCal";
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
