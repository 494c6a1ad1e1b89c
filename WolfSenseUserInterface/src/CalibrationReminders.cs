/*
 * Shows calibration reminders one at a time in a resizable dialog, in one of two modes: pre-log
 * warnings with a snooze button, or on-demand reminders with an options link. The constructor uses
 * reminder data passed in, or fetches it from the processor: it asks for probe status first and
 * requests the reminders only if at least one probe is reported. It then builds a summary line and
 * shows the first entry, and the next-message link steps a shared cursor through the list,
 * wrapping at the end. Static helpers keep per-type enable flags in the registry section
 * "Calibration" and a snooze end date in the section "CalSnooze".
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.International;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class CalibrationReminders : Form, IWolfDialog, IResizableDialog
    {
        // cursor into the _calreminderdata arrary
        private int _remindercursor = -1;
        /// <summary>
        /// Holds CalibrationReminderData items, which ShowReminder casts back out; stays null when
        /// no decode was obtained.
        /// </summary>
        private ArrayList _calreminderdata;
        // the text to be inserted into the top end
        private string _infolineformat = "";
        /// <summary>
        /// Read once in the constructor from the UserCalNeeded flag and passed to each reminder's
        /// Interpret call.
        /// </summary>
        private bool _cangiveusercalwarnings;

        private System.ComponentModel.IContainer components = null;
        private Panel panelWolfDialog;
        private LinkLabel linkLabel1;
        private Panel panel1;
        private MultiPlatformTextDisplay multiPlatformTextDisplay1;
        private MultiPlatformTextDisplay multiPlatformTextDisplayInfo;
        private Label labelHeadline;
        private Timer timerAutoDismiss;
        private LinkLabel linkLabelSetOptions;
        private Button buttonSnooze;

        /// <summary>
        /// The mode decides which control is shown: the snooze button for PreLogWarnings, the
        /// options link for Reminders.
        /// </summary>
        public enum CalReminderMode
        {
            PreLogWarnings,     // this is the pre-log -- with a bunch of warnings and overdue messages
            Reminders           // this is the reminders window -- with everything in it, on demand
        }

        private WolfCoreProcessor _processor;

        /// <summary>
        /// Each member's name, through ToString, is also its registry value name, so renaming a
        /// member changes which stored setting it reads.
        /// </summary>
        public enum CalReminderType
        {
            FactoryOverOnLog,
            IconAndWarnings,    // enables the blue title bar icon w/ CalOK count and Cal Warnings
            UserCalNeeded       // enables log&leak warnings about CalWarnings.
        };

        /// <summary>
        /// returns whether a particular calibration type is enabled, or not.
        /// </summary>
        public static bool CalibrationReminderEnabled(CalReminderType type)
        {
            // When nothing is stored, FactoryOverOnLog and IconAndWarnings default to enabled and
            // UserCalNeeded defaults to disabled.
            bool defaultvalue = false;
            if (type == CalReminderType.FactoryOverOnLog) defaultvalue = true;
            if (type == CalReminderType.IconAndWarnings) defaultvalue = true;
            WolfRegistry reg = new WolfRegistry("Calibration");
            string whatitem = type.ToString();
            return reg.GetRegistryBool(whatitem, defaultvalue);
        }

        /// <summary>
        /// changes the  setting for a given calibration reminder type.
        /// </summary>
        public static void SetCalibrationReminderEnabled(CalReminderType type, bool enabled)
        {
            // Writes under the same section and value name that CalibrationReminderEnabled reads.
            WolfRegistry reg = new WolfRegistry("Calibration");
            string whatitem = type.ToString();
            reg.WriteRegistryItem(whatitem, enabled);
        }

		public CalibrationReminders(WolfCoreProcessor proc, CalReminderMode mode, 
			string topmessage, CalibrationReminderDecode decode_in)
		{
			InitializeComponent();
			_processor = proc;
            buttonSnooze.Visible = mode == CalReminderMode.PreLogWarnings;
            linkLabelSetOptions.Visible = mode == CalReminderMode.Reminders;
            // The same flag is read again below and set on the decode, so both the decode and
            // Interpret see one setting.
            _cangiveusercalwarnings = CalibrationReminderEnabled(CalReminderType.UserCalNeeded);

            // Runs before the size is set, so the style and caption bar exist before ClientSize is
            // forced to 600x400.
            SetupWolfDialog();

            ClientSize = new Size(600, 400);
			FormBorderStyle = FormBorderStyle.Sizable;

			labelHeadline.Text = "";
			multiPlatformTextDisplayInfo.Text = "";

            CalibrationReminderDecode decode = null;
            if (decode_in != null)
                decode = decode_in;
            else
            {
                // check if probe has been configured.
                Response response = _processor.SafeFunctionCall("Probe", "GetStatus", null);
                if (response.IsOK)
                {
                    ProbeStatusDecode numprobedecode = new ProbeStatusDecode(response.StructuredData);
                    if (numprobedecode.NumProbes > 0)
                    {
                        response = _processor.SafeFunctionCall("Calibration", "GetCalibrationReminders", null);
                        if (response.IsOK)
                            decode = new CalibrationReminderDecode(response.StructuredData);
                    }
                }
            }

            if (decode != null)
			{
                decode.CanGiveUserCalReminders = CalibrationReminderEnabled(CalReminderType.UserCalNeeded);
				_calreminderdata = decode.CalibrationReminders;
				// An empty list returns early, before the Resize handler is attached and before
				// LayoutSize runs.
				if (_calreminderdata.Count == 0)
				{
					multiPlatformTextDisplay1.Text = "Unable to display calibration reminder data.";
					return;
				}
				_remindercursor = 0;
				int factorycalwarnings = decode.FactoryWarningCount;
				int usercalwarnings = decode.UserCalWarningCount;

				string facmsg = "";
				// Picks the singular or plural wording; for example, a count of 3 gives "3 Factory
				// Calibrations overdue.", and a negative count leaves the text empty.
				if (factorycalwarnings == 0)
					facmsg = "No overdue Factory Calibrations.";
				else if (factorycalwarnings > 1)
					facmsg = factorycalwarnings.ToString() + " Factory Calibrations overdue.";
				else if (factorycalwarnings == 1)
					facmsg = "1 Factory Calibration overdue.";

				string msgmsg = "";
				// With no warnings, the format has no {0}, and the extra argument to string.Format
				// is ignored.
				if (usercalwarnings + factorycalwarnings == 0)
					msgmsg = "";
				else
				{
					// With 4 entries, cursor 1 later shows "Showing message 2 of 4.". The total
					// counts inactive entries too.
					msgmsg = "Showing message {0} of " + _calreminderdata.Count.ToString() + ".";
				}

				// The timer runs only when nothing is overdue or due. Its Tick just switches it
				// off, so the dialog stays open.
				if ((usercalwarnings == 0) && (factorycalwarnings == 0))
					timerAutoDismiss.Enabled = true;

				_infolineformat = "Summary: " + facmsg + "\r\n" + msgmsg;

				ShowReminder();
			}
			else
			{
				multiPlatformTextDisplayInfo.Text = "";
				linkLabel1.Enabled = false;
				multiPlatformTextDisplay1.Text = GlobalResources.Resource.Lookup(GenericMessage.Unable_To_Complete_The_Operation);
			}

			// Attached after the content is filled, then LayoutSize is called once to place the
			// controls at the current size.
			Resize += new EventHandler(CalibrationReminders_Resize);
			LayoutSize(ClientSize);
		}

        private void ShowReminder()
        {
            // A cursor of -1, or one at or past the end, clears the headline and body instead of
            // indexing.
            if ((_remindercursor >= 0) && (_remindercursor < _calreminderdata.Count))
            {
                CalibrationReminderData currentrem = (CalibrationReminderData)_calreminderdata[_remindercursor];
                // Inactive entries show blank text but keep their position in the sequence.
                if (currentrem.status != CalibrationReminderData.CalDataStatus.Inactive)
                {
                    string headline = "", body = "";
                    // Interpret fills body and headline by ref and returns a category used only to
                    // pick the headline colour. Any other category keeps whatever colour was set
                    // before.
                    CalibrationReminderData.CalibrationInterpretation cinterp = 
                        currentrem.Interpret(ref body, ref headline, _cangiveusercalwarnings);

                    if (cinterp == CalibrationReminderData.CalibrationInterpretation.UserCalDone)
                        labelHeadline.ForeColor = Color.DarkGreen;
                    if (cinterp == CalibrationReminderData.CalibrationInterpretation.UserCalWarning)
                        labelHeadline.ForeColor = Color.OrangeRed;
                    if (cinterp == CalibrationReminderData.CalibrationInterpretation.FactoryCalWarning)
                        labelHeadline.ForeColor = Color.DarkOrange;
                    if (cinterp == CalibrationReminderData.CalibrationInterpretation.FactoryCalOverdue)
                        labelHeadline.ForeColor = Color.DarkRed;

                    // Uses a larger bold headline when the global font setting is XLarge.
                    if (FontManager.CurrentAndersFontSize == FontManager.AndersFontSize.XLarge)
                        labelHeadline.Font = FontManager.GetBoldFont(FontManager.FontSize.XXLarge);
                    else
                        labelHeadline.Font =FontManager.GetBoldFont(FontManager.FontSize.Large);

                    labelHeadline.Text = headline;
                    multiPlatformTextDisplay1.Text = body;
                    // If formatting throws, the info line is cleared rather than letting the
                    // exception escape the dialog.
                    try
                    {
                        multiPlatformTextDisplayInfo.Text = string.Format(_infolineformat, _remindercursor + 1);
                    }
                    catch
                    {
                        multiPlatformTextDisplayInfo.Text = "";
                    }
                }
                else
                {
                    labelHeadline.Text = "";
                    multiPlatformTextDisplay1.Text = "";
                }
            }
            else // finished the seq.
            {
                labelHeadline.Text = "";
                multiPlatformTextDisplay1.Text = "";
            }
            // Runs on every call, so the link ends up enabled even when the constructor had
            // disabled it.
            linkLabel1.Enabled = true;
        }

		private void CalibrationReminders_Resize(object sender, EventArgs e)
		{
			LayoutSize(ClientSize);
		}

		public void LayoutSize(Size sz)
		{
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            // The heights requested below, double, quintuple and quadruple, add up to the 11 rows
            // of this single-column grid.
            LayoutGrid grid = new LayoutGrid(this, panelWolfDialog, 11, 1);

			// divide the form into rows
			grid.CreateLayoutGrid();
            grid.PositionControl(labelHeadline, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill,
                                 LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.AutoScale);
            grid.PositionControl(multiPlatformTextDisplay1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill,
                                 LayoutGrid.HeightMode.Quintuple, LayoutGrid.FontSizeMode.Normal);
            grid.PositionControl(panel1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill,
                                 LayoutGrid.HeightMode.Quadruple, LayoutGrid.FontSizeMode.Leave);

            // panel1 gets its own 4x4 grid: info text on top, the two links sharing one row, and
            // the snooze button filling the rest.
            LayoutGrid intergrid = new LayoutGrid(this, panel1, 4, 4);
            intergrid.CreateLayoutGrid();
            intergrid.PositionControl(multiPlatformTextDisplayInfo, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill,
                                 LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal);
            intergrid.PositionControl(linkLabel1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two,
                                 LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Leave, LayoutGrid.VertCenterMode.Center,
                                 LayoutGrid.HorizCenterMode.Left);
            // SameRow with right alignment places the options link beside the next-message link,
            // not under it.
            intergrid.PositionControl(linkLabelSetOptions, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two,
                                 LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Leave, LayoutGrid.VertCenterMode.Center,
                                 LayoutGrid.HorizCenterMode.Right);
            intergrid.PositionControl(buttonSnooze, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill,
                                 LayoutGrid.HeightMode.Fill, LayoutGrid.FontSizeMode.Leave);
		}

        #region Snooze

        /// <summary>
        /// returns whether the snooze has expired and it's time to recheck.
        /// </summary>
        public static bool CanRemind()
        {
            WolfRegistry reg = new WolfRegistry("CalSnooze");
            // With nothing stored, the date is 1 Jan 2012 at 01:00, so CanRemind returns true
            // until a snooze has been written.
            int day     = (int)reg.GetRegistryItem("day", 1);
            int mon     = (int)reg.GetRegistryItem("mon", 1);
            int year    = (int)reg.GetRegistryItem("year", 2012);
            // Only the date is stored, so the snooze ends at 01:00 on that day. For example,
            // snoozing at 15:00 on the 10th stores the 17th, and reminders resume after 01:00 on
            // the 17th.
            DateTime snoozefinished = new DateTime(year, mon, day, 1, 0, 0);
            if (DateTime.Now > snoozefinished)
                return true;
            return false;
        }

        /// <summary>
        /// stores a seven day interval
        /// </summary>
        public static void SnoozeRemind()
        {
            WolfRegistry reg = new WolfRegistry("CalSnooze");

            // Only year, month and day of this time are written below; the time of day is dropped.
            DateTime snoozefinish = DateTime.Now + new TimeSpan(7,0,0,0);

            reg.WriteRegistryItem("year", snoozefinish.Year);
            reg.WriteRegistryItem("mon", snoozefinish.Month);
            reg.WriteRegistryItem("day", snoozefinish.Day);
        }

        #endregion

        ///////////////////////////////////////
        #region IWolfDialog Members

        private void CalibrationReminders_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            /// disable the auto-dismiss feature.
            timerAutoDismiss.Enabled = false;
        }

        /// <summary>
        /// Called from the constructor. It applies the shared form style, enlarges the form for
        /// laptops and adds a caption bar with a close button.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            /// widen the dialog for laptops
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);

            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Close);
            _wolfcaptionbar.CaptionButtonClicked += _wolfcaptionbar_CaptionButtonClicked;
        }

        #endregion

        #region IResizableDialog Members

        private WolfCaptionBar _wolfcaptionbar;
        /// <summary>
        /// Copies the button's result into DialogResult, which closes a form that was shown
        /// modally.
        /// </summary>
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            DialogResult = arg.result;
        }

        #endregion

        private void linkLabel1_Click(object sender, EventArgs e)
        {
            // Cycles through the list with wrap-around; with 3 entries the cursor goes 0, 1, 2, 0.
            _remindercursor++;
            if (_remindercursor >= _calreminderdata.Count)
                _remindercursor = 0;

            ShowReminder();
        }

        private void timerAutoDismiss_Tick(object sender, EventArgs e)
        {
            timerAutoDismiss.Enabled = false;
            /// don't close automatically -- just leave up.
        }

        /// <summary>
        /// Returns Yes so the caller can tell an options request apart from the OK returned after
        /// snoozing.
        /// </summary>
        private void linkLabelSetOptions_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
        }

        private void buttonSnooze_Click(object sender, EventArgs e)
        {
            // The snooze date is saved before OK is returned, so a caller checking CanRemind
            // afterwards sees the new date.
            CalibrationReminders.SnoozeRemind();

            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only during explicit disposal and only if one was
            // created.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Sizes and positions set here are starting values only; LayoutSize repositions these
        /// controls on load and on every resize.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationReminders));
            this.panelWolfDialog = new Panel();
            this.labelHeadline = new Label();
            this.multiPlatformTextDisplay1 = new MultiPlatformTextDisplay();
            this.panel1 = new Panel();
            this.buttonSnooze = new Button();
            this.linkLabelSetOptions = new LinkLabel();
            this.multiPlatformTextDisplayInfo = new MultiPlatformTextDisplay();
            this.linkLabel1 = new LinkLabel();
            this.timerAutoDismiss = new Timer();
            this.panelWolfDialog.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.labelHeadline);
            this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplay1);
            this.panelWolfDialog.Controls.Add(this.panel1);
            this.panelWolfDialog.Location = new Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new Size(238, 321);
            // 
            // labelHeadline
            // 
            this.labelHeadline.Location = new Point(10, 4);
            this.labelHeadline.Name = "labelHeadline";
            this.labelHeadline.Size = new Size(223, 44);
            this.labelHeadline.Text = "label1";
            // 
            // multiPlatformTextDisplay1
            // 
            this.multiPlatformTextDisplay1.Location = new Point(6, 54);
            this.multiPlatformTextDisplay1.Name = "multiPlatformTextDisplay1";
            this.multiPlatformTextDisplay1.Size = new Size(227, 103);
            this.multiPlatformTextDisplay1.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonSnooze);
            this.panel1.Controls.Add(this.linkLabelSetOptions);
            this.panel1.Controls.Add(this.multiPlatformTextDisplayInfo);
            this.panel1.Controls.Add(this.linkLabel1);
            this.panel1.Location = new Point(0, 162);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(227, 104);
            // 
            // buttonSnooze
            // 
            this.buttonSnooze.BackColor = Color.FromArgb(0, 192, 0);
            this.buttonSnooze.Location = new Point(4, 76);
            this.buttonSnooze.Name = "buttonSnooze";
            this.buttonSnooze.Size = new Size(220, 27);
            this.buttonSnooze.TabIndex = 7;
            this.buttonSnooze.Text = "Snooze Reminders && Log";
            this.buttonSnooze.Click += new EventHandler(this.buttonSnooze_Click);
            // 
            // linkLabelSetOptions
            // 
            this.linkLabelSetOptions.Font = new Font("Tahoma", 8F, FontStyle.Underline);
            this.linkLabelSetOptions.Location = new Point(153, 56);
            this.linkLabelSetOptions.Name = "linkLabelSetOptions";
            this.linkLabelSetOptions.Size = new Size(71, 18);
            this.linkLabelSetOptions.TabIndex = 6;
            this.linkLabelSetOptions.Text = "Options";
            this.linkLabelSetOptions.TextAlign = ContentAlignment.TopRight;
            this.linkLabelSetOptions.Click += new EventHandler(this.linkLabelSetOptions_Click);
            // 
            // multiPlatformTextDisplayInfo
            // 
            this.multiPlatformTextDisplayInfo.Location = new Point(4, 4);
            this.multiPlatformTextDisplayInfo.Name = "multiPlatformTextDisplayInfo";
            this.multiPlatformTextDisplayInfo.Size = new Size(221, 49);
            this.multiPlatformTextDisplayInfo.TabIndex = 5;
            // 
            // linkLabel1
            // 
            this.linkLabel1.Font = new Font("Tahoma", 8F, FontStyle.Underline);
            this.linkLabel1.Location = new Point(4, 57);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(127, 17);
            this.linkLabel1.TabIndex = 4;
            this.linkLabel1.Text = "Next Message >>";
            this.linkLabel1.Click += new EventHandler(this.linkLabel1_Click);
            // 
            // timerAutoDismiss
            // 
            this.timerAutoDismiss.Tick += new EventHandler(this.timerAutoDismiss_Tick);
            // 
            // CalibrationReminders
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(289, 337);
            this.Controls.Add(this.panelWolfDialog);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationReminders";
            this.Text = "Calibration Reminders";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CalibrationReminders_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
