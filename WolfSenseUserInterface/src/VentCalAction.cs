/*
 * Runs a step-by-step ventilation calibration dialog driven by the child elements of the
 * experiment's data-collection XML. ParseXML turns each child into an action entry. A one-second
 * timer then calls ProcessCurrentAction, which hands the entry at _actioncursor to a handler such
 * as Ramp, Equalize or StartLog. Each handler does its setup once, when _actioncursor differs from
 * _lastactioncursor, and on later ticks polls the probe through the core processor to decide
 * whether Next may be pressed or to advance the cursor itself. Back and Next only move the cursor
 * and the next tick does the work; moving past the last entry closes the form with OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using com.PrineRex.Utilities;
using com.PrineRex.Analysis;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{
	public partial class VentCalAction : System.Windows.Forms.Form, IActionDialog, IWolfDialog, IResizableDialog
	{
		#region Private class: VCAction
		/// <summary>
		/// Pairs an XML child element with the action kind chosen for it in ParseXML.
		/// </summary>
		private struct VCAction
		{
			public VCActions action;
			public XmlNode xmlnode;
		}
		
		/// <summary>
		/// Holds boxed VCAction values in document order; _actioncursor indexes into it.
		/// </summary>
		private ArrayList _actions = new ArrayList();
		/// <summary>
		/// Parameter is 0, which is the value every new VCAction starts with before ParseXML
		/// matches a name.
		/// </summary>
		private enum VCActions {Parameter = 0, Instruction = 1, Ramp = 2, CO2Requirement = 3, Equalize = 4, StartLog = 5, StopLog = 6, Decrease = 7};

		private IExperiment _experiment = null;
		private bool _issimulated = false;
		private int _sensorcode = -1;
		private int _unitcode = -1;
		private string _sensor = "";
		private string _unit = "";
		private string _expname = "";
		/// <summary>
		/// Index whose setup has already run; each handler compares it with _actioncursor so its
		/// setup runs once per arrival at an entry, and starting at -1 lets entry 0 get its setup.
		/// </summary>
		private int _lastactioncursor = -1;
		/// <summary>
		/// MaxValue here and -MaxValue below mark values not yet read; once read through
		/// ExtractDouble, a failed value becomes Double.MinValue instead.
		/// </summary>
		private double _target = Double.MaxValue;
		private double _warninglevel = Double.MaxValue;
		private double _endlogtarget = Double.MaxValue;
		private double _tolppm = -Double.MaxValue;
		private double _duration_min = -Double.MaxValue;

		/// <summary>
		/// Timestamps and readings kept in step by index for the Equalize and Decrease windows;
		/// each setup clears both lists together.
		/// </summary>
		private ArrayList _times  = new ArrayList();
		private ArrayList _values = new ArrayList();
		/// <summary>
		/// Tick counter and limit that thin out probe reads: a read happens only when the
		/// incremented counter passes _skipmax.
		/// </summary>
		private int _skiptimer = -1;
		private int _skipmax = -1;

		private WolfActionProcessor _actionprocessor;

		private WolfCaptionBar _wolfcaptionbar = null;

		private string _warnmsg = "";
		private string _prewarnmsg = "";
		private string _endmessage = "";
		private string _targetreachedmessage = "";

		/// <summary>
		/// Index into _actions of the entry the timer processes; Back, Next and the Equalize,
		/// Decrease, StartLog and StopLog handlers change it.
		/// </summary>
		private int _actioncursor = 0;
		/// <summary>
		/// Simulated CO2 reading used instead of the probe value when _issimulated is set; Ramp
		/// raises it, Decrease and StopLog lower it, and Equalize moves it up or down by up to 5.
		/// </summary>
		private double _simco2 = 800;
		private Random _random = new Random();
		private int _interval_secs = 0;

		/// <summary>
		/// Room size read from setup data by CO2requirement and combined by GetVolume.
		/// </summary>
		private double _room_length = 0;
		private double _room_height = 0;
		private double _room_width = 0;
		private double _room_volume = 0;
		
		/// <summary>
		/// Location name passed to the logger by StartLog and exposed through LoggedData.
		/// </summary>
		private string _loggeddata = "";

		#endregion Private class

		#region Construction and Property: VentCalAction

		/// <summary>
		/// Keeps the experiment and action processor, builds the controls and layout, reads the
		/// action list and starts the timer that drives every action.
		/// </summary>
		public VentCalAction(IExperiment experiment, WolfActionProcessor ap)
		{
			_experiment = experiment;
			_actionprocessor = ap;
			_issimulated = _actionprocessor.ProbeSimulation;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SetupWolfDialog();

			// Cleared before ParseXML, so an error message written during parsing stays visible.
			labelError.Text = "";

			this.Resize += new EventHandler(VentCalAction_Resize);

			ParseXML();

			// Both buttons stay off until the first entry's handler enables them on the first
			// tick.
			buttonBack.Enabled = false;
			buttonNext.Enabled = false;

			// Starts the processing loop; the designer sets the timer interval to 1000 ms.
			timerProcess.Enabled = true;
			multiPlatformTextDisplayMiddle.FontSize = FontManager.FontSize.XLarge;

			transparentIconHolder1.Visible = false;
		}

		/// <summary>
		/// Builds _actions from every child node of the root in order, and reads the root's name
		/// attribute into _expname, which is empty if the attribute is missing. Names are matched
		/// case-insensitively. A child matching none of the names, including a comment or text
		/// node, keeps the default Parameter kind. An exception stops the loop, keeps the entries
		/// added so far and shows an error line.
		/// </summary>
		private void ParseXML()
		{
			try 
			{
				XmlDocument xml = _experiment.GetDataCollectionXML;

				try 
				{
					this._expname = xml.DocumentElement.Attributes["name"].Value.ToString();
				}
				catch {_expname = "";}
			
				foreach(XmlNode child in xml.DocumentElement.ChildNodes)
				{
					VCAction action = new VCAction();
					action.xmlnode = child;

					if (child.Name.ToLower().CompareTo("instructions") == 0)
						action.action = VCActions.Instruction;
					if (child.Name.ToLower().CompareTo("ramp") == 0)
						action.action = VCActions.Ramp;
					if (child.Name.ToLower().CompareTo("parameter") == 0)
						action.action = VCActions.Parameter;
					if (child.Name.ToLower().CompareTo("equalize") == 0)
						action.action = VCActions.Equalize;
					if (child.Name.ToLower().CompareTo("decrease") == 0)
						action.action = VCActions.Decrease;
					if (child.Name.ToLower().CompareTo("startlog") == 0)
						action.action = VCActions.StartLog;
					if (child.Name.ToLower().CompareTo("stoplog") == 0)
						action.action = VCActions.StopLog;
					if (child.Name.ToLower().CompareTo("co2requirement") == 0)
						action.action = VCActions.CO2Requirement;

					_actions.Add(action);
				}
			}
			catch (Exception)
			{
				labelError.Text = "Error parsing instructions.";
			}
		}

		/// <summary>
		/// Returns the attribute text with the two-character sequences \r and \n turned into real
		/// line breaks, so the XML can carry multi-line messages. A missing attribute or any
		/// exception gives an empty string.
		/// </summary>
		private string ExtractInfo(XmlNode node, string attr)
		{
			try 
			{
				if (node.Attributes[attr] == null)
					return "";
					
				return node.Attributes[attr].Value.ToString().Replace(@"\r", "\r").Replace(@"\n", "\n");
			}
			catch 
			{
				return "";
			}
		}
		
		/// <summary>
		/// Applies a free-form decoration string to a text display: "color=" followed by six hex
		/// digits sets RRGGBB, and the words bold, large and small choose the font. For example
		/// "color=FF0000 bold large" gives red, bold, Large text. Each call resets the color to
		/// black and the font to regular first, so a missing attribute clears earlier decoration.
		/// </summary>
		private void ExtractDecoration(XmlNode node, string attr, ref MultiPlatformTextDisplay textdisplay)
		{
			try
			{
				string decoration = "";
				if (node.Attributes[attr] != null)
					decoration = node.Attributes[attr].Value.ToString();

				// Get color
				Color color = Color.Black;
				int colorat = decoration.ToLower().IndexOf("color="); 
				if (colorat >= 0)
				{
					try
					{
						// Takes exactly six characters after "color="; too few characters or
						// non-hex digits throw, and the color stays black.
						string cstr = decoration.Substring(colorat + 6, 6);
						int r = int.Parse(cstr.Substring(0,2), System.Globalization.NumberStyles.AllowHexSpecifier);
						int g = int.Parse(cstr.Substring(2,2), System.Globalization.NumberStyles.AllowHexSpecifier);
						int b = int.Parse(cstr.Substring(4,2), System.Globalization.NumberStyles.AllowHexSpecifier);
						color = Color.FromArgb(r, g, b);
					}
					catch{} //ignore extract problems
				}
				textdisplay.TextColor = color;
							

				// Get other (events are potentially overlapping, so order of execution important)
				bool bold = false;
				if (decoration.ToLower().IndexOf("bold") >= 0)
					bold = true;

				FontManager.FontSize fsize = FontManager.FontSize.Regular;
				// small is checked after large, so a string containing both gives Small.
				if (decoration.ToLower().IndexOf("large") >= 0)
					fsize = FontManager.FontSize.Large;
				if (decoration.ToLower().IndexOf("small") >= 0)
					fsize = FontManager.FontSize.Small;
								
				if (bold) 
					textdisplay.Font = FontManager.GetBoldFont(fsize);
				else
					textdisplay.Font = FontManager.GetFont(fsize);
			}
			catch
			{
			} //Ignore
		}

		private double ExtractDouble(XmlNode node, string attr, IExperiment exp)
		{
			try 
			{
				ArrayList probs = new ArrayList();
				string valstr = node.Attributes[attr].Value.ToString();
				if (valstr.IndexOf('@') == 0)
				{
					double val = exp.Data.SetupData.GetDouble(valstr.Substring(1), ref probs);
					if (probs.Count == 0)
						return val;
				}
				else
				{
					return Parser.AutoSenseDouble(valstr);
				}
			}
			catch {}
			return Double.MinValue;
		}

		private void VentCalAction_Resize(object sender, EventArgs e)
		{
			LayoutSize(this.Size);
		}

		public WolfActionProcessor WolfActionProcessor
		{
			set{_actionprocessor = value;}
		}

		/// <summary>
		/// Resets all three displays before the cursor moves, so the next handler's setup starts
		/// from black, left-aligned, empty text. It also stops any running log, so leaving a
		/// logging step with Back or Next ends the log.
		/// </summary>
		private void UserClickedButton()
		{
			multiPlatformTextDisplayBottom.TextColor = Color.Black;
			multiPlatformTextDisplayTop.TextColor = Color.Black;
			multiPlatformTextDisplayMiddle.TextColor = Color.Black;
			multiPlatformTextDisplayMiddle.Center = false;

			multiPlatformTextDisplayTop.Text = "";
			multiPlatformTextDisplayBottom.Text = "";
			multiPlatformTextDisplayMiddle.Text = "";

			CheckAndStopLog();
		}
	
		#endregion Construction and Property: VentCalAction
		
		#region Event Handlers

		private void buttonQuit_Click(object sender, System.EventArgs e)
		{
			DoQuit();
		}

		/// <summary>
		/// Asks for confirmation. On Yes it stops a running log, sets DialogResult to Cancel (which
		/// closes the modal form) and returns true.
		/// </summary>
		private bool DoQuit()
		{
			if (DialogResult.Yes == WolfMessageBox.DisplayMessage(this, "Are you sure you want to cancel the test?", "Cancel", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
			{
				CheckAndStopLog();
				DialogResult = DialogResult.Cancel;
				return true;
			}
			return false;
		}

		private void buttonBack_Click_1(object sender, System.EventArgs e)
		{
			UserClickedButton();

			// Only moves the cursor and the next timer tick runs the entry; going below 0 makes
			// ProcessCurrentAction ask whether to quit.
			_actioncursor--;
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			UserClickedButton();

			// Moving past the last entry lets the next tick close the form with OK.
			_actioncursor++;
		}

		private void timerProcess_Tick(object sender, System.EventArgs e)
		{
			// The timer is off while the action runs, so a tick cannot re-enter during a modal
			// message box or a probe call. It stays off for good when ProcessCurrentAction returns
			// false because the form is closing.
			timerProcess.Enabled = false;
			if (!ProcessCurrentAction())
				return;

			timerProcess.Enabled = true;
		}

		public void LayoutSize(Size sz)
		{
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 2);//set layout dimensions for draw or resize
		}

		/// <summary>
		/// Applies the shared form style and adds the caption bar, whose close button goes through
		/// DoQuit. Then places the three buttons and the top, middle and bottom text displays on a
		/// layout grid.
		/// </summary>
		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);//set layout dimensions for draw or resize
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			
			LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 8, 4);
			lg.Buttons.AddButton(buttonQuit);
			lg.Buttons.AddButton(buttonBack);
			lg.Buttons.AddButton(buttonNext);
			lg.CreateLayoutGrid();
			lg.PositionControl(multiPlatformTextDisplayTop, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal);
			lg.PositionControl(multiPlatformTextDisplayMiddle, LayoutGrid.RowMode.NewRowPlusHalf, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Left);
			lg.PositionControl(multiPlatformTextDisplayBottom, LayoutGrid.RowMode.NewRowPlusHalf, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.Normal);
			WolfFormStyles.SetButtonText(buttonQuit, WolfFormStyles.ButtonText.Cancel, false);
			WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, false);
			WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, false);
		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			DoQuit();
		}
		
		#endregion Event Handlers

		#region Private Methods
		
		/// <summary>
		/// Sends the entry at _actioncursor to its handler and returns true to keep the timer
		/// running. A cursor below 0 is reset to 0 and the user is asked to quit; on No, entry 0
		/// runs as usual. A cursor at or past the end stops any log, sets DialogResult to OK and
		/// returns false.
		/// </summary>
		private bool ProcessCurrentAction()
		{
			if (_actioncursor < 0)
			{
				_actioncursor = 0;
				if (this.DoQuit())
					return false;
			}

			if (_actioncursor >= _actions.Count)
			{
				CheckAndStopLog();
				this.DialogResult = DialogResult.OK;
				return false;
			}

			VCAction vca = (VCAction) _actions[_actioncursor];
			
			if (vca.action == VCActions.Instruction)
				GiveInstructions(vca.xmlnode);
				
			if (vca.action == VCActions.Ramp)
				Ramp(vca.xmlnode);

			if (vca.action == VCActions.CO2Requirement)
				CO2requirement(vca.xmlnode);

			if (vca.action == VCActions.Decrease)
				Decrease(vca.xmlnode);
								
			if (vca.action == VCActions.Parameter)
				Parameter(vca.xmlnode);
			
			if (vca.action == VCActions.StartLog)
				StartLog(vca.xmlnode);
			
			if (vca.action == VCActions.StopLog)
				StopLog(vca.xmlnode);
			
			if (vca.action == VCActions.Equalize)
				Equalize(vca.xmlnode);

			return true;
		}

		/// <summary>
		/// Shows the top and bottom messages once per arrival and enables both buttons; later ticks
		/// change nothing.
		/// </summary>
		private void GiveInstructions(XmlNode node)
		{
			if (_lastactioncursor != _actioncursor)
			{
				string topmsg = ExtractInfo(node, "topmessage");
				string botmsg = ExtractInfo(node, "bottommessage");

				this.multiPlatformTextDisplayTop.Text = topmsg;
				this.multiPlatformTextDisplayBottom.Text = botmsg;
				this.multiPlatformTextDisplayMiddle.Text = "";

				ExtractDecoration(node, "topmessagedecoration", ref multiPlatformTextDisplayTop);
				ExtractDecoration(node, "bottommessagedecoration", ref multiPlatformTextDisplayBottom);

				this._lastactioncursor = this._actioncursor;

				buttonBack.Enabled = true;
				buttonNext.Enabled = true;
			}
		}
		
		/// <summary>
		/// Chooses the sensor and unit that Ramp, Equalize, Decrease and StopLog later read, so a
		/// Parameter entry must come before them or those reads use code -1. Unlike the setup
		/// block, the lookup and probe query run on every tick. Next is enabled only while the
		/// probe answers and reports ready.
		/// </summary>
		private void Parameter(XmlNode node)
		{
			if (_lastactioncursor != _actioncursor)
			{
				this.multiPlatformTextDisplayMiddle.Text = "";

				string topmsg = ExtractInfo(node, "topmessage");
				this.multiPlatformTextDisplayTop.Text = topmsg;

				string botmsg = ExtractInfo(node, "bottommessage");
				this.multiPlatformTextDisplayBottom.Text = botmsg;

				ExtractDecoration(node, "topmessagedecoration", ref multiPlatformTextDisplayTop);
				ExtractDecoration(node, "bottommessagedecoration", ref multiPlatformTextDisplayBottom);
				ExtractDecoration(node, "readingdecoration", ref multiPlatformTextDisplayMiddle);

				this._lastactioncursor = this._actioncursor;
			}

			this._sensor = ExtractInfo(node, "sensor");
			this._unit = ExtractInfo(node, "unit");

			// Translate variables
			Sensors sensors = new Sensors();
			// A name that is not a sensor code is tried again, lower-cased, as an alias.
			this._sensorcode = sensors.LookupSensorCode(_sensor);
			if (this._sensorcode < 0)
				this._sensorcode = sensors.LookupSensorAlias(_sensor.ToLower());

			com.PrineRex.Shared.Sensors.Units units = new com.PrineRex.Shared.Sensors.Units();
			this._unitcode = units.LookupUnitCode(_unit);

			Parameters parms = new Parameters();
			parms.Add("sensor", this._sensorcode.ToString());
			parms.Add("unit", this._unitcode.ToString());
			parms.Add("optionalparameter", true); 
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetValueBySensorAndUnit", parms);
			
			if (r.IsOK)
			{
				try
				{
					// A missing or unparsable ready flag throws into the catch and counts as
					// ready.
					bool ready = bool.Parse(r.GetData("ready"));
					if (!ready)
					{
						this.multiPlatformTextDisplayMiddle.Text = "Probe is stabilizing. Please wait.";
						buttonBack.Enabled = true;
						buttonNext.Enabled = false;
						return;
					}
				}
				catch {}

				// Otherwise, probe is ready
				this.multiPlatformTextDisplayMiddle.Text = "Probe is ready.";
				buttonBack.Enabled = true;
				buttonNext.Enabled = true;
			}
			else
			{
				// A failed call shows the node's own error message and keeps Next off until a
				// later tick succeeds.
				string errmsg = ExtractInfo(node, "errormessage");
				this.multiPlatformTextDisplayMiddle.Text = errmsg;
				ExtractDecoration(node, "errormessagedecoration", ref multiPlatformTextDisplayMiddle);
				
				buttonBack.Enabled = true;
				buttonNext.Enabled = false;
			}
		}
				
		/// <summary>
		/// An explicit room_volume above 0 wins over length × height × width, and a dimension equal
		/// to Double.MinValue makes the product 0. For example 10 × 3 × 5 gives 150, unless
		/// room_volume is set, say to 200, which is returned instead.
		/// </summary>
		private double GetVolume()
		{
			double room_volume = _room_length*_room_height*_room_width;
			if (_room_length == Double.MinValue || _room_width == Double.MinValue || _room_height == Double.MinValue)
				room_volume = 0;
			if (_room_volume > 0)
				room_volume = _room_volume;
			if (System.Double.MinValue == room_volume)
				room_volume = 0;
			return room_volume;
		}

		/// <summary>
		/// Estimates how many CO2 extinguisher tanks the room needs and shows the result in the
		/// bottom display. The node's bottommessage goes to the middle display, which also takes
		/// the bottom decoration. Both buttons are enabled on every tick.
		/// </summary>
		private void CO2requirement(XmlNode node)
		{
			if (this._lastactioncursor != this._actioncursor)
			{
				string topmsg = ExtractInfo(node, "topmessage");
				string botmsg = ExtractInfo(node, "bottommessage");

				ExtractDecoration(node, "topmessagedecoration", ref multiPlatformTextDisplayTop);
				ExtractDecoration(node, "bottommessagedecoration", ref multiPlatformTextDisplayBottom);
				ExtractDecoration(node, "bottommessagedecoration", ref multiPlatformTextDisplayMiddle);

				ArrayList ap = new ArrayList();
				this._room_length = this._experiment.Data.SetupData.GetDouble("room_length", ref ap);
				this._room_width = this._experiment.Data.SetupData.GetDouble("room_width", ref ap);
				this._room_height = this._experiment.Data.SetupData.GetDouble("room_height", ref ap);
				this._room_volume = this._experiment.Data.SetupData.GetDouble("room_volume", ref ap);
				double co2maxppm = this._experiment.Data.SetupData.GetDouble("ramp_co2_max", ref ap);

				this.multiPlatformTextDisplayTop.Text = topmsg;
				this.multiPlatformTextDisplayBottom.Text = "";
				this.multiPlatformTextDisplayMiddle.Text = botmsg;

				this._lastactioncursor = this._actioncursor;

				string volstr = "";
				
				double room_volume = GetVolume();

				volstr = "To measure a " + room_volume.ToString("N0") + " cubic meter zone you will need ";
				if (this._experiment.Data.Units == ExperimentData.UnitType.Imperial)
				{
					volstr = "To measure a " + room_volume.ToString("N0") + " cubic foot zone you will need ";
					// The volume text keeps cubic feet, but the calculation below needs cubic
					// meters.
					room_volume = MathHelper.convCuFTtoCuM(room_volume);
				}	
				// ppm × m³ / 1,000,000 gives the CO2 volume in m³; 5000 ppm in a 500 m³ room needs
				// 2.5 m³.
				double extinguish_co2_m3 = co2maxppm*room_volume/1000000.0;
				
				string temp;
				if (this._experiment.Data.Units == ExperimentData.UnitType.Imperial)
					temp = "68°F";
				else
					temp = "20°C";
					
				// Each tank counts as 1.25 m³ of CO2 and the quotient is truncated, so 2.5 m³
				// gives 2 tanks. A result below 1, such as 0.4 for a 100 m³ room at 5000 ppm, is
				// raised to one tank.
				int howmany = (int)(extinguish_co2_m3/1.25);
				if (howmany < 1)
					howmany = 1;

				string amount = " approximately (" + howmany.ToString() + ") 5-lbs extinguisher tank(s) at " + temp;

				this.multiPlatformTextDisplayBottom.Text = volstr + amount;
			}
			buttonBack.Enabled = true;
			buttonNext.Enabled = true;
		}
		
		/// <summary>
		/// Shows the live reading against a target while CO2 is added. The first tick only loads
		/// the messages, the target and the warning level, then returns; later ticks read the
		/// probe. Above the warning level the warning text shows and it beeps. Otherwise, above the
		/// target, the target-reached and end messages show, it beeps and Next is enabled; below
		/// the target the pre-warning text shows and Next stays off.
		/// </summary>
		private void Ramp(XmlNode node)
		{
			if (this._lastactioncursor != this._actioncursor)
			{
				string topmsg = ExtractInfo(node, "topmessage");

				ExtractDecoration(node, "topmessagedecoration", ref multiPlatformTextDisplayTop);

				this._warnmsg = ExtractInfo(node, "warningmessage");
				this._prewarnmsg = ExtractInfo(node, "prewarningmessage");
				this._endmessage = ExtractInfo(node, "endmessage");
				this._targetreachedmessage = ExtractInfo(node, "targetreachedmessage");

				ExtractDecoration(node, "readingdecoration", ref multiPlatformTextDisplayMiddle);

				this._target =  ExtractDouble(node, "target", this._experiment);
				this._warninglevel = ExtractDouble(node, "warning", this._experiment);

				this.multiPlatformTextDisplayTop.Text = topmsg;
				this.multiPlatformTextDisplayBottom.Text = this._prewarnmsg;

				ExtractDecoration(node, "prewarningmessagedecoration", ref multiPlatformTextDisplayBottom);
				// Overrides any color from the pre-warning decoration on the first display.
				this.multiPlatformTextDisplayBottom.TextColor = Color.DarkRed;
				this.multiPlatformTextDisplayMiddle.Text = "";
				this.multiPlatformTextDisplayMiddle.Center = true;

				this._lastactioncursor = this._actioncursor;
				return;
			}

			// Translate variables
			Parameters parms = new Parameters();
			parms.Add("sensor", this._sensorcode.ToString());
			parms.Add("unit", this._unitcode.ToString());
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetValueBySensorAndUnit", parms);
			if (!r.IsOK)
				return;

			double v = Parser.WolfCoreDouble(r.GetData("data").Trim());
			string vs = r.GetData("value").Trim();
			if (this._issimulated)
			{
				v = this._simco2;
				vs = this._simco2.ToString("N0");
				// Simulated readings climb by 0 to 75 per tick, so the target is reached without a
				// probe.
				this._simco2 += this._random.NextDouble()*75;
			}

			this.multiPlatformTextDisplayMiddle.Text = "CO2 = " + vs + " " + this._unit + "\r\nTarget = " + this._target.ToString() + " " + this._unit;

			// The warning check comes first, so a reading above both levels only warns. A missing
			// warning attribute gives Double.MinValue, and every reading then counts as above it.
			// This branch returns before touching either button, leaving Next as the previous tick
			// left it.
			if (v > this._warninglevel)
			{
				if (multiPlatformTextDisplayBottom.Text.CompareTo(this._warnmsg) != 0)
				{
					this.multiPlatformTextDisplayBottom.Text = this._warnmsg;
					ExtractDecoration(node, "warningmessagedecoration", ref multiPlatformTextDisplayBottom);
				}
				SystemSounds.MessageBeep();
				return;
			}
			else
			{
				if (v > this._target)
				{
					// Comparing the shown text avoids re-applying text and decoration on every
					// tick; they change only when the state changes.
					if (multiPlatformTextDisplayTop.Text.CompareTo(this._targetreachedmessage) != 0)
					{
						this.multiPlatformTextDisplayTop.Text = this._targetreachedmessage;
						this.multiPlatformTextDisplayBottom.Text = this._endmessage;

						ExtractDecoration(node, "targetreachedmessagedecoration", ref multiPlatformTextDisplayTop);
						ExtractDecoration(node, "endmessagedecoration", ref multiPlatformTextDisplayBottom);
					}
					
					SystemSounds.MessageBeep();

                    buttonNext.Enabled = true;
                }
				else
				{
					if (multiPlatformTextDisplayBottom.Text.CompareTo(this._prewarnmsg) != 0)
					{
                        this.multiPlatformTextDisplayBottom.Text = this._prewarnmsg;
						ExtractDecoration(node, "prewarningmessagedecoration", ref multiPlatformTextDisplayBottom);
					}
                    buttonNext.Enabled = false;
				}
			}
            buttonBack.Enabled = true;
		}

		/// <summary>
		/// Waits until readings stay within a tolerance for a required number of minutes. Then it
		/// stores the average, midpoint, range and elapsed minutes in setup data and advances the
		/// cursor itself.
		/// </summary>
		private void Equalize(XmlNode node)
		{
			if (this._lastactioncursor != this._actioncursor)
			{
				string topmsg = ExtractInfo(node, "topmessage");
				string botmsg = ExtractInfo(node, "bottommessage");

				ExtractDecoration(node, "topmessagedecoration", ref multiPlatformTextDisplayTop);
				ExtractDecoration(node, "bottommessagedecoration", ref multiPlatformTextDisplayBottom);
				ExtractDecoration(node, "readingdecoration", ref multiPlatformTextDisplayMiddle);

				this._tolppm = ExtractDouble(node, "toleranceppm", this._experiment);
				this._duration_min = ExtractDouble(node, "durationmin", this._experiment);

				// Starting above _skipmax forces a reading on the first pass; after that the
				// counter restarts from 0 and a reading is taken on every sixth tick.
				this._skiptimer = 9999;
				this._skipmax = 5;

				this.multiPlatformTextDisplayTop.Text = topmsg;
				this.multiPlatformTextDisplayBottom.Text = botmsg;
				this.multiPlatformTextDisplayMiddle.Text = "";
				this.multiPlatformTextDisplayBottom.TextColor = Color.Black;
				this.multiPlatformTextDisplayMiddle.Center = true;

				buttonBack.Enabled = true;
				buttonNext.Enabled = false;

				this._times.Clear();
				this._values.Clear();

				this._lastactioncursor = this._actioncursor;
			}

			if (++this._skiptimer > this._skipmax)
			{
				this._skiptimer = 0;
				Parameters parms = new Parameters();
				parms.Add("sensor", this._sensorcode.ToString());
				parms.Add("unit", this._unitcode.ToString());
				Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetValueBySensorAndUnit", parms);
				if (!r.IsOK)
					return;

				double v = Parser.WolfCoreDouble(r.GetData("data").Trim());
				string valstr = r.GetData("value").Trim();
				
				if (this._issimulated)
				{
					double a = 10* this._random.NextDouble() - 5;
					this._simco2 += a;
					v = this._simco2;
					valstr = this._simco2.ToString("N0");
				}
				
				this._times.Add(DateTime.Now);
				this._values.Add(v);
					
				this.multiPlatformTextDisplayMiddle.Text = "CO2 = " + valstr + " " + this._unit;

				// The window is the duration truncated to whole minutes plus one minute: 5.5
				// minutes gives a 6-minute window.
				TimeSpan needsduration = new TimeSpan(0, (int) this._duration_min+1, 0);
				DateTime cutoff = DateTime.Now - needsduration;
				for (int i = 0; i < this._times.Count - 1; i++)
				{
					if (((DateTime) this._times[i]) >= cutoff)
						break;
					this._times.RemoveAt(i);
					this._values.RemoveAt(i);
				}

				// At least five readings are needed before any judgment.
				if (this._times.Count < 5)
					return;
					
				// The span from the oldest to the newest kept reading must reach the required
				// duration.
				TimeSpan dur = ((DateTime) this._times[this._times.Count - 1]) - ((DateTime) this._times[0]);
				if (dur.TotalMinutes < this._duration_min)
				{
					this.multiPlatformTextDisplayBottom.Text = "Elapsed = " + dur.TotalMinutes.ToString("N0") + " minute(s) (Required: " + this._duration_min.ToString("N0") + " minutes.)";
					return;
				}

				// Look alternations
				double mini = Double.MaxValue;
				double maxi = Double.MinValue;
				double range = 0;
				double median = 0;
				bool makeitthrough = true;
				for (int i = 0; makeitthrough && i < this._values.Count - 1; i++)
				{
					double val = (double) this._values[i];
					if (val < mini) mini = val;
					if (val > maxi) maxi = val;
					range = maxi - mini;
					// median is the midpoint of the lowest and highest values, not a sorted
					// median: 795 and 810 give range 15 and median 802.5.
					median = mini + (range/2);
					// The scan stops at the first value that pushes the range past the tolerance,
					// so the range shown is the one at that point.
					if (range > this._tolppm)
					{
						makeitthrough = false;
					}
				}
				if (!makeitthrough)
				{
					this.multiPlatformTextDisplayBottom.Text = "Values not in equilibrium." + "\r\n" + "Current Range " + range.ToString("N0") + " ppm (Required: " + this._tolppm.ToString() + " ppm)";
				}
				 
				if (makeitthrough)
				{
					// Advancing here moves on without Next; the next tick runs the following
					// entry.
					this._actioncursor++;

					// The setup-data variable names come from the node's attributes; SimpleAverage
					// covers all kept readings.
					double avg = Mathematics.SimpleAverage(ref this._values);
					string var_avg = this.ExtractInfo(node, "variable_avg");
					this._experiment.Data.SetupData.Add(var_avg, avg, "ppm", 0);

					string var_median = this.ExtractInfo(node, "variable_median");
					this._experiment.Data.SetupData.Add(var_median, median, "ppm", 0);

					string var_range = this.ExtractInfo(node, "variable_range");
					this._experiment.Data.SetupData.Add(var_range, range, "ppm", 0);

					string var_elapsed = this.ExtractInfo(node, "variable_elapsed");
					this._experiment.Data.SetupData.Add(var_elapsed, dur.TotalMinutes, "min", 0);
				}
				
			} // End skip code
		}
		
		/// <summary>
		/// Waits until readings over the required duration stop rising, then advances the cursor
		/// itself.
		/// </summary>
		private void Decrease(XmlNode node)
		{
			if (this._lastactioncursor != this._actioncursor)
			{
				string topmsg = ExtractInfo(node, "topmessage");
				string botmsg = ExtractInfo(node, "bottommessage");

				ExtractDecoration(node, "topmessagedecoration", ref multiPlatformTextDisplayTop);
				ExtractDecoration(node, "bottommessagedecoration", ref multiPlatformTextDisplayBottom);
				ExtractDecoration(node, "readingdecoration", ref multiPlatformTextDisplayMiddle);

				this._duration_min = ExtractDouble(node, "durationmin", this._experiment);

				// Longer durations read less often: up to 30 minutes, every 3rd tick; above 30,
				// every 11th; above 60, every 21st; above 90, every 41st.
				this._skiptimer = 9999;	this._skipmax = 2;
				if (this._duration_min > 30)
					this._skipmax = 10;
				if (this._duration_min > 60)
					this._skipmax = 20;
				if (this._duration_min > 90)
					this._skipmax = 40;
					
				this.multiPlatformTextDisplayTop.Text = topmsg;
				this.multiPlatformTextDisplayBottom.Text = botmsg;
				this.multiPlatformTextDisplayMiddle.Text = "";
				this.multiPlatformTextDisplayMiddle.Center = true;

				buttonBack.Enabled = true;
				buttonNext.Enabled = false;

				this._times.Clear();
				this._values.Clear();

				this._lastactioncursor = this._actioncursor;
			}

			if (++this._skiptimer > this._skipmax)
			{
				this._skiptimer = 0;
				Parameters parms = new Parameters();
				parms.Add("sensor", this._sensorcode.ToString());
				parms.Add("unit", this._unitcode.ToString());
				Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetValueBySensorAndUnit", parms);
				if (!r.IsOK)
					return;

				double v = Parser.WolfCoreDouble(r.GetData("data").Trim());
				string valstr = r.GetData("value").Trim();
				
				if (this._issimulated)
				{
					v = this._simco2;
					valstr = this._simco2.ToString("N0");
					this._simco2 -= this._random.NextDouble()*50;
				}
				
				this._times.Add(DateTime.Now);
				this._values.Add(v);
					
				this.multiPlatformTextDisplayMiddle.Text = "CO2 = " + valstr + " " + this._unit;

				// Readings are kept for one minute more than the required duration, as in the
				// equalizing step, so the kept span can reach the duration.
				int totalsecs = (int) (this._duration_min*60);
				// A duration of 15 minutes keeps readings from the last 960 seconds.
				TimeSpan needsduration = new TimeSpan(0, 0, totalsecs + 60);
				DateTime cutoff = DateTime.Now - needsduration;
				for (int i = 0; i < this._times.Count - 1; i++)
				{
					if (((DateTime) this._times[i]) >= cutoff)
						break;
					this._times.RemoveAt(i);
					this._values.RemoveAt(i);
				}

				if (this._times.Count < 5)
					return;
					
				TimeSpan dur = ((DateTime) this._times[this._times.Count - 1]) - ((DateTime) this._times[0]);
				if (dur.TotalMinutes < this._duration_min)
				{
					this.multiPlatformTextDisplayBottom.Text = "Awaiting decrease.";
					return;
				}

				// Look alternations
				bool makeitthrough = true;
				for (int i = 1; makeitthrough && i < this._values.Count-1; i++)
				{
					double prevalue = (double) this._values[i-1];
					double value = (double) this._values[i];
					// Only a strict rise between neighbours fails; equal neighbours pass.
					if (prevalue < value)
					{
						makeitthrough = false;
					}
				}
				if (!makeitthrough)
				{
					this.multiPlatformTextDisplayBottom.Text = "Awaiting decrease.";
				}

				if (makeitthrough)
				{
					this._actioncursor++;
				}
				
			} // End skip code
		}
		
		/// <summary>
		/// Empty until a StartLog entry has started logging.
		/// </summary>
		public string LoggedData
		{
			get{return this._loggeddata;}
		}

		/// <summary>
		/// On arrival it shows its messages and reads the interval in seconds. On the next tick it
		/// starts a timed, averaged log for the setup's location_name, records that name in
		/// _loggeddata and advances the cursor at once.
		/// </summary>
		private void StartLog(XmlNode node)
		{
			if ( this._lastactioncursor != this._actioncursor)
			{
				string topmsg = ExtractInfo(node, "topmessage");
				string botmsg = ExtractInfo(node, "bottommessage");

				ExtractDecoration(node, "topmessagedecoration", ref multiPlatformTextDisplayTop);
				ExtractDecoration(node, "bottommessagedecoration", ref multiPlatformTextDisplayBottom);

				this._interval_secs = (int) ExtractDouble(node, "interval", this._experiment);

				this.multiPlatformTextDisplayTop.Text = topmsg;
				this.multiPlatformTextDisplayMiddle.Text = "";
				this.multiPlatformTextDisplayBottom.Text = botmsg;

				buttonBack.Enabled = false;
				buttonNext.Enabled = false;

				this._lastactioncursor = this._actioncursor;
				return;
			}
			
			buttonBack.Enabled = false;
			buttonNext.Enabled = true;
			ArrayList probs = new ArrayList();
			string location = this._experiment.Data.SetupData.GetString("location_name", ref probs);
			DirectoryRelated.GetPath(location);
			DirectoryRelated.GetLocationName(location);
			string fullname = location;

			Parameters parms = new Parameters();
			parms.Add("interval", this._interval_secs);
			parms.Add("location", fullname);
			parms.Add("average", true);
			string enc = Function.Encode("Logger", "StartTimedLog", parms);
			_actionprocessor.WolfCoreProcessor.SafeFunctionCall(enc);

			this._actioncursor++;
			this._loggeddata = fullname;
		}
		
		/// <summary>
		/// Reads the probe once per tick until the value falls to the end target, then stops the
		/// log and advances. A missing target gives Double.MinValue, which no reading reaches.
		/// </summary>
		private void StopLog(XmlNode node)
		{
			if ( this._lastactioncursor != this._actioncursor)
			{
				string topmsg = ExtractInfo(node, "topmessage");
				string botmsg = ExtractInfo(node, "bottommessage");

				ExtractDecoration(node, "topmessagedecoration", ref multiPlatformTextDisplayTop);
				ExtractDecoration(node, "bottommessagedecoration", ref multiPlatformTextDisplayBottom);
				ExtractDecoration(node, "readingdecoration", ref multiPlatformTextDisplayMiddle);

				this.multiPlatformTextDisplayTop.Text = topmsg;
				this.multiPlatformTextDisplayMiddle.Text = "";
				this.multiPlatformTextDisplayBottom.Text = botmsg;
				this.multiPlatformTextDisplayMiddle.Center = true;

				buttonBack.Enabled = false;
				buttonNext.Enabled = false;

				this._endlogtarget = ExtractDouble(node, "target", this._experiment);

				this._lastactioncursor = this._actioncursor;
				return;
			}
			
			buttonBack.Enabled = false;
            buttonNext.Enabled = true;

			Parameters parms = new Parameters();
			parms.Add("sensor", this._sensorcode.ToString());
			parms.Add("unit", this._unitcode.ToString());
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "GetValueBySensorAndUnit", parms);
			if (!r.IsOK)
				return;

			double v = Parser.WolfCoreDouble(r.GetData("data").Trim());
			string valstr = r.GetData("value").Trim();
				
			if (this._issimulated)
			{
				v = this._simco2;
				valstr = this._simco2.ToString("N0");
				// Simulated readings fall by 0 to 50 per tick, so the target is met in time.
				this._simco2 -= this._random.NextDouble()*50;
			}
			
			this.multiPlatformTextDisplayMiddle.Text = "CO2 = " + valstr + " " + this._unit + "\r\nTarget = " + this._endlogtarget.ToString() + " " + this._unit;

			if (v <= this._endlogtarget)
			{
				CheckAndStopLog();
				this._actioncursor++;
			}
		}

		private void ExecuteStopLog()
		{
			string enc = Function.Encode("Logger", "StopLog", null);
			_actionprocessor.WolfCoreProcessor.SafeFunctionCall(enc);
		}

		/// <summary>
		/// Sends StopLog only while the logger reports running, so Back, Next, quit and completion
		/// can all call it without checking first.
		/// </summary>
		private void CheckAndStopLog()
		{
			if (_actionprocessor.LoggerControl.IsLoggerRunning())
				ExecuteStopLog();
		}

		/// <summary>
		/// Stops the timer so no tick processes an action while or after the form closes.
		/// </summary>
		private void VentCalAction_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			timerProcess.Enabled = false;
		}

		#endregion Methods
	}
}
