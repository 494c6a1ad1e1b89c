/*
 * A two-mode user control for picking notes. In Add mode it shows a list of notes that can be
 * added; in Manage mode it shows a list of notes already attached. Each mode has its own panel,
 * list view and action buttons. The host fills the lists through ClearItems and AddIcon, supplies
 * a NoteBar for icons and an error logger, and calls DoLayout to size everything. Double-clicks
 * and button presses go through DoHit, which reads the selected item's NoteTagData, picks an
 * action and raises NoteSelected so the host does the real work. The instruction label also serves
 * as the error display.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class NoteInterface : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Passes the chosen item and the requested action to NoteSelected subscribers; for
        /// ManageTemplates and RefreshLists the item is null, so handlers must check it.
        /// </summary>
        public class NoteSelectedArgs : EventArgs
        {
            public NoteTagData ntd;
            public NoteClickActions nca;

            public NoteSelectedArgs(NoteTagData n, NoteClickActions a)
            {
                ntd = n;
                nca = a;
            }
        }

        /// <summary>
        /// Decides which panel is visible and which list DoHit reads the selection from.
        /// </summary>
        private enum Mode
        {
            Add,
            Manage
        }

        /// <summary>
        /// Add, Edit and Delete come from DoHit for a selected item; ManageTemplates and
        /// RefreshLists are raised with no item.
        /// </summary>
        public enum NoteClickActions
        {
            Add,
            Edit,
            Delete,
            ManageTemplates,
            RefreshLists
        }

        /// <summary>
        /// Starts as Add, the enum's default value, because the constructor passes this field
        /// unchanged to SetMode.
        /// </summary>
        Mode _selectedmode;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelAdd;
        private System.Windows.Forms.Panel panelExisting;
        private System.Windows.Forms.ListView listViewAdds;
        private System.Windows.Forms.ListView listViewExisting;
        private System.Windows.Forms.ImageList imageListButtons;
        private WolfPictureLinkButton wolfPictureLinkButtonAttached;
        private WolfPictureLinkButton wolfPictureLinkButtonAdd;
        private System.Windows.Forms.Label labelInstructions;
        private System.Windows.Forms.ImageList imageListIcons;
        private WolfPictureLinkButton wolfPictureLinkButtonDoAdd;
        private WolfPictureLinkButton wolfPictureLinkButtonDoViewEdit;
        private WolfPictureLinkButton wolfPictureLinkButtonDoDelete;
        private WolfPictureLinkButton wolfPictureLinkButtonManageTemplates;

        /// <summary>
        /// Setting the colour also pushes it to both panels, so they match the control's
        /// background.
        /// </summary>
        public override System.Drawing.Color BackColor
        {
	        get
            {
		        return base.BackColor;
	        }
	        set
            {
                panelAdd.BackColor = value;
                panelExisting.BackColor = value;
		        base.BackColor = value;
	        }
        }

        int _doubleclickindicator_existing = -1;
        int _doubleclickindicator_add = -1;

        WolfErrorLog _errorlogger;

        /// <summary>
        /// Re-entrancy guard for DoHit: while it is set, another hit returns true at once without
        /// raising a second event. DoHit clears it on every path that took it, including after a
        /// caught exception.
        /// </summary>
        bool _hitlock = false;
        WolfBar _wolfbar;
        NoteBar _notebar;

        public delegate void NoteSelectedHandler(Object sender, NoteSelectedArgs arg);

        public event NoteSelectedHandler NoteSelected;

        /// <summary>
        /// InitializeComponent must run first because every line below touches designer-created
        /// controls.
        /// </summary>
        public NoteInterface()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

		    listViewAdds.Font = FontManager.GetFont(FontManager.FontSize.Large);
                    listViewExisting.Font = FontManager.GetFont(FontManager.FontSize.Large);
                    listViewExisting.ItemActivate += new EventHandler(listViewExisting_ItemActivate);
                    listViewAdds.ItemActivate += new EventHandler(listViewAdds_ItemActivate);
                    listViewExisting.SelectedIndexChanged += new EventHandler(listViewExisting_SelectedIndexChanged);
                    listViewAdds.SelectedIndexChanged += new EventHandler(listViewAdds_SelectedIndexChanged);
                    listViewAdds.DoubleClick += new EventHandler(listViewAdds_DoubleClick);
                    listViewExisting.DoubleClick += new EventHandler(listViewExisting_DoubleClick);

                    labelInstructions.Font = FontManager.GetFont(FontManager.FontSize.Small);

                    // Gives the Add Notes tab a starting width of 155 and Manage Notes 135;
                    // DoLayout later replaces both with per-screen widths.
                    int wid = 105;
                    wid += 50;
                    wolfPictureLinkButtonAdd.Init(0, "Add Notes", wid,
                       imageListIcons.Images[0],
                       imageListIcons.Images[1],false);
                    wolfPictureLinkButtonAttached.Init(1, "Manage Notes", 75 + 60,
                       imageListIcons.Images[2],
                       imageListIcons.Images[3],false);

                    wolfPictureLinkButtonAdd.OverWriteFontSize(FontManager.FontSize.Large);
                    wolfPictureLinkButtonAttached.OverWriteFontSize(FontManager.FontSize.Large);

                    wolfPictureLinkButtonDoAdd.OverWriteFontSize(FontManager.FontSize.Large);
                    wolfPictureLinkButtonDoViewEdit.OverWriteFontSize(FontManager.FontSize.Large);
                    wolfPictureLinkButtonDoDelete.OverWriteFontSize(FontManager.FontSize.Large);
                    wolfPictureLinkButtonManageTemplates.OverWriteFontSize(FontManager.FontSize.Large);

                    // With _selectedmode still at its default, this sets Add mode: its tab is
                    // selected, panelAdd is visible and the instruction text is set.
                    SetMode(_selectedmode);

                    // Each action button takes the image at the same index in imageListButtons as
                    // its own index: 0 Add, 1 View/Edit, 2 Delete, 3 Manage Data/Field Forms.
                    wolfPictureLinkButtonDoAdd.Init(0, "Add", 75, imageListButtons.Images[0],null,false);
                    wolfPictureLinkButtonDoViewEdit.Init(1, "View/Edit", 90, imageListButtons.Images[1],null,false);
                    wolfPictureLinkButtonDoDelete.Init(2, "Delete", 75, imageListButtons.Images[2],null,false);
                    wolfPictureLinkButtonManageTemplates.Init(3, "Manage Data/Field Forms", 350, imageListButtons.Images[3],null,false);
                    
                    // On platforms other than desktop Windows, the long Manage Data/Field Forms
                    // caption drops to the tiny font.
                    if (com.PrineRex.Utilities.WolfSensePlatform.Platform != Platform.DesktopWindows)
                        wolfPictureLinkButtonManageTemplates.OverWriteFontSize(FontManager.FontSize.Tiny);
                    
  
        }

        void listViewAdds_ItemActivate(object sender, EventArgs e)
        {
            DoSelAdds();
        }

        void listViewExisting_ItemActivate(object sender, EventArgs e)
        {
            DoSelExisting();
        }

        /// <summary>
        /// Double-clicking in either list goes through DoHit(false). The two handlers differ only
        /// in their error text; the action comes from the item's Addable flag, not from which list
        /// was clicked.
        /// </summary>
        void listViewExisting_DoubleClick(object sender, EventArgs e)
        {
            DoView();
        }

        void listViewAdds_DoubleClick(object sender, EventArgs e)
        {
            DoAdd();
        }

        public WolfErrorLog ErrorLogger
        {
            set { _errorlogger = value; }
        }

        /// <summary>
        /// Recomputes all geometry from the control's current Size, so call it after the control
        /// has been sized. It is safe to call repeatedly because the single column is rebuilt each
        /// time.
        /// </summary>
        public void DoLayout()
        {
            // Keeps 10 pixels of width in reserve; all widths below come from sz.
            Size sz = new Size(this.Size.Width - 10, this.Size.Height);

            if (com.PrineRex.Utilities.WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.VGA)
            {
                wolfPictureLinkButtonAdd.Width = 125;
                wolfPictureLinkButtonAttached.Width = 155;
            }
            else if (com.PrineRex.Utilities.WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.WQVGA)
            {
                wolfPictureLinkButtonAdd.Width = 105;
                wolfPictureLinkButtonAttached.Width = 150;
            }
            else
            {
                wolfPictureLinkButtonAdd.Width = 95;
                wolfPictureLinkButtonAttached.Width = 140;
            }

            wolfPictureLinkButtonDoViewEdit.Width = 100;
            if (com.PrineRex.Utilities.WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.VGA)
            {
                wolfPictureLinkButtonDoAdd.Width = 65;
            }
            else if (com.PrineRex.Utilities.WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.WQVGA)
            {
                wolfPictureLinkButtonDoAdd.Width = 51;
            }
            else
            {
                wolfPictureLinkButtonDoAdd.Width = 41;
            }

            wolfPictureLinkButtonDoDelete.Width = 80;

            wolfPictureLinkButtonManageTemplates.Width = 350;

            labelInstructions.Height = 20;

            // Worked example with the designer values (control 552×249, label at Y 26, tab height
            // 20): sz is 542×249, the panel is placed at (3, 49) and sized
            // 536×(249−20−16−20)=536×193.
            panelAdd.Location = new Point(3, labelInstructions.Location.Y + labelInstructions.Height +3);
            panelAdd.Size = new Size(sz.Width - 6, sz.Height - labelInstructions.Height - 16 - wolfPictureLinkButtonAttached.Height);
            labelInstructions.Width = sz.Width - 10;
        
            panelExisting.Location = panelAdd.Location;
            panelExisting.Size = panelAdd.Size;

            // Each list leaves 6 pixels plus one button height at the bottom. In the example,
            // 193−6−20 gives a 167-pixel list, and the buttons then sit at Y 170 in panel
            // coordinates.
            listViewAdds.Height = (panelAdd.Height - 6 - wolfPictureLinkButtonDoAdd.Height);
            listViewExisting.Height = (panelExisting.Height - 6 - wolfPictureLinkButtonDoViewEdit.Height);

            wolfPictureLinkButtonDoViewEdit.Location = new Point(1, listViewExisting.Height + 3);
            wolfPictureLinkButtonDoAdd.Location = new Point(1, listViewAdds.Height + 3);
            // The second button in each panel starts 4 pixels right of the first, so it moves with
            // the per-screen width chosen above.
            wolfPictureLinkButtonDoDelete.Location = new Point(wolfPictureLinkButtonDoViewEdit.Width + 4, listViewExisting.Height + 3);
            wolfPictureLinkButtonManageTemplates.Location = new Point(wolfPictureLinkButtonDoAdd.Width + 4, listViewAdds.Height + 3);

            // The Manage Notes tab sits 5 pixels right of Add Notes and keeps its own vertical
            // position.
            wolfPictureLinkButtonAttached.Location = new Point(wolfPictureLinkButtonAdd.Width + 5, wolfPictureLinkButtonAttached.Location.Y);

            // Clearing first stops columns from piling up over repeated layouts. With the header
            // hidden and Details view, each list shows a single column 30 pixels narrower than its
            // panel (506 in the example).
            listViewExisting.Columns.Clear();
            listViewAdds.Columns.Clear();

            listViewExisting.Columns.Add(new ColumnHeader());
            listViewAdds.Columns.Add(new ColumnHeader());

            listViewAdds.View = System.Windows.Forms.View.Details;
            listViewExisting.View = System.Windows.Forms.View.Details;

            listViewAdds.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            listViewExisting.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;

            listViewExisting.Columns[0].Width = panelExisting.Width - 30;
            listViewAdds.Columns[0].Width = panelAdd.Width - 30;

        }


        private void listViewExisting_SelectedIndexChanged(object sender, EventArgs e)
        {
            DoSelExisting();

        }

        void DoSelExisting()
        {
        }

        private void listViewAdds_SelectedIndexChanged(object sender, EventArgs e)
        {
            DoSelAdds();

        }

        void DoSelAdds()
        {
        }

        /// <summary>
        /// Only chooses which NoteBar image list both views use; it does nothing until NoteBar is
        /// set. A UI registry MenuFontSize above 0 selects the large images, and the default 0 the
        /// normal ones. The ImageIndex values set by AddIcon index into whichever list is chosen
        /// here.
        /// </summary>
        public void RefreshList()
        {
            if (_notebar == null)
                return;

            if ((int)(new WolfRegistry("UI").GetRegistryItem("MenuFontSize", 0)) > 0)
            {
                listViewAdds.SmallImageList = _notebar.ImageListLarge;
                listViewExisting.SmallImageList = _notebar.ImageListLarge;
            }
            else
            {
                listViewAdds.SmallImageList = _notebar.ImageList;
                listViewExisting.SmallImageList = _notebar.ImageList;
            }
            

        }

        #region Error handlers

        /// <summary>
        /// Shows the message in red in the instruction label; it stays there until ClearError runs
        /// at the next hit or mode change.
        /// </summary>
        void SetError(String mess)
        {
            labelInstructions.ForeColor = Color.Red;
            labelInstructions.Text = mess;
        }

        /// <summary>
        /// Restores the black, mode-specific instructions, with "tap" wording on Windows CE and
        /// "click" elsewhere.
        /// </summary>
        void ClearError()
        {
            labelInstructions.ForeColor = Color.Black;

            if (_selectedmode == Mode.Add)
            {
                if (com.PrineRex.Utilities.WolfSensePlatform.IsWinCE())
                    labelInstructions.Text = "Double tap to add a note:";
                else
                    labelInstructions.Text = "Double click to add a note:";

            }
            else
                labelInstructions.Text = "Manage attached notes:";
        }

        #endregion

        #region Wolf DoButton Stuff

        void DoView()
        {
            if (!DoHit(false))
                SetError("Select an item to view or double-click.");
        }

        void DoAdd()
        {
            if (!DoHit(false))
                SetError("Select an item to add or double-click.");
        }

        /// <summary>
        /// Returns true when it handled the hit (raised NoteSelected, applied a show/hide toggle)
        /// or when another hit is already in progress. Returns false when there is no subscriber,
        /// no selection, or any exception, and the caller then shows its error text.
        /// </summary>
        bool DoHit(bool delete)
        {
            try
            {

                if (_hitlock)
                    return true;

                _hitlock = true;

                _doubleclickindicator_add = -1;
                _doubleclickindicator_existing = -1;

                // Clears any previous error up front; if this call ends up returning false, the
                // caller writes a new one.
                ClearError();
                

                if (NoteSelected != null)
                {
                    NoteTagData ntd = null;

                    if (_selectedmode == Mode.Add)
                    {
                        if (listViewAdds.SelectedIndices.Count > 0)
                        {
                            int sel = listViewAdds.SelectedIndices[0];

                            if (sel >= 0)
                            {
                                ntd = (NoteTagData)listViewAdds.Items[sel].Tag;

                                // Template items whose NotePath is the "!!SHOW" or "!!HIDE" marker
                                // act as toggles. They write the showfieldforms flag to the UI
                                // registry and ask the host for RefreshLists instead of being
                                // handed on. Other templates fall through to the normal action
                                // below.
                                if (ntd.Type == Notes.NoteType.Template)
                                {
                                    WolfRegistry _reg = new WolfRegistry("UI");

                                    if (ntd.NotePath.CompareTo("!!SHOW") == 0)
                                    {
                                        _reg.WriteRegistryItem("showfieldforms", true);

                                        // Released before the refresh event is raised, so the
                                        // handler runs with the control unlocked.
                                        _hitlock = false;

                                        ForceRefreshLists();

                                        return true;
                                    }
                                    else if (ntd.NotePath.CompareTo("!!HIDE") == 0)
                                    {
                                        _reg.WriteRegistryItem("showfieldforms", false);

                                        _hitlock = false;

                                        ForceRefreshLists();

                                        return true;
                                        
                                    }
                                    
                                }
                                    
                                

                            }
                        }
                    }

                    // Only one of the two blocks runs, since the mode picks which list supplies
                    // the selection.
                    if (_selectedmode == Mode.Manage)
                    {
                        if (listViewExisting.SelectedIndices.Count > 0)
                        {
                            int sel = listViewExisting.SelectedIndices[0];

                            if (sel >= 0)
                            {
                                ntd = (NoteTagData)listViewExisting.Items[sel].Tag;
                            }
                        }
                    }


                    if (ntd != null)
                    {
                        // Edit by default, Add when the item is Addable, and Delete overrides both
                        // when the delete flag is set. For example, pressing Delete on an addable
                        // item still sends Delete.
                        NoteClickActions nca = NoteClickActions.Edit;

                        if (ntd.Addable)
                            nca = NoteClickActions.Add;

                        if (delete)
                            nca = NoteClickActions.Delete;

                        NoteSelectedArgs args = new NoteSelectedArgs(ntd, nca);

                        NoteSelected(this, args);

                        _hitlock = false;
                        
                        
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            _hitlock = false;
            return false;
        }

        #endregion

        #region NOTE SPECIFIC STUFF

        public WolfBar WolfBar
        {
            set { _wolfbar = value; }
        }

        /// <summary>
        /// Must be set before AddIcon or RefreshList do useful work. AddIcon's failures are logged
        /// through ErrorLogger, so that must be set as well.
        /// </summary>
        public NoteBar NoteBar
        {
            set { _notebar = value; }
        }

        public void ClearItems()
        {
            listViewExisting.Items.Clear();
            listViewAdds.Items.Clear();
        }

        /// <summary>
        /// Builds one row: the note's text, the icon index from NoteBar, and the NoteTagData as
        /// Tag, which DoHit casts back on selection. isattached sends it to the Manage list,
        /// otherwise to the Add list. Field notes and templates get their own light background
        /// tints.
        /// </summary>
        public void AddIcon(NoteTagData ntd, bool isattached)
        {
            try
            {
                Notes.NoteType nt = ntd.Type;

                int iconindex = _notebar.GetImageIndex(nt);
                

                Image ico = _notebar.GetNoteImage(ntd.Type);
                
                ListViewItem lvi = new ListViewItem();

                lvi.Text = ntd.Text;
                lvi.ImageIndex = iconindex;
                lvi.Tag = ntd;

                if (ntd.Type == Notes.NoteType.FieldNote)
                    lvi.BackColor = Color.FromArgb(233, 248, 248);

                if (ntd.Type == Notes.NoteType.Template)
                    lvi.BackColor = Color.FromArgb(230, 230, 230);

                if (isattached)
                    listViewExisting.Items.Add(lvi);
                else
                    listViewAdds.Items.Add(lvi);

            }
            catch (Exception e)
            {
                _errorlogger.Log(WolfErrorLog.ErrorMessageLevel.Error, "Error in AddIcon", e);
            }
        }

        /// <summary>
        /// Keeps the tab highlight, panel visibility and instruction text in step with
        /// _selectedmode; the other mode's selection is kept but not shown.
        /// </summary>
        private void SetMode(Mode m)
        {
            _selectedmode = m;

            if (m == Mode.Add)
            {
                wolfPictureLinkButtonAdd.Selected = true;
                wolfPictureLinkButtonAttached.Selected = false;

                panelAdd.Visible = true;
                panelExisting.Visible = false;
            }
            else
            {
                wolfPictureLinkButtonAdd.Selected = false;
                wolfPictureLinkButtonAttached.Selected = true;

                panelAdd.Visible = false;
                panelExisting.Visible = true;
            }

            ClearError();

        }

        private void wolfPictureLinkButtonAdd_PictureButtonClicked(object sender, WindowButtonEventArgs e)
        {
            SetMode(Mode.Add);
        }


        private void wolfPictureLinkButtonAttached_PictureButtonClicked(object sender, WindowButtonEventArgs e)
        {
            SetMode(Mode.Manage);
        }

        
        private void wolfPictureLinkButtonDoViewEdit_PictureButtonClicked(object sender, WindowButtonEventArgs e)
        {
            DoView();
        }

        private void wolfPictureLinkButtonDoAdd_PictureButtonClicked(object sender, WindowButtonEventArgs e)
        {
            DoAdd();
        }

        /// <summary>
        /// Only this path passes true to DoHit, so it is the only way to get a Delete action.
        /// </summary>
        private void wolfPictureLinkButtonDoDelete_PictureButtonClicked(object sender, WindowButtonEventArgs e)
        {
            if (!DoHit(true))
                SetError("Select an item to delete.");
        }

        #endregion

        /// <summary>
        /// Needs no selection and does not go through DoHit or the hit lock; it raises
        /// ManageTemplates with no item when someone is subscribed.
        /// </summary>
        private void wolfPictureLinkButtonManageTemplates_PictureButtonClicked(object sender, WindowButtonEventArgs e)
        {
            NoteClickActions nca = NoteClickActions.ManageTemplates;

            NoteSelectedArgs args = new NoteSelectedArgs(null, nca);

            if (NoteSelected != null)
                NoteSelected(this, args);
        }
        /// <summary>
        /// Asks the host to rebuild both lists after the show/hide registry flag changes; the host
        /// is expected to call ClearItems and AddIcon again.
        /// </summary>
        private void ForceRefreshLists()
        {

            NoteClickActions nca = NoteClickActions.RefreshLists;

            NoteSelectedArgs args = new NoteSelectedArgs(null, nca);

            if (NoteSelected != null)
                NoteSelected(this, args);
        }

        /// <summary>
        /// Disposes the designer container's components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: the positions and sizes here are provisional, since DoLayout replaces
        /// them. The constructor relies on the order images are added: four in imageListButtons for
        /// the action buttons, and two pairs in imageListIcons for the tabs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoteInterface));
            this.panelAdd = new System.Windows.Forms.Panel();
            this.wolfPictureLinkButtonManageTemplates = new WolfPictureLinkButton();
            this.wolfPictureLinkButtonDoAdd = new WolfPictureLinkButton();
            this.listViewAdds = new System.Windows.Forms.ListView();
            this.panelExisting = new System.Windows.Forms.Panel();
            this.wolfPictureLinkButtonDoDelete = new WolfPictureLinkButton();
            this.wolfPictureLinkButtonDoViewEdit = new WolfPictureLinkButton();
            this.listViewExisting = new System.Windows.Forms.ListView();
            this.imageListButtons = new System.Windows.Forms.ImageList();
            this.labelInstructions = new System.Windows.Forms.Label();
            this.imageListIcons = new System.Windows.Forms.ImageList();
            this.wolfPictureLinkButtonAdd = new WolfPictureLinkButton();
            this.wolfPictureLinkButtonAttached = new WolfPictureLinkButton();
            this.panelAdd.SuspendLayout();
            this.panelExisting.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAdd
            // 
            this.panelAdd.Controls.Add(this.wolfPictureLinkButtonManageTemplates);
            this.panelAdd.Controls.Add(this.wolfPictureLinkButtonDoAdd);
            this.panelAdd.Controls.Add(this.listViewAdds);
            this.panelAdd.Location = new System.Drawing.Point(292, 45);
            this.panelAdd.Name = "panelAdd";
            this.panelAdd.Size = new System.Drawing.Size(249, 197);
            // 
            // wolfPictureLinkButtonManageTemplates
            // 
            this.wolfPictureLinkButtonManageTemplates.Location = new System.Drawing.Point(109, 144);
            this.wolfPictureLinkButtonManageTemplates.Name = "wolfPictureLinkButtonManageTemplates";
            this.wolfPictureLinkButtonManageTemplates.Size = new System.Drawing.Size(100, 20);
            this.wolfPictureLinkButtonManageTemplates.TabIndex = 7;
            this.wolfPictureLinkButtonManageTemplates.PictureButtonClicked += new WindowButtonClickedHandler(this.wolfPictureLinkButtonManageTemplates_PictureButtonClicked);
            // 
            // wolfPictureLinkButtonDoAdd
            // 
            this.wolfPictureLinkButtonDoAdd.Location = new System.Drawing.Point(3, 144);
            this.wolfPictureLinkButtonDoAdd.Name = "wolfPictureLinkButtonDoAdd";
            this.wolfPictureLinkButtonDoAdd.Size = new System.Drawing.Size(100, 20);
            this.wolfPictureLinkButtonDoAdd.TabIndex = 6;
            this.wolfPictureLinkButtonDoAdd.PictureButtonClicked += new WindowButtonClickedHandler(this.wolfPictureLinkButtonDoAdd_PictureButtonClicked);
            // 
            // listViewAdds
            // 
            this.listViewAdds.Dock = System.Windows.Forms.DockStyle.Top;
            this.listViewAdds.Location = new System.Drawing.Point(0, 0);
            this.listViewAdds.Name = "listViewAdds";
            this.listViewAdds.Size = new System.Drawing.Size(249, 138);
            this.listViewAdds.TabIndex = 1;
            this.listViewAdds.View = System.Windows.Forms.View.SmallIcon;
            // 
            // panelExisting
            // 
            this.panelExisting.Controls.Add(this.wolfPictureLinkButtonDoDelete);
            this.panelExisting.Controls.Add(this.wolfPictureLinkButtonDoViewEdit);
            this.panelExisting.Controls.Add(this.listViewExisting);
            this.panelExisting.Location = new System.Drawing.Point(4, 45);
            this.panelExisting.Name = "panelExisting";
            this.panelExisting.Size = new System.Drawing.Size(240, 197);
            // 
            // wolfPictureLinkButtonDoDelete
            // 
            this.wolfPictureLinkButtonDoDelete.Location = new System.Drawing.Point(111, 144);
            this.wolfPictureLinkButtonDoDelete.Name = "wolfPictureLinkButtonDoDelete";
            this.wolfPictureLinkButtonDoDelete.Size = new System.Drawing.Size(100, 20);
            this.wolfPictureLinkButtonDoDelete.TabIndex = 5;
            this.wolfPictureLinkButtonDoDelete.PictureButtonClicked += new WindowButtonClickedHandler(this.wolfPictureLinkButtonDoDelete_PictureButtonClicked);
            // 
            // wolfPictureLinkButtonDoViewEdit
            // 
            this.wolfPictureLinkButtonDoViewEdit.Location = new System.Drawing.Point(5, 144);
            this.wolfPictureLinkButtonDoViewEdit.Name = "wolfPictureLinkButtonDoViewEdit";
            this.wolfPictureLinkButtonDoViewEdit.Size = new System.Drawing.Size(100, 20);
            this.wolfPictureLinkButtonDoViewEdit.TabIndex = 4;
            this.wolfPictureLinkButtonDoViewEdit.PictureButtonClicked += new WindowButtonClickedHandler(this.wolfPictureLinkButtonDoViewEdit_PictureButtonClicked);
            // 
            // listViewExisting
            // 
            this.listViewExisting.Dock = System.Windows.Forms.DockStyle.Top;
            this.listViewExisting.Location = new System.Drawing.Point(0, 0);
            this.listViewExisting.Name = "listViewExisting";
            this.listViewExisting.Size = new System.Drawing.Size(240, 138);
            this.listViewExisting.TabIndex = 2;
            this.listViewExisting.View = System.Windows.Forms.View.SmallIcon;
            // 
            // imageListButtons
            // 
            this.imageListButtons.Images.Clear();
            this.imageListButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageListButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageListButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageListButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            // 
            // labelInstructions
            // 
            this.labelInstructions.Location = new System.Drawing.Point(4, 26);
            this.labelInstructions.Name = "labelInstructions";
            this.labelInstructions.Size = new System.Drawing.Size(100, 17);
            this.labelInstructions.Text = "Instructions";
            // 
            // imageListIcons
            // 
            this.imageListIcons.Images.Clear();
            this.imageListIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.imageListIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.imageListIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            this.imageListIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            // 
            // wolfPictureLinkButtonAdd
            // 
            this.wolfPictureLinkButtonAdd.Location = new System.Drawing.Point(4, 3);
            this.wolfPictureLinkButtonAdd.Name = "wolfPictureLinkButtonAdd";
            this.wolfPictureLinkButtonAdd.Size = new System.Drawing.Size(100, 20);
            this.wolfPictureLinkButtonAdd.TabIndex = 3;
            this.wolfPictureLinkButtonAdd.PictureButtonClicked += new WindowButtonClickedHandler(this.wolfPictureLinkButtonAdd_PictureButtonClicked);
            // 
            // wolfPictureLinkButtonAttached
            // 
            this.wolfPictureLinkButtonAttached.Location = new System.Drawing.Point(110, 3);
            this.wolfPictureLinkButtonAttached.Name = "wolfPictureLinkButtonAttached";
            this.wolfPictureLinkButtonAttached.Size = new System.Drawing.Size(99, 20);
            this.wolfPictureLinkButtonAttached.TabIndex = 2;
            this.wolfPictureLinkButtonAttached.PictureButtonClicked += new WindowButtonClickedHandler(this.wolfPictureLinkButtonAttached_PictureButtonClicked);
            // 
            // NoteInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.labelInstructions);
            this.Controls.Add(this.wolfPictureLinkButtonAdd);
            this.Controls.Add(this.wolfPictureLinkButtonAttached);
            this.Controls.Add(this.panelExisting);
            this.Controls.Add(this.panelAdd);
            this.Name = "NoteInterface";
            this.Size = new System.Drawing.Size(552, 249);
            this.panelAdd.ResumeLayout(false);
            this.panelExisting.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
