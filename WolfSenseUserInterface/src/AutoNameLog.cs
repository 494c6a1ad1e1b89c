/*
 * Shows a dialog for choosing the location name of a trend log, and stores the resulting .loc path
 * in the logger settings. The constructor builds and lays out the controls, suggests the first
 * unused LocationN name and shows the current trend options. If no probe is connected, it then
 * disables input. The Options and Interval links change the shared LoggerSettings through
 * _processor and rebuild the summary label afterwards. LOG checks the name, writes the full path
 * to LocationName and closes with OK, while Cancel and the caption bar's close button close with
 * Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Summary description for AutoNameLog.
    /// </summary>
    public class AutoNameLog : System.Windows.Forms.Form ,IActionDialog,IWolfDialog
    {
        private WolfActionProcessor _processor = null;
        private WolfCaptionBar _wolfcaptionbar = null;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonGO;
        private System.Windows.Forms.Label labelSettings;
        private System.Windows.Forms.LinkLabel linkLabelOptions;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.LinkLabel linkLabelInterval;

        public AutoNameLog(WolfActionProcessor ap)
        {
            _processor = ap;

            // The controls must exist before layout, the suggested name and the options summary
            // can be applied, so this call comes first.
            InitializeComponent();
            SetupWolfDialog();
            textBox1.Text=TryLocations();
            UpdateOptions();
            // Replaces the placeholder text that InitializeComponent gave label1.
            label1.Text = "Enter a location name:";

            // Runs after UpdateOptions, so the no-probe message overwrites the options summary in
            // labelSettings.
            if (!_processor.IsProbeConnected())
            {
                buttonGO.Enabled = false;
                textBox1.Enabled = false;
                linkLabelInterval.Enabled = false; 
                linkLabelOptions.Enabled = false;
                labelSettings.Text = "No probes are attached.";
            }
        }
	
        public WolfActionProcessor WolfActionProcessor
        {
            set{_processor=value;}
        }

        /// <summary>
        /// Checks Location1 up to Location299 in order and returns the first name with no matching
        /// .loc file under RootSitePath. For example, it returns Location3 when Location1.loc and
        /// Location2.loc exist. If all 299 names are taken, the current date and time formatted by
        /// StringRelated become the suggestion.
        /// </summary>
        private string TryLocations()
        {
            int loc = 1;
            string  Result;
            do
            {
              Result ="Location"+loc.ToString();
                
                if (!File.Exists(_processor.WolfSettings.LoggerSettings.RootSitePath+Result + ".loc"))
                {
                    return Result;
                }

                loc++;
            }
            while (loc < 300);

            return StringRelated.FormatDateTime(DateTime.Now);


        }
	



		/// <summary>
		/// Buttons are registered with the grid before CreateLayoutGrid, and controls are
		/// positioned afterwards in call order; the Options and Interval links share one row.
		/// </summary>
		public void SetupWolfDialog()
		{

            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            WolfFormStyles.SetStyle(this);
            // caption bar
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
             _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);




			WolfFormStyles.SetButtonText(this.buttonCancel,WolfFormStyles.ButtonText.Cancel,false);


			// we instantiate a layout object that handle the positioning of your controls
			LayoutGrid layout;
			layout = new LayoutGrid(this, this.panelWolfDialog, 7, 2);
			// add your dialog box buttons
			layout.Buttons.AddButton(this.buttonCancel);
			layout.Buttons.AddButton(this.buttonGO);

			
			
			layout.CreateLayoutGrid();

			// layout your controls
			layout.PositionControl(this.label1, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill);

			layout.PositionControl(this.textBox1, LayoutGrid.RowMode.NewRow);
			
			layout.PositionControl(this.labelSettings, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.Normal);

			layout.PositionControl(this.linkLabelOptions, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.One);
			
			layout.PositionControl(this.linkLabelInterval, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One);
			



		}

        /// <summary>
        /// The close button ends text input before closing the dialog as cancelled, as
        /// buttonGO_Click does before accepting.
        /// </summary>
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            _wolfcaptionbar.EndInput();
            DialogResult = DialogResult.Cancel;



        }



        /// <summary>
        /// Builds the summary from LogAverageTrend and LogIntervalTrend_Secs; for example, averaged
        /// logging at 300 seconds becomes a five-minute TimeSpan, which
        /// StringRelated.FormatEvenSpan turns into text.
        /// </summary>
        private void UpdateOptions()
            {
            string options = "Trend Log instantaneous readings ";

            if (_processor.WolfSettings.LoggerSettings.LogAverageTrend)
            {
                options = "Trend Log averaged readings ";
            }
            System.TimeSpan span = new TimeSpan(0,0,_processor.WolfSettings.LoggerSettings.LogIntervalTrend_Secs);
            options = options + " every " + StringRelated.FormatEvenSpan(span);



            labelSettings.Text = options;

            }



        /// <summary>
        /// Ends input first, then validates the trimmed name; an empty name or one rejected by
        /// FileRelated.IsSafeName leaves the dialog open with a message in labelSettings.
        /// </summary>
        private void buttonGO_Click(object sender, System.EventArgs e)
			{
            _wolfcaptionbar.EndInput();
            string locname=textBox1.Text.Trim();
            if (locname.Length==0)
                {
                labelSettings.Text = "Please enter a location name.";
                return;
            }
            if (!FileRelated.IsSafeName(locname))
            {
                labelSettings.Text = "Location name is invalid.";
                return;
            }

            // LocationName receives the full path rather than the bare name: RootSitePath, then
            // the name, then the .loc extension.
            string rp = _processor.WolfSettings.LoggerSettings.RootSitePath + locname+ ".loc";
            _processor.WolfSettings.LoggerSettings.LocationName = rp;

            DialogResult = DialogResult.OK;

            }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void linkLabelOptions_Click(object sender, System.EventArgs e)
        {
            LogOptions lo = new LogOptions(_processor.WolfSettings, _processor);
            
            lo.ShowDialog();
            // LogOptions edits the same WolfSettings object, so the summary is rebuilt after the
            // dialog closes.
            UpdateOptions();



        }

        /// <summary>
        /// StartInput and EndInput bracket the time the text box holds focus.
        /// </summary>
        private void textBox1_GotFocus(object sender, System.EventArgs e)
        {
            _wolfcaptionbar.StartInput();
        }

        private void textBox1_LostFocus(object sender, System.EventArgs e)
        {
            _wolfcaptionbar.EndInput();
        }

        /// <summary>
        /// Preselects the shortest listed choice that is at least the current interval, because
        /// each later test overrides the one before. For example, 120 seconds passes the 1800, 900
        /// and 300 tests but not 60, giving index 2 (5 minutes). Any interval above 1800 keeps
        /// index 5.
        /// </summary>
        private void linkLabelInterval_Click(object sender, System.EventArgs e)
        {
            string[] items = {"30 seconds","1 minute","5 minutes","15 minutes","30 minutes","1 hour"};

            int selitem = 5;

            int interval = _processor.WolfSettings.LoggerSettings.LogIntervalTrend_Secs;
            if (interval <= 1800)
            {
                selitem = 4;
            }
            if (interval <= 900)
            {
                selitem = 3;
            }
            if (interval <= 300)
            {
                selitem = 2;
            }
            if (interval <= 60)
            {
                selitem = 1;
            }
            if (interval <= 30)
            {
                selitem = 0;
            }


            int result = WolfMessageBox.DisplayGenericCombo(this, "Select log interval:",WolfMessageBox.GenericCaptions.Selection, items, selitem);

            // The case indices follow the order of items; a result outside 0 to 5 leaves the
            // 30-second default.
            int newinterval = 30;

            switch (result)
            {
                case 0:
                    {
                        newinterval = 30;
                        break;
                    }
                case 1:
                    {
                        newinterval = 60;
                        break;
                    }
                case 2:
                    {
                        newinterval = 300;
                        break;
                    }
                case 3:
                    {
                        newinterval = 900;
                        break;
                    }
                case 4:
                    {
                        newinterval = 1800;
                        break;
                    }
                case 5:
                    {
                        newinterval = 3600;
                        break;
                    }

            }

            // The interval is written back even when the selection is unchanged, and the summary
            // is then rebuilt.
            _processor.WolfSettings.LoggerSettings.LogIntervalTrend_Secs = newinterval;
            UpdateOptions();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires their click and focus handlers; the constructor,
        /// TryLocations and UpdateOptions replace the placeholder texts set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.labelSettings = new System.Windows.Forms.Label();
            this.linkLabelOptions = new System.Windows.Forms.LinkLabel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonGO = new System.Windows.Forms.Button();
            this.linkLabelInterval = new System.Windows.Forms.LinkLabel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelInterval);
            this.panelWolfDialog.Controls.Add(this.labelSettings);
            this.panelWolfDialog.Controls.Add(this.linkLabelOptions);
            this.panelWolfDialog.Controls.Add(this.textBox1);
            this.panelWolfDialog.Controls.Add(this.label1);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonGO);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(232, 289);
            // 
            // labelSettings
            // 
            this.labelSettings.Location = new System.Drawing.Point(3, 85);
            this.labelSettings.Name = "labelSettings";
            this.labelSettings.Size = new System.Drawing.Size(224, 74);
            this.labelSettings.Text = "label2";
            // 
            // linkLabelOptions
            // 
            this.linkLabelOptions.Location = new System.Drawing.Point(23, 169);
            this.linkLabelOptions.Name = "linkLabelOptions";
            this.linkLabelOptions.Size = new System.Drawing.Size(76, 20);
            this.linkLabelOptions.TabIndex = 2;
            this.linkLabelOptions.Text = "Options";
            this.linkLabelOptions.Click += new System.EventHandler(this.linkLabelOptions_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(3, 52);
            this.textBox1.MaxLength = 200;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(226, 27);
            this.textBox1.TabIndex = 1;
            this.textBox1.Text = "textBoxLocName";
            this.textBox1.GotFocus += new System.EventHandler(this.textBox1_GotFocus);
            this.textBox1.LostFocus += new System.EventHandler(this.textBox1_LostFocus);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(226, 20);
            this.label1.Text = "labelInstructs";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(23, 213);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 63);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonGO
            // 
            this.buttonGO.Location = new System.Drawing.Point(127, 213);
            this.buttonGO.Name = "buttonGO";
            this.buttonGO.Size = new System.Drawing.Size(87, 63);
            this.buttonGO.TabIndex = 0;
            this.buttonGO.Text = "LOG";
            this.buttonGO.Click += new System.EventHandler(this.buttonGO_Click);
            // 
            // linkLabelInterval
            // 
            this.linkLabelInterval.Location = new System.Drawing.Point(127, 169);
            this.linkLabelInterval.Name = "linkLabelInterval";
            this.linkLabelInterval.Size = new System.Drawing.Size(72, 20);
            this.linkLabelInterval.TabIndex = 4;
            this.linkLabelInterval.Text = "Interval";
            this.linkLabelInterval.Click += new System.EventHandler(this.linkLabelInterval_Click);
            // 
            // AutoNameLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoNameLog";
            this.Text = "AutoNameLog";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
