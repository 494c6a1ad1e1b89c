/*
 * Shows logged data rows in a DataGrid, either the latest rows the running logger writes to a temp
 * review file or the rows of the location file named in settings. Setting Active to true arms a
 * short one-shot timer whose tick calls RequestRefreshData. That method picks the file and arms
 * timerRefresh, and each tick of timerRefresh runs DoRefresh, which waits for the file, reads it
 * into _thetable and binds a formatted copy with column styles. DisplayStats reuses _thetable from
 * the last read rather than reading the file again. Failures replace the location link text and
 * hide the grid, stats and refresh link until ClearErrorCondition restores them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using com.PrineRex.Utilities;
using com.PrineRex.Shared.Location;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class WolfReviewData : UserControl, IWindowBarWindow, IWolfSenseMainWindowControl
	{
        Form _mainwindowform;
        Platform _platform;
        WolfBar _wolfbar;
		/// <summary>
		/// Gates polling: every place that arms timerRefresh assigns this value, so once the
		/// control is deactivated no further refresh ticks are started.
		/// </summary>
		public bool _activestatus;
        // This form gets various system objects
        WolfErrorLog _errorlogger;
        WolfActionProcessor _actionprocessor;
        WolfLoggerControl _wolfloggercontrol;
        private WolfSettings _settings;

        /// <summary>
        /// One-shot delay. Active(true) arms it at 100 ms so the wait cursor and "Please wait..."
        /// can paint before RequestRefreshData does its work. WolfWindowMessageSent cancels it when
        /// a message arrives first.
        /// </summary>
        System.Windows.Forms.Timer _activatewindowtimer = new System.Windows.Forms.Timer();

        Color _controlbkcolor = Color.White;

        private Panel _containerpanel = null;

        /// <summary>
        /// Path that DoRefresh reads: either the temp review file or the location from logger
        /// settings. Deactivation clears it.
        /// </summary>
        string _thelocation;
        /// <summary>
        /// Raw table from the last successful read; DisplayStats needs it. It stays null until a
        /// read succeeds, and RemoveWindow sets it back to null.
        /// </summary>
        DataTable _thetable;

        /// <summary>
        /// Temp file name for logger review data; DoRefresh tests for it so the temp path never
        /// reaches the WolfBar as a location name.
        /// </summary>
        private const string __reviewname = "tmp_logreview.loc";
        /// <summary>
        /// A null value marks the logger-review path, so DoRefresh then picks "Logged data" or
        /// "Most recent 100 logged rows".
        /// </summary>
        private string _displayname = "Please wait...";

        /// <summary>
        /// Shared retry count for the missing-file limit (8) and the unreadable-table limit (20).
        /// If the file shows up on tick 5, the table read then gets about 15 more tries, not 20.
        /// </summary>
        int _filewaitcounter;
        bool _interfacelocked = false;

        public WolfReviewData()
        {
            InitializeComponent();
            labelStatsInfo.Text = "";
            // The delay timer stays off until Active(true) arms it.
            _activatewindowtimer.Enabled = false;
            _activatewindowtimer.Tick += new EventHandler(_activatewindowtimer_Tick);
        }

        void _activatewindowtimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so the timer fires only once for each activation.
            _activatewindowtimer.Enabled = false;
            RequestRefreshData();
        }

        #region Properties

        public Form MainWindowForm
        {
            get { return _mainwindowform; }
            set { _mainwindowform = value; }
        }

        public Platform DevicePlatform
        {
            get { return _platform; }
            set { _platform = value; }
        }

        /// <summary>
        /// Only the four panels take the colour; the grid keeps its grey background from the
        /// designer.
        /// </summary>
        public Color ControlBackgroundColor
        {
            set
            {
                _controlbkcolor = value;
                panelGrid.BackColor = value;
                panelGridandText.BackColor = value;
                panelText.BackColor = value;
                panelStats.BackColor = value;
            }
        }
        public WolfBar WolfBar
        { set { _wolfbar = value; } }
        public bool Active
        {
            set
            {
                _activestatus = value;
                if( value == true )
                {
                    // Resets the retry count and clears the grid, so old rows are not shown while
                    // the delayed refresh is pending.
                    Show();
                    _filewaitcounter = 0;
                    // Wait to refresh - this is for user experience - sometimes it can be very poor and it would seem the application 
                    // was closing itself
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    linkLabelLocationName.Text = "Please wait...";
                    dataGrid.Visible = false;
                    dataGrid.DataSource = null;
                    _activatewindowtimer.Interval = 100;
                    _activatewindowtimer.Enabled = true;
                }
                else
                {
                    // Forgets the file, so the next activation works out the location again.
                    _thelocation = null;
                    Hide();
                }
            }
            get { return false; }

        }
        public WolfErrorLog ErrorLogger
        { set { _errorlogger = value; } }
        /// <summary>
        /// Must be set before the first refresh, because RequestRefreshData asks _wolfloggercontrol
        /// whether the logger runs. If it is missing, that call throws and the control shows error
        /// 2.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _actionprocessor = value;
                _actionprocessor.InterfaceLocked += new InterfaceLockedHandler(InterfaceLocked);
                _actionprocessor.WolfWindowMessageSent += new WolfWindowMessageHandler(WolfWindowMessageSent);
                _wolfloggercontrol = _actionprocessor.LoggerControl;
            }
        }
        /// <summary>
        /// Acts only while visible. Any message cancels a pending activation refresh, and the text
        /// "openfile" (any case) opens the location dialog. A null or non-string payload throws,
        /// and the empty catch swallows it.
        /// </summary>
        void WolfWindowMessageSent(object sender, WolfWindowMessageArgs arg)
        {
            try
            {
                if (Visible == true)
                {
                    _activatewindowtimer.Enabled = false;
                    if (((string)arg.data).ToLower().CompareTo("openfile") == 0)
                    {
                        DoSelectFile();
                    }
                }
            }
            catch { }
        }
        public WolfSettings Settings
        { set { _settings = value; } }
        /// <summary>
        /// Lays out the child controls inside the given panel. The value must be non-null because
        /// its Size is read at once. For a 240x300 container: stats 240x20 at the bottom, text row
        /// 240x20 at the top, grid 240x260 below the text row.
        /// </summary>
        public Panel ContainerPanel
        {
            get { return _containerpanel; }
            set
            {
                _containerpanel = value;
                // Get the size of the available space

                Size ps = _containerpanel.Size;

                panelStats.Size = new Size(ps.Width, 20);
                panelGridandText.Size = new Size(ps.Width, ps.Height - 20);

                // Now we have the space in which to place out panels

                Size containersize = new Size(ps.Width, ps.Height - 20);
                Size textpanelsize = new Size(ps.Width, 20);
                panelText.Size = textpanelsize;
                panelGrid.Size = new Size(ps.Width, containersize.Height - textpanelsize.Height);

                panelText.Dock = System.Windows.Forms.DockStyle.Top;
                panelGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
                panelGridandText.Dock = System.Windows.Forms.DockStyle.Top;
                panelStats.Dock = System.Windows.Forms.DockStyle.Bottom;

                Point point = new Point(2, 2);
                linkLabelLocationName.Location = point;
                // With a width of 240, linkWidth is 150, the location link is 105 px wide, and
                // Stats sits at x = 110.
                int linkWidth = containersize.Width - 75 - 15;
                // The Stats link takes the last 45 px of the location link's width.
                linkLabelLocationName.Size = new Size(linkWidth - 45, 14);
                linkLabelStats.Location = new Point(2 + linkWidth - 42, 2);

                // The net offset is linkWidth + 24, so Refresh lands at x = 176 for a 240-wide
                // container.
                point.Offset(linkWidth + 3, 0);
                point.Offset(41, 0);
                point.Offset(-20, 0);

                linkLabelRefresh.Location = point;
                // Set up label/fonts
                Font thefont = FontManager.GetSpecializedFont(8, FontStyle.Regular);
                linkLabelRefresh.Font = thefont;
                linkLabelStats.Font = thefont;
                linkLabelLocationName.Font = thefont;
                dataGrid.Font = thefont;
            }
        }
        #endregion
        
        /// <summary>
        /// Picks the data source and starts polling. With the logger running, it asks the core for
        /// up to 100 recent rows in a temp file and polls every 500 ms. Otherwise it uses the
        /// settings location and polls every 100 ms. Any exception shows error 2.
        /// </summary>
        void RequestRefreshData()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                linkLabelLocationName.Text = "Please wait...";
                dataGrid.Visible = false;
                dataGrid.DataSource = null;

                if (_wolfloggercontrol.IsLoggerRunning() == true)
                {
                    // The location link is disabled while the logger runs and enabled again on the
                    // other branch.
                    linkLabelLocationName.Enabled = false;
                    string fullpath = DirectoryRelated.MakeTempFile(__reviewname);
                    _thelocation = fullpath;
                    Parameters p = new Parameters();
                    p.Add("location", fullpath);
                    p.Add("max", 100);
                    p.Add("reviewlast", true);
                    try
                    {
                        // Deletes any old copy so DoRefresh waits for fresh output instead of
                        // reading stale rows. A failed delete is ignored.
                        File.Delete(fullpath);
                    }
                    catch (Exception) { }

                    _filewaitcounter = 0;
                    // Lets try a non-blocking call
                    if ( _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Logger", "GetReviewData", p).IsOK == true)
                    {
                        timerRefresh.Interval = 500;
                        linkLabelLocationName.Text = "Please wait...";
                        // Marks the review path so DoRefresh names the grid from the row count.
                        _displayname = null;
                        timerRefresh.Enabled = _activestatus;
                    }
                    else
                    {
                        // The core rejected the request, so no timer is armed and the user must
                        // press Refresh.
                        SetErrorCondition(1);
                    }
                }
                else
                {
                    linkLabelLocationName.Enabled = true;
                    _thelocation = _settings.LoggerSettings.LocationName;
                    _displayname = StringRelated.SensibleLocationName(_thelocation);
                    timerRefresh.Interval = 100;
                    timerRefresh.Enabled = _activestatus;
                }
            }
            catch
            {
                SetErrorCondition(2);
            }
        }

        /// <summary>
        /// Runs from timerRefresh_Tick with the timer already off; every retry re-arms the timer.
        /// While the file is missing at 500 ms polling, ticks 1 to 7 re-arm and tick 8 shows the
        /// missing-file message, about 4 s in all.
        /// </summary>
        void DoRefresh()
        {
            try
            {
                if (File.Exists(_thelocation) == false)
                {
                    if (++_filewaitcounter < 8)
                    {
                        timerRefresh.Enabled = _activestatus;
                        return;
                    }
                    else
                    {
                        timerRefresh.Enabled = false;
                        SetErrorConditionMissingFile();
                        return;
                    }
                }

                // The file exists, so polling stops; only the null-table retry below arms the
                // timer again.
                timerRefresh.Enabled = false;

                labelStatsInfo.Visible = false;

                if (_thelocation == null || _thelocation.Length == 0)
                {
                    SetErrorCondition(3);
                    return;
                }

                // Check for empty file
                if (FileRelated.IsEmptyFile(_thelocation) == true)
                {
                    SetErrorConditionEmptyFile();
                    return;
                }


                // This is to prevent a location from storing the temp file as
                // the location name - a bad thing!!

                if (_thelocation.IndexOf(__reviewname) < 0)
                {
                    // Only real locations go to the WolfBar, not the temp review file.
                    _wolfbar.UpdateTheLocationName(_thelocation, false);
                }


                // This also removes labelStatsInfo, which DisplayStats adds back.
                panelStats.Controls.Clear();

                Location location = new Location();
                // The row cap applies only when a device platform is set. More than 10000 rows
                // stops the load and shows an error dialog.
                if (WolfSensePlatform.Platform != Platform.NotSet)
                {
                    if (location.PeekNumRows(_thelocation) > 10000)
                    {
                        timerRefresh.Enabled = false;
                        SetErrorCondition("Too many data rows.");
                        AutoDismissMessageBox b = new AutoDismissMessageBox("Error", "There are too many data rows to display on the " + WolfSensePlatform.PlatformName + " device. Please transfer the files and view them using WolfSense PC.", 45);
                        b.ShowDialog();
                        return;
                    }
                }

                // The read can return null while the logger is still writing, so the null case
                // below retries before reporting error 4.
                _thetable = location.SafeReadSingleDataTable(_thelocation);
                location.Close();

                if (_thetable == null)
                {
                    if (++_filewaitcounter < 20)
                    {
                        timerRefresh.Enabled = _activestatus;
                        return;
                    }
                    _errorlogger.Log(WolfErrorLog.ErrorMessageLevel.Error, "Error loading data. : " + location.ErrorText);
                    timerRefresh.Enabled = false;
                    SetErrorCondition(4);
                    return;
                }

                ClearErrorCondition();

                string statsinfo;
                // The grid binds this string-formatted copy, while _thetable keeps the raw values
                // that DisplayStats needs.
                DataTable dt = DataRelated.FormatTableDataAsStrings(_thetable, out statsinfo);

                dataGrid.Visible = true;

                if (_displayname == null)
                {
                    _displayname = "Logged data";
                    // The row count decides the name: a full 100-row review gets the "Most recent"
                    // wording.
                    if (_thetable.Rows.Count >= 100)
                    {
                        _displayname = "Most recent 100 logged rows";
                    }
                }

                linkLabelLocationName.Text = _displayname ;
                // Format columns
                DataGridTableStyle dgts = new DataGridTableStyle();
                dgts.MappingName = _thelocation;

                DataGridTextBoxColumn colstyle;

                // Timestamp

                colstyle = new DataGridTextBoxColumn();
                // The first column is treated as the timestamp and gets a fixed header, format and
                // width.
                colstyle.MappingName = dt.Columns[0].ColumnName;
                colstyle.HeaderText = "Date/Time";
                colstyle.Width = 120;
                dataGrid.Font = FontManager.GetFont(FontManager.FontSize.Small);
                colstyle.Format = "d-MMM-yy  hh:mm:ss tt";
                colstyle.Width = 160;
                dgts.GridColumnStyles.Add(colstyle);

                for (int i = 1; i < _thetable.Columns.Count; i++)
                {
                    colstyle = new DataGridTextBoxColumn();
                    colstyle.MappingName = _thetable.Columns[i].ColumnName;
                    colstyle.HeaderText = _thetable.Columns[i].ColumnName + "_";
                    // Width grows with the column name: a 4-character name gives 35 + 24 = 59 px.
                    colstyle.Width = 35 + _thetable.Columns[i].ColumnName.Length * 6;
                    colstyle.Alignment = HorizontalAlignment.Right;
                    dgts.GridColumnStyles.Add(colstyle);
                }

                // Replaces any earlier style, such as the stats style set by DisplayStats.
                dataGrid.TableStyles.Clear();
                dataGrid.TableStyles.Add(dgts);

                string displayname = StringRelated.SensibleLocationName(_thelocation);

                dataGrid.DataSource = dt;
                dataGrid.ReadOnly = true;

                panelStats.Visible = true;

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch
            {
                SetErrorCondition(5);
            }
        }
        /// <summary>
        /// Shows the message in the location link and hides the grid, stats and refresh link. It
        /// does not reset the cursor; the missing-file and empty-file wrappers reset it first.
        /// </summary>
        void SetErrorCondition(string m)
        {
            linkLabelLocationName.Text = m;
            panelGrid.Visible = false;
            panelStats.Visible = false;
            linkLabelRefresh.Visible = false;
        }
        /// <summary>
        /// Codes name the failing step: 1 is a rejected GetReviewData, 2 a RequestRefreshData
        /// exception, 3 an empty path, 4 an unreadable table after retries, 5 a DoRefresh
        /// exception, and 6 a DisplayStats exception.
        /// </summary>
        void SetErrorCondition(int code)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            linkLabelLocationName.Text = "Error displaying data " + code.ToString() + ".";
            panelGrid.Visible = false;
            panelStats.Visible = false;
            linkLabelRefresh.Visible = false;
        }
        void SetErrorConditionMissingFile()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            SetErrorCondition("The selected file can not be found.");
        }
        void SetErrorConditionEmptyFile()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            SetErrorCondition("The selected file is empty.");
        }
        /// <summary>
        /// Undoes the error layout and blanks the link text, which the caller then overwrites with
        /// a name or a new message.
        /// </summary>
        void ClearErrorCondition()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            linkLabelLocationName.Text = "";
            panelGrid.Visible = true;
            panelStats.Visible = true;
            linkLabelRefresh.Visible = true;
            dataGrid.Visible = true;
        }

        /// <summary>
        /// While the logger runs, this link reloads the review data instead of opening the location
        /// dialog.
        /// </summary>
        private void linkLabelSelect_Click(object sender, EventArgs e)
        {
            _filewaitcounter = 0;
            if (_wolfloggercontrol.IsLoggerRunning() == true)
            {
                RequestRefreshData();
                return;
            }
            DoSelectFile();
        }
        /// <summary>
        /// Both dialog results lead to a refresh. On OK the new location is read back from
        /// _settings. With the logger stopped, RequestRefreshData then takes the location and
        /// display name from settings again.
        /// </summary>
        void DoSelectFile()
        {
            ClearErrorCondition();
            SelectLocation sel = new SelectLocation(_settings);
            if (sel.ShowDialog() == DialogResult.OK)
            {
                _thelocation = _settings.LoggerSettings.LocationName;
                _displayname = StringRelated.SensibleLocationName(_thelocation);
                RequestRefreshData();
            }
            else
            {
                RequestRefreshData();
            }
        }

        private void linkLabelRefresh_Click(object sender, EventArgs e)
        {
            RequestRefreshData();
        }

        /// <summary>
        /// Disabled before DoRefresh, so a slow read cannot run twice; DoRefresh re-arms the timer
        /// when it needs to retry.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            timerRefresh.Enabled = false;
            DoRefresh();
        }

        private void linkLabelStats_Click(object sender, EventArgs e)
        {
            ClearErrorCondition();
            DisplayStats();
        }

        /// <summary>
        /// Shows per-column statistics of the last loaded table, using seven column styles mapped
        /// to the column names of the table LocationStatistics returns. The file is not read again.
        /// An empty file on disk or no loaded table gives the empty-file message. A table with zero
        /// rows shows only the headers. The row count goes in labelStatsInfo, which is put back
        /// into panelStats.
        /// </summary>
        void DisplayStats()
        {
            try
            {
                panelStats.Controls.Clear();

                //add a new DataGridTableStyle instance
                DataGridTableStyle ts2 = new DataGridTableStyle();
                //set the TableStyle propertieses
                ts2.MappingName = "File Statistics";

                // Setting up the columns
                DataGridColumnStyle style1 = new DataGridTextBoxColumn();
                style1.MappingName = "Data";
                style1.HeaderText = "Parameter";
                style1.Width = 120;
                ts2.GridColumnStyles.Add(style1);
                // set the second column
                style1 = new DataGridTextBoxColumn();
                style1.MappingName = "Avg";
                style1.HeaderText = "Average";
                style1.Width = 60;
                ts2.GridColumnStyles.Add(style1);
                // set the third column
                style1 = new DataGridTextBoxColumn();
                style1.MappingName = "Min";
                style1.HeaderText = "Min";
                style1.Width = 60;
                ts2.GridColumnStyles.Add(style1);
                // set the fourth column
                style1 = new DataGridTextBoxColumn();
                style1.MappingName = "Max";
                style1.HeaderText = "Max";
                style1.Width = 60;
                ts2.GridColumnStyles.Add(style1);
                // set the ID
                style1 = new DataGridTextBoxColumn();
                style1.MappingName = "ID";
                style1.HeaderText = "ID";
                style1.Width = 30;
                ts2.GridColumnStyles.Add(style1);
                // set the Min Time
                style1 = new DataGridTextBoxColumn();
                style1.MappingName = "Min Time";
                style1.HeaderText = "Min Time";
                style1.Width = 120;
                ts2.GridColumnStyles.Add(style1);
                // set the Max Time
                style1 = new DataGridTextBoxColumn();
                style1.MappingName = "Max Time";
                style1.HeaderText = "Max Time";
                style1.Width = 120;
                ts2.GridColumnStyles.Add(style1);

                ClearErrorCondition();

                // The file is checked on disk again, so a file emptied since the last load shows
                // the empty-file message.
                if (FileRelated.IsEmptyFile(_thelocation) == true)
                {
                    SetErrorConditionEmptyFile();
                    return;
                }
                if (_thetable == null)
                {
                    SetErrorConditionEmptyFile();
                    return;
                }

                if (_thetable.Rows.Count > 0)
                {
                    DataTable stats = com.PrineRex.Shared.Location.Location.LocationStatistics(_thetable);
                    dataGrid.Visible = true;
                    dataGrid.DataSource = stats;
                    dataGrid.TableStyles.Clear();
                    dataGrid.TableStyles.Add(ts2);

                }
                else
                {
                    dataGrid.DataSource = null;
                    dataGrid.TableStyles.Clear();
                    dataGrid.TableStyles.Add(ts2);

                }

                linkLabelLocationName.Text = "Stats: " + _displayname;
                labelStatsInfo.Text = "Num rows: " + _thetable.Rows.Count.ToString();
                labelStatsInfo.Visible = true;

                panelStats.Controls.Add(labelStatsInfo);
                panelStats.Visible = true;


                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception)
            {
                SetErrorCondition(6);
            }
        }
        /// <summary>
        /// While the interface is locked, all three links and the grid are disabled; timers keep
        /// running.
        /// </summary>
        public void InterfaceLocked(object sender, InterfaceLockedArgs arg)
        {
            _interfacelocked = arg.locked;
            // housekeeping
            linkLabelLocationName.Enabled = !_interfacelocked;
            linkLabelRefresh.Enabled = !_interfacelocked;
            linkLabelStats.Enabled = !_interfacelocked;
            dataGrid.Enabled = !_interfacelocked;
        }

        /// <summary>
        /// Stops polling and drops the table. Until the next refresh, the stats link reports an
        /// empty file.
        /// </summary>
        public void RemoveWindow() 
        {
            timerRefresh.Enabled = false;
            dataGrid.DataSource = null;
            _thetable = null;
        }
    }
}
