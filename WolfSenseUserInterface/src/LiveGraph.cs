/*
 * Shows one measured parameter from a location data file as a line chart, either following the
 * running logger or reviewing a stored location. Activation or a restart clears the statistics and
 * starts timerGetReadings. Its tick either asks the core processor to write recent readings to a
 * temporary file, then repeats every 15 to 60 seconds, or points at the location named in the
 * settings. timerRedrawGraph then waits for the file, reads it into a DataTable, rebuilds the
 * parameter list when needed, copies the chosen column into arrays for the chart and refreshes the
 * title and footer. Settings, the action processor and the WolfBar must be set before the control
 * is made active, because the timer ticks use them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data;

using System.Xml;
using System.IO;
using Microsoft.Win32;

using C1.Win.C1Chart;
using com.PrineRex.Utilities;
using com.PrineRex.Shared;
using com.PrineRex.Shared.Location;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class LiveGraph : System.Windows.Forms.UserControl,IWindowBarWindow,IWolfSenseMainWindowControl
	{
    /// <summary>
    /// Passed as the "max" parameter of the Logger GetReviewData request.
    /// </summary>
    private const int LIVEGRAPH_MAXREVIEW_POINTS				    =   200;
    /// <summary>
    /// Upper bound on table rows copied into the chart arrays; also used as the redraw timer
    /// interval in milliseconds after a review request succeeds.
    /// </summary>
    private const int LIVEGRAPH_MAXDISPLAY_POINTS				    =	500;
    
    private Form _mainwindowform;
    private Platform _platform;
    
    /// <summary>
    /// Written by the Active setter; the Active getter reports Visible instead.
    /// </summary>
    public bool _activestatus;
    
    private WolfSettings _settings;
    private WolfErrorLog _errorlogger;
    private WolfLoggerControl _wolfloggercontrol;
    
    private WolfActionProcessor _actionprocessor;
    
    private Panel _containerpanel;
    
    private WolfBar _wolfbar;
    private System.Drawing.Color _controlbkcolor = System.Drawing.Color.White;
    
    /// <summary>
    /// double.MinValue means the average is not known, and the footer then leaves out the STEL/TWA
    /// line.
    /// </summary>
    private double _8hr_average = double.MinValue;
    private double _15min_average = double.MinValue;
    /// <summary>
    /// Lets the selection handler update the name and unit only when the index really changes.
    /// </summary>
    private int _previoustargetposition;
    
    /// <summary>
    /// Index of the chosen entry in comboBoxParameters and in the three parallel lists; the data
    /// column in _thetable is this index plus one.
    /// </summary>
    private int _targetposition;
    /// <summary>
    /// -1 means no unit, so no unit name is looked up.
    /// </summary>
    private int _selectedunit = -1;
    /// <summary>
    /// null makes UpdateTextElements take the name from the combo box while logging.
    /// </summary>
    private string _parametername = null;
    
    /// <summary>
    /// MaxValue and MinValue act as "no data yet"; TransferData replaces them with the real range.
    /// </summary>
    private double _mindata = double.MaxValue;
    private double _maxdata = double.MinValue;
    
    /// <summary>
    /// File being graphed: the temporary review file while logging, the settings location while
    /// reviewing. If it is empty, the redraw tick skips loading.
    /// </summary>
    private string _templocation	= "";
    /// <summary>
    /// These three lists hold one entry per non-time column, at the same index as the combo box
    /// items; -1 marks a value that could not be parsed.
    /// </summary>
    private ArrayList _probeids   	= new ArrayList();
    private ArrayList _probesensors	= new ArrayList();
    private ArrayList _probeunits	= new ArrayList();

    /// <summary>
    /// Set when the next successful read must rebuild the combo box from the table columns.
    /// </summary>
    private bool _parameterlistdirty        = true;

    bool _interfacelocked = false;

    /// <summary>
    /// File name handed to MakeTempFile for the logger's review output.
    /// </summary>
    static string __reviewname					= "tmp_graphreview.loc";
    
    C1.Win.C1Chart.C1Chart _chart = null;
    C1.Win.C1Chart.ChartDataSeries _dataseries;
    bool _fullscreen = false;
    bool _islogging = false;

    /// <summary>
    /// Chart point arrays; in logging mode they hold one extra slot for the span marker point.
    /// </summary>
    DateTime[] _xdata;
    double[] _ydata;

    private System.Data.DataTable _thetable = null;
    /// <summary>
    /// True while UpdateParameterList sets the selection from code.
    /// </summary>
    private bool _updatinglist = false;
    /// <summary>
    /// Retry counter shared by the wait for the file to appear and the wait for a readable table.
    /// </summary>
    int _filewaitcount = 0;

    /// <summary>
    /// Selection to restore after the parameter list is rebuilt.
    /// </summary>
    int _saveselindex = -1;
    /// <summary>
    /// Location graphed on the previous redraw tick, compared with _templocation to detect a change
    /// of file.
    /// </summary>
    string _savelocation ="";
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelControls;
    private System.Windows.Forms.Timer timerRedrawGraph;
    private System.Windows.Forms.ComboBox comboBoxParameters;
    private System.Windows.Forms.ContextMenu contextMenuLiveGraph;
    private System.Windows.Forms.MenuItem menuItemRestart;
    private System.Windows.Forms.MenuItem menuItemOptions;
    private System.Windows.Forms.Panel panelLinkLabels;
    private System.Windows.Forms.LinkLabel linkLabelFull;
    private System.Windows.Forms.LinkLabel linkLabelOptions;
    private System.Windows.Forms.LinkLabel linkLabelSelect;
    private System.Windows.Forms.Timer timerGetReadings;
    private System.Windows.Forms.Panel panelDisplay;
    private C1Chart c1Chart1_licenseissue;
    private System.Windows.Forms.Panel panelDisplayType;
    private System.Windows.Forms.Label labelTitleBar;
    private System.Windows.Forms.Timer timerFlash;

    #region Interface properties

    public Form MainWindowForm
    {
      set
      {
        _mainwindowform = value;
      }
      get {return(_mainwindowform);}
    }

    public Platform DevicePlatform
    {
      set
      {
        _platform = value;
      }
      get {return(_platform);}
    }

    /// <summary>
    /// Stores the colour for the chart, title bar and flash tick, and applies it to the control and
    /// its panels at once. A chart that already exists keeps its colour until InitChart runs again.
    /// </summary>
    public Color ControlBackgroundColor
    {
      set
      {
        _controlbkcolor = value;
        this.BackColor = value;
        panelControls.BackColor = value;
        panelDisplay.BackColor = value;
        panelLinkLabels.BackColor = value;
        panelDisplayType.BackColor = value;
      }
    }

    public bool Active
    {
      get { return(this.Visible); }
      // Setting true restarts loading before the control is shown; setting false hides it and
      // stops all three timers, so no tick runs while hidden.
      set 
      {
        _activestatus = value;
        if (value)
        {
          DoRestart();
          this.Show();
        }
        else
        {
          this.Hide();
          timerRedrawGraph.Enabled = false;
          timerGetReadings.Enabled = false;
          timerFlash.Enabled = false;
        }
      }
    }

    public WolfSettings Settings
    {
      set { _settings = value;  }
    }

    public WolfErrorLog ErrorLogger
    {
      set { _errorlogger = value; }
    }

    public WolfActionProcessor WolfActionProcessor
    {
      // Subscribes InterfaceLocked to the processor's event and takes the logger control from it;
      // timerGetReadings_Tick needs both.
      set
      {
        _actionprocessor = value;
        _actionprocessor.InterfaceLocked += new InterfaceLockedHandler(InterfaceLocked);
        _wolfloggercontrol = _actionprocessor.LoggerControl;
      }
    }

    public Panel ContainerPanel
    {
      get { return _containerpanel; }
      set 
      {
        // Lays out the control to fill the container. With a 240x268 container, the controls panel
        // is 23+35=58 high, the display type strip 22, and panelDisplay 240x(268-58-22)=240x188.
        _containerpanel=value;
        
        // The link labels are undocked so their fixed sizes and the spacing set below take effect.
        linkLabelFull.Dock = System.Windows.Forms.DockStyle.None;
        linkLabelOptions.Dock = System.Windows.Forms.DockStyle.None;
        linkLabelSelect.Dock = System.Windows.Forms.DockStyle.None;

        System.Drawing.Font boldfont =  FontManager.GetFont(FontManager.FontSize.XLarge);

        linkLabelSelect.Size = new System.Drawing.Size(45,23);
        linkLabelOptions.Size = new System.Drawing.Size(45,23);
        linkLabelFull.Size = new System.Drawing.Size(70,23);

        linkLabelSelect.Font = boldfont;
        linkLabelOptions.Font = boldfont;
        linkLabelFull.Font = boldfont;

        comboBoxParameters.Font = boldfont;
        comboBoxParameters.Height = 23;

        panelLinkLabels.Height = 35;

        Graphics grfx = this.CreateGraphics();
        WolfFormStyles.SpaceOutLinkLabels(2,2,new object[]{linkLabelSelect,linkLabelOptions,linkLabelFull},grfx,boldfont);
        // The Graphics created for SpaceOutLinkLabels is disposed right after the call.
        grfx.Dispose();
        grfx = null;

        System.Drawing.Size CONTAINER_SIZE = _containerpanel.Size;

        System.Drawing.Size SIZE_CONTROLS = new System.Drawing.Size(CONTAINER_SIZE.Width-3,comboBoxParameters.Height+panelLinkLabels.Height);
        System.Drawing.Size SIZE_DISPLAY_TYPE = new System.Drawing.Size(CONTAINER_SIZE.Width-3,22);

        panelControls.Size = SIZE_CONTROLS;
        panelDisplayType.Size = SIZE_DISPLAY_TYPE;
        panelDisplay.Size = new Size(CONTAINER_SIZE.Width,CONTAINER_SIZE.Height - SIZE_CONTROLS.Height - SIZE_DISPLAY_TYPE.Height);


        panelLinkLabels.Dock = System.Windows.Forms.DockStyle.Top;
        panelDisplayType.Dock = System.Windows.Forms.DockStyle.Top;
        panelDisplay.Dock = System.Windows.Forms.DockStyle.Top;
        panelControls.Dock = System.Windows.Forms.DockStyle.Bottom;

        // On Windows CE the title label is undocked and placed with a 3-pixel inset, 7 pixels
        // narrower than the container.
        if (WolfSensePlatform.IsWinCE())
        {
          labelTitleBar.Dock = System.Windows.Forms.DockStyle.None;
          labelTitleBar.Location = new Point(3,3);
          labelTitleBar.Size = new Size(CONTAINER_SIZE.Width-7,14);
          
        }
      }
    }

    public WolfBar WolfBar
    {
      set { _wolfbar = value;}
    }
    #endregion

    #region Constructors
		/// <summary>
		/// Timers stay off until Active or a restart starts them; DropDownList limits the combo box
		/// to the parameters loaded from the table.
		/// </summary>
		public LiveGraph()
		{
			InitializeComponent();

      timerRedrawGraph.Enabled = false;
      timerGetReadings.Enabled = false;

      comboBoxParameters.DropDownStyle = ComboBoxStyle.DropDownList;

      linkLabelFull.Visible = false;
              
      labelTitleBar.Font = FontManager.GetBoldFont(FontManager.FontSize.Large);
		}
		#endregion


    /// <summary>
    /// Asks the Statistics component for alarm averages as XML and picks the 8-hour and 15-minute
    /// values for the probe and sensor at _targetposition. If the call fails or the index is out of
    /// range, the previous averages stay. A parse error from LoadXml propagates to the caller's
    /// catch.
    /// </summary>
    private void UpdateAlarmData()
    {
      Response res =  _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Statistics","GetAlarmAverages",null);

      if (res.IsOK)
      {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(res.StructuredDataText);

        if (_targetposition >= 0 && _targetposition < _probesensors.Count)
        {
          int sensorid = (int)_probesensors[_targetposition];
          int probeid = (int)_probeids[_targetposition];        
          
          _8hr_average = StatisticsAlarmDecode.GetAlarm(doc,sensorid,probeid,StatisticsAlarmDecode.AlarmType.EightHour);
          _15min_average = StatisticsAlarmDecode.GetAlarm(doc,sensorid,probeid,StatisticsAlarmDecode.AlarmType.FifteenMin);
        }
      }
    }

    /// <summary>
    /// Builds the title bar and chart footer from the current mode, parameter, averages and data
    /// range. It does nothing until a chart exists.
    /// </summary>
    private void UpdateTextElements()
    {
      string locationname = "";
      string footertext = "";
      string unitsname = "";

     if (_chart != null)
     {
        if (_selectedunit >= 0)
        {
          unitsname = new Units().LookupUnitName(_selectedunit);
        }
        
      if (_islogging)
      {
          // While logging, the first redraw after a reset has no parameter name yet, so the
          // current combo selection supplies the name, unit and saved indexes.
          if (_parametername==null)
          {
            _targetposition = comboBoxParameters.SelectedIndex;
            if (_targetposition >= 0)
            {
              _parametername = (string)comboBoxParameters.Items[_targetposition];
              _selectedunit = (int)_probeunits[_targetposition];
              _previoustargetposition = _targetposition;
              _saveselindex = _targetposition;
            }
          }

          // Green flashing title: timerFlash toggles its visibility every 750 ms.
          labelTitleBar.Text = "Logging: " + _parametername;
          labelTitleBar.BackColor = _controlbkcolor;
          labelTitleBar.ForeColor = System.Drawing.Color.ForestGreen;
          timerFlash.Enabled = true;
          timerFlash.Interval = 750;
          labelTitleBar.Visible = true;

          _chart.Header.Visible = false;
          
          // Both averages must be known; one alone gives no STEL/TWA line.
          if ((_8hr_average != double.MinValue) && (_15min_average != double.MinValue))
          {
            footertext = "15min STEL "+_15min_average.ToString("N2") + ": 8-hr TWA "+_8hr_average.ToString("N2");
          }

          if ((_mindata != double.MaxValue)&&(_maxdata != double.MinValue))
          {
            // With both lines present the footer has two rows, for example "15min STEL 1.20: 8-hr
            // TWA 0.80" then "Min 0: Max 3.5 ppm" when the unit name is "ppm".
            if (footertext.Length > 0) footertext += "\r\n";
            footertext += "Min " + _mindata.ToString() + ": Max " + _maxdata.ToString() + " " + unitsname;
          }

        }
        else
        {
          // Review mode shows a steady blue title with the condensed location name and only the
          // min/max line.
          locationname = StringRelated.CondensedLocationName(_templocation);
          _chart.Header.Visible = false;
          
          labelTitleBar.ForeColor = Color.White;
          labelTitleBar.Text = "Reviewing: "+locationname + " " + _parametername;
          labelTitleBar.BackColor = Color.RoyalBlue;
          timerFlash.Enabled = false;

          labelTitleBar.Visible = true;
          if ((_mindata != double.MaxValue)&&(_maxdata != double.MinValue))
          {
            footertext = "Min " + _mindata.ToString() + ": Max " + _maxdata.ToString() + " " + unitsname;
          }          
        }
        _chart.Footer.Text = footertext;
      }
     }
    
    /// <summary>
    /// Records a new parameter choice and, unless the list is being rebuilt from code, restarts
    /// loading so the chart shows the new column.
    /// </summary>
    private void comboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      _targetposition = comboBoxParameters.SelectedIndex;

      if ((_targetposition >= 0)&&(_previoustargetposition != _targetposition))
      {
        _parametername = (string)comboBoxParameters.Items[_targetposition];
        _selectedunit = (int)_probeunits[_targetposition];
        _previoustargetposition = _targetposition;
        _saveselindex = _targetposition;
      }
      if (_updatinglist == false)
      {
        DoRestart();
      }      
    }

    /// <summary>
    /// Handler for the processor's InterfaceLocked event; disables the combo box, two links and the
    /// chart while locked. linkLabelSelect is left to the logging state.
    /// </summary>
    public void InterfaceLocked(object sender,InterfaceLockedArgs arg)
    {
      _interfacelocked = arg.locked;
      comboBoxParameters.Enabled = !_interfacelocked;
      linkLabelFull.Enabled = !arg.locked;
      linkLabelOptions.Enabled = !arg.locked;      
      if (_chart != null)
      {
        _chart.Enabled = !_interfacelocked;
      }
    }
    
    /// <summary>
    /// Resets the data range and averages to their "unknown" sentinels and hides the plot. The
    /// first call creates the chart.
    /// </summary>
    private void ClearData()
    {      
      _mindata = Double.MaxValue;
      _maxdata = Double.MinValue;
      _8hr_average = double.MinValue;
      _15min_average = double.MinValue;
      if (_chart == null)
      {
        InitChart();
      }
      else
      {
        _chart.ChartArea.PlotArea.Visible = false;
      }
    }

    /// <summary>
    /// Loads the arrays into the data series with repainting suspended, so the chart redraws once.
    /// Any failure, including null arrays, is swallowed and leaves the chart as it was.
    /// </summary>
    private void UpdateChart()
    {
      try
      {
        _chart.Repaint = false;
        _dataseries.X.CopyDataIn(_xdata);
        _dataseries.Y.CopyDataIn(_ydata);
        _dataseries.PointData.Length = _xdata.Length;
        
        // A line needs at least two points, so the plot area stays hidden for zero or one.
        if (_xdata.Length > 1)
        {
          _chart.ChartArea.PlotArea.Visible = true;
        }
        else
        {
          _chart.ChartArea.PlotArea.Visible = false;
        } 
        _chart.Repaint = true;
      }
      catch 
      {
      }
      // Runs after a swallowed failure too, so the wait cursor from DoRestart is cleared.
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Replaces the chart with a new one built from the LiveGraph registry options. Clearing
    /// panelDisplay also removes the hidden designer chart. Options must be reread this way for
    /// changes to take effect.
    /// </summary>
    private void InitChart()
    {
      _chart = null;
      panelDisplay.Controls.Clear();

      WolfRegistry reg = new WolfRegistry("LiveGraph");
      // An unusable stored value leaves the colour at SteelBlue.
      int thecolor = (int)reg.GetRegistryItem("Color",System.Drawing.Color.SteelBlue.ToArgb());
      System.Drawing.Color plotcolor = System.Drawing.Color.SteelBlue;
      try {plotcolor = System.Drawing.Color.FromArgb(thecolor);}
      catch {}
                                   
      _chart = new C1.Win.C1Chart.C1Chart();   
      _chart.Dock = System.Windows.Forms.DockStyle.Fill;
      _chart.Name = "c1Chart1";       
      _chart.ChartArea.AxisX.Visible = true;

      // 0 gives 12-hour "h:mm" axis labels and 1 gives 24-hour "H:mm"; any other value keeps the
      // chart's default format.
      int timemode = (int)reg.GetRegistryItem("TimeMode",0); 
      if (timemode == 0)
      {
        _chart.ChartArea.AxisX.AnnoFormat = C1.Win.C1Chart.FormatEnum.DateManual;
        _chart.ChartArea.AxisX.AnnoFormatString = "h:mm";
      }
      if (timemode == 1)
      {
        _chart.ChartArea.AxisX.AnnoFormat = C1.Win.C1Chart.FormatEnum.DateManual;
        _chart.ChartArea.AxisX.AnnoFormatString = "H:mm";
      }
      
      _chart.ChartArea.AxisX.AutoMax = true;
      _chart.ChartArea.AxisX.AutoMin = true;
      
      _chart.ChartArea.AxisX.Reversed = false;
      _chart.ChartArea.AxisX.TickMinor = TickMarksEnum.None;

      _chart.ChartArea.AxisX.Text = "";
      _chart.ChartArea.AxisY.Text = "";

      _chart.ChartArea.Margins.Bottom = 0;
      _chart.ChartArea.Margins.Left = 0;
      _chart.ChartArea.Margins.Right = 0;
      _chart.ChartArea.Margins.Top = 0;

      // 3D is on unless the registry value is 0 or less.
      int plot3d = (int)reg.GetRegistryItem("3D",1);
      
      if (plot3d > 0)
      {
        _chart.ChartArea.PlotArea.View3D.Depth = 20;
        _chart.ChartArea.PlotArea.View3D.Elevation = 15;
        _chart.ChartArea.PlotArea.View3D.Rotation = 15;    
        _chart.ChartGroups[0].Use3D = true;
      }     
      
      _chart.BackColor= _controlbkcolor;

      panelDisplay.Controls.Add(_chart);
      
      _chart.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Line;
      _chart.ChartGroups[0].Stacked = false;
      _chart.ChartGroups[0].ChartData.SeriesList.Clear();
      // The single series all data goes into; UpdateChart writes to it.
      _dataseries = _chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
      _dataseries.SymbolStyle.Shape = SymbolShapeEnum.None;
      _dataseries.LineStyle.Color = plotcolor;
      _dataseries.LineStyle.Thickness = 1;

      _chart.Header.Visible = false;
      _chart.Header.Text = "";
      
      _chart.Footer.Visible = true;
      // Placeholder shown until UpdateTextElements writes real footer text.
      _chart.Footer.Text = "15min STEL N/A : 8-hr TWA N/A";
      _chart.Footer.Compass = CompassEnum.South;
      
      _chart.ContextMenu = contextMenuLiveGraph;
      
      _chart.ChartArea.PlotArea.Visible = false;

    }

    /// <summary>
    /// When the options dialog reports changes, the chart is rebuilt so the new registry settings
    /// apply, then data is reloaded.
    /// </summary>
    private void menuItemOptions_Click(object sender, EventArgs e)
    {
      LiveGraphOptions  win  = new LiveGraphOptions();
      win.ShowDialog();
      if (win.Dirty )
      {
        InitChart();
        DoRestart();
      }     
    }

    /// <summary>
    /// Rebuilds the chart and reloads data even when no option changed.
    /// </summary>
    private void menuItemRestart_Click(object sender, EventArgs e)
    {
      InitChart();
      DoRestart();
    }

    /// <summary>
    /// Common restart: clears data, shows "Please wait..." and fires timerGetReadings after 50 ms,
    /// which picks logging or review mode.
    /// </summary>
    private void DoRestart()
    {
      Cursor.Current = Cursors.WaitCursor;
      ClearData();
      if (this._chart != null)
      {
        labelTitleBar.ForeColor = Color.Black;
        labelTitleBar.BackColor = _controlbkcolor;
        labelTitleBar.Text = "Please wait...";
        timerFlash.Enabled = false;
        labelTitleBar.Visible = true;          
      }

      timerGetReadings.Interval = 50;
      timerGetReadings.Enabled = true;
    }

    /// <summary>
    /// Same as menuItemOptions_Click, reached from the Options link instead of the context menu.
    /// </summary>
    private void linkLabelOptions_Click(object sender, EventArgs e)
    {
      LiveGraphOptions  win  = new LiveGraphOptions();
      win.ShowDialog();
      if (win.Dirty )
      {
        InitChart();
        DoRestart();
      }
    }

    public bool FullScreen
    {
      get { return(_fullscreen); }
      set { _fullscreen = value; }
    }

    public delegate void  FullScreenClosedHandler(object sender, System.EventArgs e);
    public event FullScreenClosedHandler FullScreenClosed;

    private void linkLabelFull_Click(object sender, EventArgs e)
    {
    }

    public void RemoveWindow()
    {
      ClearData();
    }


    /// <summary>
    /// Decides the mode on each tick. While the logger runs, it requests fresh review data into a
    /// temporary file and reschedules itself; otherwise it graphs the settings location once. Both
    /// paths hand off to timerRedrawGraph.
    /// </summary>
    private void timerGetReadings_Tick(object sender, EventArgs e)
    {
      try
      {
      // Stopped first; it is enabled again further down only while logging.
      timerGetReadings.Enabled=false;
        if (_wolfloggercontrol.IsLoggerRunning())
        {
    		  linkLabelSelect.Enabled=false;
          _islogging = true;

          _templocation = DirectoryRelated.MakeTempFile(__reviewname);

          // The old file is removed so the redraw tick's File.Exists check waits for the new
          // output.
          try
          {File.Delete(_templocation);}
          catch {}

          Parameters thepars = new  Parameters();
          thepars.Add("location",_templocation);
          thepars.Add("max",LIVEGRAPH_MAXREVIEW_POINTS);
          thepars.Add("reviewlast",false);
        
          if (_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Logger","GetReviewData",thepars).IsOK)
          {
            // A fresh retry count for the redraw tick, which then starts after 500 ms.
            _filewaitcount = 0;
            timerRedrawGraph .Interval = LIVEGRAPH_MAXDISPLAY_POINTS;
            timerRedrawGraph.Enabled = true;
          }
          else
          {
            _wolfbar.SetErrorMessage("Error retrieving readings for graph.");
          }
          // Runs whether or not the review request succeeded.
          UpdateAlarmData();
        }
        else
        {
		      linkLabelSelect.Enabled=true;
          _islogging = false;
          // Switching the location selector back on and reading the settings location; DoRestart
          // from the Select dialog reaches this branch again.
          _templocation = _settings.LoggerSettings.LocationName;
            timerRedrawGraph.Interval = 50;
            timerRedrawGraph.Enabled = true;            
            _8hr_average = double.MinValue;
            _15min_average = double.MinValue;        
        }

        if (_islogging)
        {
          int interval = 30;

          // The logger's current trend interval takes precedence over the settings value, and the
          // result is clamped to 15..60 seconds: 10 s becomes 15000 ms, 120 s becomes 60000 ms.
          interval = _settings.LoggerSettings.LogIntervalTrend_Secs;

          if (_wolfloggercontrol.CurrentSettings != null)
            interval = _wolfloggercontrol.CurrentSettings.LogIntervalTrend_Secs;

          if (interval < 15) interval = 15;
          if (interval > 60) interval = 60;

          timerGetReadings.Interval = 1000 * interval;
          timerGetReadings.Enabled = true;
        }
        else
        {
          timerGetReadings.Enabled = false;
        }

      }
      catch
      {
        // The readings timer stays off after an exception, since it was disabled at the start of
        // the tick.
        _wolfbar.SetErrorMessage("Error getting readings for graph.");
      }
    }

    /// <summary>
    /// Refills the combo box and the three parallel lists from the table columns, reading each
    /// column's probe, sensor and unit IDs from the table's extended properties.
    /// </summary>
    private void UpdateParameterList()
    {
      comboBoxParameters.Items.Clear();
      _probeids.Clear();
      _probesensors.Clear();
      _probeunits.Clear();

            
      if (_thetable!=null)
      {
        // Column 0 holds the timestamps, so parameters start at column 1.
        for (int col=1;col<_thetable.Columns.Count;col++)
        {
          string colname = _thetable.Columns[col].ColumnName;

          int probeid = -1;
          int sensorid = -1; 
          int unitsid = -1;

          try{						
  	        // If one parse fails, that value and the ones after it stay -1, while those already
  	        // parsed keep their values.
  	        probeid = int.Parse((string)_thetable.ExtendedProperties["ProbeID_"+colname]);
		        sensorid = int.Parse((string)_thetable.ExtendedProperties["Sensor_"+colname]);
		        unitsid = int.Parse((string)_thetable.ExtendedProperties["Unit_"+colname]);
          } catch {}

          comboBoxParameters.Items.Add(colname);
          _probeids.Add(probeid);
          _probesensors.Add(sensorid);
          _probeunits.Add(unitsid);							
        }
        
        // The _updatinglist flag stops the SelectedIndexChanged handler from calling DoRestart
        // while the selection is set from code. Without it, the restart would loop back into a
        // reload. The index stored in _saveselindex is kept when it is still in range; otherwise
        // the first parameter is chosen. If the table has no parameter columns, nothing is selected.
        _updatinglist = true;
        if ((_saveselindex >= 0)&&(_saveselindex < comboBoxParameters.Items.Count))
        {
          comboBoxParameters.SelectedIndex = _saveselindex;
        }
        else if (comboBoxParameters.Items.Count > 0)
        {
          comboBoxParameters.SelectedIndex = 0;
        }
        _updatinglist = false;
        _parameterlistdirty = false;
      }                        
    }

    /// <summary>
    /// Loads _templocation into _thetable and draws it, retrying on later ticks while the file is
    /// missing or unreadable. Each early exit leaves the timer off and shows a red message in the
    /// title bar.
    /// </summary>
    private void timerRedrawGraph_Tick(object sender, EventArgs e)
    {
      timerRedrawGraph.Enabled = false;
      if (_templocation.Length > 0)
      {
        // Waits for a missing file for up to 7 more ticks; on the 8th count it goes on and lets
        // the reads below report the problem.
        if ((!File.Exists(_templocation))&&(++_filewaitcount < 8))
        {
          timerRedrawGraph.Enabled = true;
          return;
        }        

        if (FileRelated.IsEmptyFile(_templocation))
        {
          Cursor.Current = Cursors.Default;
          labelTitleBar.Text = "The selected file is empty.";
          labelTitleBar.BackColor = _controlbkcolor;
          
          timerFlash.Enabled = false;

          _chart.Footer.Text = "";
          labelTitleBar.Visible = true;
          labelTitleBar.ForeColor = System.Drawing.Color.Red;
          // An empty file clears the parameter list and marks it for rebuilding on the next
          // successful read.
          _parameterlistdirty = true;
          comboBoxParameters.Items.Clear();
          return;
        }

        com.PrineRex.Shared.Location.Location loc = new com.PrineRex.Shared.Location.Location();
        _thetable = loc.SafeReadSingleDataTable(_templocation);
        loc.Close();

        if (_thetable == null)
        {
          // Uses the same counter as the file wait, so if that wait already used up the count, an
          // unreadable table is reported at once.
          if (++_filewaitcount < 6)
          {
            timerRedrawGraph.Enabled = true;
            return;
          }
          Cursor.Current = Cursors.Default;
          labelTitleBar.Text = "Unable to display selected file.";
        
          timerFlash.Enabled = false;
          labelTitleBar.ForeColor = System.Drawing.Color.Red;
          labelTitleBar.BackColor = _controlbkcolor;
          _chart.Footer.Text = "";
          labelTitleBar.Visible = true;
          
          return;
        }

        // Two rows are the least needed to draw a line; while logging this is treated as a wait,
        // not an error.
        if (_thetable.Rows.Count < 2)
        {
          Cursor.Current = Cursors.Default;
          if (_islogging)
          {
            labelTitleBar.Text = "Waiting for log file to contain data.";
          }
          else
          {
            labelTitleBar.Text = "Selected file does not contain enough data.";
          }
          timerFlash.Enabled = false;        
          labelTitleBar.ForeColor = System.Drawing.Color.Red;
          labelTitleBar.BackColor = _controlbkcolor;
          labelTitleBar.Visible = true;
          _chart.Footer.Text = "";
          return;
        }
        if (_parameterlistdirty || (_templocation.CompareTo(_savelocation)!=0)) UpdateParameterList();
        TransferData(_targetposition);
      }
      UpdateTextElements();

      // A change of source file marks the parameter list for rebuilding on the next redraw,
      // because a different log can have different columns. A changed file is also rebuilt
      // before its data is transferred on this tick.
      if(_templocation.CompareTo(_savelocation)!=0)
      {
        _parameterlistdirty = true;
      }
      
      _savelocation = _templocation;

    }

    /// <summary>
    /// Copies the timestamp column and column targetcol+1 into the chart arrays, recording the min
    /// and max of that column, then hands them to UpdateChart. A bad cast, such as targetcol -1
    /// reaching the DateTime column, ends in the catch, which hides the plot.
    /// </summary>
    private void TransferData(int targetcol)
    {
      try
      {
        _xdata = null;
        _ydata = null;

        if (_thetable!=null)
        {
          int tmpcollen = _thetable.Rows.Count;
  				int maxpoints = LIVEGRAPH_MAXDISPLAY_POINTS;

          
          // With 750 rows, only the first 499 are copied.
          if (tmpcollen > maxpoints)
          {
            tmpcollen = maxpoints-1;
            _wolfbar.SetErrorMessage("Graph truncated. Too many points to display.");
          }

          // The extra slot in logging mode receives the span marker added after the loop.
          if (_islogging)
          {
            _xdata = new DateTime[tmpcollen+1];
            _ydata = new double[tmpcollen+1];	  
          }
          else
          {
            _xdata = new DateTime[tmpcollen];
            _ydata = new double[tmpcollen];	          
          }

          DateTime starttime = DateTime.MinValue;
          DateTime endtime = DateTime.MinValue;

          _mindata = Double.MaxValue;
          _maxdata = Double.MinValue;

          for (int t = 0;t<tmpcollen;t++)
          {
            DateTime xaxisdata = (DateTime)_thetable.Rows[t][0];

            if (t==0) starttime = xaxisdata;
				    if (xaxisdata>endtime) endtime = xaxisdata;   

            // The combo box index excludes the time column, hence the +1.
            double yaxisdata = (double)_thetable.Rows[t][targetcol+1];

            if (yaxisdata > _maxdata) _maxdata = yaxisdata;
            if (yaxisdata < _mindata) _mindata = yaxisdata;

            _xdata[t] = xaxisdata;
            _ydata[t] = yaxisdata;
          }

          // While logging, the x-axis is made to cover at least the registry "Interval_min" span
          // (default 480 minutes). Data starting at 09:00 that ends before 17:00 gets an extra
          // point at 17:00. Min and max are already computed, so the float.MaxValue entries do not
          // affect the footer.
          if ((tmpcollen > 0) && _islogging)
          {
            int min = (int)new WolfRegistry("LiveGraph").GetRegistryItem("Interval_min",480);
            
            TimeSpan spantime = new System.TimeSpan(0,min,0);
          
            if ((starttime + spantime) > endtime)
            {
              endtime = starttime + spantime;
              _xdata[tmpcollen] = endtime;

              _ydata[tmpcollen] = float.MaxValue;
              _ydata[tmpcollen-1] = float.MaxValue; // this should not plot for last point 
            }
            else
            {
              // When the data already covers the span, the extra slot repeats the last point.
              _xdata[tmpcollen] = _xdata[tmpcollen-1];
              _ydata[tmpcollen] = _ydata[tmpcollen-1];
            }            
          }

         
          UpdateChart();
        }
      }
      catch
      {
        _chart.ChartArea.PlotArea.Visible = false;
        _wolfbar.SetErrorMessage("Error displaying graph.");
      }
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// After the location dialog returns OK, restarting reloads from the location in the settings.
    /// </summary>
    private void linkLabelSelect_Click(object sender, EventArgs e)
    {
      SelectLocation win = new SelectLocation(_settings);

      if (win.ShowDialog() == DialogResult.OK)
      {
        DoRestart();
      }
    }

    /// <summary>
    /// Toggling visibility makes the title blink at the timer's interval.
    /// </summary>
    private void timerFlash_Tick(object sender, EventArgs e)
    {
      labelTitleBar.Visible = !labelTitleBar.Visible;
      labelTitleBar.BackColor = _controlbkcolor;
    }

    /// <summary>
    /// Forgets the parameter choice and unit and redraws from the current _templocation without a
    /// new review request. The list is rebuilt and the name is taken from the combo box again.
    /// </summary>
    public void ClearAndRestart()
    {
      _parameterlistdirty = true;
      _parametername = null;
      _selectedunit = -1;

      ClearData();
      timerRedrawGraph.Enabled = true;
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
		
    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(LiveGraph));
      this.panelControls = new System.Windows.Forms.Panel();
      this.panelLinkLabels = new System.Windows.Forms.Panel();
      this.linkLabelSelect = new System.Windows.Forms.LinkLabel();
      this.linkLabelFull = new System.Windows.Forms.LinkLabel();
      this.linkLabelOptions = new System.Windows.Forms.LinkLabel();
      this.comboBoxParameters = new System.Windows.Forms.ComboBox();
      this.timerRedrawGraph = new System.Windows.Forms.Timer();
      this.contextMenuLiveGraph = new System.Windows.Forms.ContextMenu();
      this.menuItemRestart = new System.Windows.Forms.MenuItem();
      this.menuItemOptions = new System.Windows.Forms.MenuItem();
      this.timerGetReadings = new System.Windows.Forms.Timer();
      this.panelDisplay = new System.Windows.Forms.Panel();
      this.c1Chart1_licenseissue = new C1.Win.C1Chart.C1Chart();
      this.panelDisplayType = new System.Windows.Forms.Panel();
      this.labelTitleBar = new System.Windows.Forms.Label();
      this.timerFlash = new System.Windows.Forms.Timer();
      this.panelControls.SuspendLayout();
      this.panelLinkLabels.SuspendLayout();
      this.panelDisplay.SuspendLayout();
      this.panelDisplayType.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelControls
      // 
      this.panelControls.Controls.Add(this.panelLinkLabels);
      this.panelControls.Controls.Add(this.comboBoxParameters);
      this.panelControls.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelControls.Location = new System.Drawing.Point(0, 157);
      this.panelControls.Name = "panelControls";
      this.panelControls.Size = new System.Drawing.Size(278, 50);
      // 
      // panelLinkLabels
      // 
      this.panelLinkLabels.Controls.Add(this.linkLabelSelect);
      this.panelLinkLabels.Controls.Add(this.linkLabelFull);
      this.panelLinkLabels.Controls.Add(this.linkLabelOptions);
      this.panelLinkLabels.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelLinkLabels.Location = new System.Drawing.Point(0, 0);
      this.panelLinkLabels.Name = "panelLinkLabels";
      this.panelLinkLabels.Size = new System.Drawing.Size(278, 18);
      // 
      // linkLabelSelect
      // 
      this.linkLabelSelect.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
      this.linkLabelSelect.Location = new System.Drawing.Point(152, 2);
      this.linkLabelSelect.Name = "linkLabelSelect";
      this.linkLabelSelect.Size = new System.Drawing.Size(40, 18);
      this.linkLabelSelect.TabIndex = 5;
      this.linkLabelSelect.Text = "Select";
      this.linkLabelSelect.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.linkLabelSelect.Click += new System.EventHandler(this.linkLabelSelect_Click);
      // 
      // linkLabelFull
      // 
      this.linkLabelFull.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
      this.linkLabelFull.Location = new System.Drawing.Point(75, 0);
      this.linkLabelFull.Name = "linkLabelFull";
      this.linkLabelFull.Size = new System.Drawing.Size(71, 18);
      this.linkLabelFull.TabIndex = 7;
      this.linkLabelFull.Text = "Full Screen";
      this.linkLabelFull.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.linkLabelFull.Click += new System.EventHandler(this.linkLabelFull_Click);
      // 
      // linkLabelOptions
      // 
      this.linkLabelOptions.Dock = System.Windows.Forms.DockStyle.Left;
      this.linkLabelOptions.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
      this.linkLabelOptions.Location = new System.Drawing.Point(0, 0);
      this.linkLabelOptions.Name = "linkLabelOptions";
      this.linkLabelOptions.Size = new System.Drawing.Size(55, 18);
      this.linkLabelOptions.TabIndex = 6;
      this.linkLabelOptions.Text = "Options";
      this.linkLabelOptions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.linkLabelOptions.Click += new System.EventHandler(this.linkLabelOptions_Click);
      // 
      // comboBoxParameters
      // 
      this.comboBoxParameters.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.comboBoxParameters.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.comboBoxParameters.Location = new System.Drawing.Point(0, 31);
      this.comboBoxParameters.Name = "comboBoxParameters";
      this.comboBoxParameters.Size = new System.Drawing.Size(278, 19);
      this.comboBoxParameters.TabIndex = 4;
      this.comboBoxParameters.SelectedIndexChanged += new System.EventHandler(this.comboBoxMode_SelectedIndexChanged);
      // 
      // timerRedrawGraph
      // 
      this.timerRedrawGraph.Tick += new System.EventHandler(this.timerRedrawGraph_Tick);
      // 
      // contextMenuLiveGraph
      // 
      this.contextMenuLiveGraph.MenuItems.Add(this.menuItemRestart);
      this.contextMenuLiveGraph.MenuItems.Add(this.menuItemOptions);
      // 
      // menuItemRestart
      // 
      this.menuItemRestart.Text = "Restart";
      this.menuItemRestart.Click += new System.EventHandler(this.menuItemRestart_Click);
      // 
      // menuItemOptions
      // 
      this.menuItemOptions.Text = "Options";
      this.menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
      // 
      // timerGetReadings
      // 
      this.timerGetReadings.Tick += new System.EventHandler(this.timerGetReadings_Tick);
      // 
      // panelDisplay
      // 
      this.panelDisplay.Controls.Add(this.c1Chart1_licenseissue);
      this.panelDisplay.Location = new System.Drawing.Point(3, 21);
      this.panelDisplay.Name = "panelDisplay";
      this.panelDisplay.Size = new System.Drawing.Size(272, 138);
      this.c1Chart1_licenseissue.Visible = false;
      // 
      // panelDisplayType
      // 
      this.panelDisplayType.Controls.Add(this.labelTitleBar);
      this.panelDisplayType.Location = new System.Drawing.Point(2, 0);
      this.panelDisplayType.Name = "panelDisplayType";
      this.panelDisplayType.Size = new System.Drawing.Size(273, 18);
      // 
      // labelTitleBar
      // 
      this.labelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelTitleBar.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
      this.labelTitleBar.Location = new System.Drawing.Point(0, 0);
      this.labelTitleBar.Name = "labelTitleBar";
      this.labelTitleBar.Size = new System.Drawing.Size(273, 18);
      this.labelTitleBar.Text = "label1";
      this.labelTitleBar.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // timerFlash
      // 
      this.timerFlash.Interval = 600;
      this.timerFlash.Tick += new System.EventHandler(this.timerFlash_Tick);
      // 
      // LiveGraph
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panelDisplay);
      this.Controls.Add(this.panelControls);
      this.Controls.Add(this.panelDisplayType);
      this.Name = "LiveGraph";
      this.Size = new System.Drawing.Size(278, 207);
      this.panelControls.ResumeLayout(false);
      this.panelLinkLabels.ResumeLayout(false);
      this.panelDisplay.ResumeLayout(false);
      this.panelDisplayType.ResumeLayout(false);
      this.ResumeLayout(false);
    }
		#endregion
	}
}
