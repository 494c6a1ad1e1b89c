/*
 * Shows min, max and average statistics that come from the core "Statistics" function group, and
 * lets the user add samples by hand or run timed auto averaging. RefreshData fetches the averages
 * and decodes them with StatisticsDecode. It puts each table row into the scroller, which draws
 * one MinMaxAverageDisplay per row, and writes the mode and sample count to the status label. The
 * field _mode holds Manual, AutoStopped or AutoRunning, and it is shared by the combo box handler,
 * the button handler, UpdateButtonNames and RefreshData. WolfActionProcessor must be set before
 * Active is set true or any button is pressed, because every core call goes through it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using System.Collections;

namespace com.PrineRex.WolfSenseUserInterface
	{
	public partial class WolfSenseMinMaxAvg : UserControl,IWindowBarWindow, IWolfSenseMainWindowControl
		{
		#region constructorsanddestructors
		/**------------------------------------------------------------
		 * 
		 * @function	WolfSenseMinMaxAvg----------------
		 * 
		 * @brief Constructor for WolfSenseMinMaxAvg
		 * 
		 * @param	nothing
		 * 
		 * @return	The Object
		 * ------------------------------------------------------------*/
		public WolfSenseMinMaxAvg ()
			{
			// The settings below refer to the controls, so this call must come first.
			InitializeComponent ();

			// Polling stays off until Active is set true; after that, RefreshData(false) runs once
			// every 1000 ms.
			timerRefresh.Enabled = false;
            timerRefresh.Interval = 1000;

			// The scroller stays hidden until a successful RefreshData gives it rows.
			userControlScroller1.Visible = false;
			
			// The order of the items matters: comboBoxMode_SelectedIndexChanged treats index 0 as
			// Manual and index 1 as Auto.
			comboBoxMode.Items.Add("Manual");
			comboBoxMode.Items.Add("Auto");
			comboBoxMode.DropDownStyle = ComboBoxStyle.DropDownList;
            // The handler is already wired, so this raises SelectedIndexChanged, which sets Manual
            // and does not touch _actionprocessor, which is still unset.
            comboBoxMode.SelectedIndex = 0;
            _mode = AverageMode.Manual;

			UpdateButtonNames();

			buttonAddStartStop.BackColor = Color.LightGray ;
			buttonClear.BackColor = Color.LightGray ;		
			buttonLog.BackColor = Color.LightGray  ;

			}
		#endregion

		/**------------------------------------------------------------
		 * 
		 * @function	ControlBackgroundColor--------property
		 * 
		 * @brief		Allows setting of control panels to proper color
		 * 
		 * @param	Color set		
		 * 
		 * @return	None
		 * ------------------------------------------------------------*/
		private Color _controlbkcolor = Color.White;
		/// <summary>
		/// The setter is write-only. The stored color is applied to the scroller only when
		/// ContainerPanel is set, so set this first if the scroller should match.
		/// </summary>
		public Color ControlBackgroundColor
			{
			 set 
				 { 
				 _controlbkcolor = value;
				 panelControls.BackColor = value; 
				 panelDisplay.BackColor = value;  
				 }
			}

		/**------------------------------------------------------------
		 * 
		 * @function	Active-------------property
		 * 
		 * @brief	indicates if this is active window (true)
		 * 
		 * @param	bool set
		 * 
		 * @return	bool get
		 * ------------------------------------------------------------*/
		public bool _activestatus;
		/// <summary>
		/// Setting this true shows the control, forces an immediate refresh and starts the timer.
		/// Setting it false hides the control and stops polling.
		/// </summary>
		public bool Active
			{
			 get { return _activestatus; }
			 set { _activestatus = value;
			 if (value) 
				  {
				  Show(); 
				  RefreshData(true);
				  }
			 else
				 {
				 Hide();
				 }			
             timerRefresh.Enabled = value;}
			}

		/**------------------------------------------------------------
		 * 
		 * @function	ErrorLogger------------property
		 * 
		 * @brief		Property to set the erorr logging object
		 * @param set
		 * 
		 * @return
		 * ------------------------------------------------------------*/
		private WolfErrorLog _errorlogger;
		public WolfErrorLog ErrorLogger 
			{ 
			set { _errorlogger = value; }
			}

		 WolfActionProcessor _actionprocessor;
		 public WolfActionProcessor WolfActionProcessor 
			 { 
			 set 
				 { 
				 _actionprocessor = value; 
				 // The subscription lets lock changes from the action processor enable or disable
				 // this control's inputs.
				 _actionprocessor.InterfaceLocked += new InterfaceLockedHandler(this.InterfaceLocked);
				 }
			 }

		 /**------------------------------------------------------------
		  * 
		  * @function	ContainerPanel------------property
		  * 
		  * @brief		Where to place ourselves when we are created
		  * 
		  * @param	Panel referenced from MainWindowForm
		  * 
		  * @return	Panel
		  * ------------------------------------------------------------*/
		 private System.Windows.Forms.Panel _containerpanel;
		 public System.Windows.Forms.Panel ContainerPanel 
			 { 
			 get { return _containerpanel; }
			 // The layout is sized from the container. For example, a 400x300 panel gives
			 // panelControls 390x60, panelDisplay 400x240, labelStatus 400x15 and a scroller
			 // 400x225.
			 set 
				 {
				 _containerpanel = value;

				 Size setsize;
                 Size controlsize;

				 panelControls.Size = new Size(_containerpanel.Width - 10, 60);
				 setsize = _containerpanel.Size;
				 controlsize = panelControls.Size;

				 panelDisplay.Size = new Size(setsize.Width, setsize.Height - controlsize.Height);	
				 labelStatus.Size = new Size(setsize.Width, 15);	
				 // The scroller builds a 280x160 MinMaxAverageDisplay for each data item, with no
				 // limit on how many it displays.
				 userControlScroller1.UserControlType = typeof(MinMaxAverageDisplay);
				 userControlScroller1.Size = new Size (setsize.Width ,panelDisplay.Size.Height - 15);
				 userControlScroller1.SubControlSize = new Size(280 ,160);
				 userControlScroller1.MaxToDisplay = int.MaxValue ;
				 // The status label docks to the bottom of the display panel and the scroller to
				 // its top; the display panel docks to the top of the control and the buttons
				 // panel to the bottom.
				 labelStatus.Dock  = DockStyle.Bottom ;
				 userControlScroller1.Dock = DockStyle.Top;

				 userControlScroller1.BackColor = _controlbkcolor; 
				 
				 panelDisplay.Dock = DockStyle.Top;
				 panelControls.Dock = DockStyle.Bottom;

				 
				 // The inputs are laid out left to right at 75x40 with a 10 px gap: Clear at x=5,
				 // Add/Start/Stop at x=90, Log at x=175, and the combo box at x=260 with a width
				 // of 150.
				 Size buttonsize = new Size(75, 40);
				 Point controlptr = new Point (5,5);
				 int space = 10;
				 buttonClear.Size = buttonsize;
				 buttonClear.Location = controlptr;
				 controlptr.Offset(buttonsize.Width + space ,0 );
						
				 buttonAddStartStop.Size = buttonsize;
				 buttonAddStartStop.Location = controlptr;
				 controlptr.Offset(buttonsize.Width + space,0 );
						
				 buttonLog.Size = buttonsize;
				 buttonLog.Location = controlptr;
                controlptr.Offset(buttonsize.Width + space, 0);

                comboBoxMode.Size = new Size(buttonsize.Width * 2, buttonsize.Height);
                comboBoxMode.Location = controlptr;
                comboBoxMode.Font = FontManager.GetLAPScalableFont();
                }
			 }
		/// <summary>
		/// Manual adds one sample per click. AutoStopped and AutoRunning switch the core's timed
		/// averaging off and on.
		/// </summary>
		AverageMode _mode = AverageMode.Manual;
        /// <summary>
        /// Marks the start of the current auto run for the elapsed time shown in the status. It is
        /// reset by Start and by Clear.
        /// </summary>
        DateTime _autoavgstartedat = DateTime.Now;
        /// <summary>
        /// The value -1 means there is no valid count. Otherwise it holds decoder.Count from the
        /// last good refresh, and logging needs at least 1.
        /// </summary>
        private int _numsamples = -1;
        /// <summary>
        /// Set by SetErrorCondition; RefreshData clears it on the next decode that yields a table.
        /// </summary>
        private bool _iserrorcondition;
        /**------------------------------------------------------------
		 * 
		 * @function	UpdateButtonNames
		 * 
		 * @brief		a button depends on a mode
		 * 
		 * @param	none
		 * 
		 * @return	none
		 * ------------------------------------------------------------*/
        private void UpdateButtonNames ()
            {
            // Exactly one of these three checks matches, so the button reads Stop, Start or Add.
            if (_mode == AverageMode.AutoRunning)
                {
                buttonAddStartStop.Text = "Stop";
                }
            if (_mode == AverageMode.AutoStopped)
                {
                buttonAddStartStop.Text = "Start";
                }
            if (_mode == AverageMode.Manual)
                {
                buttonAddStartStop.Text = "Add";
                }
   
            }

        private Platform _platform;
        public Platform DevicePlatform 
			{
			get { return _platform; }
			set { _platform = value; }
			}
        WolfBar _wolfbar;
		public WolfBar WolfBar 
			{ 
			set { _wolfbar = value; }
			}
		private Form _mainwindowform;
        public Form MainWindowForm
			{
			get { return _mainwindowform; }
			set { _mainwindowform = value; }
			}


		//--------------------- Control Events ---------------------//
		private void buttonClear_Click(object sender, EventArgs e)
			{
			DoClear();
		    }

		/**------------------------------------------------------------
		 * 
		 * @function	DoClear
		 * 
		 * @brief		called when user clicks button, reset averages
		 * 
		 * @param	none
		 * 
		 * @return	none
		 * ------------------------------------------------------------*/
		private void DoClear()
			{
			// If the reset fails, the method returns before restarting the elapsed clock.
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Statistics", "ResetAverages", null);

			if (r.IsError)
				{
                SetErrorCondition(r.ErrorMessage);
				return;
				}
            _autoavgstartedat= DateTime.Now ;
            // This calls Refresh, not RefreshData, so the new figures appear on the next timer
            // tick.
            Refresh();
			}

		/**------------------------------------------------------------
		 * 
		 * @function	buttonAddStartStop_Click
		 * 
		 * @brief		User pressed button to change stop a auto calculation
		 *              or add data depending on mode
		 * 
		 * @param	sender calling object
		 * @param	event
		 * 
		 * @return	none
		 * ------------------------------------------------------------*/
        private void buttonAddStartStop_Click(object sender, EventArgs e)
            {
            Response r = null;
            if (_mode == AverageMode.AutoStopped)
                {
                // Auto averaging is set to a one-second interval before starting. The result of
                // SetAutoAverageTime is overwritten, so only a failure to start is reported.
                int secs = 1;
                Parameters p = new Parameters();

                p.Add("interval", secs); 
                r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Statistics", "SetAutoAverageTime", p);

                r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Statistics", "StartAutoAverages", null);
                if (r.IsOK)
                    {
                    // The mode changes only when the core confirms the start. The label and start
                    // time are updated either way.
                    _mode = AverageMode.AutoRunning;
                    }
                UpdateButtonNames();
                _autoavgstartedat = DateTime.Now;
                }
            else if (_mode == AverageMode.AutoRunning)
                {
                // The mode goes back to AutoStopped only if the core confirms the stop.
                r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Statistics", "StopAutoAverages", null);
                if (r.IsOK)
                {
                _mode = AverageMode.AutoStopped;
                }
                UpdateButtonNames();
                }
            else if (_mode == AverageMode.Manual)
                {
                // In Manual mode each click asks the core to add one sample to the averages.
                r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Statistics", "AddToAverages", null);
                }

            if (r != null )
                { 
                if (r.IsError)
                    {
                    SetErrorCondition(r.ErrorMessage);
                    return;
                    }
                }
            Refresh();
            }

		/**------------------------------------------------------------
		 * 
		 * @function	buttonLog_Click
		 * 
		 * @brief		User wants to log the data
		 * 
		 * @param	sender caller
		 * @param	event
		 * 
		 * @return	none
		 * ------------------------------------------------------------*/
		private void buttonLog_Click(object sender, EventArgs e)
			{
			// Fetches fresh data first so _numsamples reflects the current count. If GetAverages
			// fails, _numsamples keeps its previous value.
			RefreshData(true);
			if (_numsamples >= 1)
				{
				// Logging is handed to the action processor's "logger" action. With no samples, an
				// error is shown on the bar instead.
				_actionprocessor.Execute("logger", "loguseraverage", "checkandexecute", null);
				}
			else
				_actionprocessor.WolfBar.SetErrorMessage("No averages to log!");
			}

		/**------------------------------------------------------------
		 * 
		 * @function	timerRefresh_Tick
		 * 
		 * @brief		We update periodically
		 * 
		 * @param	Caller
		 * @param	Event
		 * 
		 * @return	nothing
		 * ------------------------------------------------------------*/
		private void timerRefresh_Tick(object sender, EventArgs e)
			{
			RefreshData(false);
			}

		/**------------------------------------------------------------
		 * 
		 * @function	SetStatus
		 * 
		 * @brief		we display the status
		 * 
		 * @param	keep me updated
		 * 
		 * @return	none
		 * ------------------------------------------------------------*/
		private void SetStatus (String status)
			{
			// An empty string leaves the label's current text unchanged.
			if (status.Length > 0)
				 {
				 labelStatus.Text = status;
				 }
			}



		/**------------------------------------------------------------
		 * 
		 * @function	SetErrorCondition
		 * 
		 * @brief		Error in state of window
		 * 
		 * @param	error
		 * 
		 * @return	None
		 * ------------------------------------------------------------*/
		private void SetErrorCondition (string error)
			{
			// Hiding the scroller keeps old rows from being shown next to an error.
			labelStatus.Text = error;
			userControlScroller1.Visible = false;
			_iserrorcondition = true;
			}
		private void ClearErrorCondition()
			{
			labelStatus.Text = "";
			_iserrorcondition = false;
			}
         /**------------------------------------------------------------
		 * 
		 * @function	RefreshData
		 * 
		 * @brief		Get data and place them into the scroller
		 * 
		 * @param	force reset
		 * 
		 * @return	none
		 * ------------------------------------------------------------*/
        private void RefreshData(bool force)
			{
			// Only an OK response changes anything. A failed call leaves the label, the scroller
			// and _numsamples as they were.
			Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Statistics", "GetAverages", null);

			if (r.IsOK)
				{
				StatisticsDecode decoder = new StatisticsDecode(r.StructuredData);
                string status = "";
                // The text depends on the mode: for example, "Manual Mode : Samples taken 5", and
                // in AutoRunning the sample count plus the formatted time since _autoavgstartedat.
                if (_mode == AverageMode.Manual)
                    { 
                    status = "Manual Mode : Samples taken " + decoder.Count.ToString();
                    }
                if (_mode == AverageMode.AutoStopped)
                    { 
                    status = "Auto Paused : Samples taken " + decoder.Count.ToString(); 
                    }
                    if (_mode == AverageMode.AutoRunning)
                    {
                    String as1 = StringRelated.FormatUnEvenSpan_short(DateTime.Now - _autoavgstartedat);
                    status = "Auto: Samples: " + decoder.Count.ToString() + " / Elapsed: " + as1;                    
                    }
                SetStatus(status);

				// The status is written before this check, so on a missing table the decoder's
				// error message replaces it.
				if (decoder.Table == null)
					{
					SetErrorCondition(decoder.ErrorMessage);
					_numsamples = -1;				
					return;
					}

			    // On the first good refresh after an error, this blanks the status text just
			    // written; the next refresh writes it again.
			    if (_iserrorcondition == true)
					{
					ClearErrorCondition();
					}

				// Each DataRow becomes one scroller item, so each row gets its own display panel.
				ArrayList data = new ArrayList();
				

				foreach (DataRow row in decoder.Table.Rows)
					{
					data.Add(row);

					} 
				userControlScroller1.DataCollection = data;
				userControlScroller1.Visible = true;

				// The count comes from the decoder, not from the number of table rows.
				_numsamples = decoder.Count;
				}
			}

       
        

        /// <summary>
        /// Choosing Manual stops core auto averaging if it was running, and the result of that call
        /// is ignored. Choosing Auto always lands in AutoStopped, so the user must press Start.
        /// </summary>
        private void comboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
            {
            int selectedindex = comboBoxMode.SelectedIndex;
            if (selectedindex == 0)
                {
                if (_mode == AverageMode.AutoRunning)
                    {
                    _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Statistics", "StopAutoAverages", null);
                    }
                _mode = AverageMode.Manual;
                }
            if (selectedindex == 1)
                {
                _mode = AverageMode.AutoStopped;
                }
            UpdateButtonNames();
            }

        #region IWolfSenseMainWindowControl

        bool _interfacelocked;
        /// <summary>
        /// A lock disables all four inputs. The refresh timer keeps running.
        /// </summary>
        public void InterfaceLocked(object sender, InterfaceLockedArgs arg)
            {
            _interfacelocked = arg.locked;
            buttonAddStartStop.Enabled = !_interfacelocked;
            buttonClear.Enabled = !_interfacelocked;
            buttonLog.Enabled = !_interfacelocked;
            comboBoxMode.Enabled = !_interfacelocked;
            }
        /// <summary>
        /// Stops polling and drops the scroller's rows.
        /// </summary>
        public void RemoveWindow()
            {
            timerRefresh.Enabled = false;
            userControlScroller1.DataCollection = null;
            }
        #endregion
        #region designer

        /// <summary>
        /// Values are compared directly by name; their numeric order is not used.
        /// </summary>
        private enum AverageMode
            {
            AutoStopped,
            AutoRunning,
            Manual
            }

  

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


		//----------------------- Dispose -----------------------//
		// Desc:  Called to cleanup memory
		//    In:  bool disposing - managed or unmanaged
		//   Out:  None
		//--------------------------------------------------------------------//
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose; base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private System.Windows.Forms.Panel panelDisplay;
		private System.Windows.Forms.Panel panelControls;
		private System.Windows.Forms.Button buttonAddStartStop;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.Button buttonLog;
		/// <summary>
		/// Its Tick is wired to timerRefresh_Tick, and Active turns it on and off.
		/// </summary>
		private System.Windows.Forms.Timer timerRefresh;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.ComboBox comboBoxMode;
		/// <summary>
		/// Its type is set to MinMaxAverageDisplay in the ContainerPanel setter, and it receives
		/// rows from RefreshData.
		/// </summary>
		private UserControlScroller userControlScroller1;
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			this.panelDisplay = new System.Windows.Forms.Panel();
			this.labelStatus = new System.Windows.Forms.Label();
			this.panelControls = new System.Windows.Forms.Panel();
			this.comboBoxMode = new System.Windows.Forms.ComboBox();
			this.buttonLog = new System.Windows.Forms.Button();
			this.buttonAddStartStop = new System.Windows.Forms.Button();
			this.buttonClear = new System.Windows.Forms.Button();
			this.timerRefresh = new System.Windows.Forms.Timer();
			this.userControlScroller1 = new UserControlScroller();
			this.panelDisplay.SuspendLayout();
			this.panelControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelDisplay
			// 
			this.panelDisplay.Controls.Add (this.userControlScroller1);
			this.panelDisplay.Controls.Add (this.labelStatus);
			this.panelDisplay.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelDisplay.Location = new System.Drawing.Point(0, 0);
			this.panelDisplay.Name = "panelDisplay";
			this.panelDisplay.Size = new System.Drawing.Size(278, 163);
			// 
			// labelStatus
			// 
			this.labelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelStatus.Location = new System.Drawing.Point(0, 137);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(278, 26);
			// 
			// panelControls
			// 
			this.panelControls.Controls.Add (this.comboBoxMode);
			this.panelControls.Controls.Add (this.buttonLog);
			this.panelControls.Controls.Add (this.buttonAddStartStop);
			this.panelControls.Controls.Add (this.buttonClear);
			this.panelControls.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControls.Location = new System.Drawing.Point(0, 169);
			this.panelControls.Name = "panelControls";
			this.panelControls.Size = new System.Drawing.Size(278, 38);
			// 
			// comboBoxMode
			// 
			this.comboBoxMode.Location = new System.Drawing.Point(95, 9);
			this.comboBoxMode.Name = "comboBoxMode";
			this.comboBoxMode.Size = new System.Drawing.Size(70, 23);
			this.comboBoxMode.TabIndex = 4;
			this.comboBoxMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxMode_SelectedIndexChanged);
			// 
			// buttonLog
			// 
			this.buttonLog.Location = new System.Drawing.Point(174, 10);
			this.buttonLog.Name = "buttonLog";
			this.buttonLog.Size = new System.Drawing.Size(37, 21);
			this.buttonLog.TabIndex = 3;
			this.buttonLog.Text = "Log";
			this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
			// 
			// buttonAddStartStop
			// 
			this.buttonAddStartStop.Location = new System.Drawing.Point(51, 10);
			this.buttonAddStartStop.Name = "buttonAddStartStop";
			this.buttonAddStartStop.Size = new System.Drawing.Size(40, 21);
			this.buttonAddStartStop.TabIndex = 1;
			this.buttonAddStartStop.Text = "Add";
			this.buttonAddStartStop.Click += new System.EventHandler(this.buttonAddStartStop_Click);
			// 
			// buttonClear
			// 
			this.buttonClear.Location = new System.Drawing.Point(5, 10);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(43, 21);
			this.buttonClear.TabIndex = 0;
			this.buttonClear.Text = "Clear";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// timerRefresh
			// 
			this.timerRefresh.Interval = 1000;
			this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
			// 
			// userControlScroller1
			// 
			this.userControlScroller1.Dock = System.Windows.Forms.DockStyle.Top;
			this.userControlScroller1.Location = new System.Drawing.Point(0, 0);
			this.userControlScroller1.Name = "userControlScroller1";
			this.userControlScroller1.Size = new System.Drawing.Size(278, 134);
			this.userControlScroller1.TabIndex = 3;
			// 
			// WolfSenseMinMaxAvg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add (this.panelControls);
			this.Controls.Add (this.panelDisplay);
			this.Name = "WolfSenseMinMaxAvg";
			this.Size = new System.Drawing.Size(278, 207);
			this.panelDisplay.ResumeLayout (false);
			this.panelControls.ResumeLayout (false);
			this.ResumeLayout (false);
			}
		#endregion
		#endregion
		}
	}
