/*
 * Lets the user show or hide field forms by ticking them in a checked list, and add new RTF forms.
 * FillList loads the form paths from FieldFormManager into the list and tags each item with its
 * full path. The ItemCheck handler then hides or shows the tagged form. Two flags keep the list's
 * own setup from counting as user changes: _infill is set while the list is filled, and _noupdates
 * stays set until the 300 ms timer first ticks after construction or after an add.
 */
using System;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class ManageTemplates : Form, IWolfDialog
    {
        #region Constructors
        public ManageTemplates()
        {
            // Set before InitializeComponent so that any ItemCheck raised while the controls and
            // list are built is ignored.
            _noupdates = true;
            InitializeComponent();
            SetupWolfDialog();
            _formmanager = new FieldFormManager();
            FillList();
            timerFinishedUpdates.Enabled = true;
        }
        #endregion

        #region WolfDialog Methods
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Done, false);
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Close);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

            LayoutGrid layout = new LayoutGrid(this, panelWolfDialog, 9, 1);
            layout.Buttons.AddButton(linkLabelAdd, 90);
            layout.Buttons.AddButton(buttonOK);
            layout.CreateLayoutGrid();
            
            layout.PositionControl(labelInstruct, LayoutGrid.RowMode.StartRow);
            layout.PositionControl(listView1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Septuple, LayoutGrid.FontSizeMode.Normal);
            
        }
        void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            DialogResult = arg.result;
        }
        #endregion

        #region UpdateMethods
        /// <summary>
        /// Re-syncs each checkbox with the hidden state of its tagged path, and sets _noupdates so
        /// the handler ignores the resulting ItemCheck events; only a timer tick clears that flag
        /// again.
        /// </summary>
        void ResetChecks()
        {
            _noupdates = true;
            foreach(ListViewItem lvi in this.listView1.Items)
            {
                if(FieldFormManager.IsHidden((string)lvi.Tag))
                    lvi.Checked = false;
                else
                    lvi.Checked = true;
            }
        }
        void FillList()
        {
            _infill = true;
            listView1.Items.Clear();
            string[] flist = _formmanager.GetPaths(false, true); // just do 'active ones' for now.
            foreach(string s in flist)
            {
                string fname = DirectoryRelated.RemovePath(s);
                fname = DirectoryRelated.RemoveExt(fname);
                ListViewItem lvi = new ListViewItem();
                if(FieldFormManager.IsHidden(s))
                {
                    lvi.Checked = false; // <-- do this first else the checkitem routine is triggered!
                    // A hidden form's file name is shown without its first character.
                    lvi.Text = fname.Substring(1);
                }
                else
                {
                    lvi.Checked = true;
                    lvi.Text = fname;
                }
                lvi.ImageIndex = 0;
                lvi.Tag = s;
                listView1.Items.Add(lvi);
            }
            _infill = false;
        }
        #endregion

        #region Events
        private void linkLabelAdd_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            WolfPaths wp = new WolfPaths();
            ofd.Filter = "Rich Text Format (*.rtf)|*.rtf";
            ofd.FilterIndex = 0;
            ofd.InitialDirectory = wp.MyDocsFolder;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                _formmanager.AddForm(ofd.FileName);
                FillList();
                // Restarts the 300 ms timer; its tick disables it again and clears _noupdates.
                timerFinishedUpdates.Enabled = true;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void listView1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                if (_infill)
                    return;
                if (_noupdates)
                    return;
                if (e.Index >= 0)
                {
                    string item = (string)listView1.Items[e.Index].Tag;
                    // CurrentValue is the state before the click, so Checked going to unchecked
                    // hides the form and any other state shows it.
                    if(e.CurrentValue == CheckState.Checked)
                        _formmanager.HideForm(item);
                    else
                        _formmanager.ShowForm(item);
                }
            }
            catch
            { }
        }

        private void timerFinishedUpdates_Tick(object sender, EventArgs e)
        {
            this.timerFinishedUpdates.Enabled = false;
            _noupdates = false;
        }

        private void ManageTemplates_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the timer so that no tick runs after the dialog has closed.
            this.timerFinishedUpdates.Enabled = false;
        }

        #endregion

        #region Variables
        FieldFormManager _formmanager;
        WolfCaptionBar _wolfcaptionbar;
        bool _infill;
        bool _noupdates;
        #endregion
    }
}
