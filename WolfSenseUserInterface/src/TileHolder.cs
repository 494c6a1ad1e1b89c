/*
 * Hosts a paged board of tiles. On the first layout it loads the tile definitions from
 * TileManager, drops any whose condition or platform string fails, then places as many Tile
 * controls as fit, starting at _startingindex, and shows back, next and close buttons. Paging
 * comes from the buttons or from horizontal drags on the tile panel; each moves the start index by
 * up to five and rebuilds the layout. A tile click bumps that label's usage count in the registry,
 * raises TileButtonClicked, runs the tile's command through the WolfActionProcessor and rebuilds.
 * Paging resets an idle clock that IsElapsed compares against the timeout.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.International;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for TileHolder.
	/// </summary>
	public class TileHolder : System.Windows.Forms.UserControl
	{
		#region designer controls
		private System.Windows.Forms.Panel panelTiles;
		private System.Windows.Forms.Panel panelButtons;
		/// <summary>
		/// Write-only. Without it, tile commands are skipped and the sensor conditions evaluate
		/// false, because the probe query fails inside a catch.
		/// </summary>
		public WolfActionProcessor WolfActionProcessor {set{_actionprocessor= value;}}

		private WolfActionProcessor _actionprocessor;
		private bool mouseIsDown;
		/// <summary>
		/// Counts consecutive mouse moves in one direction while the button is held; a move the
		/// other way resets the opposite counter.
		/// </summary>
		private int _travelleftcount;
		private int _travelrightcount;
        #endregion

        public TileHolder()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// set up images for control buttons
			WolfSenseResources r = new WolfSenseResources(WolfSenseResources.ResourceSystem.UI);
			// set up each image
			pictureButtonNEXT.Picture = r.GetBitmap("WB_Next");
			pictureButtonBACK.Picture = r.GetBitmap("wb_back");
            pictureButtonCLOSE.Picture = r.GetBitmap("WB_CloseTile");
            // The nav buttons stay hidden until the first SetupTiles call runs ShowNavButtons.
            pictureButtonNEXT.Visible = false;
			pictureButtonBACK.Visible = false;
            pictureButtonCLOSE.Visible = false;
            // Pure magenta pixels in the button bitmaps are drawn transparent.
            pictureButtonBACK.TransparancyColor = Color.FromArgb(255, 0, 255);
			pictureButtonNEXT.TransparancyColor = Color.FromArgb(255, 0, 255);
            pictureButtonCLOSE.TransparancyColor = Color.FromArgb(255, 0, 255);
            panelTiles.MouseDown += new MouseEventHandler(panelTiles_MouseDown);
			panelTiles.MouseMove += new MouseEventHandler(panelTiles_MouseMove);
			panelTiles.MouseUp += new MouseEventHandler(panelTiles_MouseUp);
		}

		/// <summary>
		/// Ending the drag clears the last point and both counters, so a swipe must build its 31
		/// moves within one press.
		/// </summary>
		private void panelTiles_MouseUp(object sender, MouseEventArgs e)
		{
			_lastppoint = Point.Empty;
			mouseIsDown = false;
			_travelleftcount = 0;
			_travelrightcount = 0;
		}

		/// <summary>
		/// Each move to the right (larger X) adds to _travelleftcount and each move left adds to
		/// _travelrightcount. Once either passes 30 the matching swipe runs and that counter
		/// restarts, so dragging right pages back, dragging left pages forward, and a long drag can
		/// page several times. Moves with unchanged X leave both counters alone.
		/// </summary>
		private void panelTiles_MouseMove(object sender, MouseEventArgs e)
		{
			if(mouseIsDown && !_lastppoint.IsEmpty)
			{
				if(e.X > _lastppoint.X)
				{
					_travelleftcount++;
					_travelrightcount = 0;
				}
				if(e.X < _lastppoint.X)
				{
					_travelrightcount++;
					_travelleftcount = 0;
				}
				_lastppoint = new Point(e.X,e.Y);
				if(_travelrightcount >30)
				{
					SwipeRight();
					_travelrightcount = 0;
				}
				if(_travelleftcount > 30)
				{
					SwipeLeft();
					_travelleftcount = 0;
				}
			}
		}

		/// <summary>
		/// Records the press point; MouseMove ignores movement until this point is set.
		/// </summary>
		private void panelTiles_MouseDown(object sender, MouseEventArgs e)
		{
			mouseIsDown = true;
			_lastppoint = new Point(e.X,e.Y);
		}

		private void SwipeLeft()
		{
			DoBack();
		}

		private void SwipeRight()
		{
			DoForward();
		}

		/// <summary>
		/// BACK appears only when the board is scrolled past the first tile, and NEXT only when the
		/// last layout ran out of room; CLOSE is always shown.
		/// </summary>
		private void ShowNavButtons()
		{
			pictureButtonBACK.Visible = _startingindex > 0;
			pictureButtonNEXT.Visible = _overflowtiles;
            pictureButtonCLOSE.Visible = true;
		}

		private void pictureButtonNEXT_Click(object sender, System.EventArgs e)
		{
			DoForward();
		}

		/// <summary>
		/// Advances five tiles but clamps to three before the end, then to zero. With 12 tiles,
		/// starting at 5 gives 10, which is clamped to 9; with 2 tiles, 0+5 clamps to -1 and then
		/// to 0.
		/// </summary>
		private void DoForward()
		{
			_startingindex += 5;
			if(_startingindex > _tilecount - 3){_startingindex = (_tilecount - 3);}
			if(_startingindex < 0){_startingindex = 0;}
			SetupTiles();
			_idletimer = DateTime.Now;
		}

		private void pictureButtonBACK_Click(object sender, System.EventArgs e)
		{
			DoBack();
		}

		/// <summary>
		/// Steps back five tiles, never below zero, rebuilds the page and resets the idle clock
		/// used by IsElapsed.
		/// </summary>
		private void DoBack()
		{
			_startingindex -= 5;
			if(_startingindex < 0){ _startingindex = 0;}
			SetupTiles();
			_idletimer = DateTime.Now;
		}

		/// <summary>
		/// Takes effect at the next SetupTiles, DoForward or DoBack.
		/// </summary>
		public int StartAtTile
		{
			set{_startingindex = value;}
		}

		public void SetBKColor(Color c)
		{
			this.BackColor = c;
			panelTiles.BackColor = c;
			panelButtons.BackColor = c;
			pictureButtonBACK.BackColor = c;
			pictureButtonNEXT.BackColor = c;
            pictureButtonCLOSE.BackColor = c;
		}

		/// <summary>
		/// Clearing the cached channel list makes the next sensor condition query the probe again;
		/// tiles already filtered into _tiles are not re-tested.
		/// </summary>
		public void ResetChannels()
		{
			_channelsdecode =null;
		}
		/// <summary>
		/// Asks the probe once for all possible readings and caches the decoded channels. A failed
		/// call or any exception leaves the cache null, so sensor conditions evaluate false and the
		/// probe is asked again next time.
		/// </summary>
		private void LoadChannelDecode()
		{ 
			try
			{
				if(_channelsdecode == null)
				{
					Response r;
					r = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe",
						"GetAllPossibleReadings", (Parameters)null);
					if(r.IsOK)
					{
						_channelsdecode = new ProbeChannelsDecode(r.StructuredData, true);
					}
				}
			}
			catch
			{
				_channelsdecode = null;
			}
		}
		/// <summary>
		/// An empty string, or one starting with '*', matches every platform. Otherwise each
		/// platform looks for its own letter: A for Android, W for Windows Mobile, B for Windows
		/// Phone and T for Win32. On iOS the tile is kept unless the string contains Z. Any other
		/// platform excludes the tile.
		/// </summary>
		protected bool TestIncludeForPlatform(string platform)
		{
			if(platform.Length <=0){return true;}
			if(platform[0] == '*'){return true;}
			if(WolfSensePlatform.Platform == Platform.Android)
			{
				return (platform.IndexOf('A') >=0);
			}
			if(WolfSensePlatform.Platform == Platform.WindowsMobile)
			{
				return (platform.IndexOf('W') >=0);
			}
			if(WolfSensePlatform.Platform == Platform.WindowsPhone)
			{
				return (platform.IndexOf('B') >=0);
			}
			if(WolfSensePlatform.Platform == Platform.Win32)
			{
				return (platform.IndexOf('T') >=0);
			}
			if(WolfSensePlatform.Platform == Platform.iOS)
			{
				return (platform.IndexOf('Z') < 0);
			}
			return false;
		}

		/// <summary>
		/// Matches keywords as case-insensitive substrings in a fixed order, so the first keyword
		/// found decides. WIFI is always true, and CAMERA and VIDEO follow the platform
		/// capabilities. The three sensor keywords are true when any decoded probe channel is of
		/// that kind. Unknown text and any exception give false.
		/// </summary>
		protected bool TestCondition(string condition)
		{
			try
			{
				if(condition.ToUpper().IndexOf("WIFI") >=0){return true;}

                if(condition.ToUpper().IndexOf("CAMERA") >=0)
                {
                    return PlatformCapabilities.CameraAllowed;
                }

                if (condition.ToUpper().IndexOf("VIDEO") >= 0)
                {
                    return PlatformCapabilities.VideoAllowed;
                }

                if (condition.ToUpper().IndexOf("AIRSPEED") >=0)
				{
					LoadChannelDecode();
					if(_channelsdecode != null)
					{
						for(int j1=0;j1< _channelsdecode.SensorNums.Length;j1++)
						{
							if(Sensors.IsAirVelocity(_channelsdecode.SensorNums[j1]))
							{
								return true;
							}
						}
					}
					return false;
				}
				if (condition.ToUpper().IndexOf("BAROMETRIC") >=0)
				{
					LoadChannelDecode();
					if(_channelsdecode != null)
					{
						for(int j1=0;j1< _channelsdecode.SensorNums.Length;j1++)
						{
							if(Sensors.IsBarometricPressure(_channelsdecode.SensorNums[j1]))
							{
								return true;
							}
						}
					}
					return false;
				}
				if (condition.ToUpper().IndexOf("DIFFPRESSURE") >=0)
				{
					LoadChannelDecode();
					if(_channelsdecode != null)
					{
						for(int j1=0;j1< _channelsdecode.SensorNums.Length;j1++)
						{
							if(Sensors.IsDifferentialPressure(_channelsdecode.SensorNums[j1]))
							{
								return true;
							}
						}
					}
					return false;
				}
			}
			catch{}
			return false;
		}

		/// <summary>
		/// Also stored in _enabled because tile clicks check that field.
		/// </summary>
		public bool Enabled{set{_enabled = value; base.Enabled = value;}}
		private bool _enabled = true;

		/// <summary>
		/// Rebuilds the visible page. Old tile controls are disposed, and the tile list is loaded
		/// and filtered on first use only. Tiles from _startingindex on are then placed left to
		/// right with 6-pixel gaps, wrapping to a new row when the next one would pass the panel's
		/// right edge.
		/// </summary>
		public void SetupTiles()
		{
			int size = 60;
			panelButtons.Height = size;
			panelTiles.Height = (this.Height) - size;
			panelButtons.Dock = DockStyle.Bottom;
			panelTiles.Dock = DockStyle.Top;
			pictureButtonBACK.Size = new Size(32,32);
			pictureButtonNEXT.Size = new Size(32,32);
            pictureButtonCLOSE.Size = new Size(32, 32);
            pictureButtonBACK.Location = new Point(3,3);
			// NEXT sits 65 pixels in from the right edge of the button panel.
			pictureButtonNEXT.Location = new Point(panelButtons.Width - 33 - 32,3);
            // Tiles are copied out before clearing so each can be disposed after it leaves the
            // panel.
            Control[] oldTiles = new Control[panelTiles.Controls.Count];
            panelTiles.Controls.CopyTo(oldTiles, 0);
            panelTiles.Controls.Clear();
            foreach (Control oldTile in oldTiles) { oldTile.Dispose(); }
			// The filtered list is cached, so later calls do not re-read usage counts or re-test
			// conditions. After a removal, j steps back so the item that moves into that slot is
			// tested too.
			if(_tiles == null)
			{
				_tiles = TileManager.GetTiles();
				for(int j = 0; j < _tiles.Count; j++)
				{
					TileDef td = (TileDef)_tiles[j];
					if((td.condition.Length > 0) && (!TestCondition(td.condition)))
					{
						_tiles.RemoveAt(j);
						j--;
					}
				}

				for(int j = 0; j < _tiles.Count; j++)
				{
					TileDef td = (TileDef)_tiles[j];
					if(!TestIncludeForPlatform(td.platforms))
					{
						_tiles.RemoveAt(j);
						j--;
					}
				}
			}
			int xpos = STANDARDTILEWIDTHSPACER;
			int ypos = STANDARDTILEHEIGHTSPACER;
			_tilecount = _tiles.Count;
			_overflowtiles = false;
			for(int j = _startingindex; j < _tiles.Count; j++)
			{
				TileDef td = (TileDef)_tiles[j];
				Tile t = new Tile();
				// A tile spanning N columns also covers the N-1 gaps between them: width 2 gives
				// 2*130 + 6 = 266 pixels.
				int width = (td.width * STANDARDTILEWIDTH) + (td.width-1) * STANDARDTILEWIDTHSPACER;
				t.Size = new Size(width,STANDARDTILEHEIGHT);
				t.SetupTile(td.action,td.iconname,td.text,td.standard,td.flash,td.label);
				// Example with a 420-pixel panel and single-width tiles: tiles go at x 6, 142 and
				// 278. The fourth would need 414+136 = 550 pixels, so it wraps to x 6 and y 112.
				if(xpos+width+STANDARDTILEWIDTHSPACER > panelTiles.Width)
				{
					xpos = STANDARDTILEWIDTHSPACER;
					ypos += STANDARDTILEHEIGHT + STANDARDTILEHEIGHTSPACER;
					if(ypos > panelTiles.Height)
					{
						_overflowtiles=true;
						t.Dispose();
						break;
					}
				}
				// A tile whose bottom plus spacer would pass the panel height ends the page and
				// marks overflow, which makes NEXT visible.
				if(ypos+STANDARDTILEHEIGHT+STANDARDTILEHEIGHTSPACER > panelTiles.Height)
				{
					_overflowtiles=true;
					t.Dispose();
					break;
				}
				t.Location = new Point(xpos,ypos);
				panelTiles.Controls.Add(t);
				xpos +=  (width+STANDARDTILEWIDTHSPACER);
				//hook up event
				t.TileButtonClicked += new TileButtonClickedHandler(t_TileButtonClicked);
			}
			ShowNavButtons();
		}

		/// <summary>
		/// Ignored while disabled. The registry count is bumped before listeners hear the click and
		/// before the command runs; the page is then rebuilt.
		/// </summary>
		private void t_TileButtonClicked(object sender, TileButtonArgs arg)
		{
			if(!_enabled){return;}

			IncrementPosition(arg.id);
			if(TileButtonClicked != null){TileButtonClicked(this,arg);}
			if(_actionprocessor != null && arg.command.Length > 0)
			{
				_actionprocessor.SwitchToLiveWindow();
				_actionprocessor.Execute(arg.command);
			}
			SetupTiles();
		}

		public int TileBoardTimeOut
		{
			set{_tileboardtimeout = value;}
		}
		/// <summary>
		/// Setting the start to 0 makes DoBack stay at 0, so this rebuilds the first page and
		/// resets the idle clock.
		/// </summary>
		public void Restart()
		{
			StartAtTile=0;
			DoBack();
		}
		/// <summary>
		/// A timeout of 0 never elapses. Otherwise this is true once more seconds than the timeout
		/// (60 by default) have passed since construction or the last page change.
		/// </summary>
		public bool IsElapsed
		{
			get
			{
				if(_tileboardtimeout == 0){return false;}
				return (DateTime.Now-_idletimer).TotalSeconds > _tileboardtimeout;
			}
		}

		/// <summary>
		/// Adds one to the per-label count under the Tiles registry key, starting from 0 when
		/// absent; GetTiles sorts by this count.
		/// </summary>
		private void IncrementPosition(string label)
		{
			WolfRegistry r = new WolfRegistry("Tiles");
			int ct = (int)r.GetRegistryItem(label, 0);
			ct++;
			r.WriteRegistryItem(label,ct);
		}

		public event TileButtonClickedHandler TileButtonClicked;
		/// <summary>
		/// Set at construction; DoForward and DoBack reset it.
		/// </summary>
		public DateTime _idletimer = DateTime.Now;
		private Point _lastppoint = Point.Empty;
		public const  int STANDARDTILEWIDTH = 130;
		public const  int STANDARDTILEWIDTHSPACER = 6;
		public const  int STANDARDTILEHEIGHT = 100;
		public const  int STANDARDTILEHEIGHTSPACER = 6;
		private int _startingindex = 0;
		private int _tilecount = 0;
		private bool _overflowtiles = false;
		private int _tileboardtimeout = 60;
		private ProbeChannelsDecode _channelsdecode = null;
		private ArrayList _tiles = null;

		private System.ComponentModel.IContainer components;
        private PictureButton pictureButtonNEXT;
        private PictureButton pictureButtonBACK;
        private PictureButton pictureButtonCLOSE;


        /// <summary>
        /// Raises TileButtonClicked with empty arguments and does not pass through
        /// t_TileButtonClicked, so no count, command or rebuild follows.
        /// </summary>
        private void pictureButtonCLOSE_Click(object sender, EventArgs e)
        {
            if(TileButtonClicked != null)
            {
                TileButtonClicked(this, new TileButtonArgs("",""));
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
            this.panelTiles = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.pictureButtonNEXT = new PictureButton();
            this.pictureButtonBACK = new PictureButton();
            this.pictureButtonCLOSE = new PictureButton();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTiles
            // 
            this.panelTiles.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTiles.Location = new System.Drawing.Point(0, 0);
            this.panelTiles.Name = "panelTiles";
            this.panelTiles.Size = new System.Drawing.Size(150, 100);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.pictureButtonCLOSE);
            this.panelButtons.Controls.Add(this.pictureButtonNEXT);
            this.panelButtons.Controls.Add(this.pictureButtonBACK);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 106);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(150, 44);
            // 
            // pictureButtonNEXT
            // 
            this.pictureButtonNEXT.Location = new System.Drawing.Point(88, 4);
            this.pictureButtonNEXT.Name = "pictureButtonNEXT";
            this.pictureButtonNEXT.Size = new System.Drawing.Size(32, 32);
            this.pictureButtonNEXT.TabIndex = 1;
            this.pictureButtonNEXT.Click += new System.EventHandler(this.pictureButtonNEXT_Click);
            // 
            // pictureButtonBACK
            // 
            this.pictureButtonBACK.Location = new System.Drawing.Point(4, 4);
            this.pictureButtonBACK.Name = "pictureButtonBACK";
            this.pictureButtonBACK.Size = new System.Drawing.Size(32, 32);
            this.pictureButtonBACK.TabIndex = 0;
            this.pictureButtonBACK.Click += new System.EventHandler(this.pictureButtonBACK_Click);
            // 
            // pictureButtonCLOSE
            // 
            this.pictureButtonCLOSE.Location = new System.Drawing.Point(47, 4);
            this.pictureButtonCLOSE.Name = "pictureButtonCLOSE";
            this.pictureButtonCLOSE.Size = new System.Drawing.Size(32, 32);
            this.pictureButtonCLOSE.TabIndex = 2;
            this.pictureButtonCLOSE.Click += new System.EventHandler(this.pictureButtonCLOSE_Click);
            // 
            // TileHolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelTiles);
            this.Name = "TileHolder";
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion


    }
}
