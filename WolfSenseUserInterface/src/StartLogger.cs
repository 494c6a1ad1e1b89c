/*
 * Coordinates three pieces of state: the log kind in _mode, whether the user may change it in
 * _choosemode, and the location name that AutoNameControl writes straight into the shared
 * WolfSettings. The constructor settles the mode before building the controls, and SetupWolfDialog
 * then lays them out. The WolfActionProcessor setter must be called before Start for a log to
 * begin, because DoStart skips the execute call when no processor is set. OnFormClosed undoes the
 * name change on any close other than OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// The start-a-log dialog: the location to log to (an AutoNameControl proposing the next
	/// name) and, when the caller left the mode open (StartLogMode.NotSet), the kind of log: a
	/// trend log or a snap shot. Start (or ENTER in the name) checks with the logger control
	/// that such a log can start, closes with OK and starts it through the action processor;
	/// when the log can not start the reason is shown and the dialog stays. With SaveSettings
	/// the chosen kind is remembered ("startlogmode" in the registry section Logger) and offered
	/// first next time.
	/// </summary>
	public class StartLogger : Form, IWolfDialog, IActionDialog
	{
		private WolfSettings _settings;
		private WolfLoggerControl _loggercontrol;
		private WolfActionProcessor _actionprocessor;
		private StartLogMode _mode;
		private bool _choosemode;
		private bool _savesettings;
		private string _locationname;
		private WolfCaptionBar _wolfcaptionbar;
		private Panel panelWolfDialog;
		private Panel panelName;
		private AutoNameControl autoNameControl;
		private LogModeButton logModeButtonTrend;
		private LogModeButton logModeButtonSnapshot;
		private Label labelStatus;
		private Button buttonStart;
		private Button buttonCancel;

		public StartLogger(WolfSettings settings, WolfLoggerControl loggercontrol, StartLogMode mode)
		{
			_settings = settings;
			_loggercontrol = loggercontrol;
			_choosemode = mode == StartLogMode.NotSet;
			_mode = mode;
			if (_choosemode)
			{
				// The stored integer is cast straight to StartLogMode. A stored NotSet falls back
				// to Trend, so when the kind is open the dialog always opens on a concrete kind.
				_mode = (StartLogMode)(int)new WolfRegistry("Logger").GetRegistryItem("startlogmode", (int)StartLogMode.Trend);
				if (_mode == StartLogMode.NotSet)
				{
					_mode = StartLogMode.Trend;
				}
			}
			InitializeComponent();
			SetupWolfDialog();
			// The proposed name is written to the live settings; Cancel puts the current one back.
			_locationname = _settings.LoggerSettings.LocationName;
			autoNameControl.Settings = _settings;
			autoNameControl.ContainerPanel = panelName;
			autoNameControl.Active = true;
			// When the caller fixed the kind, the mode buttons are hidden. Their handlers then
			// cannot fire, so _mode stays as given.
			logModeButtonTrend.Visible = _choosemode;
			logModeButtonSnapshot.Visible = _choosemode;
			ShowMode();
		}

		/// <summary>
		/// Remember the kind of log chosen for the next time the kind is left open.
		/// </summary>
		public bool SaveSettings
		{
			set { _savesettings = value; }
		}

		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_actionprocessor = value;
				autoNameControl.WolfActionProcessor = value;
			}
		}

		public void SetupWolfDialog()
		{
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			WolfFormStyles.SetStyle(this);
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);

			// Nine rows by two columns. The two mode buttons share the first row, one column each;
			// the name panel takes three rows and the status label two.
			LayoutGrid layout = new LayoutGrid(this, panelWolfDialog, 9, 2);
			layout.Buttons.AddButton(buttonCancel);
			layout.Buttons.AddButton(buttonStart);
			layout.CreateLayoutGrid();
			layout.PositionControl(logModeButtonTrend, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.One);
			layout.PositionControl(logModeButtonSnapshot, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);
			layout.PositionControl(panelName, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.Normal);
			layout.PositionControl(labelStatus, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal);
		}

		private void ShowMode()
		{
			logModeButtonTrend.Selected = _mode == StartLogMode.Trend;
			logModeButtonSnapshot.Selected = _mode == StartLogMode.Snapshot;
			// The title follows the mode: anything other than Snapshot, including a kind fixed by
			// the caller, reads as a trend log.
			Text = _mode == StartLogMode.Snapshot ? "Start Snap Shot Log" : "Start Trend Log";
		}

		private void logModeButtonTrend_LogModeSelected(object sender, EventArgs e)
		{
			_mode = StartLogMode.Trend;
			ShowMode();
		}

		private void logModeButtonSnapshot_LogModeSelected(object sender, EventArgs e)
		{
			_mode = StartLogMode.Snapshot;
			ShowMode();
		}

		private void DoStart()
		{
			_wolfcaptionbar.EndInput();
			string status;
			// The check uses the mode as currently chosen. A refusal leaves the dialog open with
			// the reason in red, and nothing is saved or started.
			if (!_loggercontrol.CanStartLogger(false, out status, _mode))
			{
				labelStatus.Text = status;
				return;
			}
			// Only a kind the user could choose is remembered, so a kind fixed by the caller never
			// overwrites the saved preference.
			if (_savesettings && _choosemode)
			{
				new WolfRegistry("Logger").WriteRegistryItem("startlogmode", (int)_mode);
			}
			// Setting OK marks the close as accepted, so OnFormClosed keeps the proposed location
			// name. The verb for the chosen kind is then passed to Execute with "checkandexecute".
			DialogResult = DialogResult.OK;
			if (_actionprocessor != null)
			{
				_actionprocessor.Execute("logger", _mode == StartLogMode.Snapshot ? "snapshotlog" : "starttrendlog", "checkandexecute", null);
			}
		}

		/// <summary>
		/// ENTER in the name control arrives here, so it goes through the same check and start as
		/// the Start button.
		/// </summary>
		private void autoNameControl_DoStartLog(object sender, EventArgs arg)
		{
			DoStart();
		}

		private void buttonStart_Click(object sender, EventArgs e)
		{
			DoStart();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Cancel, the caption bar, or any other close that is not OK puts back the name saved
			// in the constructor.
			if (DialogResult != DialogResult.OK)
			{
				_settings.LoggerSettings.LocationName = _locationname;
			}
			base.OnFormClosed(e);
		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			_wolfcaptionbar.EndInput();
			DialogResult = DialogResult.Cancel;
		}

		private void InitializeComponent()
		{
			panelWolfDialog = new Panel();
			panelName = new Panel();
			autoNameControl = new AutoNameControl();
			logModeButtonTrend = new LogModeButton();
			logModeButtonSnapshot = new LogModeButton();
			labelStatus = new Label();
			buttonStart = new Button();
			buttonCancel = new Button();
			panelWolfDialog.SuspendLayout();
			SuspendLayout();
			panelName.Controls.Add(autoNameControl);
			autoNameControl.DoStartLog += new AutoNameControl.DoStartLogHandler(autoNameControl_DoStartLog);
			logModeButtonTrend.Text = "Trend Log";
			logModeButtonTrend.LogModeSelected += new LogModeButton.LogModeSelectedHandler(logModeButtonTrend_LogModeSelected);
			logModeButtonSnapshot.Text = "Snap Shot";
			logModeButtonSnapshot.LogModeSelected += new LogModeButton.LogModeSelectedHandler(logModeButtonSnapshot_LogModeSelected);
			labelStatus.ForeColor = Color.Red;
			buttonStart.Text = "Start";
			buttonStart.Click += new EventHandler(buttonStart_Click);
			buttonCancel.Text = "Cancel";
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			panelWolfDialog.Controls.Add(logModeButtonTrend);
			panelWolfDialog.Controls.Add(logModeButtonSnapshot);
			panelWolfDialog.Controls.Add(panelName);
			panelWolfDialog.Controls.Add(labelStatus);
			panelWolfDialog.Controls.Add(buttonCancel);
			panelWolfDialog.Controls.Add(buttonStart);
			panelWolfDialog.Location = new Point(4, 4);
			panelWolfDialog.Size = new Size(312, 282);
			ClientSize = new Size(320, 290);
			Controls.Add(panelWolfDialog);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "StartLogger";
			panelWolfDialog.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
