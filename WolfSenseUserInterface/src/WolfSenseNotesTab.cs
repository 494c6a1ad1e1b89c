/*
 * Shows the notes attached to the location chosen in the settings, or to one of that location's
 * sites, and lets the user add, edit and delete them through the action processor. SetStartPath
 * fills a navigation combo box with the location followed by its sites. Picking an entry sets the
 * selected note set, and InitNoteDisplay then fills the note interface with icons. Every refresh
 * request goes through StartRefreshLists, which arms a short one-shot timer. A second timer polls
 * the note count and requests a refresh when it changes. The host should assign WolfBar,
 * ErrorLogger, WolfActionProcessor and Settings before setting ContainerPanel or activating the
 * tab.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Tab control that the main window drives through its interface members, mainly Active and
	/// ContainerPanel.
	/// </summary>
	public class WolfSenseNotesTab : System.Windows.Forms.UserControl, IWolfSenseMainWindowControl, IWindowBarWindow
		{
		/// <summary>
		/// Filter consulted before any existing or addable note type is given an icon.
		/// </summary>
		NoteControl _notecontrol;
		System.Windows.Forms.Form _mainwindowform;
		public System.Windows.Forms.Form MainWindowForm
			{
			get { return _mainwindowform; }
			set { _mainwindowform = value; }
			}
		WolfBar _wolfbar = null;
		private NoteBar _notebar = new NoteBar();
		Platform _platform;
		/// <summary>
		/// Set only by the Active setter; it gates both timers, so no refresh runs while the tab is
		/// inactive.
		/// </summary>
		public bool _activestatus;
		private WolfErrorLog _errorlogger;
		private WolfActionProcessor _actionprocessor = null;
		private Size _notesListSmall;
		Panel _containerpanel;
		WolfSettings _settings = null;
		/// <summary>
		/// Site note sets for the current location; entry i matches combo item i + 1 because item 0
		/// is _locationnote.
		/// </summary>
		Notes[] _sitenotes = null;
		Notes _locationnote = null;
		/// <summary>
		/// The note set being displayed; null means the next refresh rebuilds the combo box from
		/// the settings through SetStartPath.
		/// </summary>
		Notes _selectednote = null;
		private WolfSenseResources _generalresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.General);
		private WolfSenseResources _errorresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.Error);
		private System.Drawing.Color _controlbkcolor = Color.White;
		/// <summary>
		/// Count of notes at the last display build, or -1 when none was read; the polling timer
		/// compares against it.
		/// </summary>
		int _notecount = -1;
		private bool _interfacelocked = false;
		/// <summary>
		/// While true, comboBoxNav_SelectedIndexChanged ignores changes so that refilling the combo
		/// does not change the selection.
		/// </summary>
		private bool _lockcomboboxnav = false;
		System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panelControl;
		private System.Windows.Forms.Panel panelAllNotes;
		private System.Windows.Forms.Panel panelName;
		private System.Windows.Forms.ColumnHeader columnHeaderNotes;
		private System.Windows.Forms.ImageList imageListAdd;
		private System.Windows.Forms.Timer timerLookForNewNotes;
		private System.Windows.Forms.ComboBox comboBoxNav;
		private System.Windows.Forms.LinkLabel linkLabelSelect;
		private System.Windows.Forms.Timer timerDoRefresh;
		private NoteInterface noteInterface1;

		public WolfSenseNotesTab()
			{
			InitializeComponent();
			_notecontrol = new NoteControl();
			noteInterface1.NoteSelected += new NoteInterface.NoteSelectedHandler(noteInterface1_NoteSelected);
			}

		/// <summary>
		/// Each action is tested separately and routed to its handler; after template management
		/// the lists are refreshed because templates may have changed.
		/// </summary>
		private void noteInterface1_NoteSelected(object sender, NoteInterface.NoteSelectedArgs arg)
			{
			if (arg.nca == NoteInterface.NoteClickActions.Delete)
				{
				DoDelete(arg.ntd);
				}
			if (arg.nca == NoteInterface.NoteClickActions.Edit)
				{
				DoEdit(arg.ntd);
				}
			if (arg.nca == NoteInterface.NoteClickActions.Add)
				{
				DoAdd(arg.ntd);
				}
			if (arg.nca == NoteInterface.NoteClickActions.ManageTemplates)
				{
				_actionprocessor.Execute("note", "manage", "", "");
				StartRefreshLists();
				}
			if (arg.nca == NoteInterface.NoteClickActions.RefreshLists)
				{
				StartRefreshLists();
				}
			}

		public WolfBar WolfBar
			{
			set { this._wolfbar = value; }
			}

		public Platform DevicePlatform
			{
			get { return _platform; }
			set { _platform = value; }
			}

		public System.Drawing.Color ControlBackgroundColor
			{
			set
				{
				_controlbkcolor = value;
				noteInterface1.BackColor = value;
				panelAllNotes.BackColor = value;
				panelControl.BackColor = value;
				panelName.BackColor = value;
				}
			}

		/// <summary>
		/// Reading always returns false; the real state is kept in _activestatus.
		/// </summary>
		public bool Active
			{
			get { return false; }
			set
				{
				_activestatus = value;
				if (value)
					{
					// On activation with no selection a full rebuild is scheduled; otherwise the
					// selection is dropped and rebuilt only if the settings now point to a
					// different path.
					if (_selectednote == null)
						{
						StartRefreshLists();
						}
					else
						{
						if (_settings != null)
							{
							LocationSelectionInfo lsi = new LocationSelectionInfo();
							lsi.Path = _selectednote.FullLocationPath;
							if (!_settings.LocationSelectionInfo.IsEqual(lsi))
								{
								_selectednote = null;
								StartRefreshLists();
								}
							}
						}
					this.Show();
					}
				else
					{
					this.Hide();
					}
				// Polling for new notes runs only while the tab is visible.
				this.timerLookForNewNotes.Enabled = value;
				this.noteInterface1.Visible = value;
				}
			}

		public WolfErrorLog ErrorLogger
			{
			set
				{
				_errorlogger = value;
				this.noteInterface1.ErrorLogger = value;
				}
			}

		public WolfActionProcessor WolfActionProcessor
			{
			set
				{
				_actionprocessor = value;
				_actionprocessor.InterfaceLocked += new InterfaceLockedHandler(this.InterfaceLocked);
				}
			}

		/// <summary>
		/// Lays out the name bar and notes area inside the given panel. Example: a 240x300 panel on
		/// Pocket_PC with a non-HVGA screen gives fullwidth 237-10-6=221 and controlheight 298.
		/// panelName is 221x24 at (3,2), and panelAllNotes is 221x270 at (3,26). The note list
		/// becomes 212x268.
		/// </summary>
		public Panel ContainerPanel
			{
			get { return _containerpanel; }
			set
				{
				_containerpanel = value;
				int leftmargin = 3;
				int topmargin = 2;
				int controlheight = _containerpanel.Size.Height - topmargin;
				int fullwidth = _containerpanel.Size.Width - leftmargin;
				if (WolfSensePlatform.Platform == Platform.Pocket_PC)
					{
					fullwidth = fullwidth - 10;
					}
				if (WolfSensePlatform.ScreenType != WolfSensePlatform.ScreenResolution.HVGA)
					{
					fullwidth -= 6;
					}
				int namepanelheight = 24;
				int allnotesheight = controlheight - namepanelheight - 4;
				// Clamp so that a very short container still leaves a usable notes area.
				if (allnotesheight < 10) { allnotesheight = 10; }
				int height = 0;
				int ypos = topmargin;
				height = namepanelheight;
				panelName.Size = new Size(fullwidth, height);
				panelName.Location = new Point(leftmargin, ypos);
				ypos += height;
				height = allnotesheight;
				panelAllNotes.Size = new Size(fullwidth, height);
				panelAllNotes.Location = new Point(leftmargin, ypos);
				ypos += height;
				int paheight = panelAllNotes.Size.Height;
				this._notesListSmall = new Size(fullwidth - leftmargin - leftmargin - leftmargin, paheight - topmargin);
                noteInterface1.Size = this._notesListSmall;
                noteInterface1.DoLayout();
                noteInterface1.Dock = DockStyle.Top;
				noteInterface1.Location = new Point(leftmargin, topmargin);
                // The bars are handed over here, so WolfBar must already be assigned when
                // ContainerPanel is set.
                noteInterface1.WolfBar = this._wolfbar;
				noteInterface1.NoteBar = this._notebar;
                noteInterface1.RefreshList();
				// The combo takes the remaining width left of the Select link; with fullwidth 221
				// and a 40-wide link it is 221-9-40-3=169, and the link moves to x=181.
				this.comboBoxNav.Width = fullwidth - leftmargin - leftmargin - leftmargin - this.linkLabelSelect.Width - leftmargin;
				this.linkLabelSelect.Location = new Point(this.comboBoxNav.Width + leftmargin + leftmargin + leftmargin + leftmargin, this.linkLabelSelect.Location.Y);
				}
			}

		public WolfSettings Settings
			{
			set
				{
				_settings = value;
				}
			}

		/// <summary>
		/// Rebuilds the navigation list from the settings' selection and points both _locationnote
		/// and _selectednote at it.
		/// </summary>
		void SetStartPath()
			{
			// The lock is set before Clear, because clearing and setting SelectedIndex both raise
			// SelectedIndexChanged.
			this._lockcomboboxnav = true;
			this.comboBoxNav.Items.Clear();
			if (_settings == null)
				{
				return;
				}
			string path = _settings.LocationSelectionInfo.Path;
			if (_settings.LocationSelectionInfo.Type == LocationSelectionInfo.SelectionType.DataSet)
				{
				this._locationnote = new Notes(path);
				this._selectednote = new Notes(path);
				this._sitenotes = Notes.GetSiteNotes(path);
				this.comboBoxNav.Items.Add(_locationnote.ShortLocationName);
				if (this._sitenotes == null)
					{
					return;
					}
				for (int i = 0; i < this._sitenotes.Length; i++)
					{
					this._sitenotes[i].IsSite = true;
					this.comboBoxNav.Items.Add(this._sitenotes[i].ShortSiteName + "\\");
					}
				// DropDownList makes the combo non-editable, so only listed entries can be chosen.
				comboBoxNav.DropDownStyle = ComboBoxStyle.DropDownList;
				// This runs while the lock is still set, so the handler ignores it and
				// _selectednote stays the location note.
				this.comboBoxNav.SelectedIndex = 0;
				this._lockcomboboxnav = false;
				}
			if (_settings.LocationSelectionInfo.Type == LocationSelectionInfo.SelectionType.Site)
				{
				// For a Site selection the site's own note set plays the role that the location
				// plays for a data set.
				this._locationnote = new Notes(this._settings.LocationSelectionInfo.GetSiteNote());
				this._selectednote = new Notes(this._settings.LocationSelectionInfo.GetSiteNote());
				this._sitenotes = Notes.GetSiteNotes(this._settings.LocationSelectionInfo.GetSiteNote());
				if (this._sitenotes == null)
					{
					return;
					}
				// Item 0 is the selected site itself, as item 0 is the location in a data set.
				this.comboBoxNav.Items.Add(_locationnote.ShortSiteName + "\\");
				for (int i = 0; i < this._sitenotes.Length; i++)
					{
					this._sitenotes[i].IsSite = true;
					this.comboBoxNav.Items.Add(this._sitenotes[i].ShortSiteName + "\\");
					}
				comboBoxNav.DropDownStyle = ComboBoxStyle.DropDownList;
				if (this.comboBoxNav.Items.Count > 0)
					{
					this.comboBoxNav.SelectedIndex = 0;
					}
				this._lockcomboboxnav = false;
				}
			this.InitNoteDisplay();
			if (_wolfbar != null)
				{
				// path is the settings' selection path read at the start, even when the selection
				// is a site.
				this._wolfbar.UpdateTheLocationName(path, false);
				}
			}

		/// <summary>
		/// Clears the icons and rebuilds them in this order: existing notes, addable note types,
		/// field forms, and the show/hide toggle. Any exception ends the build silently, so the
		/// list may be partly filled. If it fails before the count is read, _notecount stays -1,
		/// which makes the next poll request another refresh.
		/// </summary>
		void InitNoteDisplay()
			{
			this._notecount = -1;
			if (this._selectednote == null)
				{
				return;
				}
			try
				{
				this._errorlogger.StartTimingEvent("Notes:GetNoteData");
				this.noteInterface1.ClearItems();
				this._notecount = _selectednote.GetAllNotes().Count;
				ArrayList currentnotes = _selectednote.GetAllNoteTagData();
				this._errorlogger.FinishTimingEvent("Notes:GetNoteData");
				this._errorlogger.StartTimingEvent("Notes:AddIcons");
                if (currentnotes.Count > 0)
					{
					for (int i = 0; i < currentnotes.Count; i++)
						{
						NoteTagData ntag = (NoteTagData)currentnotes[i];
						if (_notecontrol.IsAllowed(ntag.Type))
							{
							// true marks icons for notes that already exist; the entries added
							// below use false.
							this.noteInterface1.AddIcon(ntag, true);
							}
						}
					}
				this._errorlogger.FinishTimingEvent("Notes:AddIcons");
                ArrayList addable = _selectednote.GetAddableNotes();
                if (addable.Count > 0)
                    {
                    for (int i = 0; i < addable.Count; i++)
                        {
                        Notes.NoteType nt = (Notes.NoteType)addable[i];
						if (_notecontrol.IsAllowed(nt))
							{
                            // Form and report types are skipped here because the field form loop
                            // below adds them.
                            if (nt != Notes.NoteType.FormOrReport && nt != Notes.NoteType.FormOrReportXML)
								{
								NoteTagData ntag = new NoteTagData(nt, _selectednote.Path(nt), _selectednote.GetNoteDescription(nt), true);
                            	this.noteInterface1.AddIcon(ntag, false);
								}
							}
						}
                    }
				// Plain FormOrReport entries appear only when this registry flag is set; XML forms
				// are listed either way.
				bool showreports = new WolfRegistry("UI").GetRegistryBool("showfieldforms", false);
				FieldFormManager ffm = new FieldFormManager();
				if (ffm != null)
					{
					string[] ffnames = ffm.GetNames(true, true);
					string[] ffpaths = ffm.GetPaths(true, true);
					if (ffnames != null && ffnames.Length > 0)
						{
						for (int i = 0; i < ffnames.Length; i++)
							{
							string ext = DirectoryRelated.GetExt(ffpaths[i]);
							string ffn = FieldFormManager.MakeReportName(_selectednote.FullLocationPath, ffnames[i], "." + ext);
							Notes.NoteType nt = Notes.NoteType.FormOrReport;
							// A case-insensitive match anywhere in the extension, for example
							// "XML", selects the XML note type.
							if (ext.ToLower().IndexOf("xml") >= 0)
								{
								nt = Notes.NoteType.FormOrReportXML;
								}
							if (nt != Notes.NoteType.FormOrReport || showreports)
								{
								NoteTagData ntag = new NoteTagData(nt, ffn, ffnames[i], true);
								this.noteInterface1.AddIcon(ntag, false);
								}
							}
						}
					}
				// The last icon offers the opposite of the current showfieldforms setting.
				if (!showreports)
					{
					NoteTagData ntag = new NoteTagData(Notes.NoteType.FormOrReport, "!!SHOW", "SHOW Field Forms", true);
					this.noteInterface1.AddIcon(ntag, false);
					}
				else
					{
					NoteTagData ntag = new NoteTagData(Notes.NoteType.FormOrReport, "!!HIDE", "HIDE Field Forms", true);
					this.noteInterface1.AddIcon(ntag, false);
					}
				}
			catch (Exception)
				{
				}
			}

		/// <summary>
		/// With no selection the start path is rebuilt, which also builds the display; otherwise
		/// only the icons are rebuilt for the current selection.
		/// </summary>
		void RefreshLists()
			{
			if (this._selectednote == null)
				{
				SetStartPath();
				return;
				}
			this.InitNoteDisplay();
			}

		/// <summary>
		/// The dialog works on _settings. Clearing the selection afterwards makes the refresh
		/// rebuild from the newly chosen location.
		/// </summary>
		private void linkLabelSelect_Click(object sender, System.EventArgs e)
			{
			SelectLocation sl = new SelectLocation(_settings);
			sl.ShowDialog();
			this._selectednote = null;
			StartRefreshLists();
			}

		/// <summary>
		/// Raised by the action processor; while locked, neither the note icons nor location
		/// selection accept input.
		/// </summary>
		public void InterfaceLocked(object sender, InterfaceLockedArgs arg)
			{
			this._interfacelocked = arg.locked;
			this.noteInterface1.Enabled = !_interfacelocked;
			this.linkLabelSelect.Enabled = !_interfacelocked;
			}

		/// <summary>
		/// Looks up the note description by type and passes it with the note's path to the action
		/// processor, then schedules a refresh to show the result.
		/// </summary>
		private void DoEdit(NoteTagData ntag)
			{
			if (ntag == null)
				{
				this._actionprocessor.WolfBar.SetErrorMessage(_generalresources.GetString("SELECTNOTETYPE", "Select a Note Type to edit."));
				}
			else
				{
				string ndesc = _selectednote.GetNoteDescription(ntag.Type);
				this._actionprocessor.Execute("note", "edit", ndesc, ntag.NotePath);
				StartRefreshLists();
				}
			}

		/// <summary>
		/// Returns false only when no note type was given; otherwise it runs the add action and
		/// returns true.
		/// </summary>
		private bool DoAdd(NoteTagData ntag)
			{
			if (ntag == null)
				{
				this._actionprocessor.WolfBar.SetErrorMessage(_generalresources.GetString("SELECTNOTETOADD", "Select a Note Type to Add."));
				return false;
				}
			else
				{
				string ndesc = _selectednote.GetNoteDescription(ntag.Type);
				this._actionprocessor.Execute("note", "add", ndesc, ntag.NotePath);
				StartRefreshLists();
				}
			return true;
			}

		private void DoDelete(NoteTagData ntag)
			{
			if (ntag == null)
				{
				this._actionprocessor.WolfBar.SetErrorMessage(this._generalresources.GetString("SELECTNOTETODELETE", "Select a Note Type to delete."));
				}
			else
				{
				// Non-deletable types are rejected before the confirmation question is asked.
				if (!Notes.IsNoteDeletable(ntag.Type))
					{
					this._actionprocessor.WolfBar.SetErrorMessage("You are not allowed to delete this note type.");
					return;
					}
				if (System.Windows.Forms.DialogResult.Yes == WolfMessageBox.DisplayMessage(this.MainWindowForm, "Are you sure you want to delete the note?", "Delete", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
					{
					string ndesc = _selectednote.GetNoteDescription(ntag.Type);
					this._actionprocessor.Execute("note", "delete", ndesc, ntag.NotePath);
					StartRefreshLists();
					}
				}
			}

		public void RemoveWindow()
			{
			}

		/// <summary>
		/// The timer is stopped during the tick so that a slow count cannot overlap the next tick.
		/// Errors, including a null selection, are swallowed.
		/// </summary>
		private void timerLookForNewNotes_Tick(object sender, System.EventArgs e)
			{
			timerLookForNewNotes.Enabled = false;
			try
				{
				if (_notecount != this._selectednote.GetAllNotes().Count)
					{
					StartRefreshLists();
					}
				}
			catch
				{
				}
			// The first poll comes after 6000 ms from the designer setting; later polls come every
			// 10 seconds, and only while the tab is active.
			this.timerLookForNewNotes.Interval = 10000;
			this.timerLookForNewNotes.Enabled = this._activestatus;
			}

		/// <summary>
		/// Index 0 selects the location and index n selects site n-1; if anything throws, the
		/// selection is left null.
		/// </summary>
		private void comboBoxNav_SelectedIndexChanged(object sender, System.EventArgs e)
			{
			if (this._lockcomboboxnav)
				{
				return;
				}
			this._selectednote = null;
			try
				{
				int index = this.comboBoxNav.SelectedIndex;
				if (index == 0)
					{
					this._selectednote = this._locationnote;
					}
				if (index > 0)
					{
					this._selectednote = this._sitenotes[index - 1];
					}
				this.StartRefreshLists();
				}
			catch
				{
				this._selectednote = null;
				}
			}

		/// <summary>
		/// The refresh is deferred so that the wait cursor can appear first. If the tab is inactive
		/// the timer stays off, and activation later requests the refresh again.
		/// </summary>
		private void StartRefreshLists()
			{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			timerDoRefresh.Interval = 25;
			timerDoRefresh.Enabled = _activestatus;
			}

		/// <summary>
		/// One-shot: the timer disables itself, rebuilds the lists, tells the bar to refresh its
		/// notes, and restores the cursor.
		/// </summary>
		private void timerDoRefresh_Tick(object sender, EventArgs e)
			{
			timerDoRefresh.Enabled = false;
			RefreshLists();
			this._wolfbar.RefreshNotes();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			// Only managed components are disposed, and only when called from Dispose rather than
			// a finalizer.
			if( disposing )
				{
				if( components != null )
					components.Dispose();
				}
			base.Dispose( disposing );
			}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WolfSenseNotesTab));
			this.panelControl = new System.Windows.Forms.Panel();
			this.panelAllNotes = new System.Windows.Forms.Panel();
			this.noteInterface1 = new com.PrineRex.WolfSenseUserInterface.NoteInterface();
			this.panelName = new System.Windows.Forms.Panel();
			this.linkLabelSelect = new System.Windows.Forms.LinkLabel();
			this.comboBoxNav = new System.Windows.Forms.ComboBox();
			this.columnHeaderNotes = new System.Windows.Forms.ColumnHeader();
			this.imageListAdd = new System.Windows.Forms.ImageList();
			this.timerLookForNewNotes = new System.Windows.Forms.Timer();
			this.timerDoRefresh = new System.Windows.Forms.Timer();
			this.panelControl.SuspendLayout();
			this.panelAllNotes.SuspendLayout();
			this.panelName.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControl
			// 
			this.panelControl.Controls.Add(this.panelAllNotes);
			this.panelControl.Controls.Add(this.panelName);
			this.panelControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl.Location = new System.Drawing.Point(0, 0);
			this.panelControl.Name = "panelControl";
			this.panelControl.Size = new System.Drawing.Size(286, 400);
			// 
			// panelAllNotes
			// 
			this.panelAllNotes.Controls.Add(this.noteInterface1);
			this.panelAllNotes.Location = new System.Drawing.Point(13, 33);
			this.panelAllNotes.Name = "panelAllNotes";
			this.panelAllNotes.Size = new System.Drawing.Size(258, 258);
			// 
			// noteInterface1
			// 
			this.noteInterface1.Location = new System.Drawing.Point(97, 70);
			this.noteInterface1.Name = "noteInterface1";
			this.noteInterface1.Size = new System.Drawing.Size(150, 150);
			this.noteInterface1.TabIndex = 8;
			// 
			// panelName
			// 
			this.panelName.Controls.Add(this.linkLabelSelect);
			this.panelName.Controls.Add(this.comboBoxNav);
			this.panelName.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelName.Location = new System.Drawing.Point(0, 0);
			this.panelName.Name = "panelName";
			this.panelName.Size = new System.Drawing.Size(286, 24);
			// 
			// linkLabelSelect
			// 
			this.linkLabelSelect.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelSelect.Location = new System.Drawing.Point(220, 4);
			this.linkLabelSelect.Name = "linkLabelSelect";
			this.linkLabelSelect.Size = new System.Drawing.Size(40, 17);
			this.linkLabelSelect.TabIndex = 1;
			this.linkLabelSelect.Text = "Select";
			this.linkLabelSelect.Click += new System.EventHandler(this.linkLabelSelect_Click);
			// 
			// comboBoxNav
			// 
			this.comboBoxNav.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBoxNav.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.comboBoxNav.Location = new System.Drawing.Point(9, 2);
			this.comboBoxNav.Name = "comboBoxNav";
			this.comboBoxNav.Size = new System.Drawing.Size(202, 19);
			this.comboBoxNav.TabIndex = 0;
			this.comboBoxNav.SelectedIndexChanged += new System.EventHandler(this.comboBoxNav_SelectedIndexChanged);
			// 
			// columnHeaderNotes
			// 
			this.columnHeaderNotes.Text = "Notes";
			this.columnHeaderNotes.Width = 200;
			// 
			// imageListAdd
			// 
			this.imageListAdd.Images.Clear();
			this.imageListAdd.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			// 
			// timerLookForNewNotes
			// 
			this.timerLookForNewNotes.Interval = 6000;
			this.timerLookForNewNotes.Tick += new System.EventHandler(this.timerLookForNewNotes_Tick);
			// 
			// timerDoRefresh
			// 
			this.timerDoRefresh.Tick += new System.EventHandler(this.timerDoRefresh_Tick);
			// 
			// WolfSenseNotesTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.panelControl);
			this.Name = "WolfSenseNotesTab";
			this.Size = new System.Drawing.Size(286, 400);
			this.panelControl.ResumeLayout(false);
			this.panelAllNotes.ResumeLayout(false);
			this.panelName.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
