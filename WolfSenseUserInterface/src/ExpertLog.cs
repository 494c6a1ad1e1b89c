/*
 * A dialog for choosing the name of the next log location. The choices are: keep the current one,
 * an auto-incremented name, a date-time stamp refreshed by a once-a-second timer, a typed name, or
 * appending to the current location. The append choice is offered only when showappend is true.
 * The last choice is stored as an int under the "Logger" registry key "ExMode" and restored when
 * the dialog opens. DoLog writes the choice back, updates the action processor's LoggerSettings
 * and closes with OK, while Cancel changes nothing. The closing handler unhooks the events and
 * disposes the timer.
 */
using System;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface {
    public partial class ExpertLog : Form, IWolfDialog, IActionDialog {

        private string _datetimestampname = "";
        private string _autoincname = "";
        private bool _showappend;

        /// <summary>
        /// Stored in the registry as its int value, so renumbering would change what saved settings
        /// mean. Selected (0) is also the default when nothing is stored.
        /// </summary>
        private enum SelectType { Selected = 0, AutoInc = 1, DateTime = 2, Manual = 3, Append = 4 }

        private SelectType _selecttype;
        /// <summary>
        /// True while SetSelMode checks radio buttons in code, so the manual option's handler does
        /// not move focus to the text box.
        /// </summary>
        private bool _init;

        private WolfActionProcessor _actionprocessor = null;

        WolfCaptionBar _wolfcaptionbar;

        public ExpertLog(WolfActionProcessor ap, bool showappend) {
            _showappend = showappend;
            // Assigned before DateTimeStamp and UpdateLocation, which read the logger settings
            // through it.
            _actionprocessor = ap;
            InitializeComponent();
            SetupWolfDialog();

            DateTimeStamp();
            UpdateLocation();

            timerIncrementTime.Enabled = true;

            this.textBox1.Text = "";
            this.labelInfo.Text = "Change Location Name to:";

            WolfRegistry reg = new WolfRegistry("Logger");
            // The stored value is cast back without a range check.
            _selecttype = (SelectType)((int)reg.GetRegistryItem("ExMode", 0));

            SetSelMode();

            timerIncrementTime.Tick += new System.EventHandler(timerIncrementTime_Tick);
            radioButtonAppend.Text = "Append to: '" + StringRelated.SensibleLocationName(_actionprocessor.WolfSettings.LoggerSettings.LocationName) + "'";
        }

        private void ExpertLog_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            _wolfcaptionbar.CaptionButtonClicked -= new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
            timerIncrementTime.Enabled = false;
            timerIncrementTime.Tick -= new System.EventHandler(timerIncrementTime_Tick);
            // Ends any input the text box focus started, in case the dialog closes while the box
            // still has focus.
            _wolfcaptionbar.EndInput();
            timerIncrementTime.Dispose();
        }

        private void UpdateLocation() {

            try {
                // Computed once here. DoLog uses this value even if the settings change while the
                // dialog is open. Errors leave the designer text on the labels.
                _autoincname = StringRelated.AutoIncrementLocationName(_actionprocessor.WolfSettings.LoggerSettings.LocationName);
                radioButtonAutoInc.Text = StringRelated.SensibleLocationName(_autoincname);
                labelSite.Text = "Site: " + DirectoryRelated.GetLastPath(DirectoryRelated.GetPath(_actionprocessor.WolfSettings.LoggerSettings.LocationName));
            }
            catch { }

        }

        #region IWolfDialog Members

        public void SetupWolfDialog() {

            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);

            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            _wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog,false,WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

            LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 9, 6);
            lg.Buttons.AddButton(buttonCanel);
            lg.Buttons.AddButton(buttonLog);
            lg.CreateLayoutGrid();
            lg.PositionControl(labelSite, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);
            lg.PositionControl(labelInfo, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

            if(_showappend == true) {
                lg.PositionControl(radioButtonAppend, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            }
            else {
                radioButtonAppend.Enabled = false;
                radioButtonAppend.Visible = false;
            }

            lg.PositionControl(radioButtonAutoInc, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            lg.PositionControl(radioButtonDateTime, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            lg.PositionControl(radioButtonManual, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            lg.PositionControl(textBox1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Four, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Left, 1);
        }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg) {
            // The caption bar's Ok button does the same as "Log It".
            DoLog();
        }

        #endregion// IWolfDialog Members

        /// <summary>
        /// Replaces only the processor used by later reads, namely DoLog and the timer stamp. Names
        /// and labels built in the constructor are not recomputed.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor {
            set {
                _actionprocessor = value;
            }
        }

        void SetSelMode() {
            _init = true;
            // A saved Append choice cannot be shown when the append option is hidden, so it falls
            // back to keeping the current location. Selected leaves every radio button unchecked.
            if(_selecttype == SelectType.Append && _showappend == false) {
                _selecttype = SelectType.Selected;
            }
            radioButtonAutoInc.Checked = (_selecttype == SelectType.AutoInc);
            radioButtonDateTime.Checked = (_selecttype == SelectType.DateTime);
            radioButtonManual.Checked = (_selecttype == SelectType.Manual);
            radioButtonAppend.Checked = (_selecttype == SelectType.Append);
            _init = false;
        }

        /// <summary>
        /// When no radio button is checked, _selecttype keeps its earlier value, which may be the
        /// stored mode or Manual set by typing. A checked button always overrides it.
        /// </summary>
        void GetSelMode(){
            if(radioButtonAutoInc.Checked == true) {
                _selecttype = SelectType.AutoInc;
            }
            if(radioButtonDateTime.Checked == true) {
                _selecttype = SelectType.DateTime;
            }
            if(radioButtonManual.Checked == true) {
                _selecttype = SelectType.Manual;
            }
            if(radioButtonAppend.Checked == true) {
                _selecttype = SelectType.Append;
            }
        }

        private void radioButtonManual_CheckedChanged(object sender, EventArgs e) {
            if(_init == false) {
                textBox1.Focus();
            }
        }

        private void buttonCanel_Click(object sender, EventArgs e) {
            timerIncrementTime.Enabled = false;
            this.DialogResult = DialogResult.Cancel;
        }

        private void buttonLog_Click(object sender, EventArgs e) {
            DoLog();
        }

        void DoLog() {
            timerIncrementTime.Enabled = false;
            DialogResult reslt;

            GetSelMode();
            WolfRegistry reg = new WolfRegistry("Logger");
            // The choice is saved before the manual name is validated, so a rejected manual entry
            // is still remembered.
            reg.WriteRegistryItem("ExMode", (int)_selecttype);

            if(_selecttype == SelectType.Selected) {
                DialogResult = DialogResult.OK;
                return;
            }

            if(_selecttype == SelectType.AutoInc) {
                _actionprocessor.WolfSettings.LoggerSettings.LocationName = _autoincname;
                DialogResult = DialogResult.OK;
                return;
            }

            if(_selecttype == SelectType.Append) {
                // The location name itself is left unchanged; only the location being appended to
                // is recorded.
                _actionprocessor.WolfSettings.LoggerSettings.LastAppendedLocationName = _actionprocessor.WolfSettings.LoggerSettings.LocationName;
                DialogResult = DialogResult.OK;
                return;
            }

            if(_selecttype == SelectType.DateTime) {
                // Uses the stamp from the most recent timer tick, which is at most about a second
                // old.
                _actionprocessor.WolfSettings.LoggerSettings.SetLocationFromName(_datetimestampname);
                DialogResult = DialogResult.OK;
                return;
            }

            if(_selecttype == SelectType.Manual) {
                string trystring = textBox1.Text.Trim();
                // Empty or unsafe names show an error and return without a DialogResult, so the
                // dialog stays open for correction.
                if(trystring.Length == 0) {
                    reslt = WolfMessageBox.DisplayMessage(this,"Please enter a filename.","Empty Name",WolfMessageBox.MessageType.Error,WolfMessageBox.MessageButtons.OK);
                    return;
                }

                if(FileRelated.IsSafeName(trystring) == false) {
                    reslt = WolfMessageBox.DisplayMessage(this,"Invalid characters in name,  please do not use characters: " + FileRelated.GetBadCharsForDisplay(false),"Invalid Characters",WolfMessageBox.MessageType.Error,WolfMessageBox.MessageButtons.OK);
                    return;
                }

                _actionprocessor.WolfSettings.LoggerSettings.SetLocationFromName(trystring);
                DialogResult = DialogResult.OK;
                return;
            }
        }

        private void textBox1_GotFocus(object sender, EventArgs e) {
            _wolfcaptionbar.StartInput();
        }

        private void textBox1_LostFocus(object sender, EventArgs e) {
            _wolfcaptionbar.EndInput();
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e) {
            // Typing selects manual mode only if no radio button is checked when DoLog runs,
            // because GetSelMode gives a checked button priority. Enter logs immediately.
            _selecttype = SelectType.Manual;
            if(e.KeyChar == '\r') {
                DoLog();
            }
        }

        private void timerIncrementTime_Tick(object sender, EventArgs e) {
            DateTimeStamp();
        }

        private void DateTimeStamp() {
            DateTime dt = System.DateTime.Now;
            // Colons are replaced because they are not allowed in Windows file names. For example,
            // a formatted time of 12:30:05 becomes 12-30-05, after the condensed location name and
            // a space.
            _datetimestampname = StringRelated.CondensedLocationName(_actionprocessor.WolfSettings.LoggerSettings.LocationName) + " " + StringRelated.FormatDateTime(dt).Replace(':','-');
            radioButtonDateTime.Text = _datetimestampname;
        }
    }
}
