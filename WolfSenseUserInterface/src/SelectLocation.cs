/*
 * Modal dialog that hosts a WolfSenseLocations control in a panel, lets the user pick a location
 * or site, and exposes the pick after the form closes. Every constructor goes through Init, which
 * builds the designer controls, applies the shared Wolf dialog styling and layout, and then
 * creates and configures the locations control. A one-shot timer asks that control to highlight
 * its selection 200 ms after setup. The selection is copied while the form is closing, so
 * Selection is null until then; the OK button closes with OK and the caption close button closes
 * with Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class SelectLocation : Form, IActionDialog, IWolfDialog
    {
        private WolfSettings _wolfsettings;
        private WolfSenseLocations _wolfSenseLocations;
        private WolfActionProcessor _processor;
        private WolfCaptionBar _wolfcaptionbar;

        private LocationSelectionInfo _selection;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panelSelect;
        private System.Windows.Forms.Panel panelWolfDialog;

        /// <summary>
        /// Disables the timer first, so the highlight runs only once, 200 ms after Init.
        /// </summary>
        private void highlight_Tick(object sender, System.EventArgs e)
        {
            _highlighttimer.Enabled = false;
            _wolfSenseLocations.HighlightSelection();
        }

        private System.Windows.Forms.Timer _highlighttimer = new System.Windows.Forms.Timer();

        public SelectLocation(WolfSettings settings, bool suppresslocs)
        {
           this.Init(settings, WolfSenseLocations.ControlsMode.None, suppresslocs);
        }

        public SelectLocation(WolfSettings settings)
        {
            Init(settings, WolfSenseLocations.ControlsMode.None, false);
        }

        public SelectLocation(WolfSettings settings, WolfSenseLocations.ControlsMode controls)
        {
            Init( settings, controls, false );
        }

        /// <summary>
        /// InitializeComponent must run before SetupWolfDialog, which sizes and lays out
        /// panelSelect and buttonOK; the locations control is created afterwards and docked into
        /// the already sized panel. With supresslocs true the title becomes "Select Site", and the
        /// flag is also passed to the locations control.
        /// </summary>
        public void Init(WolfSettings settings, WolfSenseLocations.ControlsMode controls, bool supresslocs) 
        {
            _wolfsettings = settings;

            InitializeComponent();
            SetupWolfDialog();


            if (supresslocs == true)
                this.Text = "Select Site";
            _wolfSenseLocations = new WolfSenseLocations(_wolfsettings, supresslocs);
            panelSelect.Controls.Add(_wolfSenseLocations);
            _wolfSenseLocations.Dock = DockStyle.Fill;

            _wolfSenseLocations.ControlMode = controls;
            _wolfSenseLocations.ContainerPanel = panelSelect;
            _wolfSenseLocations.Settings = settings;
            _wolfSenseLocations.BackColor = this.BackColor;     
            _wolfSenseLocations.TreeBackgroundColor = Color.White;
            _wolfSenseLocations.ControlBackgroundColor = this.BackColor;
            _wolfSenseLocations.Active = true;


            _highlighttimer.Interval = 200;
            _highlighttimer.Tick += new EventHandler(highlight_Tick);
            _highlighttimer.Enabled = true;
        }

        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                // Works only after construction, since it writes to the control created in Init; a
                // null value stores null and leaves that control's WolfBar unchanged.
                _processor = value; 
                if(_processor!=null)
                    _wolfSenseLocations.WolfBar = _processor.WolfBar;
            }
        }

        #region IWolfDialog Support

        /// <summary>
        /// Setup the form an WOlf dialog -- must be called by all derived WolfSenseUserInterface forms
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoBig);

            WolfFormStyles.SetStyle(this);
            WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog,3);
            _wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, false, WolfCaptionBar.ButtonType.Close);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

            _wolfcaptionbar.AutoSetControlWidth(panelSelect);

            // Worked example: a form 300 high with a 269-high client area gives 31; adding the
            // 40-high OK button and the 10-pixel gap makes 81, leaving panelSelect 219 high.
            int othercontrolheight = this.Height - this.ClientRectangle.Height;        // Allow for caption bar stuff
            othercontrolheight += this.buttonOK.Height;                                        // Allow for request info button height
            othercontrolheight += 10;                                                   // Allow for small gap
            panelSelect.Height = this.Height - othercontrolheight;                              // Compute devices remaining hieght

            WolfFormStyles.SetButtonText(this.buttonOK, WolfFormStyles.ButtonText.Ok, false);

            WolfButtonLayout l = new WolfButtonLayout(this.panelWolfDialog);
            l.AddButton(this.buttonOK);

            l.Layout();
        }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            // Setting DialogResult closes a modal form, so Closing still runs and captures the
            // selection even on cancel.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;            // Used to mark the dialog canceled
        }

        #endregion

        private void SelectLocation_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Reads the locations control while it still exists; Selection returns this copy
            // afterwards.
            _selection = _wolfSenseLocations.SelectionInfo;
        }

        public  LocationSelectionInfo Selection
        {
            get { return _selection; }
        }

        #region Component Designer generated code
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

        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelSelect = new System.Windows.Forms.Panel();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(140, 203);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(78, 40);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            // 
            // panelSelect
            // 
            this.panelSelect.Location = new System.Drawing.Point(7, 9);
            this.panelSelect.Name = "panelSelect";
            this.panelSelect.Size = new System.Drawing.Size(211, 184);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Controls.Add(this.panelSelect);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(227, 262);
            // 
            // SelectLocation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 269);
            this.Controls.Add(this.panelWolfDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectLocation";
            this.Text = "Select Location";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SelectLocation_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
