/*
 * Dialog that copies recorded location files onto a removable drive and writes CSV and notes
 * exports beside each copy. A short timer runs Init after construction to fill the drive list, and
 * it retries every 3 seconds while no removable media is found. Export builds the file list and
 * narrows it to the chosen time range in FilterDate. timerExport then handles one file per tick,
 * advancing _foundfilecursor and the progress bar so the form stays responsive between files. The
 * chosen drive, the error text and the skip count live in fields across ticks, and closing the
 * form stops every timer.
 */
using System.Windows.Forms;
using com.PrineRex.Utilities;
using System.Collections;
using System;
using com.PrineRex.Shared.Location;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class ExportData : System.Windows.Forms.Form , IWolfDialog
	{
		/// <summary>
		/// Passed to each ExportLocationData created during an export; if the ErrorLog setter is
		/// never called, null is passed.
		/// </summary>
		private com.PrineRex.Utilities.WolfErrorLog _errorlog;

		public com.PrineRex.Utilities.WolfErrorLog ErrorLog
		{
			set{ _errorlog = value;  }
		}

		private WolfCaptionBar			_wolfcaptionbar;
		/// <summary>
		/// Drive root that files are copied to; Init sets it to the first medium found and the
		/// drive combo's handler updates it on selection.
		/// </summary>
		private string 					_selecteddrive = "";
		/// <summary>
		/// Holds LocationManager.LocationFileInfo items; DoExport replaces it with a fresh list and
		/// FilterDate then replaces that with its filtered copy.
		/// </summary>
		private ArrayList				_foundfiles    = new ArrayList();
		/// <summary>
		/// Index of the next file to copy. Each export starts it at the first file, so an export
		/// pressed again after a failure copies the whole list.
		/// </summary>
		private int						_foundfilecursor;
		/// <summary>
		/// Holds only the most recent file whose export returned false, so the completion message
		/// names one file even if several failed.
		/// </summary>
		private string					_lasterror     = "";
		/// <summary>
		/// Counts files whose CSV was skipped for size during the current run, reported when the
		/// run completes.
		/// </summary>
		private int						_skiplargefile;

		private System.Windows.Forms.Panel		panelWolfDialog;
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelError;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Label labelTimeScale;
		private System.Windows.Forms.ComboBox comboBoxTimeRange;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label labelExportTo;
		private System.Windows.Forms.ComboBox comboBoxExportTo;
		private System.Windows.Forms.Timer timerStartExport;
		private System.Windows.Forms.Timer timerExport;
		private System.Windows.Forms.Timer timerInit;
		private System.ComponentModel.IContainer components;

		public ExportData()
		{
			InitializeComponent();

			// The position of each item is the index FilterDate tests (0 today, 1 week, 2 month, 3
			// year, 4 all), so reordering or inserting items means updating FilterDate too.
			comboBoxTimeRange.Items.Add("Today");
			comboBoxTimeRange.Items.Add("This Week");
			comboBoxTimeRange.Items.Add("This Month");
			comboBoxTimeRange.Items.Add("This Year");
			comboBoxTimeRange.Items.Add("All");
			comboBoxTimeRange.SelectedIndex = 0; // day
			SetupWolfDialog();

			labelTimeScale.Text		= "Select time range to export:";
			labelExportTo.Text		= "Export data to: ";

			comboBoxExportTo.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxTimeRange.DropDownStyle = ComboBoxStyle.DropDownList;

			labelError.Text			= "";
			labelInfo.Text			= "";
			this.progressBar1.Visible = false;

			// Defers Init to the first tick, about 100 ms after construction, so media detection
			// runs from the message loop rather than inside the constructor.
			this.timerInit.Interval = 100;
			this.timerInit.Enabled = true;
		}

		private void Init()
		{
			comboBoxExportTo.Items.Clear();
			labelError.Text = "";

			string[] removeable = DirectoryRelated.GetRemovableMedia(true);

			if ( removeable == null || removeable.Length == 0 )
			{
				comboBoxExportTo.Enabled	= false;
				comboBoxTimeRange.Enabled	= false;
				buttonExport.Enabled		= false;
				
				labelError.Text = "No removeable media available.";

				// With no media the controls stay disabled and Init runs again in 3 seconds; this
				// repeats until media appears or Closing turns timerInit off.
				this.timerInit.Interval = 3000;
				this.timerInit.Enabled = true;

				return;
			}

			foreach ( string s in removeable )
			{
				comboBoxExportTo.Items.Add(s);
			}

			// Setting SelectedIndex raises SelectedIndexChanged, which also stores the drive; the
			// next line sets it directly as well.
			comboBoxExportTo.SelectedIndex	= 0;
			_selecteddrive					= removeable[0];

			comboBoxExportTo.Enabled	= true;
			comboBoxTimeRange.Enabled	= true;
			buttonExport.Enabled		= true;
		}



		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			LayoutGrid layoutgrid = new LayoutGrid(this, panelWolfDialog, 9, 1);

			layoutgrid.Buttons.AddButton(this.buttonCancel);
			layoutgrid.Buttons.AddButton(this.buttonExport);

			layoutgrid.CreateLayoutGrid();

			layoutgrid.PositionControl(this.labelTimeScale, LayoutGrid.RowMode.StartRow);
			layoutgrid.PositionControl(this.comboBoxTimeRange, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

			layoutgrid.PositionControl(this.labelExportTo, LayoutGrid.RowMode.NewRow);
			layoutgrid.PositionControl(this.comboBoxExportTo, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

			layoutgrid.PositionControl(this.labelInfo, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal);

			layoutgrid.PositionControl(this.labelError, LayoutGrid.RowMode.NewRow);

			layoutgrid.PositionControl(this.progressBar1, LayoutGrid.RowMode.OverlayRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Leave);

			WolfFormStyles.SetButtonText(this.buttonCancel, WolfFormStyles.ButtonText.Close, false);
		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			// The caption bar's result becomes the form's DialogResult, which ends a modal
			// ShowDialog.
			DialogResult = arg.result;
		}

		private void buttonExport_Click(object sender, System.EventArgs e)
		{
			DoExport();
		}

		private void comboBoxExportTo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_selecteddrive = comboBoxExportTo.Items[comboBoxExportTo.SelectedIndex].ToString();
		}

		/// <summary>
		/// Disables itself first, so each enabling of this timer runs DoExport once.
		/// </summary>
		private void timerStartExport_Tick(object sender, System.EventArgs e)
		{
			timerStartExport.Enabled = false;
			DoExport();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{	
			DialogResult = DialogResult.Cancel;
		}

		private void ExportData_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Stopping all three timers keeps a pending tick from running Init or copying a file
			// once the form is closing.
			timerStartExport.Enabled = false;
			timerInit.Enabled        = false;
			timerExport.Enabled      = false;
		}

		/// <summary>
		/// Resets the per-run counters before building the list; if nothing survives the filter it
		/// shows a message and returns with Export still enabled and no timer started.
		/// </summary>
		private void DoExport()
		{
			labelError.Text = "";
			_lasterror = "";
			_skiplargefile = 0;
			_foundfilecursor = 0;

			_foundfiles = LocationManager.GetAllLocationFiles();

			FilterDate();

			if ( _foundfiles == null || _foundfiles.Count == 0 )
			{
				labelError.Text = "No location files found within selected time range.";
				return;
			}

			labelInfo.Text = _foundfiles.Count.ToString() + " files are being copied. Please wait.";

			// Maximum is the file count and each tick sets Value to the cursor before advancing
			// it, so with 3 files the bar shows 0, 1, 2 and is hidden at completion.
			this.progressBar1.Value   = 0;
			this.progressBar1.Minimum = 0;
			this.progressBar1.Maximum = _foundfiles.Count;
			this.progressBar1.Visible = true;
			this.progressBar1.BringToFront();

			// Disabled while a run is in progress so a second click cannot reset the cursor
			// mid-run.
			this.buttonExport.Enabled = false;

			this.timerExport.Enabled = true;
		}

		/// <summary>
		/// Keeps only files dated strictly later than a midnight cutoff chosen by the time range
		/// index; index 4 keeps the list untouched.
		/// </summary>
		private void FilterDate()
		{
			if ( comboBoxTimeRange.SelectedIndex == 4 ) // ALL
			{
				// leave as is //
				return;
			}

			DateTime datefilter = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

			// The offset is the weekday number plus one (Sunday 1 to Saturday 7), subtracted from
			// now and truncated to midnight; on a Wednesday the offset is 4, so the cutoff is
			// midnight at the start of the previous Saturday.
			if ( comboBoxTimeRange.SelectedIndex == 1 ) // THIS WEEK
			{
				int dayoffset     = 0;
				DayOfWeek day = DateTime.Now.DayOfWeek;

				if ( day == DayOfWeek.Sunday )   { dayoffset = 1; }
				if ( day == DayOfWeek.Monday )   { dayoffset = 2; }
				if ( day == DayOfWeek.Tuesday )  { dayoffset = 3; }
				if ( day == DayOfWeek.Wednesday ){ dayoffset = 4; }
				if ( day == DayOfWeek.Thursday ) { dayoffset = 5; }
				if ( day == DayOfWeek.Friday )   { dayoffset = 6; }
				if ( day == DayOfWeek.Saturday ) { dayoffset = 7; }

				TimeSpan howmanydays = new TimeSpan(dayoffset, 0, 0, 0);

				DateTime startofweek = DateTime.Now - howmanydays;

				datefilter = new DateTime(startofweek.Year, startofweek.Month, startofweek.Day, 0, 0, 0);
			}

			if ( comboBoxTimeRange.SelectedIndex == 2 ) // THIS MONTH
			{
				datefilter = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1, 0, 0, 0);
			}

			if ( comboBoxTimeRange.SelectedIndex == 3 ) // THIS YEAR
			{
				datefilter = new DateTime(DateTime.Now.Year, 1, 1, 0, 0, 0);
			}

			ArrayList newfiles = new ArrayList();

			for ( int i = 0 ; i < _foundfiles.Count ; i++ ) 
			{
				LocationManager.LocationFileInfo locinfo = (LocationManager.LocationFileInfo)_foundfiles[i];

				// Strict comparison: a file stamped exactly at the cutoff is dropped.
				if ( locinfo.date > datefilter ) { newfiles.Add(locinfo); }
			}

			_foundfiles = newfiles;
		}

		private void timerExport_Tick(object sender, System.EventArgs e)
		{
			// Turned off first so no further tick fires while this file is copied; it is re-armed
			// below only when files remain.
			timerExport.Enabled = false;

			try
			{
				progressBar1.Value = _foundfilecursor;

				LocationManager.LocationFileInfo locinfo = (LocationManager.LocationFileInfo)_foundfiles[_foundfilecursor++];

				string outputfolder;
				// The copy reports the folder it wrote to, which becomes the target for the CSV
				// and notes export.
				LocationManager.CopyLocation(locinfo.path, MemoryManager.TheRootSiteFolder, _selecteddrive, out outputfolder);

				ExportLocationData export = new ExportLocationData(_errorlog);

				bool skippedlargefile;
				// A false result records the path but the run continues with the next file.
				if ( export.ExportLocationCSVandHumanReadableNotes(locinfo.path, outputfolder, false, out skippedlargefile) == false )
				{
					_lasterror = "Unable to export " + locinfo.path;
				}

				if ( skippedlargefile == true ){ _skiplargefile++; }

				if ( _foundfilecursor >= _foundfiles.Count )
				{
					progressBar1.Visible = false;
					labelInfo.Text = "Complete. All files copied.";
		
					if ( _skiplargefile > 0 )
					{
						labelInfo.Text = "Complete. Informaton: The " + _skiplargefile.ToString() + " auto-create CSV file(s) were not created " + 
							"due to the size of the data. Please open the .LOC files using WolfSense PC to review the data.";
					}

					if ( _lasterror.Length > 0 ) 
					{
						labelError.Text = "Errors encountered: Last: " + _lasterror;
					}

					// Export is re-enabled only by Init or the catch block, and Init is not re-run
					// after completion, so a completed run cannot be started again from this form
					// instance.
					this.buttonExport.Enabled = false;
				}
				else
				{
					// Re-arming happens only on success; any exception lands in the catch, which
					// reports it and leaves the timer off, so the export stops.
					this.timerExport.Enabled = true;
				}
			}
			catch ( Exception ex )
			{
				// Re-enabling Export allows a retry; DoExport restarts the list from its first
				// file.
				progressBar1.Visible = false;
				labelError.Text = "Export failed: " + ex.Message;
				this.buttonExport.Enabled = true;
			}
		}

		private void timerInit_Tick(object sender, System.EventArgs e)
		{
			timerInit.Enabled = false;
			Init();
		}

		protected override void Dispose( bool disposing )
		{
			// Only managed cleanup depends on disposing; the base class handles the rest either
			// way.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.labelExportTo = new System.Windows.Forms.Label();
			this.comboBoxExportTo = new System.Windows.Forms.ComboBox();
			this.labelInfo = new System.Windows.Forms.Label();
			this.labelTimeScale = new System.Windows.Forms.Label();
			this.comboBoxTimeRange = new System.Windows.Forms.ComboBox();
			this.labelError = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonExport = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.timerStartExport = new System.Windows.Forms.Timer();
			this.timerExport = new System.Windows.Forms.Timer();
			this.timerInit = new System.Windows.Forms.Timer();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.labelExportTo);
			this.panelWolfDialog.Controls.Add(this.comboBoxExportTo);
			this.panelWolfDialog.Controls.Add(this.labelInfo);
			this.panelWolfDialog.Controls.Add(this.labelTimeScale);
			this.panelWolfDialog.Controls.Add(this.comboBoxTimeRange);
			this.panelWolfDialog.Controls.Add(this.labelError);
			this.panelWolfDialog.Controls.Add(this.buttonCancel);
			this.panelWolfDialog.Controls.Add(this.buttonExport);
			this.panelWolfDialog.Controls.Add(this.progressBar1);
			this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
			// 
			// labelExportTo
			// 
			this.labelExportTo.Location = new System.Drawing.Point(4, 60);
			this.labelExportTo.Name = "labelExportTo";
			this.labelExportTo.Size = new System.Drawing.Size(234, 20);
			this.labelExportTo.Text = "label1";
			// 
			// comboBoxExportTo
			// 
			this.comboBoxExportTo.Location = new System.Drawing.Point(4, 84);
			this.comboBoxExportTo.Name = "comboBoxExportTo";
			this.comboBoxExportTo.Size = new System.Drawing.Size(231, 23);
			this.comboBoxExportTo.TabIndex = 24;
			this.comboBoxExportTo.SelectedIndexChanged += new System.EventHandler(this.comboBoxExportTo_SelectedIndexChanged);
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(3, 119);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(232, 35);
			this.labelInfo.Text = "label2";
			// 
			// labelTimeScale
			// 
			this.labelTimeScale.Location = new System.Drawing.Point(4, 6);
			this.labelTimeScale.Name = "labelTimeScale";
			this.labelTimeScale.Size = new System.Drawing.Size(234, 20);
			this.labelTimeScale.Text = "label1";
			// 
			// comboBoxTimeRange
			// 
			this.comboBoxTimeRange.Location = new System.Drawing.Point(4, 33);
			this.comboBoxTimeRange.Name = "comboBoxTimeRange";
			this.comboBoxTimeRange.Size = new System.Drawing.Size(231, 23);
			this.comboBoxTimeRange.TabIndex = 20;
			// 
			// labelError
			// 
			this.labelError.ForeColor = System.Drawing.Color.DarkRed;
			this.labelError.Location = new System.Drawing.Point(4, 165);
			this.labelError.Name = "labelError";
			this.labelError.Size = new System.Drawing.Size(162, 63);
			this.labelError.Text = "Error";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(100, 231);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(66, 42);
			this.buttonCancel.TabIndex = 11;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonExport
			// 
			this.buttonExport.Location = new System.Drawing.Point(172, 231);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(66, 42);
			this.buttonExport.TabIndex = 1;
			this.buttonExport.Text = "Export";
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(4, 165);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(234, 26);
			// 
			// timerStartExport
			// 
			this.timerStartExport.Tick += new System.EventHandler(this.timerStartExport_Tick);
			// 
			// timerExport
			// 
			this.timerExport.Tick += new System.EventHandler(this.timerExport_Tick);
			// 
			// timerInit
			// 
			this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
			// 
			// ExportData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(248, 298);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportData";
			this.Text = "Export Data";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ExportData_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
