/*
 * A modal dialog that shows the system battery and up to three probe batteries, each as a row with
 * a label, a progress bar and an icon. The constructor stores the action processor, lays out the
 * form, starts a 3-second timer and runs one update at once. Each tick calls UpdateBatteryStatus,
 * which refreshes the processor's Battery object, scales its percent into the bars and picks icons
 * and status text. Unless the platform is WolfPack, it also sends a Probe GetStatus call through
 * the processor and decodes the reply. The dialog ends itself by setting DialogResult: OK from
 * either button or after 91 ticks, and No on a critical battery.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Serialization;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class BatteryStatus : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
		/// <summary>
		/// Supplies both the Battery object and the core processor used for probe calls;
		/// UpdateBatteryStatus reads it on every pass, so it must be set before the constructor's
		/// first update.
		/// </summary>
		private WolfActionProcessor _actionprocessor;
		/// <summary>
		/// These constants are indexes into imageListPowerIcons, so they must match the order in
		/// which InitializeComponent adds its seven images (0 to 6).
		/// </summary>
		const int PowerIcon_AC = 0;
		const int PowerIcon_OK = 1;
		const int PowerIcon_BAD = 2;
		const int PowerIcon_USB = 3;
		const int PowerIcon_FULL = 4;
		const int PowerIcon_UNKNOWN = 5;
		const int PowerIcon_ADVSENSEPOWER = 6;

		private WolfCaptionBar _wolfcaptionbar;
		/// <summary>
		/// Counts timer ticks and is never reset; once it exceeds 90 (the 91st tick, about 273 s at
		/// 3000 ms) the dialog closes itself.
		/// </summary>
		private int _autoclear;
		/// <summary>
		/// Counts consecutive Unknown battery readings; a known state resets it to 0.
		/// </summary>
		private int _badcount;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Timer timerRefresh;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ProgressBar progressBarSystem;
        private System.Windows.Forms.Label labelSystem;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Label labelProbe3;
        private System.Windows.Forms.ProgressBar progressBarProbe3;
        private System.Windows.Forms.Label labelProbe2;
        private System.Windows.Forms.ProgressBar progressBarProbe2;
        private System.Windows.Forms.Label labelProbe1;
        private System.Windows.Forms.ProgressBar progressBarProbe1;
        private System.Windows.Forms.ImageList imageListPowerIcons;
        private TransparentIconHolder transparentIconHolderProbe3;
        private TransparentIconHolder transparentIconHolderProbe2;
        private TransparentIconHolder transparentIconHolderProbe1;
        private TransparentIconHolder transparentIconHolderSystem;
        private System.Windows.Forms.Label labelInfo2;
        private Label labelBatteryChemistry;
        private LinkLabel linkLabelTablet;


		/// <summary>
		/// Write-only; the new processor is used from the next update on.
		/// </summary>
		public WolfActionProcessor WolfActionProcessor
		{
			set{_actionprocessor = value;}
		}

		#region Constructor, Destructor and Initialization

		/// <summary>
		/// Constructor
		/// </summary> 
		public BatteryStatus(WolfActionProcessor ap)
		{


			// Assigned before UpdateBatteryStatus runs below, since that method dereferences it
			// straight away.
			_actionprocessor = ap;

			// Required for Windows Form Designer support
			InitializeComponent();
			SetupWolfDialog();

			// Ticks every 3 s; the direct call below shows values before the first tick.
			timerRefresh.Interval = 3000;
			timerRefresh.Enabled = true;
			UpdateBatteryStatus();

			// Bars run 0 to 1000 and values are percent times 10, so 57% becomes 570.
			this.progressBarSystem.Minimum = 0;
			this.progressBarSystem.Maximum = 1000;
			this.progressBarProbe1.Minimum = 0;
			this.progressBarProbe1.Maximum = 1000;
			this.progressBarProbe2.Minimum = 0;
			this.progressBarProbe2.Maximum = 1000;
			this.progressBarProbe3.Minimum = 0;
			this.progressBarProbe3.Maximum = 1000;
			linkLabelTablet.Visible = true;
            linkLabelTablet.Text = "Tablet Power Info";

			// These two lines overwrite whatever text the update above wrote, so this placeholder
			// stays until the first tick.
			labelInfo.Text = "Getting battery status...";
			labelInfo2.Text = "";

			// Hides all three probe rows, including any the update above had shown; they come back
			// on the next tick.
			ShowProbeBatteryStatus(false,0);
			// Magenta is set as the icon holders' TransparancyColor, and their BackColor is
			// matched to the form's.
			this.transparentIconHolderProbe1.TransparancyColor = Color.FromArgb(255,0,255);
			this.transparentIconHolderProbe2.TransparancyColor = Color.FromArgb(255,0,255);
			this.transparentIconHolderProbe3.TransparancyColor = Color.FromArgb(255,0,255);
			this.transparentIconHolderSystem.TransparancyColor = Color.FromArgb(255,0,255);
			this.transparentIconHolderProbe1.BackColor = this.BackColor;
			this.transparentIconHolderProbe2.BackColor = this.BackColor;
			this.transparentIconHolderProbe3.BackColor = this.BackColor;
			this.transparentIconHolderSystem.BackColor = this.BackColor;
            // Puts the chemistry label 2 px above the bottom of the panel, replacing the position
            // SetupWolfDialog gave it from the button line.
            labelBatteryChemistry.Location = new System.Drawing.Point(2, this.panelWolfDialog.Height - 2 - labelBatteryChemistry.Height);
			// Stops the timer on close so no update runs against a closing form.
			this.Closing += new CancelEventHandler(BatteryStatus_Closing);

		}

		private void BatteryStatus_Closing(object sender, CancelEventArgs e)
		{
			timerRefresh.Enabled = false;
		}

		/// <summary>
		/// count 0 applies show to all three probe rows; 1, 2 or 3 applies it only to that row's
		/// label, bar and icon; any other value changes nothing. Example: (true, 2) shows row two
		/// only.
		/// </summary>
		private void ShowProbeBatteryStatus(bool show, int count)
		{


			if(count==1 || count==0)
				progressBarProbe1.Visible = show;
			if(count==2 || count==0)
				progressBarProbe2.Visible = show;
			if(count==3 || count==0)
				progressBarProbe3.Visible = show;
			if(count==1 || count==0)
				labelProbe1.Visible = show;
			if(count==2 || count==0)
				labelProbe2.Visible = show;
			if(count==3 || count==0)
				labelProbe3.Visible = show;
			if(count==1 || count==0)
				transparentIconHolderProbe1.Visible = show;
			if(count==2 || count==0)
				transparentIconHolderProbe2.Visible = show;
			if(count==3 || count==0)
				transparentIconHolderProbe3.Visible = show;




		}

		/// <summary>
		/// Set up the dialog's visual look and feel. Changes style, adds caption bar, positions buttons.
		/// </summary>
		public void SetupWolfDialog()
		{
			// Set style
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenABit);

			// Set Client Size
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, WolfFormStyles.FormButtonType.Ok);

			// Add CaptionBar (must be done after panel is sized and form is sized or else the caption bar will be sized wrong
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);               // put the cation bar on the form, above the subpanel, add buttons, hook events
			// Any caption button runs the same handler below, which closes with OK.
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked); // hook up for caption bar events
			WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);

			// Position controls
			LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 8, 9);
			// The OK button is registered before CreateLayoutGrid, and the grid is created before
			// any control is placed.
			lg.Buttons.AddButton(this.buttonOK);
			lg.CreateLayoutGrid();

			lg.PositionControl(this.labelInfo, LayoutGrid.RowMode.StartRow);
			// Each battery row is a label of width Three, a bar of width Five and an icon of width
			// One, all on the same grid row.
			lg.PositionControl(this.labelSystem, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			lg.PositionControl(this.progressBarSystem, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five);
            lg.PositionControl(this.transparentIconHolderSystem, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			lg.PositionControl(this.labelProbe1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			lg.PositionControl(this.progressBarProbe1, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five);
			lg.PositionControl(this.transparentIconHolderProbe1, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			lg.PositionControl(this.labelProbe2, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			lg.PositionControl(this.progressBarProbe2, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five);
			lg.PositionControl(this.transparentIconHolderProbe2, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			lg.PositionControl(this.labelProbe3, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			lg.PositionControl(this.progressBarProbe3, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five);
            lg.PositionControl(this.transparentIconHolderProbe3, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
			// The second info line and the link label each take a full row below the probe rows.
			lg.PositionControl(this.labelInfo2, LayoutGrid.RowMode.NewRow);

            lg.PositionControl(this.linkLabelTablet, LayoutGrid.RowMode.NewRow);

            // Placed 2 px above the grid's button line; the constructor moves it again afterwards.
            labelBatteryChemistry.Location = new Point(2, lg.Buttons.ButtonLine - labelBatteryChemistry.Height - 2);
			
		}

		#endregion

		#region eventhandlers

		/// <summary>
		/// The timer is stopped before DialogResult is set, so no further tick can fire once the
		/// form starts closing.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			timerRefresh.Enabled = false;
			this.DialogResult = DialogResult.OK;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			timerRefresh.Enabled = false;
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Refreshes first and then counts the tick, so the closing tick still updates the display.
		/// </summary>
		private void timerRefresh_Tick(object sender, System.EventArgs e)
		{
			UpdateBatteryStatus();
			_autoclear++;
			if(_autoclear > 90)
			{
				timerRefresh.Enabled = false;
				this.DialogResult = DialogResult.OK;
			}
		}

		#endregion

		#region UpdateBatteryStatus

		/// <summary>
		/// Sets the system row from the Battery object, then the probe rows from a Probe GetStatus
		/// reply. Any exception outside the probe loop's own try block lands in the outer catch,
		/// which shows "Error!".
		/// </summary>
		private void UpdateBatteryStatus()
		{
			// System
			try
			{
				// Refreshed first so every property read below comes from the same reading.
				_actionprocessor.Battery.Refresh();
                labelBatteryChemistry.Text = _actionprocessor.Battery.BatteryChemistryABBR;

				string status = "";

				// The first two Unknown readings in a row leave the previous display as it was;
				// only the third hides the bar and shows the message.
				if(_actionprocessor.Battery.BatteryState == Battery.BatteryStates.Unknown)
				{
					_badcount++;
					if(_badcount > 2)
					{
						labelInfo.Text = "Battery status is not available.";
						progressBarSystem.Visible = false;
					}
				}
				else
				{
					_badcount = 0;
					if(_actionprocessor.Battery.BatteryState == Battery.BatteryStates.Critical)
					{
						// Setting DialogResult on a modal form closes it, but the rest of this
						// pass still runs and fills in the display.
						DialogResult = DialogResult.No;
					}
					// A percent above 100 would exceed the bar's Maximum and throw, ending in the
					// outer catch.
					progressBarSystem.Value = 10 * _actionprocessor.Battery.BatteryPercent;
					progressBarSystem.Visible = true;
					progressBarSystem.ForeColor = System.Drawing.Color.YellowGreen;

					// Ok and Medium both show OK. Above BatteryFullPercent, WolfPack shows the AC
					// icon with CHARGING and other platforms show FULL CHARGE.
					if(_actionprocessor.Battery.BatteryState == Battery.BatteryStates.Ok || _actionprocessor.Battery.BatteryState == Battery.BatteryStates.Medium)
					{
						status = "OK";
						transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_OK];
						// If fully charged override and set display to charging and AC power icon
						if(_actionprocessor.Battery.BatteryPercent > Battery.BatteryFullPercent)
						{
							// if wolfpack, use ac power and not full
							if(WolfSensePlatform.IsWolfPack())
							{ 
								transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_AC];
								status = "CHARGING";
							}
							else
							{
								transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_FULL];
								status = "FULL CHARGE";
							}
						}
					}
					// Low and Critical share the bad icon; only the text tells them apart.
					if(_actionprocessor.Battery.BatteryState == Battery.BatteryStates.Low || _actionprocessor.Battery.BatteryState == Battery.BatteryStates.Critical)
					{
						transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_BAD];
						status = "LOW";
						if(_actionprocessor.Battery.BatteryState == Battery.BatteryStates.Critical)
							status = "CRITICAL";
					}
					// Starts as CHARGING with the AC icon. PocketInfo9 and Ultra9 keep that;
					// others above BatteryFullPercent become FULLY CHARGED. The platform checks
					// after that run regardless of percent and, being later, win with AC POWER.
					if(_actionprocessor.Battery.BatteryState == Battery.BatteryStates.Charging)
					{
						status = "CHARGING";
						transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_AC];

						if((WolfSensePlatform.Platform == Platform.PocketInfo9) ||
							(WolfSensePlatform.Platform == Platform.Ultra9) )
						{
							//pocketsense and ultrasense are never battery charging
							status = "CHARGING";
							transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_AC];
						}
						else if(_actionprocessor.Battery.BatteryPercent > Battery.BatteryFullPercent)
						{
							// sense-wand, other sense, or laptop, added check to see if charging and 90% is not charge cycle
							status = "FULLY CHARGED";
							transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_FULL];
						}

						// over ride for devices that don't give the right info
						if(WolfSensePlatform.Platform == Platform.PocketInfo15)
						{
							//trace of pw635 device shows this as false, validated on unit as true
							status = "AC POWER";
							transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_AC];
						}

						if(WolfSensePlatform.Platform == Platform.AtomicHawk ||
							WolfSensePlatform.Platform == Platform.OrangePC ||
							WolfSensePlatform.Platform == Platform.SliceAndDice )
						{
							status = "AC POWER";
							transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_AC];
						}

						if(WolfSensePlatform.Platform == Platform.WolfPack)
						{
							status = "AC POWER";
							transparentIconHolderSystem.Image = imageListPowerIcons.Images[PowerIcon_AC];
						}

						
					}
					// message holds the state text and message2 the voltage, if one is known.
					string message = "";
					string message2 = "";

				
					

					// add voltage
					if(_actionprocessor.Battery.BatteryVoltage > 0)
						message2 = " " + _actionprocessor.Battery.BatteryVoltage.ToString("N2")+"v";

					// WolfPack while charging and PocketInfo15 show no percent; every other
					// platform shows one. Example: 57% in state Ok gives "System = 57% OK".
					if(WolfSensePlatform.IsWolfPack() && _actionprocessor.Battery.BatteryState == Battery.BatteryStates.Charging)
					{
						message = "System = " + status;
					}
					else if(WolfSensePlatform.Platform == Platform.AtomicHawk ||
						WolfSensePlatform.Platform == Platform.OrangePC ||
						WolfSensePlatform.Platform == Platform.SliceAndDice )
					{
						message = "System = " + _actionprocessor.Battery.BatteryPercent.ToString() + "% " + status;
					}					
					else if(WolfSensePlatform.Platform == Platform.PocketInfo15)
					{
						message = "System = " + status;
					}
					else
					{
						message = "System = " + _actionprocessor.Battery.BatteryPercent.ToString() + "% " + status;
					}


					labelInfo.Text = message + message2;
				}
				// Probe(s)
				if(!WolfSensePlatform.IsWolfPack())
				{
					// The request is encoded as a Probe GetStatus function and sent with
					// SafeFunctionCall; a reply that is not OK, or one listing no probes, hides
					// all three rows.
					string command = Function.Encode("Probe","GetStatus",null);
					Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(command);
					if(response.IsOK)
					{
						ProbeStatusDecode probestatus = new ProbeStatusDecode(response.StructuredData);
						if(probestatus.NumProbes > 0)
						{
							try
							{
								// Arrays let slot i address the i-th row's icon, label and bar.
								TransparentIconHolder[] transparentIconHolderProbes = {transparentIconHolderProbe1,transparentIconHolderProbe2,transparentIconHolderProbe3};
								Label[] labelProbes = {labelProbe1,labelProbe2,labelProbe3};
								ProgressBar[] progressBarProbes = {progressBarProbe1,progressBarProbe2,progressBarProbe3};

								bool showgeneratorwarning = false;
								int probecounter = 0;

								// Only three slots exist, so probes beyond the third are ignored.
								// Slots beyond NumProbes are not touched here and keep their
								// visibility from earlier calls.
								for(int i = 0;i<3;i++)
								{
									if(probestatus.NumProbes >= i + 1)
									{
										// Later checks override earlier ones. Starting from OK,
										// above 90% becomes FULL, then power-source checks apply,
										// then a bad battery, then percent 0 or below gives
										// UNKNOWN. Example: a normal probe with status "usb" at 0%
										// ends UNKNOWN.
										int icon = PowerIcon_OK;
										int autopercent = probestatus.Probes[i].batterypercent;
										string autostatus = probestatus.Probes[i].batterystatus;
										if(autopercent > 90)
											icon = PowerIcon_FULL;
										if(WolfSensePlatform.IsAdvancedSense())
										{

											// Matches "extern" anywhere or "usb" only at the
											// start, ignoring case. A powered probe with an id
											// other than 9, 11 or 12 sets the warning.
											if( (autostatus.ToLower().IndexOf("extern") >= 0)  || (autostatus.ToLower().IndexOf("usb") == 0) )
											{
												icon = PowerIcon_ADVSENSEPOWER;
												if((probestatus.Probes[i].id != 9) && (probestatus.Probes[i].id != 12) && (probestatus.Probes[i].id != 11) )
												{
													showgeneratorwarning = true;
												}
											}
										}
										else //normal sense
										{
											// If the status matches both tests, the USB icon wins
											// because it is checked second.
											if(autostatus.ToLower().IndexOf("extern") >= 0)
												icon = PowerIcon_AC;
											if(autostatus.ToLower().IndexOf("usb") == 0)
												icon = PowerIcon_USB;
											labelInfo2.Text = "";
										}

										if(!probestatus.Probes[i].batteryok)
											icon = PowerIcon_BAD;
										if(autopercent <= 0)
											icon = PowerIcon_UNKNOWN;

										// Ids above 8 show the name alone; others show it with the
										// id, e.g. "Name (3)".
										if(probestatus.Probes[i].id > 8)
											labelProbes[i].Text = probestatus.Probes[i].name;
										else
											labelProbes[i].Text = probestatus.Probes[i].name +" (" + probestatus.Probes[i].id.ToString() +")";

										transparentIconHolderProbes[i].Image = imageListPowerIcons.Images[icon];
										// Externally powered probes show an empty bar. A negative
										// percent gives a value below Minimum, which throws and
										// ends in the catch that hides all probe rows.
										if( (icon == PowerIcon_ADVSENSEPOWER) || (icon == PowerIcon_AC) || (icon == PowerIcon_USB) )
											progressBarProbes[i].Value = 0;
										else
											progressBarProbes[i].Value = 10 * autopercent;
										progressBarProbes[i].ForeColor = ProbeIDColors.GetProbeColorByID(probestatus.Probes[i].id);
										// Rows for ids 11 and 9 are shown and then hidden at once;
										// only the other ids count toward probecounter.
										ShowProbeBatteryStatus(true,i+1);
										if( (probestatus.Probes[i].id == 11) || (probestatus.Probes[i].id == 9) )
										{
											ShowProbeBatteryStatus(false,i+1);

										}
										else
										{
											probecounter++;
										}



									}
								}

								// On AdvancedSense the second line says whether any counted probe
								// runs on external power.
								if(WolfSensePlatform.IsAdvancedSense())
								{
									if(showgeneratorwarning)
										labelInfo2.Text = "Probe(s) are powered by the " + WolfSensePlatform.PlatformName;
									else
										labelInfo2.Text = "Probe(s) are using internal batteries."; 
								}

								// Clears the second line when every probe was hidden or skipped.
								if(probecounter == 0)
									labelInfo2.Text = "";



							}
							catch{ShowProbeBatteryStatus(false,0);}

						}
						else
							ShowProbeBatteryStatus(false,0);

					}
					else
						ShowProbeBatteryStatus(false,0);


				
				}
				else
					ShowProbeBatteryStatus(false,0);


            }
			catch
			{
				// Both text lines are set here; bars, icons and rows keep whatever state they had
				// before the exception.
				labelInfo.Text = "Error!";
				labelInfo2.Text = "";
			}
        }

        private void linkLabelTablet_Click(object sender, EventArgs e)
        {

            // A fixed explanatory text, shown on each click of the link label.
            string msg = "If you are powering a Tablet with a PrineRex USB Power adapter and probe attached, please note that your Tablet battery will NOT charge. The battery level will remain at its current level and the unit and probe will utilize AC Power. Tablet battery charging can only take place while the manufacturer’s AC adapter is connected.";

            WolfMessageBox.DisplayMessage(this, msg, "Info", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here; the base class handles
            // the form's controls.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatteryStatus));
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.linkLabelTablet = new System.Windows.Forms.LinkLabel();
            this.labelBatteryChemistry = new System.Windows.Forms.Label();
            this.labelInfo2 = new System.Windows.Forms.Label();
            this.transparentIconHolderProbe3 = new TransparentIconHolder();
            this.transparentIconHolderProbe2 = new TransparentIconHolder();
            this.transparentIconHolderProbe1 = new TransparentIconHolder();
            this.transparentIconHolderSystem = new TransparentIconHolder();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelProbe3 = new System.Windows.Forms.Label();
            this.progressBarProbe3 = new System.Windows.Forms.ProgressBar();
            this.labelProbe2 = new System.Windows.Forms.Label();
            this.progressBarProbe2 = new System.Windows.Forms.ProgressBar();
            this.labelProbe1 = new System.Windows.Forms.Label();
            this.progressBarProbe1 = new System.Windows.Forms.ProgressBar();
            this.labelSystem = new System.Windows.Forms.Label();
            this.progressBarSystem = new System.Windows.Forms.ProgressBar();
            this.buttonOK = new System.Windows.Forms.Button();
            this.timerRefresh = new System.Windows.Forms.Timer();
            this.imageListPowerIcons = new System.Windows.Forms.ImageList();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelTablet);
            this.panelWolfDialog.Controls.Add(this.labelBatteryChemistry);
            this.panelWolfDialog.Controls.Add(this.labelInfo2);
            this.panelWolfDialog.Controls.Add(this.transparentIconHolderProbe3);
            this.panelWolfDialog.Controls.Add(this.transparentIconHolderProbe2);
            this.panelWolfDialog.Controls.Add(this.transparentIconHolderProbe1);
            this.panelWolfDialog.Controls.Add(this.transparentIconHolderSystem);
            this.panelWolfDialog.Controls.Add(this.labelInfo);
            this.panelWolfDialog.Controls.Add(this.labelProbe3);
            this.panelWolfDialog.Controls.Add(this.progressBarProbe3);
            this.panelWolfDialog.Controls.Add(this.labelProbe2);
            this.panelWolfDialog.Controls.Add(this.progressBarProbe2);
            this.panelWolfDialog.Controls.Add(this.labelProbe1);
            this.panelWolfDialog.Controls.Add(this.progressBarProbe1);
            this.panelWolfDialog.Controls.Add(this.labelSystem);
            this.panelWolfDialog.Controls.Add(this.progressBarSystem);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(8, 9);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(224, 264);
            // 
            // linkLabelTablet
            // 
            this.linkLabelTablet.Location = new System.Drawing.Point(8, 208);
            this.linkLabelTablet.Name = "linkLabelTablet";
            this.linkLabelTablet.Size = new System.Drawing.Size(100, 20);
            this.linkLabelTablet.TabIndex = 26;
            this.linkLabelTablet.Text = "linkLabelTablet";
            this.linkLabelTablet.Click += new System.EventHandler(this.linkLabelTablet_Click);
            // 
            // labelBatteryChemistry
            // 
            this.labelBatteryChemistry.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.labelBatteryChemistry.Location = new System.Drawing.Point(6, 231);
            this.labelBatteryChemistry.Name = "labelBatteryChemistry";
            this.labelBatteryChemistry.Size = new System.Drawing.Size(100, 20);
            // 
            // labelInfo2
            // 
            this.labelInfo2.Location = new System.Drawing.Point(6, 166);
            this.labelInfo2.Name = "labelInfo2";
            this.labelInfo2.Size = new System.Drawing.Size(214, 20);
            this.labelInfo2.Text = "label1";
            // 
            // transparentIconHolderProbe3
            // 
            this.transparentIconHolderProbe3.Location = new System.Drawing.Point(191, 114);
            this.transparentIconHolderProbe3.Name = "transparentIconHolderProbe3";
            this.transparentIconHolderProbe3.Size = new System.Drawing.Size(20, 16);
            this.transparentIconHolderProbe3.TabIndex = 16;
            // 
            // transparentIconHolderProbe2
            // 
            this.transparentIconHolderProbe2.Location = new System.Drawing.Point(191, 83);
            this.transparentIconHolderProbe2.Name = "transparentIconHolderProbe2";
            this.transparentIconHolderProbe2.Size = new System.Drawing.Size(20, 16);
            this.transparentIconHolderProbe2.TabIndex = 15;
            // 
            // transparentIconHolderProbe1
            // 
            this.transparentIconHolderProbe1.Location = new System.Drawing.Point(191, 52);
            this.transparentIconHolderProbe1.Name = "transparentIconHolderProbe1";
            this.transparentIconHolderProbe1.Size = new System.Drawing.Size(20, 16);
            this.transparentIconHolderProbe1.TabIndex = 14;
            // 
            // transparentIconHolderSystem
            // 
            this.transparentIconHolderSystem.Location = new System.Drawing.Point(191, 21);
            this.transparentIconHolderSystem.Name = "transparentIconHolderSystem";
            this.transparentIconHolderSystem.Size = new System.Drawing.Size(20, 16);
            this.transparentIconHolderSystem.TabIndex = 13;
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(6, 141);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(214, 20);
            this.labelInfo.Text = "label1";
            // 
            // labelProbe3
            // 
            this.labelProbe3.Location = new System.Drawing.Point(6, 112);
            this.labelProbe3.Name = "labelProbe3";
            this.labelProbe3.Size = new System.Drawing.Size(58, 20);
            this.labelProbe3.Text = "System:";
            // 
            // progressBarProbe3
            // 
            this.progressBarProbe3.Location = new System.Drawing.Point(65, 109);
            this.progressBarProbe3.Name = "progressBarProbe3";
            this.progressBarProbe3.Size = new System.Drawing.Size(117, 25);
            // 
            // labelProbe2
            // 
            this.labelProbe2.Location = new System.Drawing.Point(6, 81);
            this.labelProbe2.Name = "labelProbe2";
            this.labelProbe2.Size = new System.Drawing.Size(58, 20);
            this.labelProbe2.Text = "System:";
            // 
            // progressBarProbe2
            // 
            this.progressBarProbe2.Location = new System.Drawing.Point(65, 78);
            this.progressBarProbe2.Name = "progressBarProbe2";
            this.progressBarProbe2.Size = new System.Drawing.Size(117, 25);
            // 
            // labelProbe1
            // 
            this.labelProbe1.Location = new System.Drawing.Point(6, 50);
            this.labelProbe1.Name = "labelProbe1";
            this.labelProbe1.Size = new System.Drawing.Size(58, 20);
            this.labelProbe1.Text = "System:";
            // 
            // progressBarProbe1
            // 
            this.progressBarProbe1.Location = new System.Drawing.Point(65, 47);
            this.progressBarProbe1.Name = "progressBarProbe1";
            this.progressBarProbe1.Size = new System.Drawing.Size(117, 25);
            // 
            // labelSystem
            // 
            this.labelSystem.Location = new System.Drawing.Point(6, 19);
            this.labelSystem.Name = "labelSystem";
            this.labelSystem.Size = new System.Drawing.Size(58, 20);
            this.labelSystem.Text = "System:";
            // 
            // progressBarSystem
            // 
            this.progressBarSystem.Location = new System.Drawing.Point(65, 16);
            this.progressBarSystem.Name = "progressBarSystem";
            this.progressBarSystem.Size = new System.Drawing.Size(117, 25);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(141, 206);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(70, 46);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // imageListPowerIcons
            // 
            this.imageListPowerIcons.ImageSize = new System.Drawing.Size(20, 16);
            this.imageListPowerIcons.Images.Clear();
            this.imageListPowerIcons.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            this.imageListPowerIcons.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
            this.imageListPowerIcons.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
            this.imageListPowerIcons.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource3"))));
            this.imageListPowerIcons.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource4"))));
            this.imageListPowerIcons.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource5"))));
            this.imageListPowerIcons.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource6"))));
            // 
            // BatteryStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(242, 276);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatteryStatus";
            this.Text = "Battery Status";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
