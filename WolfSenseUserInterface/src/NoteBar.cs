/*
 * Shows a location's notes as a right-to-left row of 24×24 picture buttons and reports clicks
 * through the NotesEdited event. Setting LocationPath builds a Notes object for a note file,
 * points a background polling thread at that file's folder and rebuilds the row through Init. Init
 * also runs after each resize and each handled click. Init keeps _notedata and _targets aligned by
 * note index k, and the handler stored at k calls ProcessHit(k) to find its note again. A second
 * mode lists addable note types instead, entered by the add button and left by the cancel button,
 * and nothing is drawn until SuspendUpdates is set to false.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSenseUserInterface;
using Button = System.Windows.Forms.Button;


namespace com.PrineRex.WolfSenseUserInterface
{
	public class NoteBar: UserControl
	{
		/// <summary>
		/// Built from LocationPath; while null, Init adds no buttons at all, not even the add
		/// button.
		/// </summary>
		private Notes _notes;
		private WolfActionProcessor _actionprocessor;
		private Panel _containerpanel;
		private ThemeManager _thememanager = new ThemeManager();
		private bool _uselargeicons;
	
		public event NotesEditHandler NotesEdited;
		/// <summary>
		/// Set by each Init call; ProcessHit reads it to tell whether _notedata holds existing
		/// notes or addable note templates.
		/// </summary>
		private bool _initModeADD = false;	// are we just add notes?
		/// <summary>
		/// Click handlers in index order: entry k calls ProcessHit(k), so at most 23 note buttons
		/// can be wired.
		/// </summary>
		ArrayList _targets = new ArrayList();
		string _locationpath = "";
		/// <summary>
		/// Every note button Init created, so CleanUp can release them before the next rebuild.
		/// </summary>
		ArrayList _listofPBs = new ArrayList();
		/// <summary>
		/// Only the note buttons that got a click handler, which happens when Editable is true;
		/// CleanUp detaches handlers from these.
		/// </summary>
		ArrayList _listofListeners = new ArrayList();
		bool _editable = true;		// are we in edit mode or not

		// Mark as protected so that the parent class can set this default value.
		protected bool _monitorthreadrunning = false;

		/// <summary>
		/// Sized to the note list and filled by index, so _notedata[k] is the note behind the
		/// button wired to _targets[k]; slots for notes not shown stay null.
		/// </summary>
		ArrayList _notedata = new ArrayList();
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imagesNotes;
		private System.Windows.Forms.ImageList imageListLargeIcons;
		/// <summary>
		/// Starts true, so Init returns at once, including the call in the constructor, until a
		/// caller sets SuspendUpdates to false.
		/// </summary>
		private bool _suspendupdates = true;

		public NoteBar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Does nothing at this point, because updates start suspended.
			Init(false);
			BackColor = _thememanager.NoteBarColor;
		}

		/// <summary>
		/// Call this when about to dispose
		/// </summary>
		public void CleanUp()
		{
			// Called by Init before the controls are disposed and _targets is rebuilt, so the
			// delegates held from the previous build are still there to detach; any error is
			// swallowed.
			try
			{
				int p = 0;
				for (int a = 0; a < _listofListeners.Count; a++)
				{
					PictureButton pb = (PictureButton)_listofListeners[a];
					pb.PictureButtonClicked -= (PictureButtonClickedHandler)_targets[p++];
				}

				for (int a = 0; a < _listofPBs.Count; a++)
				{
					PictureButton pb = (PictureButton)_listofPBs[a];
				}

				_listofPBs.Clear();
				_listofListeners.Clear();

			}
			catch { }
		}

		#region properties

		/// <summary>
		/// Are the notes editable or is this a read only bar
		/// </summary>
		public bool Editable
		{
			get { return _editable; }
			set { _editable = value; }
		}

		public WolfActionProcessor WolfActionProcessor
		{
			set { _actionprocessor = value; }
		}

		/// <summary>
		/// Path to look for notes in
		/// </summary>
		public string LocationPath
		{
			get { return _locationpath; }
			set 
			{ 
				_locationpath = value; 
				// if we have a path that does not have an extension, add the site note file name
				

				if (_locationpath != null && _locationpath.Length > 1)
				{
					// Any dot counts as an extension, even one in a folder name: "C:\sites\a"
					// becomes "C:\sites\a\site_note.loc", but "C:\sites.v\a" is left unchanged.
					// Paths of one character are also kept as given.
					if (_locationpath.IndexOf('.') < 0)
					{
						if (!_locationpath.EndsWith("\\"))
							_locationpath += "\\";

                        _locationpath += "site_note.loc";

					}
				}

				// create a notes object from that location
				if (value != null)
					_notes = new Notes(_locationpath);
				else
				{
					_notes = null;
					_locationpath = "";
				}

				// when go back into mode we should start the file monitor thread

				ChangeMonitorFolder(_locationpath);
                
				// Rebuilds the bar in normal mode even if it was in add mode.
				Init(false);
			}
		}

		public new Size Size
		{
			get { return base.Size; }
			// Each resize rebuilds the row, because button positions are measured from the right
			// edge.
			set { base.Size = value; Init(false); }
		}

		public Panel ContainerPanel
		{
			get { return _containerpanel; }
			set 
			{ 
				_containerpanel= value;
				Size si = _containerpanel.Size;

				// Goes through the Size setter, so assigning a panel also rebuilds the bar; a null
				// panel throws here.
				Size = si;
			}
		}


		#endregion


		public ImageList ImageList
		{
			get { return imagesNotes; }
		}

		public ImageList ImageListLarge
		{
			get { return imageListLargeIcons; }
		}


		/// <summary>
		/// Maps a note type to its picture in imagesNotes; a type with no mapping returns null and
		/// its button shows no picture.
		/// </summary>
		public Image GetNoteImage(Notes.NoteType nt)
		{
			ImageList il = imagesNotes;
			Image img = null;

			if (nt == Notes.NoteType.note_text)
				img = il.Images[0];
			if (nt == Notes.NoteType.note_location)
				img = il.Images[1];
			if (nt == Notes.NoteType.note_comment)
				img = il.Images[2];
			if (nt == Notes.NoteType.note_aliastext)
				img = il.Images[3];
			if (nt == Notes.NoteType.note_forcetrilateration)
				img = il.Images[4];
			if (nt == Notes.NoteType.note_photo)
				img = il.Images[5];
			if (nt == Notes.NoteType.note_phone)
				img = il.Images[6];
			if (nt == Notes.NoteType.note_dpathloss)
				img = il.Images[7];
			if (nt == Notes.NoteType.note_path)
				img = il.Images[8];
            if (nt == Notes.NoteType.note_browser)
                img = il.Images[12];
            if (nt == Notes.NoteType.note_document)
				img = il.Images[10];
            if (nt == Notes.NoteType.note_video)
                img = il.Images[11];
            if (nt == Notes.NoteType.note_zone)
                img = il.Images[13];

			return img;
		}

		/// <summary>
		/// Only six note types have add-mode pictures; any other type gets null.
		/// </summary>
		public Image GetAddableNoteImage(Notes.NoteType nt)
		{
			Image img = null;
			
			if (nt == Notes.NoteType.note_text)
				img = imagesNotes.Images[19];
			if (nt == Notes.NoteType.note_location)
				img = imagesNotes.Images[17];
			if (nt == Notes.NoteType.note_aliastext)
				img = imagesNotes.Images[16];
            if (nt == Notes.NoteType.note_photo)
                img = imagesNotes.Images[15];
            if (nt == Notes.NoteType.note_phone)
                img = imagesNotes.Images[14];
            if (nt == Notes.NoteType.note_video)
                img = imagesNotes.Images[18];


			return img;
		}

		/// <summary>
		/// Returns the imagesNotes index for a note type, or -1 when the type is not mapped.
		/// </summary>
		public int GetImageIndex(Notes.NoteType nt)
		{
			int indx = -1;

			if (nt == Notes.NoteType.note_text)
				indx = 0;
			if (nt == Notes.NoteType.note_location)
				indx = 1;
			if (nt == Notes.NoteType.note_comment)
				indx = 2;
			if (nt == Notes.NoteType.note_aliastext)
				indx = 3;
			if (nt == Notes.NoteType.note_forcetrilateration)
				indx = 4;
			if (nt == Notes.NoteType.note_photo)
				indx = 5;
			if (nt == Notes.NoteType.note_phone)
				indx = 6;
			if (nt == Notes.NoteType.note_dpathloss)
				indx = 7;
			if (nt == Notes.NoteType.note_path)
				indx = 8;
            if (nt == Notes.NoteType.note_browser)
                indx = 8;
            if (nt == Notes.NoteType.note_document)
				indx = 10;
            if (nt == Notes.NoteType.note_video)
                indx = 11;
            if (nt == Notes.NoteType.note_zone)
                indx = 13;

			return indx;
		}


		public bool SuspendUpdates
		{
			set { _suspendupdates = value; }
		}

		/// <summary>
		/// Rebuilds the whole bar: removes the old buttons, then places one button per note from
		/// right to left, and finally adds the add button (normal mode) or cancel button (add mode)
		/// if there is room.
		/// </summary>
		public void Init(bool addmode)
		{
			if(_suspendupdates)
				return;

			_initModeADD = addmode;

            // Gap added after each button, widened for wide bars: a width of 275 gives 10, 400
            // gives 17, and 600 gives 24.
            int spacer = 10;

            if(Width>300)
                spacer+=7;
            if(Width>500)
                spacer+=7;
            
			CleanUp();

			// Disposes from the end backwards, because disposing a control removes it from
			// Controls and would shift later indexes.
			for(int ci = Controls.Count-1; ci>=0; ci--)
				Controls[ci].Dispose();

			Controls.Clear();
			_notedata.Clear();

			_targets.Clear();
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown0));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown1));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown2));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown3));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown4));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown5));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown6));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown7));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown8));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown9));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown10));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown11));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown12));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown13));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown14));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown15));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown16));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown17));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown18));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown19));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown20));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown21));
			_targets.Add(new PictureButtonClickedHandler(pb_MouseDown22));




			// The first button goes 29 pixels left of the right edge. With a width of 275 it sits
			// at x=246, and each later button moves 26+spacer to the left, so the next one is at
			// 210.
			Point p = new Point(Size.Width-8-21,2);
			Size s = new Size(24,24);

			if(_notes!=null)
			{
				// notearray will contain all the note info including header
				ArrayList a = _notes.GetAllNoteTagData(true);
				// Add mode replaces the note list with the simple addable note types, so buttons
				// there stand for templates instead of saved notes.
				if(addmode)
					a = _notes.GetSimpleAddableNoteTagData();
			
				if(a.Count>0)
				{
					// Fills with nulls so the loop below can assign _notedata[k] by index while
					// walking backwards.
					for(int k = a.Count-1; k>=0; k--)
					{
						_notedata.Add(null);
					}

					// show right to left
					for(int k = a.Count-1; k>=0; k--)
					{
						NoteTagData ntd = (NoteTagData)a[k];

						Image img;
						if(addmode)
							img = GetAddableNoteImage(ntd.Type);
						else
							img = GetNoteImage(ntd.Type);

						PictureButton bn = new PictureButton();
						bn.BackColor = this.BackColor;
						bn.TransparancyColor = Color.White;
						bn.Size = s;
						bn.Location = p;
						bn.Picture = img;

						// Because k counts down from the end, a list of more than 23 entries stops
						// on its first pass, before any button is added.
						if(k>=_targets.Count)
							break;

                        PictureButtonClickedHandler ev = (PictureButtonClickedHandler)_targets[k];
						if(_editable )
						{
							bn.PictureButtonClicked += ev;
							_listofListeners.Add(bn);
						}

						Controls.Add(bn);
						_listofPBs.Add(bn);

						_notedata[k] = ntd;

						// go onto next position
						p.Offset(-(s.Width+2),0);

                        // Moves left by the extra gap on top of the button width.
                        p.Offset(-spacer, 0);

                        // check for overflow
                        if (p.X<0)
						{
							// show that there are other notes not shown
                            if (bn.Location.X<10)
                            {
                                // Hides the last button when it sits closer than 10 pixels to the
                                // left edge, leaving that space for the "<" label that marks
                                // hidden notes.
                                bn.Visible = false;
                            }

							Label lab = new Label();
							lab.Size = s;
							lab.Text = "<";
							lab.Location = new Point(0,p.Y);
							Controls.Add(lab);

			
							break;
						}
				
					}
				
				}


                // add the new note button
                try
                {
                    bool dlomode = false;
                    if (WolfSensePlatform.Platform == Platform.Bridge4)
                    {
                        WolfRegistry wr = new WolfRegistry("Tiles");
                        string xm = (string)wr.GetRegistryItem("DLO", "");
                        // Lowercases the registry value; it must contain "dlo" after its first
                        // character, because a match at index 0 does not count.
                        if (xm.ToLower().IndexOf("dlo")>0)
                            dlomode = true;
                    }

                    // The add button needs more than 6 pixels of room left and is not shown in add
                    // mode or in DLO mode; any error here is swallowed.
                    if (!addmode && (!dlomode) && p.X>6)
				    {
					    Image img = imagesNotes.Images[9];
					    PictureButton bn = new PictureButton();
					    bn.BackColor = this.BackColor;
					    bn.TransparancyColor = Color.White;
					    bn.Size = s;
					    bn.Location = p;
					    bn.Picture = img;

					    bn.PictureButtonClicked += new PictureButtonClickedHandler(pb_ADDNOTE_PictureButtonClicked);

					    Controls.Add(bn);

					    p.Offset(-(s.Width+2),0);
				    }
                }
                catch {}

                    

				// add the cancel add button
                try
                {
                    // In add mode the cancel button takes the leftmost free slot, if it has more
                    // than 6 pixels of room.
                    if (addmode && p.X > 6)
                    {
                        Image img = imagesNotes.Images[20];
                        PictureButton bn = new PictureButton();
                        bn.BackColor = this.BackColor;
                        bn.TransparancyColor = Color.White;
                        bn.Size = s;
                        bn.Location = p;
                        bn.Picture = img;

                        bn.PictureButtonClicked += new PictureButtonClickedHandler(pb_CANCELADD_PictureButtonClicked);

                        Controls.Add(bn);

                        p.Offset(-(s.Width + 2), 0);
                    }
                }
                catch {}
			
			}
		}

		private void pb_CANCELADD_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{
			Init(false);
		}

		private void pb_ADDNOTE_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{
			Init(true);
		}

		private void pb_MouseDown0(object sender, PictureButtonArgs e){ProcessHit(0);}
		private void pb_MouseDown1(object sender, PictureButtonArgs e){ProcessHit(1);}
		private void pb_MouseDown2(object sender, PictureButtonArgs e){ProcessHit(2);}
		private void pb_MouseDown3(object sender, PictureButtonArgs e){ProcessHit(3);}
		private void pb_MouseDown4(object sender, PictureButtonArgs e){ProcessHit(4);}
		private void pb_MouseDown5(object sender, PictureButtonArgs e){ProcessHit(5);}
		private void pb_MouseDown6(object sender, PictureButtonArgs e){ProcessHit(6);}
		private void pb_MouseDown7(object sender, PictureButtonArgs e){ProcessHit(7);}
		private void pb_MouseDown8(object sender, PictureButtonArgs e){ProcessHit(8);}
		private void pb_MouseDown9(object sender, PictureButtonArgs e){ProcessHit(9);}
		private void pb_MouseDown10(object sender, PictureButtonArgs e){ProcessHit(10);}
		private void pb_MouseDown11(object sender, PictureButtonArgs e){ProcessHit(11);}
		private void pb_MouseDown12(object sender, PictureButtonArgs e){ProcessHit(12);}
		private void pb_MouseDown13(object sender, PictureButtonArgs e){ProcessHit(13);}
		private void pb_MouseDown14(object sender, PictureButtonArgs e){ProcessHit(14);}
		private void pb_MouseDown15(object sender, PictureButtonArgs e){ProcessHit(15);}
		private void pb_MouseDown16(object sender, PictureButtonArgs e){ProcessHit(16);}
		private void pb_MouseDown17(object sender, PictureButtonArgs e){ProcessHit(17);}
		private void pb_MouseDown18(object sender, PictureButtonArgs e){ProcessHit(18);}
		private void pb_MouseDown19(object sender, PictureButtonArgs e){ProcessHit(19);}
		private void pb_MouseDown20(object sender, PictureButtonArgs e){ProcessHit(20);}
		private void pb_MouseDown21(object sender, PictureButtonArgs e){ProcessHit(21);}
		private void pb_MouseDown22(object sender, PictureButtonArgs e){ProcessHit(22);}

		/// <summary>
		/// Finds the note through its button's index. In normal mode, photo and video notes ask for
		/// a review of the whole location instead of the single note. Other notes are sent as Edit
		/// when the bar and the note type are both editable, and as Display otherwise. Then the bar
		/// is rebuilt in normal mode. Errors, such as a null slot, are swallowed.
		/// </summary>
		protected void ProcessHit(int h)
		{
			// activate the related menu item showing
			try
			{
				NoteTagData ntd = (NoteTagData)_notedata[h];
				NotesEditArgs.NoteAction act = NotesEditArgs.NoteAction.None;

				if(!_initModeADD)
				{
					if (ntd.Type == Notes.NoteType.note_photo)
					{
						if(null!=NotesEdited)
						{
							// Builds a new photo note for the current location path instead of
							// passing on the clicked note.
							NoteTagData nt = new NoteTagData(Notes.NoteType.note_photo, _locationpath,"",false);
							NotesEdited(this,new NotesEditArgs(NotesEditArgs.NoteAction.ReviewPhotos,nt));
						}
						return;
					}
                    if (ntd.Type == Notes.NoteType.note_video)
                    {
                        if (null != NotesEdited)
                        {
                            NoteTagData nt = new NoteTagData(Notes.NoteType.note_video, _locationpath, "", false);
                            NotesEdited(this, new NotesEditArgs(NotesEditArgs.NoteAction.ReviewVideos, nt));
                        }
                        return;
                    }
				}


				bool noteeditable = false;
				if(_editable)
					noteeditable = Notes.IsNoteEditable(ntd.Type);


				if(noteeditable)
					act = NotesEditArgs.NoteAction.Edit;
				else
					act = NotesEditArgs.NoteAction.Display;

				if(null!=NotesEdited)
				{
					NotesEdited(this, new NotesEditArgs(act,ntd));
				}

				// it wont be done here, but this overkills it but is safe
				Init(false);
			}
			catch{}
		}
		
		#region thread to monitor for new files to show up in the directory

		// monitored path should not ever have any files in it other than notes
		string _monitorfilepath = "";
		int _monitorfilecount = -1;
		object _monitorreadlock = new Object();

		/// <summary>
		/// Checks the folder's file count every 3 seconds. The first count after a folder change
		/// only sets the baseline; any later change in the count asks the action processor for a
		/// note refresh. WolfActionProcessor must be set by then.
		/// </summary>
		protected void MonitorThread()
		{
			while(_monitorthreadrunning)
			{
				int c = -1;
				lock(_monitorreadlock)
				{
					try
					{
						if(null!=_monitorfilepath && _monitorfilepath.Length>0)
						{
							c = (Directory.GetFiles(_monitorfilepath, "*.*")).Length;
						}
					}
					catch
					{
						// A failed listing leaves the stored count unchanged, so no refresh is
						// sent for it.
						c = -1;
					}
				}

				if(c>=0 && _monitorfilecount>=0 && _monitorfilecount!=c)
				{
					// changed
					// send refresh message to force refresh
					_actionprocessor.InvokeExecute("note","refresh",null,null);
				}

				if(c>=0)
					_monitorfilecount = c;

				// wait ok
				Thread.Sleep(3*1000);	// wait 3 seconds
			}

		}

		/// <summary>
		/// The thread is a background thread, so it does not keep the process running; it loops
		/// while _monitorthreadrunning is true.
		/// </summary>
		protected void StartMonitoring()
		{
			_monitorthreadrunning = true;
			_monitorthread = new Thread(new ThreadStart(MonitorThread));
			_monitorthread.Priority = ThreadPriority.Lowest;
			_monitorthread.IsBackground = true;
			_monitorthread.Start();

		}

		/// <summary>
		/// Swaps the watched folder under the same lock the thread uses to read it, and starts the
		/// thread on the first call.
		/// </summary>
		protected void ChangeMonitorFolder(string newfolder)
		{
			lock(_monitorreadlock)
			{
				if(null==newfolder || newfolder.Length==0)
				{
					_monitorfilepath = "";
				}
				else
				{
					_monitorfilepath = DirectoryRelated.GetPath(newfolder);
					// Resets the count so the next poll only sets a baseline instead of reporting
					// a change.
					_monitorfilecount = -1;		// force reread
				}
			}


			// start the scanner?
			if(!_monitorthreadrunning)
				StartMonitoring();
		}
#endregion

		private Thread _monitorthread;



		/// <summary>
		/// Releases the designer components.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoteBar));
			this.imagesNotes = new System.Windows.Forms.ImageList();
			this.imageListLargeIcons = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// imagesNotes
			// 
			this.imagesNotes.Images.Clear();
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource13"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource14"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource15"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource16"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource17"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource18"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource19"))));
			this.imagesNotes.Images.Add(((System.Drawing.Image)(resources.GetObject("resource20"))));
			// 
			// imageListLargeIcons
			// 
			this.imageListLargeIcons.ImageSize = new System.Drawing.Size(32, 32);
			this.imageListLargeIcons.Images.Clear();
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource21"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource22"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource23"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource24"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource25"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource26"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource27"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource28"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource29"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource30"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource31"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource32"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource33"))));
			this.imageListLargeIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource34"))));
			// 
			// NoteBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120, 120);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Name = "NoteBar";
			this.Size = new System.Drawing.Size(275, 18);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
