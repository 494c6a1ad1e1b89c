/*
 * Lets the user add, update or remove one user reading by calling the core processor's
 * "Probe"/"UserReadings" function with the verbs HAS, ADD, UPDATE and REMOVE. The constructor asks
 * whether a reading already exists and whether the logger is running, then sets the controls into
 * one of three modes: remove or update, all locked, or add. The last value, label and unit index
 * are kept in the "Probe" registry area and reloaded as defaults. A successful call sets
 * DialogResult to OK, while a failure leaves the dialog open with a message in labelError.
 */
using System;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class UserReadings : Form, IWolfDialog, IActionDialog
    {
        /// <summary>
        /// Set from the HAS reply in the constructor and left false if that call fails or its value
        /// does not parse. It decides whether buttonRemoveAdd removes or adds.
        /// </summary>
        private bool _alreadyhasreadings;

        /// <summary>
        /// Used for core function calls and for the logger state. The property below can replace it
        /// after construction.
        /// </summary>
        private WolfActionProcessor _actionprocessor;
        /// <summary>
        /// Created in SetupWolfDialog. The focus handlers and the Closing handler call it, so
        /// SetupWolfDialog must run before any of those events fire.
        /// </summary>
        private WolfCaptionBar _wolfcaptionbar;

        public UserReadings(WolfActionProcessor ap)
        {
            // setup interface
            InitializeComponent();
            _actionprocessor = ap;
            // Runs right after InitializeComponent so the caption bar exists before any text box
            // can take focus.
            SetupWolfDialog();

            // clear error...
            labelError.Text = "";

            // get registry
            WolfRegistry wolfreg = new WolfRegistry("Probe");

            
            // get new defaults
            textBoxLabel.Text = (string)wolfreg.GetRegistryItem("UserReadLabel", "");
            // Falls back to "0.0" when no value has been saved. The unit index is restored later,
            // once the unit list has been filled.
            textBoxReadings.Text = (string)wolfreg.GetRegistryItem("UserReadVal", "0.0");


            // These texts are provisional: labelName is changed again below in every mode, and
            // labelUnits is cleared when a reading already exists.
            labelValue.Text = "Enter user reading:";
            labelName.Text = "Enter a label for the reading:";
            labelUnits.Text = "Select unit symbol:";

            // see if we already have readings
            Parameters pin = new Parameters();
            pin.Add("verb", "HAS");
            Response r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "UserReadings", pin);
            if (r.IsOK==true)
            {
                // get value, o/w assume false...
                try
                {
                    // bool.Parse throws on null or on text other than true or false. The empty
                    // catch keeps the field false, so the dialog falls back to add mode.
                    _alreadyhasreadings = bool.Parse(r.GetData("value"));
                }
                catch
                {
                }
            }

            // see if logger is running
            bool isrunning = _actionprocessor.LoggerControl.IsLoggerRunning();

            // set as drop down
            comboBoxUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            
            // modify for update or removing readings...
            buttonUpdate.Text = "UPDATE";
            labelName.Text = "Reading label:";
            linkLabelUpdate.Visible = false;

            // With a reading present, the unit list stays empty and locked, and only REMOVE or the
            // update link is useful. REMOVE is disabled while logging, but updating the value
            // stays allowed.
            if (_alreadyhasreadings==true)
            {
                // already have readings, so must remove first...
                comboBoxUnits.Enabled = false;
                buttonRemoveAdd.Text = "REMOVE";
                if (isrunning==true)
                {
                    buttonRemoveAdd.Enabled = false;
                }
                // show clickable label...
                linkLabelUpdate.Visible = true;

                // don't allow user to edit label...
                textBoxLabel.Enabled = false;

                // clear labels
                labelUnits.Text = "";

            }
            else
            {
                // no readings...

                // see if we're running... if so, no point doing this...
                if (isrunning == true)
                {
                    // Returns before the unit list is filled and before the saved unit index is
                    // restored, so the combo box stays empty in this mode.
                    labelError.Text = "Can not add user reading while logging.";
                    buttonRemoveAdd.Enabled = false;
                    buttonUpdate.Enabled = false;
                    comboBoxUnits.Enabled = false;
                    textBoxLabel.Enabled = false;
                    textBoxReadings.Enabled = false;
                    return;
                }

                buttonRemoveAdd.Text = "ADD";
                // Nothing exists to update yet, so only ADD can succeed.
                buttonUpdate.Enabled = false;

                // add other possibilities...
                string[] milliunits = { "ppb", "ppm", "µg/m3", "mg/m3", "°C", "°F" };
                // The six fixed units take indexes 0 to 5 before the placeholder is inserted at
                // the top.
                foreach (string uc in milliunits)
                {
                    comboBoxUnits.Items.Add(uc);
                }
            


            // add all from device server...
            foreach (string unitname0 in new Units().UnitNames)
            {
                // need to make sure not adding nulls or blanks...
                string unitname = unitname0.Trim();

                // Blank names are skipped after trimming, and names already listed, including the
                // fixed units, are not added twice.
                if (unitname.Length > 0)
                {
                    // see if already on list...
                    if (comboBoxUnits.Items.Contains(unitname) == false)
                    {
                        // don't always add to bottom...
                        if (comboBoxUnits.Items.Count > 5)
                        {
                            // Each new name goes straight after the fixed units. For device names
                            // A then B, A lands at index 6 and B then pushes A down to 7, so
                            // device names end up in reverse order.
                            comboBoxUnits.Items.Insert(6, unitname);
                        }
                        else
                        {
                            comboBoxUnits.Items.Add(unitname);
                        }
                    }
                }

            }

            // add blank entry
            comboBoxUnits.Items.Insert(0, "-- Select Units --");

            // The placeholder at index 0 shifts every unit down by one, and DoAdd saves
            // SelectedIndex from this same layout. The cast throws if the stored value is not an
            // int, and SelectedIndex throws if the index is outside the list, for example after
            // the device list shrinks. Either case falls back to the placeholder.
            try
            {
                comboBoxUnits.SelectedIndex = (int)wolfreg.GetRegistryItem("UserReadUnits", 0);
            }
            catch
            {
                comboBoxUnits.SelectedIndex = 0;
            }

            // set labels
            labelName.Text = "Enter a label for the reading:";

            }


        }

        /// <summary>
        /// Write-only; nothing in this class reads the value back except through the field.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set { _actionprocessor = value; }
        }


        /// <summary>
        /// Applies form styling and sizing, attaches the caption bar, then lays out the button row
        /// and the controls on a grid.
        /// </summary>
        public void SetupWolfDialog()
        {
            // set form size & style
            WolfFormStyles.SetStyle(this);

            // make it a bit larger (to capture the gui)
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            // create caption bar with action button
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
            // The caption bar's OK button closes the dialog with the result carried in its
            // arguments.
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

            // automatic layout
            LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 10, 1);
            lg.Buttons.AddButton(buttonCancel);
            lg.Buttons.AddButton(buttonRemoveAdd);
            lg.Buttons.AddButton(buttonUpdate, 100);                     // make this one hungry
            lg.CreateLayoutGrid();
            // Controls are stacked top to bottom, one per row. Each label is aligned to the bottom
            // of its row and each input to the top, so every label sits against the field below
            // it.
            lg.PositionControl(labelValue, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Left);
            lg.PositionControl(textBoxReadings, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Left);
            lg.PositionControl(labelName, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Left);
            lg.PositionControl(textBoxLabel, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Left);
            lg.PositionControl(labelUnits, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Left);
            lg.PositionControl(comboBoxUnits, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Left);
            lg.PositionControl(labelError, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Bottom, LayoutGrid.HorizCenterMode.Left);

            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
        }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            // Passes through whatever result the caption bar reports.
            DialogResult = arg.result;
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            DoUpdate();
        }

        /// <summary>
        /// Shared by the UPDATE button and the update link. Only the trimmed value text is sent,
        /// without any number check here, and the label and unit are left as they are. The value is
        /// saved to the registry only after the core call succeeds.
        /// </summary>
        private void DoUpdate()
        {
            WolfRegistry wolfreg = new WolfRegistry("Probe");


            // reading text...
            string readtext = textBoxReadings.Text.Trim();
            if (readtext.Length == 0)
            {
                labelError.Text = "Please enter a value.";
                return;
            }

            // attempt update...
            Parameters pin = new Parameters();
            pin.Add("verb", "UPDATE");
            pin.Add("value", readtext);

            if (_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "UserReadings", pin).IsOK == true)
            {
                // save value to registry
                wolfreg.WriteRegistryItem("UserReadVal", readtext);

                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                labelError.Text = "Can not update user readings.";
            }
        }

        /// <summary>
        /// The button text set in the constructor matches this choice: REMOVE when a reading
        /// exists, ADD otherwise.
        /// </summary>
        private void buttonRemoveAdd_Click(object sender, EventArgs e)
        {
            if (_alreadyhasreadings == true)
            {
                DoRemove();
            }
            else
            {
                DoAdd();
            }
        }
        
        /// <summary>
        /// Leaves the registry untouched, so the saved defaults still fill the fields the next time
        /// the dialog opens.
        /// </summary>
        private void DoRemove()
        {
            // remove user reading...
            Parameters pin = new Parameters();
            pin.Add("verb", "REMOVE");

            if (_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "UserReadings", pin).IsOK == true)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                labelError.Text = "Can not remove user readings.";
            }
        }

        /// <summary>
        /// Checks the label, then the value, then the unit, and stops at the first failure with its
        /// own message. Only after all three pass does it call the core with the ADD verb.
        /// </summary>
        private void DoAdd()
        {
            WolfRegistry wolfreg = new WolfRegistry("Probe");

            // clear error...
            labelError.Text = "";

            int numdecimals = 0;

            // label...
            string labeltext = textBoxLabel.Text.Trim();
            if (labeltext.Length == 0)
            {
                labelError.Text = "Please enter a reading label.";
                return;
            }

            // reading text...
            string readtext = textBoxReadings.Text.Trim();
            if (readtext.Length == 0)
            {
                labelError.Text = "Please enter an initial value.";
                return;
            }

            // unit...
            int intunit = -1;

            // A SelectedIndex of -1 makes the indexer throw; any exception here leaves the unit at
            // -1, which is reported as "no unit selected".
            try
            {
                string item = comboBoxUnits.Items[comboBoxUnits.SelectedIndex].ToString();
                intunit = new Units().LookupUnitCode(item);
            }
            catch
            {
                intunit = -1;
            }

            if (intunit < 0)
            {
                labelError.Text = "Please select a unit symbol.";
                return;
            }

            // get decimals... (default is 0)
            int decind = readtext.IndexOf('.');
            // Counts the characters after the first '.', capped at 3. For example, "12.50" gives
            // 2, "1.23456" gives 3, and "5." gives 0. A leading point as in ".5" has index 0,
            // fails this test and keeps 0 decimals.
            if (decind > 0)
            {
                numdecimals = readtext.Substring(decind + 1).Length;
                if (numdecimals < 0) numdecimals = 0;
                if (numdecimals > 3) numdecimals = 3;
            }

            // add new user reading...
            Parameters pin = new Parameters();
            pin.Add("verb", "ADD");
            pin.Add("value", readtext);
            pin.Add("unit", intunit.ToString());
            pin.Add("decimal", numdecimals.ToString());
            pin.Add("delete", false);
            // The user's label travels in the "parameter" entry.
            pin.Add("parameter", labeltext);

            // WriteUserReadings() also requires...
            pin.Add("data", 0.0);

            if (_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "UserReadings", pin).IsOK == true)
            {
                // save to registry...
                wolfreg.WriteRegistryItem("UserReadVal", readtext);
                wolfreg.WriteRegistryItem("UserReadLabel", labeltext);
                // Stores the list position rather than the unit text; the constructor restores it
                // into a list built the same way.
                wolfreg.WriteRegistryItem("UserReadUnits", comboBoxUnits.SelectedIndex);

                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                labelError.Text = "Can not add user readings.";
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without any core call or registry write.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void textBoxReadings_GotFocus(object sender, EventArgs e)
        {
            // Every StartInput from a text box gaining focus is paired with EndInput when it loses
            // focus.
            _wolfcaptionbar.StartInput();
        }

        private void linkLabelUpdate_Click(object sender, EventArgs e)
        {
            DoUpdate();
        }

        private void textBoxReadings_LostFocus(object sender, EventArgs e)
        {
            _wolfcaptionbar.EndInput();
        }

        private void textBoxLabel_GotFocus(object sender, EventArgs e)
        {
            _wolfcaptionbar.StartInput();
        }

        private void textBoxLabel_LostFocus(object sender, EventArgs e)
        {
            _wolfcaptionbar.EndInput();
        }

        private void UserReadings_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Also ends input here, so closing the form while a text box has focus still ends it.
            _wolfcaptionbar.EndInput();
        }
    }
}
