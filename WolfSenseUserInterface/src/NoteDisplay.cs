/*
 * A strip of note tiles with a header of Add, Delete and Cancel controls. AddIcon records each
 * note and takes a tile from a pool of reusable panels, each with two picture buttons and a label.
 * Reflow then places the tiles in wrapping rows and shows only the ones the current mode allows. A
 * click on a tile's button passes the note's index to DoHit, which raises NoteSelected with an
 * add, edit or delete action. It then returns the display to Edit mode. The header controls switch
 * the mode, re-run Reflow and raise NoteModeChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using com.PrineRex.WolfSenseUserInterface;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// User control that owns the tile pool and the current mode. ErrorLogger must be set before
	/// Reflow does any work, because Reflow's first step uses the logger and its empty catch would
	/// swallow the failure.
	/// </summary>
	public class NoteDisplay : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// _notes, _panels and _icons are parallel lists: entry i of each belongs to the i-th note
		/// added since the last ClearItems.
		/// </summary>
		private System.Collections.ArrayList _notes = new System.Collections.ArrayList();
		private System.Collections.ArrayList _panels = new System.Collections.ArrayList();
		private System.Collections.ArrayList _icons = new System.Collections.ArrayList();
		
		/// <summary>
		/// Every note at or below this index counts as attached, and every note above it as not
		/// attached; -1 means none are attached. Callers therefore need to add attached notes
		/// before unattached ones.
		/// </summary>
		private int _maxattachedindex = -1;
		/// <summary>
		/// Running position for the next tile in AddIcon. Reflow sets its own positions and ignores
		/// these values.
		/// </summary>
		private int _xpos = 4;
		private int _ypos = 8;

		private WolfBar _wolfbar;

		/// <summary>
		/// The tile pool, kept as four parallel lists indexed by tile slot. The pool grows as
		/// needed and is never shrunk.
		/// </summary>
		private System.Collections.ArrayList _picturebuttonsmain = new ArrayList();
		private System.Collections.ArrayList _picturebuttonsalt = new ArrayList();
		private System.Collections.ArrayList _labelsmain = new ArrayList();
		private System.Collections.ArrayList _panelbuttons = new ArrayList();
		

        /// <summary>
        /// The current mode. Reflow uses it to choose which tiles are shown, DoHit to choose the
        /// action, and SetButtons to choose which header controls are shown.
        /// </summary>
        private DisplayMode _mode = DisplayMode.Edit;
		public enum DisplayMode
		{
			Add,
			Edit,
			Delete
		}
		public enum NoteClickActions
		{
			Add,
			Edit,
			Delete
		}

        
		private bool _hitlock = false;

 
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageListAddAttached;
		private System.Windows.Forms.Panel panelControls;
		private System.Windows.Forms.LinkLabel linkLabelAdd;
		private System.Windows.Forms.LinkLabel linkLabelDelete;
		private PictureButton pictureButtonAdd;
		private PictureButton pictureButtonDelete;
		private System.Windows.Forms.LinkLabel linkLabelCancel;
		private System.Windows.Forms.Label labelDelInstructs;



		public NoteDisplay()
		{
			InitializeComponent();
			linkLabelDelete.Font = FontManager.GetSpecializedFont(8,FontStyle.Underline); 
			linkLabelCancel.Font = FontManager.GetSpecializedFont(8,FontStyle.Underline); 
			linkLabelAdd.Font = FontManager.GetSpecializedFont(8,FontStyle.Underline);
			labelDelInstructs.Font = FontManager.GetSpecializedFont(8,FontStyle.Regular);
            this.PrecreateComponents();
		} 

		/// <summary>
		/// Setting the colour also recolours the header panel. Tiles copy this colour only when
		/// AddIcon places them.
		/// </summary>
		public override Color BackColor
		{
			get{return base.BackColor;}
			set{this.panelControls.BackColor = value;base.BackColor = value;}
		}
		
		public WolfBar WolfBar
		{
			set{_wolfbar = value;}
		}


		/// <summary>
		/// This clears the note lists but leaves the pooled controls in place, so they are reused
		/// by the next AddIcon calls. All pooled panels are hidden until they are reused.
		/// </summary>
		public void ClearItems()
		{
			_notes.Clear();
			_panels.Clear();
			_icons.Clear();
			_maxattachedindex = -1;
			foreach (Panel p in _panelbuttons)
			{p.Visible = false;}
			pictureButtonAdd.Picture = imageListAddAttached.Images[0];
			pictureButtonDelete.Picture = imageListAddAttached.Images[2];
		}


		/// <summary>
		/// Hands back the pooled controls for slot i, or builds and registers a new set. After
		/// ClearItems, AddIcon's indices run 0, 1, 2 and so on, and the pool never shrinks. So a
		/// new set is needed only when i equals the pool size, and it is appended exactly at slot
		/// i.
		/// </summary>
		private void GetComponents(int i, ref PictureButton pbmain, 
			ref PictureButton pbalt, ref System.Windows.Forms.Label label, ref System.Windows.Forms.Panel panel)
		{
			if (i >= _panelbuttons.Count)
			{
				pbmain = new PictureButton();
				pbalt = new PictureButton();
				label = new Label();
				panel = new System.Windows.Forms.Panel();
                panel.SuspendLayout();
				
			pbmain.PictureButtonClicked += new PictureButtonClickedHandler(this.pb_PictureButtonClicked);
			pbalt.PictureButtonClicked += new PictureButtonClickedHandler(this.pb_PictureButtonClicked);

				_picturebuttonsmain.Add(pbmain);
				_picturebuttonsalt.Add(pbalt);
				_labelsmain.Add(label);
				_panelbuttons.Add(panel);
					
					
					
				panel.Controls.Add(pbmain);
				panel.Controls.Add(pbalt);
				panel.Controls.Add(label);
				this.Controls.Add(panel);
			}
			else
			{
				pbmain = (PictureButton)_picturebuttonsmain[i];
				pbalt = (PictureButton)_picturebuttonsalt[i];
				label = (System.Windows.Forms.Label)_labelsmain[i];
				panel = (System.Windows.Forms.Panel)_panelbuttons[i];
			}
		}


		/// <summary>
		/// Fills the pool with ten hidden tile sets so the first ten AddIcon calls reuse controls
		/// instead of creating them.
		/// </summary>
		private void PrecreateComponents()
		{
			for (int i=0;i<10;i++)
			{
				PictureButton pbmain = new PictureButton();
				PictureButton pbalt = new PictureButton();
				Label label = new Label();
				System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel();
				
				panel.Controls.Add(pbmain);
				panel.Controls.Add(pbalt);
				panel.Controls.Add(label);
				
				
				pbmain.PictureButtonClicked += new PictureButtonClickedHandler(this.pb_PictureButtonClicked);
				pbalt.PictureButtonClicked += new PictureButtonClickedHandler(this.pb_PictureButtonClicked);

				
				_picturebuttonsmain.Add(pbmain);
				_picturebuttonsalt.Add(pbalt);
				_labelsmain.Add(label);
				_panelbuttons.Add(panel);
		
				panel.Visible = false;
				this.Controls.Add(panel);
			}
		}
			

		/// <summary>
		/// Adds one note as a tile. isattached marks this note as the last attached one so far.
		/// </summary>
		public void AddIcon(NoteTagData ntd,bool isattached)
		{
			try
			{
				// ArrayList.Add returns the new item's index. That index becomes the tile's slot,
				// its button IDs and the numeric suffix of its name.
				int currentindex = _notes.Add(ntd);
				if (isattached)
				{_maxattachedindex = currentindex;}
				
				Label lab = null; PictureButton pbmain = null;PictureButton pbalt= null;
				Panel panel = null;

				GetComponents(currentindex, ref pbmain,ref pbalt,ref lab,ref panel);
				
				Notes.NoteType type = ntd.Type;
				NoteBar nRend = new NoteBar();

				Image icon;
				if (WolfSensePlatform.Platform == Platform.Desktop)
				{icon = nRend.GetNoteImage(type);}
				else
				{icon = nRend.GetNoteImage(type);}

				int iconWidth = icon.Width;
				int iconHeight = icon.Height;

				// Desktop tile width grows with the text length. For example, a 13-character text
				// passes the >10 and >12 tests and fails >14, giving a width of 95. Other
				// platforms use a width of 53, or 57 when the text is longer than 10 characters.
				int panelwide = 50;
				int panelheight = 36;

				if (WolfSensePlatform.Platform == Platform.Desktop)
				{
					if (ntd.Text.Length > 10)
						panelwide = 85;
					if (ntd.Text.Length > 12)
						panelwide = 95;
					if (ntd.Text.Length > 14)
						panelwide = 105;
					panelheight = 56;
				}
				else
				{panelwide = 53; if (ntd.Text.Length > 10)panelwide=57; }
				
				panel.BackColor = this.BackColor;
				panel.Size = new Size(panelwide,panelheight);
				
				panel.Location = new Point(_xpos,_ypos);
				panel.Name = "Panel:" + currentindex.ToString();
				panel.Visible = true;
				

				pbmain.TransparancyColor = System.Drawing.Color.White;
				// ButtonID carries the note index, so a click can find the note again in _notes.
				pbmain.ButtonID = currentindex;
				pbmain.Size = new Size(iconWidth,iconHeight);
				pbmain.Picture = icon;
				pbmain.Visible = true;
				pbmain.Location = new Point(3,3);
				
				
				pbalt.ButtonID = currentindex;
				pbalt.Size = new Size(iconWidth,iconHeight);
				// The second button shows the mode icon. The image-list slots are used as 0 for
				// Add, 1 for Edit and 2 for Delete; Reflow swaps this picture per mode.
				pbalt.Picture = imageListAddAttached.Images[1];
				pbalt.Location = new Point(iconWidth+3,3);
				pbalt.Visible = true;
				// _icons stores this second button at the same index as the note, so Reflow can
				// reach it by index.
				_icons.Add(pbalt);
				
				lab.Visible = true;
				string labelstring = ntd.Text;

				// Off desktop, a label longer than 8 characters is cut at its first space. For
				// example, "Blood pressure" becomes "Blood". It is left whole when there is no
				// space or the text starts with one.
				if (WolfSensePlatform.Platform != Platform.Desktop)
				{
					int iSpace;
					iSpace = labelstring.IndexOf(' ');
					if (labelstring.Length > 8)
					{
						if (iSpace > 0)
						{
							labelstring = labelstring.Substring(0, iSpace).Trim();
						}
					}
				}
				lab.Text = labelstring;
				lab.Width = panel.Width;
				lab.Font = FontManager.GetFont(FontManager.FontSize.XSmall);
				lab.Height = 18;
				Point p = new Point(1, iconHeight + 5);
				lab.Location = p;
				lab.TextAlign = ContentAlignment.TopLeft;
				lab.Name = "Label:" + currentindex.ToString();
				// Because _panels is filled only here, Reflow lays out only tiles that AddIcon
				// completed. A failure before this point leaves a note in _notes without a tile.
				_panels.Add(panel);
				panel.ResumeLayout();
				
				_xpos += panelwide + 1;



			}
			catch (Exception ex)
			{
				_errorlogger.Log(WolfErrorLog.ErrorMessageLevel.Debug,"Error in AddIcon",ex);
			}
		}
		public class NoteSelectedArgs:System.EventArgs
		{
		   public NoteTagData ntd;
		   public NoteClickActions nca;
		   public NoteSelectedArgs(NoteTagData n, NoteClickActions a){ntd = n;nca = a;}
		}
		public delegate void NoteSelectedHandler(object sender, NoteSelectedArgs arg);
		public event NoteSelectedHandler NoteSelected;
		
		public class NoteModeChangedArgs:System.EventArgs
		{
			public DisplayMode mode;
			public NoteModeChangedArgs(DisplayMode m){mode  = m;}
		}
		public delegate void NoteModeChangedHandler(object sender,NoteModeChangedArgs arg);
		public event NoteModeChangedHandler NoteModeChanged;


		/// <summary>
		/// Every pooled button is wired here. The button ID is the note index that AddIcon set.
		/// </summary>
		private void pb_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{
			DoHit(arg.buttonID);
		}






		private void pn_Click(object sender, System.EventArgs e)
		{
			DecodeHit(sender);
		}

		

		private void l_Click(object sender, System.EventArgs e)
		{
			DecodeHit(sender);

		}

		/// <summary>
		/// Reads the number after the colon in names like "Panel:3" or "Label:3" and treats it as a
		/// note index. Names without a colon after the first character, or with a non-numeric
		/// suffix, are ignored.
		/// </summary>
		private void DecodeHit(object s)
		{
			try
			{
				Control c = ((Control)s);
				int iColon = c.Name.IndexOf(':');
				if (iColon > 0)
				{
					int ID = int.Parse(c.Name.Substring(iColon + 1));
					DoHit(ID);
				}
			}
			catch{}
		}

			
			
		
		private void DoHit(int sel)
		{
			try
			{
				// This flag blocks a second hit while NoteSelected is still running. If a handler
				// throws, the catch clears it again.
				if (_hitlock)
					return;

				_hitlock = true;
				#region implementation

				if (NoteSelected != null)
				{
					// The action defaults to Edit and becomes Add for an addable note. Delete mode
					// overrides both, so a delete click always reports Delete.
					NoteTagData ntd = (NoteTagData)_notes[sel];
					NoteClickActions nca = NoteClickActions.Edit;
					if (ntd.Addable)
						nca = NoteClickActions.Add;
					if (_mode == DisplayMode.Delete)
					{
						nca = NoteClickActions.Delete;
					}
					NoteSelectedArgs args = new NoteSelectedArgs(ntd,nca);
			
					NoteSelected(this,args);
					// After any handled click, the display drops back to Edit mode and is laid out
					// again.
					_mode = DisplayMode.Edit;
					this.Reflow();
				}

				#endregion
				_hitlock = false;
			}
			catch{_hitlock = false;}
		}

		


	

		private void NoteDisplay_Resize(object sender, System.EventArgs e)
		{
			Reflow(_mode);
		}

		public void Reflow()
		{
			Reflow(_mode);
		}

		private WolfErrorLog _errorlogger;

		public WolfErrorLog ErrorLogger
		{
			set{_errorlogger = value;}
		}


		/// <summary>
		/// Lays out the tiles for the given mode. Rows start below the header panel, at y = 5 + 25
		/// = 30 with the designer's header height.
		/// </summary>
		public void Reflow(DisplayMode mode)
		{
			try
			{
				_errorlogger.StartTimingEvent("Reflow");
				int displayeddeletableitems = 0;
				int displayedmeasurementnotes = 0;
				int wide = Bounds.Width;
				int height = Bounds.Height;
				int xpos = 3;
				int ypos = 5 + this.panelControls.Height;
				int maxheight = 0;
				int maxwidth = 0;
				int maxxpos = -1;
				int hspace = 1;
				int wspace = 1;
				int actualwide = wide;

				if (WolfSensePlatform.Platform == Platform.Desktop)
				{
					hspace = 3;
					wspace = 3;
				}



				for (int i=0;i<_panels.Count;i++)
				{
					bool isattached = true;
					
					// For example, with _maxattachedindex 2, tiles 0 to 2 are attached and tile 3
					// onward are not.
					if (i >= (_maxattachedindex + 1))
					{isattached = false;}
					Panel panel = (Panel)_panels[i];
					PictureButton childicon = (PictureButton)_icons[i];
					maxheight = panel.Height;
					maxwidth = panel.Width;

					// Wraps to a new row when the tile would pass the right edge. With width 184,
					// desktop spacing 3 and 50-wide tiles, x runs 3, 56, 109; the next tile at 162
					// would end at 212, so it starts a new row.
					if((xpos + maxwidth) > actualwide)
					{
						xpos = 3;
						ypos = ypos + maxheight + hspace;
					}

					// Stops at the first tile that starts below the control's height. That tile is
					// hidden, and later tiles are not visited in this pass.
					if (ypos > Height)
					{
						panel.Visible = false;
						break;
					}
		
					// Tiles hidden by the mode filter below do not advance x, so the visible tiles
					// close up with no gaps.
					bool needmove = true;
					panel.Location = new Point(xpos,ypos);
					panel.Visible = true;
					
					if (mode == DisplayMode.Delete)
					{
						// Delete mode shows only attached notes whose type is deletable.
						if (isattached && Notes.IsNoteDeletable(((NoteTagData)_notes[i]).Type))
						{
							childicon.Picture = imageListAddAttached.Images[2];
							displayeddeletableitems++;
						}
						else
						{
							panel.Visible = false;
							needmove = false;
						}
					}
					if (mode == DisplayMode.Edit)
					{
						if (isattached)
						{
							childicon.Picture = imageListAddAttached.Images[1];
							displayedmeasurementnotes++;
						}
						else
						{
							panel.Visible = false;
							needmove = false;
						}
					}
					if (mode == DisplayMode.Add)
					{
					
						// Add mode shows the opposite set to Edit: only unattached notes.
						if (!isattached)
						{
							childicon.Picture = imageListAddAttached.Images[0];
						}
						else
						{
							panel.Visible = false;
							needmove = false;
						}
					}
					if (needmove)
					{
						xpos += Convert.ToInt32(maxwidth) + wspace;
						if (maxxpos < xpos)
							maxxpos = xpos;
					}
				}
				// With nothing deletable on show, the mode falls back to Edit. The bar shows a
				// message and the layout re-runs in Edit mode before returning.
				if (mode == DisplayMode.Delete)
				{
					if (displayeddeletableitems == 0)
					{
						_mode = DisplayMode.Edit;
						if (_wolfbar != null)
						{
							_wolfbar.SetErrorMessage("There are no deletable notes.");
						}
						Reflow();
						return;
					}
				}
				// SetButtons reads _mode, not the mode argument, so the header follows the stored
				// mode.
				this.SetButtons();
				if (mode == DisplayMode.Edit)
				{
					// In Edit mode with no attached notes, Delete is hidden from the header after
					// SetButtons has shown it.
					if (displayedmeasurementnotes == 0)
					{
						linkLabelDelete.Visible = false;
						this.pictureButtonDelete.Visible = false;
					}	
				}

				_errorlogger.FinishTimingEvent("Reflow");
				
			}
			catch {}
		}

		private void pictureButtonDelete_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{
            _mode = DisplayMode.Delete;
			Reflow();
			if (NoteModeChanged != null)
			{NoteModeChanged(this, new NoteModeChangedArgs(DisplayMode.Delete));}
		}

		private void linkLabelDelete_Click_1(object sender, System.EventArgs e)
		{
            _mode = DisplayMode.Delete;
			Reflow();
			if (NoteModeChanged != null)
			{NoteModeChanged(this, new NoteModeChangedArgs(DisplayMode.Delete));}
	
		}

		/// <summary>
		/// Unlike the other header handlers, this one raises NoteModeChanged before Reflow.
		/// Listeners therefore see Add mode before the tiles are laid out again.
		/// </summary>
		private void pictureButtonAdd_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{
            _mode = DisplayMode.Add;
			if (NoteModeChanged != null)
			{NoteModeChanged(this, new NoteModeChangedArgs(DisplayMode.Add));}
			Reflow();
		}

		private void linkLabelAdd_Click(object sender, System.EventArgs e)
		{
			_mode = DisplayMode.Add;
			Reflow();
			if (NoteModeChanged != null)
			{NoteModeChanged(this, new NoteModeChangedArgs(DisplayMode.Add));}
		}

		private void linkLabelCancel_Click(object sender, System.EventArgs e)
		{
			_mode = DisplayMode.Edit;
			Reflow();
			if (NoteModeChanged != null)
			{NoteModeChanged(this, new NoteModeChangedArgs(DisplayMode.Edit));}
		}

		/// <summary>
		/// Add and Delete modes hide both header actions and show Cancel plus an instruction. Edit
		/// mode shows the actions and hides Cancel and the instruction.
		/// </summary>
		private void SetButtons()
		{
			if (_mode == DisplayMode.Delete)
			{
				this.linkLabelAdd.Visible = false;
				this.pictureButtonAdd.Visible = false;
				this.linkLabelDelete.Visible = false;
				this.pictureButtonDelete.Visible = false;
				this.linkLabelCancel.Visible = true;
				this.labelDelInstructs.Visible = true;
				this.labelDelInstructs.Text = "Click X to delete note.";
			}
			if (_mode == DisplayMode.Add)
			{
				this.linkLabelAdd.Visible = false;
				this.pictureButtonAdd.Visible = false;
				this.linkLabelDelete.Visible = false;
				this.pictureButtonDelete.Visible = false;
				this.linkLabelCancel.Visible = true;
				this.labelDelInstructs.Visible = true;
				this.labelDelInstructs.Text = "Click + to add note.";
			}
			if (_mode == DisplayMode.Edit)
			{
				this.linkLabelAdd.Visible = true;
				this.pictureButtonAdd.Visible = true;
				this.linkLabelDelete.Visible = true;
				this.pictureButtonDelete.Visible = true;
				this.linkLabelCancel.Visible = false;
				this.labelDelInstructs.Visible = false;
			}
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoteDisplay));
			this.imageListAddAttached = new System.Windows.Forms.ImageList();
			this.panelControls = new System.Windows.Forms.Panel();
			this.linkLabelCancel = new System.Windows.Forms.LinkLabel();
			this.linkLabelAdd = new System.Windows.Forms.LinkLabel();
			this.linkLabelDelete = new System.Windows.Forms.LinkLabel();
			this.pictureButtonAdd = new com.PrineRex.WolfSenseUserInterface.PictureButton();
			this.pictureButtonDelete = new com.PrineRex.WolfSenseUserInterface.PictureButton();
			this.labelDelInstructs = new System.Windows.Forms.Label();
			this.panelControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageListAddAttached
			// 
			this.imageListAddAttached.Images.Clear();
			this.imageListAddAttached.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageListAddAttached.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageListAddAttached.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			// 
			// panelControls
			// 
			this.panelControls.Controls.Add(this.pictureButtonAdd);
			this.panelControls.Controls.Add(this.linkLabelAdd);
			this.panelControls.Controls.Add(this.pictureButtonDelete);
			this.panelControls.Controls.Add(this.labelDelInstructs);
			this.panelControls.Controls.Add(this.linkLabelCancel);
			this.panelControls.Controls.Add(this.linkLabelDelete);
			this.panelControls.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelControls.Location = new System.Drawing.Point(0, 0);
			this.panelControls.Name = "panelControls";
			this.panelControls.Size = new System.Drawing.Size(184, 25);
			// 
			// linkLabelCancel
			// 
			this.linkLabelCancel.Location = new System.Drawing.Point(138, 5);
			this.linkLabelCancel.Name = "linkLabelCancel";
			this.linkLabelCancel.Size = new System.Drawing.Size(43, 17);
			this.linkLabelCancel.TabIndex = 5;
			this.linkLabelCancel.Text = "Cancel";
			this.linkLabelCancel.Click += new System.EventHandler(this.linkLabelCancel_Click);
			// 
			// linkLabelAdd
			// 
			this.linkLabelAdd.Location = new System.Drawing.Point(30, 5);
			this.linkLabelAdd.Name = "linkLabelAdd";
			this.linkLabelAdd.Size = new System.Drawing.Size(56, 17);
			this.linkLabelAdd.TabIndex = 3;
			this.linkLabelAdd.Text = "Add Note";
			this.linkLabelAdd.Click += new System.EventHandler(this.linkLabelAdd_Click);
			// 
			// linkLabelDelete
			// 
			this.linkLabelDelete.Location = new System.Drawing.Point(105, 5);
			this.linkLabelDelete.Name = "linkLabelDelete";
			this.linkLabelDelete.Size = new System.Drawing.Size(64, 17);
			this.linkLabelDelete.TabIndex = 2;
			this.linkLabelDelete.Text = "Delete Note";
			this.linkLabelDelete.Click += new System.EventHandler(this.linkLabelDelete_Click_1);
			// 
			// pictureButtonAdd
			// 
			this.pictureButtonAdd.Location = new System.Drawing.Point(8, 5);
			this.pictureButtonAdd.Name = "pictureButtonAdd";
			this.pictureButtonAdd.Size = new System.Drawing.Size(16, 16);
			this.pictureButtonAdd.TabIndex = 1;
            this.pictureButtonAdd.PictureButtonClicked += new PictureButtonClickedHandler(this.pictureButtonAdd_PictureButtonClicked);
			// 
			// pictureButtonDelete
			// 
			this.pictureButtonDelete.Location = new System.Drawing.Point(88, 5);
			this.pictureButtonDelete.Name = "pictureButtonDelete";
			this.pictureButtonDelete.Size = new System.Drawing.Size(16, 16);
			this.pictureButtonDelete.TabIndex = 0;
			this.pictureButtonDelete.PictureButtonClicked += new PictureButtonClickedHandler(this.pictureButtonDelete_PictureButtonClicked);
	
			// 
			// labelDelInstructs
			// 
			this.labelDelInstructs.Location = new System.Drawing.Point(4, 5);
			this.labelDelInstructs.Name = "labelDelInstructs";
			this.labelDelInstructs.Size = new System.Drawing.Size(128, 17);
			this.labelDelInstructs.Text = "label1";
			// 
			// NoteDisplay
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelControls);
			this.Name = "NoteDisplay";
			this.Size = new System.Drawing.Size(184, 150);
			this.panelControls.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
