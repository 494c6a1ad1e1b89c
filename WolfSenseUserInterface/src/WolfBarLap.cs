/*
 * User control with two rows. The top row holds a status area and a notes area side by side; the
 * bottom row holds icon buttons built from the configured menu list. An icon click is recorded and
 * acted on 300 ms later by a timer tick, which either pages the icon row (button 1000) or passes
 * the entry's action to the action processor. The logging state reported by the action processor
 * switches start/stop entries to their secondary icon, text and action. Init(false) must run
 * before the Settings, WolfActionProcessor or ContainerPanel setters, because each of them touches
 * the note or status bar that only DoAddControls creates.
 */
namespace com.PrineRex.WolfSenseUserInterface {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using com.PrineRex.Utilities;

    public delegate void ResetIdleTimerHandler(object sender, EventArgs arg);

    public class WolfBar:System.Windows.Forms.UserControl {
        private com.PrineRex.Utilities.WolfErrorLog _errorlogger;
        private NoteBar _notebar;
        private WolfSenseStatusBar _statusbar;
        private WolfSettings _settings;
        private WolfActionProcessor _actionprocessor;

        private Color _bkcolor = Color.White;

        /// <summary>
        /// Menu entries copied from the config in config order. Each entry's id is its index here,
        /// which is also its button ID, used to look it up on click.
        /// </summary>
        private ArrayList _allmenus=new ArrayList();
        private WolfBarIconManager _iconmanager=new WolfBarIconManager();
        /// <summary>
        /// True while the action processor reports logging. It selects the secondary icon, text and
        /// action of start/stop entries.
        /// </summary>
        private bool _secondstate=false;
        private Panel _containerpanel;
        /// <summary>
        /// Number of icons after the first that are skipped when the row is paged. It is reset to 0
        /// by Init, by a new container panel and by any click other than the paging button.
        /// </summary>
        private int _menuoffset=0;
        /// <summary>
        /// Position in the ordered list of the icon drawn in the last slot once the row is full, as
        /// returned by the icon manager.
        /// </summary>
        private int _nexticonpos=-1;
        /// <summary>
        /// Highest page offset before paging wraps back to 0. It is set only while the first page
        /// is drawn.
        /// </summary>
        private int _maxoffset=-1;
        private WolfConfig _wolfconfig;
        /// <summary>
        /// The most recent click, held for the feedback timer to act on.
        /// </summary>
        private PictureButtonArgs _currentpicturebuttonpressed;
        private bool _interfacelocked=false;
    
        public event ResetIdleTimerHandler ResetIdleTimer;

        private System.Windows.Forms.Panel panelLine;
        private System.Windows.Forms.Panel panelIcons;
        private System.Windows.Forms.Panel panelMessages;
        private System.Windows.Forms.Panel panelNotes;
        private System.Windows.Forms.Panel panelStatus;

        private System.Windows.Forms.Timer timerMenuFeedback;
        private System.ComponentModel.IContainer components;

        public WolfBar() {
            InitializeComponent();
        }

        public Color ControlBackgroundColor {
            set {
                _bkcolor=value;
                panelIcons.BackColor=_bkcolor;
                panelMessages.BackColor=_bkcolor;
                panelNotes.BackColor=_bkcolor;
                panelStatus.BackColor=_bkcolor;
                panelLine.BackColor=_bkcolor;
                this.BackColor=_bkcolor;
            }
        }


        /// <summary>
        /// The config is read again on each call because _wolfconfig is cleared first. The first
        /// call (reinit false) creates the child bars, which also builds the icon row; later calls
        /// only rebuild the icon row.
        /// </summary>
        public void Init(bool reinit) {
            _menuoffset=0;
            _wolfconfig=null;
            InitializeMenus();
            if (reinit==false) {
                DoAddControls();
            }

            if (reinit==true) {
                SetupMenu();
            }
        }

        public void UpdateMenuOrLiveIcon() {
            
        }

        public WolfErrorLog ErrorLogger {
            set {
                _errorlogger=value;
            }
        }

        public WolfSettings Settings {
            set {
                _settings=value;
                // Uses _notebar and _statusbar, so Init(false) must already have run.
                _notebar.LocationPath=_settings.LoggerSettings.LocationName;
                _statusbar.Settings=_settings;
            }
        }

        public WolfActionProcessor WolfActionProcessor {
            set {
                _actionprocessor=value;
                _notebar.WolfActionProcessor=value;
                _statusbar.ErrorLogger=_actionprocessor.ErrorLogger;
                // Subscribes to logging state changes so start/stop icons can be redrawn in their
                // other state.
                _actionprocessor.LoggerStateChanged+=new LoggerStateChangedEventHandler(_actionprocessor_LoggerStateChanged);
            }
        }

        private void _actionprocessor_LoggerStateChanged(object sender,LoggerStateChangedEventArgs e) {
            if (e.IsLogging) {
                _secondstate=true;
            }else {
                _secondstate=false;
            }
            // State change events may arrive on another thread, so the icon rebuild is marshalled
            // to the UI thread with Invoke when needed.
            if (this.InvokeRequired) {
                this.Invoke(new InvokeSetUpMenu(SetupMenu));
            } else {
                SetupMenu();
            }
            
        }

        public Panel ContainerPanel {
            set {
                _containerpanel=value;
                _menuoffset=0;
                DoLayout();
            }
        }

        private void DoLayout() {
            int h1=40;
            int line=6;
            if (_containerpanel.Height < 100) {
                h1=30;
                line=4;
            }

            int h2=_containerpanel.Height-h1-line;
            Size=_containerpanel.Size;
            panelLine.Width=_containerpanel.Width;
            panelLine.Height=line;
            panelIcons.Width=_containerpanel.Width;
            panelIcons.Height=h2;
            panelMessages.Width=_containerpanel.Width;
            panelMessages.Height=h1;
            double wid=(double)_containerpanel.Width*5.0/(5.0+3.0)-2;
            panelStatus.Width=(int)wid;
            panelStatus.Height=h1;
            // Status width is held at a minimum of 250 pixels, and notes take whatever width
            // remains.
            if (panelStatus.Width < 250) {
                panelStatus.Width=250;
            }
            panelNotes.Width=_containerpanel.Width-panelStatus.Width;
            panelNotes.Height=h1;
            
            // Docking is set after sizing, and the status and note bars are handed their panels
            // before the icon row is rebuilt for the new width.
            panelMessages.Dock=DockStyle.Top;
            panelLine.Dock=DockStyle.Top;
            panelIcons.Dock=DockStyle.Bottom;
            panelNotes.Dock=DockStyle.Right;
            panelStatus.Dock=DockStyle.Left;
            _statusbar.ContainerPanel=panelStatus;
            _notebar.ContainerPanel=panelNotes;
            SetupMenu();
        }

        private void DoAddControls() {
            // Called only from Init(false). It colours every panel with the theme background and
            // creates the note and status bars, whose events are forwarded to the action
            // processor.
            System.Drawing.Color bkcolor=new ThemeManager().SolidBackground;
            this.BackColor=bkcolor;
            this.panelNotes.BackColor=bkcolor;
            this.panelStatus.BackColor=bkcolor;
            this.panelIcons.BackColor=bkcolor;
            this.panelLine.BackColor=bkcolor;
            this.panelMessages.BackColor=bkcolor;


            _notebar=new NoteBar();
            _notebar.BackColor=bkcolor;
            _notebar.Editable=true;
            _notebar.NotesEdited+=new NotesEditHandler(_notebar_NotesEdited);
            _notebar.BorderStyle=System.Windows.Forms.BorderStyle.None;

            _statusbar=new WolfSenseStatusBar();
            _statusbar.ControlBackgroundColor=bkcolor;
            _statusbar.ControlFont=FontManager.GetFont(FontManager.FontSize.Small);
            _statusbar.BorderStyle=System.Windows.Forms.BorderStyle.None;
            // Sets the lasting no-probe status first and then a temporary initializing message on
            // top of it.
            _statusbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.NoProbeAttached,WolfSenseStatusBar.StatusModes.Info,false);
            _statusbar.SetStatus(WolfSenseStatusBar.GenericStatusMessages.Initializing,WolfSenseStatusBar.StatusModes.Info,true);
            _statusbar.LocationNameClicked+=new StatusLocationNameClickedHandler(_statusbar_LocationNameClicked);
            _statusbar.DisplayLiveScreen+=new DisplayLiveScreenHandler(_statusbar_DisplayLiveScreen);

            panelStatus.Controls.Add(_statusbar);
            panelNotes.Controls.Add(_notebar);
            SetupMenu();
        }

        /// <summary>
        /// Does nothing until an action processor has been set.
        /// </summary>
        private void _statusbar_DisplayLiveScreen(object sender,EventArgs e) {
            if (_actionprocessor != null) {
                _actionprocessor.Execute("window","show","Live",null);
            }
        }

        private void _statusbar_LocationNameClicked(object sender,EventArgs arg) {
            if (_actionprocessor != null) {
                _actionprocessor.Execute("window","show","Locations",null);
            }
        }

        /// <summary>
        /// Maps the note action to a note command that carries the note's path; any other action
        /// shows an error in the status bar. Nothing happens without an action processor.
        /// </summary>
        private void _notebar_NotesEdited(object sender,NotesEditArgs e) {
            if (_actionprocessor != null) {
                if (e.action==NotesEditArgs.NoteAction.ReviewPhotos) {
                    _actionprocessor.Execute("note","reviewphotos","",e.notedata.NotePath);
                } else if (e.action==NotesEditArgs.NoteAction.ReviewVideos) {
                    _actionprocessor.Execute("note","reviewvideos","",e.notedata.NotePath);
                }else if (e.action == NotesEditArgs.NoteAction.Display) {
                    _actionprocessor.Execute("note", "show", e.notedata.Text, e.notedata.NotePath);
                } else if (e.action == NotesEditArgs.NoteAction.Edit) {
                    _actionprocessor.Execute("note", "edit", e.notedata.Text, e.notedata.NotePath);
                } else {
                    _statusbar.SetErrorMessage("Ambiguous note command.");
                }
            }
        }

        /// <summary>
        /// Runs 300 ms after a click and stops itself, so each recorded click is acted on once.
        /// Button 1000 advances the page offset and wraps to 0 past _maxoffset; with _maxoffset 3
        /// the offsets run 0, 1, 2, 3, 0. Any other ID is an index into _allmenus, and IDs outside
        /// it are ignored.
        /// </summary>
        private void timerMenuFeedback_Tick(object sender,EventArgs e) {
            timerMenuFeedback.Enabled=false;
            if (_currentpicturebuttonpressed != null) {
                if (_currentpicturebuttonpressed.buttonID == 1000) {
                    _menuoffset++;
                    if (_menuoffset > _maxoffset) {
                        _menuoffset=0;
                    }
                    SetupMenu();

                } else {
                    int mi=_currentpicturebuttonpressed.buttonID;
                    if (mi < _allmenus.Count) {
                        WolfBarMenuInfo bi=(WolfBarMenuInfo)_allmenus[mi];
                        string action=bi.action;
                        // While logging, start/stop entries run their secondary action instead.
                        if (bi.secondarycode==WolfBarMenuInfo.STARTSTOPLOGSTATE && _secondstate==true) {
                            action=bi.secondaryaction;
                        }

                        // Requires the action processor to have been set before an icon is
                        // clicked.
                        _actionprocessor.Execute(action);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the config once per Init and numbers each entry by its position. A failure is
        /// swallowed, leaving the list empty or partly filled.
        /// </summary>
        private void InitializeMenus() {
            _allmenus.Clear();
            WolfBarMenuInfo bi;
            try {
                if (_wolfconfig == null) {
                    _wolfconfig = new WolfConfig();
                    _wolfconfig.ReadWolfBarConfig();
                }
                ArrayList res = _wolfconfig.WolfBarInfo;
                for (int i = 0; i < res.Count; i++) {
                    bi = (WolfBarMenuInfo)res[i];
                    bi.id = i;
                    _allmenus.Add(bi);
                }                
            } catch {
            }
        }

        /// <summary>
        /// Centres a 20-pixel-high label under an icon. The label is the image width plus padding
        /// on both sides, starts padding pixels left of the image and sits one pixel below it. A 48
        /// by 32 image at (4,16) with padding 10 gives a 68-wide label at (−6,49).
        /// </summary>
        private void PositionTextUnderIcon(String text, Label l, Image im, Point imageloc, int padding) {
            int wid=im.Width;
            l.Text=text;
            l.Width=wid+padding*2;
            l.Font=FontManager.GetFont(FontManager.FontSize.XSmall);
            l.Height=20;
            Point p=new Point(imageloc.X-padding,imageloc.Y+im.Height+1);
            l.Location=p;
            l.TextAlign=ContentAlignment.TopCenter;
        }

        /// <summary>
        /// Rebuilds the icon row from scratch by walking the icon manager's ordering from left to
        /// right. Workflow start entries are dropped, snapshot entries are dropped when snapshots
        /// are off, and entries inside the current page offset are dropped; the first entry is
        /// never dropped by paging. Once the next slot would cross the right edge, the entry at
        /// _nexticonpos takes the place of each later one, and the first time it passes the checks
        /// it is drawn in the last slot and the walk stops.
        /// </summary>
        private bool SetupMenu() {
            WolfSenseResources res = new WolfSenseResources(WolfSenseResources.ResourceSystem.UserApp);
            int shown=0;

            ArrayList ordered=_iconmanager.SelectAndOrderIcons(_allmenus,out _nexticonpos);
            // Disposes controls from the end, because disposing a control removes it from its
            // parent and would shift the indices still to be visited. Clear then empties anything
            // left.
            for (int c=panelIcons.Controls.Count-1;c>=0;c--) {
                panelIcons.Controls[c].Dispose();
            }
            panelIcons.Controls.Clear();

            // Icons start 4 pixels in from the left and 16 pixels down.
            int curx=4;
            int cury=16;
            
            bool addthenext=false;
            Label l=null;
            PictureButton b=null;
            bool addsnapshotbutton=false;
            if (_settings != null) {
                addsnapshotbutton=_settings.LoggerSettings.IncludeSnapShotIcon;
            }



            for (int i=0;i <ordered.Count;i++) {
                bool isvalid=true;
                WolfBarMenuInfo bi=(WolfBarMenuInfo)ordered[i];
                if (addthenext) {
                    bi=(WolfBarMenuInfo)ordered[_nexticonpos];
                }


                if (bi.action.ToLower().IndexOf("snapshotlogkeypress") >= 0) {
                    isvalid=addsnapshotbutton;
                    // Each snapshot entry is reported to the icon manager on every rebuild,
                    // whether or not it is shown.
                    _iconmanager.EscalateButton(bi.id);
                }
                if (bi.action.ToLower().IndexOf("workflow.start") >= 0) {
                    isvalid=false;
                }

                // With offset 2, the entries at positions 1 and 2 are skipped while position 0
                // stays, so the first icon stays fixed and the rest shift left.
                if (_menuoffset > 0 && i != 0 && i <= _menuoffset) {
                    isvalid=false;
                }


                if (isvalid) {
                    Image im=res.GetBitmap(bi.iconname);
                    if (im == null) {
                        // Falls back to the configured default icon when the entry's own bitmap is
                        // missing.
                        im=res.GetBitmap(_wolfconfig.WolfBarDefaultIcon);
                    }

                    int wid=im.Width;

                    // button for image
                    b=new PictureButton();
                    b.ButtonID=bi.id;
                    b.Size=new Size(wid,32);
                    b.Picture=im;
                    b.Visible=true;
                    // While logging, start/stop entries show the secondary bitmap. The button
                    // keeps the primary image's width, and the label is placed using the secondary
                    // image.
                    if (bi.secondarycode==WolfBarMenuInfo.STARTSTOPLOGSTATE && _secondstate==true) {
                        im=res.GetBitmap(bi.secondaryiconname);
                        b.Picture=im;
                    }
                    b.PictureButtonClicked+=new PictureButtonClickedHandler(menu_PictureButtonClicked);
                    b.Location=new Point(curx,cury);
                    panelIcons.Controls.Add(b);
                    shown++;
                    // END button for image


                    // label for under icon
                    l=new Label();
                    l.Visible=true;

                    // Label text goes through the menu lookup, while the secondary text below is
                    // used as it is.
                    String labeltext=GlobalResources.Resource.MenuLookup(bi.text,"");

                    
                    if (bi.secondarycode==WolfBarMenuInfo.STARTSTOPLOGSTATE && _secondstate==true) {
                        labeltext=bi.secondarytext;
                    }

                    int padding=10;
                    PositionTextUnderIcon(labeltext,l,im,b.Location,padding);
                    panelIcons.Controls.Add(l);
                    // END - label for under icon

                    if (addthenext) {
                        if (_menuoffset==0) {
                            // Only the first page sets the wrap limit. With 10 ordered entries and
                            // 6 shown, _maxoffset becomes 10−6+1 = 5.
                            _maxoffset=ordered.Count-shown+1;
                        }
                        break;
                    } else {
                        // The next x position is the icon width plus a gap of 40 pixels when the
                        // primary screen's working area is wider than 800 pixels, and 25
                        // otherwise.
                        if (Screen.PrimaryScreen.WorkingArea.Width > 800) {
                            curx=curx+wid+10+30;
                        } else {
                            curx=curx+wid+10+15;
                        }

                        // Reserves room for a 50-pixel icon and a 30-pixel margin. With the row
                        // 690 wide, the flag is set once curx passes 610.
                        int nextwid=50;
                        if (curx+nextwid > panelIcons.Width-30) {
                            addthenext=true;
                        }

                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ignored while the interface is locked. The action is deferred to the feedback timer, and
        /// any click other than the paging button (1000) returns the row to the first page. A
        /// second click before the tick replaces the recorded one, so only the latest is acted on.
        /// </summary>
        private void menu_PictureButtonClicked(object sender,PictureButtonArgs arg) {
            if (_interfacelocked) return;
            if (arg.buttonID != 1000) {
                _menuoffset=0;
            }
            _currentpicturebuttonpressed=arg;
            _iconmanager.ButtonUsed(arg.buttonID);
            timerMenuFeedback.Interval=300;
            timerMenuFeedback.Enabled=true;
            // Listeners are told of user activity on each accepted click, with null event args.
            if (ResetIdleTimer != null) {
                ResetIdleTimer(this,null);
            }
        }

        /// <summary>
        /// Draws a one-pixel black line across the top edge of the icon row.
        /// </summary>
        private void panelIcons_Paint(object sender,PaintEventArgs e) {
            int y=0;
            int x=0;
            Pen p=new Pen(Color.Black,1);
            e.Graphics.DrawLine(p,0,y,this.Width-x,y);
            p.Dispose();
            
        }

        /// <summary>
        /// Has the interface-locked event signature so it can be hooked up directly. While locked,
        /// icon clicks are ignored.
        /// </summary>
        public void InterfaceLocked(object sender,InterfaceLockedArgs arg) {
            _interfacelocked=arg.locked;
        }

        /// <summary>
        /// When called from another thread, the call re-enters itself on the status bar's thread
        /// through Invoke.
        /// </summary>
        public void SetStatus(string message,WolfSenseStatusBar.StatusModes mode,bool temporary) {
            if (_statusbar.InvokeRequired) {
                _statusbar.Invoke(new SetStatusDelegate1(SetStatus),new object[] {message,mode,temporary});
            } else {
                _statusbar.SetStatus(message,mode,temporary);
            }
        }

        public void SetStatus(WolfSenseStatusBar.GenericStatusMessages message,WolfSenseStatusBar.StatusModes mode,bool temporary) {
            if (_statusbar.InvokeRequired) {
                _statusbar.Invoke(new SetStatusDelegate2(SetStatus),new object[] {message,mode,temporary});
            } else {
                _statusbar.SetStatus(message,mode,temporary);
            }
        }

        public void SetErrorMessage(string message) {
            if (_statusbar.InvokeRequired) {
                _statusbar.Invoke(new SetErrorMessageDelegate(SetErrorMessage),new object[] {message});
                return;
            }
            _statusbar.SetErrorMessage(message);
        }

        /// <summary>
        /// When called from another thread, it blocks on Invoke so the caller still receives the
        /// status bar's last error string.
        /// </summary>
        public String GetLastErrorMessage() {
            if (_statusbar.InvokeRequired) {
                return (String)_statusbar.Invoke (new GetLastErrorDelegate(GetLastErrorMessage));
            } else {
                return _statusbar.LastError;
            }
        }

        public void CriticalSystemMessage(string message) {
            if (_statusbar.InvokeRequired) {
                _statusbar.Invoke(new CriticalSystemMessageDelegate(CriticalSystemMessage),new object[] {message});
            } else {
                _statusbar.CriticalSystemMessage(message);
                // The icon row is rebuilt after each critical message.
                UpdateIcons();
            }
        }

        /// <summary>
        /// A null or empty name falls back to the configured location. Unlike the status methods,
        /// this does not marshal: each bar is updated only when called on its own thread and is
        /// skipped otherwise.
        /// </summary>
        public void UpdateTheLocationName(string locname,bool startinglogger) {
            _notebar.SuspendUpdates=false;
            string loc=locname;

            if (locname==null) {
                loc=_settings.LoggerSettings.LocationName;
            } else if (locname.Length==0) {
                loc=_settings.LoggerSettings.LocationName;
            }

            if (this._notebar.InvokeRequired==false) {
                _notebar.LocationPath=loc;
            }
            if (this._statusbar.InvokeRequired == false) {
                _statusbar.UpdateTheLocationName(loc,startinglogger);
            }
        }

        /// <summary>
        /// Clears the notes by setting a null location path, after turning updates back on.
        /// </summary>
        public void ClearNotes() {
            _notebar.SuspendUpdates=false;
            _notebar.LocationPath=null;
        }

        public void UpdateIcons() {
            SetupMenu();
        }

        public void RefreshNotes() {
            _notebar.SuspendUpdates=false;
            _notebar.Init(false);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components=new System.ComponentModel.Container();
            this.panelLine=new System.Windows.Forms.Panel();
            this.panelIcons=new System.Windows.Forms.Panel();
            this.panelMessages=new System.Windows.Forms.Panel();
            this.panelNotes=new System.Windows.Forms.Panel();
            this.panelStatus=new System.Windows.Forms.Panel();
            this.timerMenuFeedback=new System.Windows.Forms.Timer(this.components);
            this.panelMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLine
            // 
            this.panelLine.Dock=System.Windows.Forms.DockStyle.Top;
            this.panelLine.Location=new System.Drawing.Point(0,0);
            this.panelLine.Name="panelLine";
            this.panelLine.Size=new System.Drawing.Size(690,4);
            this.panelLine.TabIndex=0;
            // 
            // panelIcons
            // 
            this.panelIcons.Dock=System.Windows.Forms.DockStyle.Bottom;
            this.panelIcons.Location=new System.Drawing.Point(0,29);
            this.panelIcons.Name="panelIcons";
            this.panelIcons.Size=new System.Drawing.Size(690,27);
            this.panelIcons.TabIndex=1;
            this.panelIcons.Paint+=new System.Windows.Forms.PaintEventHandler(this.panelIcons_Paint);
            // 
            // panelMessages
            // 
            this.panelMessages.Controls.Add(this.panelNotes);
            this.panelMessages.Controls.Add(this.panelStatus);
            this.panelMessages.Dock=System.Windows.Forms.DockStyle.Top;
            this.panelMessages.Location=new System.Drawing.Point(0,4);
            this.panelMessages.Name="panelMessages";
            this.panelMessages.Size=new System.Drawing.Size(690,22);
            this.panelMessages.TabIndex=2;
            // 
            // panelNotes
            // 
            this.panelNotes.Dock=System.Windows.Forms.DockStyle.Right;
            this.panelNotes.Location=new System.Drawing.Point(336,0);
            this.panelNotes.Name="panelNotes";
            this.panelNotes.Size=new System.Drawing.Size(354,22);
            this.panelNotes.TabIndex=1;
            // 
            // panelStatus
            // 
            this.panelStatus.Dock=System.Windows.Forms.DockStyle.Left;
            this.panelStatus.Location=new System.Drawing.Point(0,0);
            this.panelStatus.Name="panelStatus";
            this.panelStatus.Size=new System.Drawing.Size(330,22);
            this.panelStatus.TabIndex=0;
            // 
            // timerMenuFeedback
            // 
            this.timerMenuFeedback.Tick+=new System.EventHandler(this.timerMenuFeedback_Tick);
            // 
            // WolfBarLap
            // 
            this.AutoScaleDimensions=new System.Drawing.SizeF(6F,13F);
            this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMessages);
            this.Controls.Add(this.panelIcons);
            this.Controls.Add(this.panelLine);
            this.Name="WolfBarLap";
            this.Size=new System.Drawing.Size(690,56);
            this.panelMessages.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Delegate types used to marshal SetupMenu and the public status methods onto the UI
        /// thread with Invoke.
        /// </summary>
        private delegate bool InvokeSetUpMenu();
        private delegate void SetStatusDelegate1(string message,WolfSenseStatusBar.StatusModes mode,bool temporary);
        private delegate void SetStatusDelegate2(WolfSenseStatusBar.GenericStatusMessages message,WolfSenseStatusBar.StatusModes mode,bool temporary);
        private delegate void SetErrorMessageDelegate(string message);
        private delegate string GetLastErrorDelegate();
        private delegate void CriticalSystemMessageDelegate(string message);
    }
}
