/*
 * Shows sites (folders) and locations (.loc files) under a root folder as a tree, lets the user
 * create, rename and delete them, and keeps the chosen path in the settings' selection or in a
 * local one when there are no settings. RefreshTree rebuilds the TreeView from LocationManager's
 * master tree; _isupdating makes AfterSelect ignore selections made during that rebuild. User
 * selections go through SetLocation or SetSite, which store the path and refresh the location tag
 * and the WolfBar. A node's kind is known only from its ImageIndex (LOC, SITE or EMPTYLOC), and
 * disk paths are rebuilt as _root plus the node's FullPath. After a deletion, SelectNoLocation and
 * EnsureLocationSet pick a replacement location.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface {
	/// <summary>
	/// Location picker
	/// </summary>
	public class WolfSenseLocations : UserControl, IWindowBarWindow, ILocationSelector {

		#region Enums
		/// <summary>
		/// Read only by DoLayout: Full shows all six buttons, Partial hides delete and outdoor, and
		/// None hides every button.
		/// </summary>
		public enum ControlsMode {
			Full = 0,
			None = 1,
			Partial = 2
		};
		#endregion


		#region Constants
		/// <summary>
		/// These are image indexes into both icon lists, which hold three images each, and they are
		/// also the only node-type marker: every handler tells a site from a location by comparing
		/// TreeNode.ImageIndex with them.
		/// </summary>
		public const int LOC = 0;
		public const int SITE = 1;
		public const int EMPTYLOC = 2;
		#endregion

		#region Eventhandling and passdown handlers
		/// <summary>
		/// Fallback selection used by SelectionInfo only while _settings is null.
		/// </summary>
		private LocationSelectionInfo _localselectioninfo = new LocationSelectionInfo();
		private WolfSenseLocations.ControlsMode _controlmode = WolfSenseLocations.ControlsMode.Partial;
		/// <summary>
		/// Every disk path is built as _root + FullPath with no separator inserted between them, so
		/// _root is expected to end in one.
		/// </summary>
		public string _root;
		/// <summary>
		/// When true, PopulateTree adds site nodes only and skips all locations.
		/// </summary>
		private bool _supresslocs = false;
		private WolfSettings _settings;
		/// <summary>
		/// The last location path passed to SetLocation; EnsureLocationSet falls back to it through
		/// FindRealLocation when the current selection is empty.
		/// </summary>
		private string _lastselection = "";
		/// <summary>
		/// With settings, the selection lives in the settings object, so it is shared with any
		/// other holder of the same WolfSettings.
		/// </summary>
		public LocationSelectionInfo SelectionInfo { get { if (_settings == null) return _localselectioninfo; else return _settings.LocationSelectionInfo; } }
		public WolfSettings Settings {
			get {
				return _settings;
			}
			// Copies the stored location name into the selection path and reloads _root. Unlike
			// the constructor, it leaves _lastselection unchanged.
			set {
				_settings = value;
				if (_settings != null) {
					_settings.LocationSelectionInfo.Path = _settings.LoggerSettings.LocationName;
					_root = _settings.LoggerSettings.RootSitePath;
				}
			}
		}

		private WolfErrorLog _errorlog;
		public WolfErrorLog ErrorLogger { set { _errorlog = value; } }

		private System.Windows.Forms.Form _mainwindowform;
		public System.Windows.Forms.Form MainWindowForm { get { return _mainwindowform; } set { _mainwindowform = value; } }

		private WolfBar _wolfbar;
		/// <summary>
		/// UpdateWolfBar runs at once, so the bar shows the current selection as soon as it is
		/// attached.
		/// </summary>
		public WolfBar WolfBar {
			set { _wolfbar = value; UpdateWolfBar(); }
		}

		private WolfActionProcessor _wolfactions;
		/// <summary>
		/// Hooks lock changes into _interfacelocked and makes every UpdateLocations event rebuild
		/// the tree.
		/// </summary>
		public WolfActionProcessor WolfActionProcessor {
			set { _wolfactions = value; _wolfactions.InterfaceLocked += new InterfaceLockedHandler(this.InterfaceLocked); _wolfactions.UpdateLocations += new UpdateLocationsEventHandler(_wolfactions_UpdateLocations); }
		}

		private void _wolfactions_UpdateLocations(object sender, EventArgs e) {
			RefreshTree();
		}

		/// <summary>
		/// Passing true for suppresslocs shows sites only.
		/// </summary>
		public WolfSenseLocations(WolfSettings settings, bool suppresslocs) {
			WolfSenseLocationsConstructor(settings, suppresslocs);
		}

		public WolfSenseLocations(WolfSettings settings) {
			WolfSenseLocationsConstructor(settings, false);
		}

		/// <summary>
		/// True only while RefreshTree repopulates the tree, so that treeViewLocations_AfterSelect
		/// ignores the selection PopulateTree makes.
		/// </summary>
		bool _isupdating = false;
		Panel _containerpanel = null;

		Color _controlbkcolor = Color.White;
		bool _nocaption = false;

		/// <summary>
		/// Without settings, a fresh WolfLoggerSettings is created only to read its default
		/// RootSitePath. InitializeComponent has to run before the button setup below, because the
		/// buttons and image lists are created there. Images 0 to 5 match the six images added to
		/// imageListButtonsBig, in that order.
		/// </summary>
		protected void WolfSenseLocationsConstructor(WolfSettings settings, bool suppresslocs) {
			_settings = settings;
			_supresslocs = suppresslocs;

			if (settings != null) {
				_root = _settings.LoggerSettings.RootSitePath;
				_lastselection = _settings.LoggerSettings.LocationName;
			} else {
				WolfLoggerSettings newest = new WolfLoggerSettings();
				_root = newest.RootSitePath;
			}

			InitializeComponent();
			FontManager.GetLAPScalableFont();

			btnNewLoc.Picture = imageListButtonsBig.Images[0];
			btnNewSite.Picture = imageListButtonsBig.Images[1];
			btnRename.Picture = imageListButtonsBig.Images[2];
			btnDel.Picture = imageListButtonsBig.Images[3];
			btnOutdoor.Picture = imageListButtonsBig.Images[4];
			btnHelp.Picture = imageListButtonsBig.Images[5];


			treeViewLocations.Font = FontManager.GetScalableFont();
			btnNewLoc.TransparancyColor = Color.FromArgb(255, 0, 255);
			btnNewSite.TransparancyColor = Color.FromArgb(255, 0, 255);
			btnRename.TransparancyColor = Color.FromArgb(255, 0, 255);
			btnDel.TransparancyColor = Color.FromArgb(255, 0, 255);
			btnNewLoc.TransparancyColor = Color.FromArgb(255, 0, 255);
			btnHelp.TransparancyColor = Color.FromArgb(255, 0, 255);
		}

		/// <summary>
		/// PopulateTree re-selects the node matching SelectionInfo.Path, and _isupdating keeps that
		/// selection from being handled as a user click.
		/// </summary>
		private void RefreshTree() {
			_isupdating = true;
			treeViewLocations.Nodes.Clear();
			LocationNode root = LocationManager.GetMasterLocationTree();
			PopulateTree(root, null);
			_isupdating = false;
		}

		public void HighlightSelection() {
			treeViewLocations.Focus();
		}

		/// <summary>
		/// Recursive: node null means the top level. Sites come first, and each site recurses into
		/// its own children; then, unless suppressed, locations are added as leaves. Sites match
		/// the selection case-insensitively and locations case-sensitively. Each recursion level
		/// that finds a match sets SelectedNode itself.
		/// </summary>
		private void PopulateTree(LocationNode locnode, TreeNode node) {

			if (FontManager.IsUsingLargerFonts()) {
				treeViewLocations.ImageList = imageListIconsBig;
				treeViewLocations.Font = FontManager.GetScalableFont();
			} else {
				treeViewLocations.ImageList = imageListIconsSmall;
				treeViewLocations.Font = FontManager.GetFont(FontManager.FontSize.Regular);
			}

			TreeNode selectednode = null;

			foreach (LocationNode subsite in locnode.GetSubSites()) {
				string t = subsite.Shortname;
				// Backslashes become spaces and are trimmed, e.g. "Plant\" shows as "Plant". This
				// text becomes part of FullPath, which later code joins to _root.
				t = t.Replace('\\', ' ').Trim();

				TreeNode add = null;
				if (node == null)
					add = treeViewLocations.Nodes.Add(t);
				else
					add = node.Nodes.Add(t);
				if (add != null) {
					add.ImageIndex = SITE;
					add.SelectedImageIndex = SITE;

					if (SelectionInfo.Type == LocationSelectionInfo.SelectionType.Site) {
						if (subsite.Path.ToLower().CompareTo(SelectionInfo.Path.ToLower()) == 0)
							selectednode = add;
					}

					PopulateTree(subsite, add);
				}
			}

			if (!_supresslocs) {
				foreach (LocationNode location in locnode.GetSubLocations()) {

					TreeNode add = null;
					string t = location.Shortname;

					if (node == null) {
						add = treeViewLocations.Nodes.Add(t);
					} else {
						add = node.Nodes.Add(t);
					}

					if (add != null) {
						add.ImageIndex = LOC;
						add.SelectedImageIndex = LOC;

						// Empty locations get the EMPTYLOC icon; everywhere except
						// FindSuitableLocation they count as plain locations, because only SITE is
						// tested.
						if (location.Type == LocationNode.NodeType.Empty) {
							add.ImageIndex = EMPTYLOC;
							add.SelectedImageIndex = EMPTYLOC;
						}
					}

					if (SelectionInfo.Type == LocationSelectionInfo.SelectionType.Location) {
						if (location.Path.CompareTo(SelectionInfo.Path) == 0)
							selectednode = add;
					}
				}
			}

			// Selecting here raises AfterSelect, which does nothing only when the call comes
			// through RefreshTree.
			if (selectednode != null) {
				treeViewLocations.SelectedNode = selectednode;
				treeViewLocations.Focus();
			}
		}

		/// <summary>
		/// Compares direct children only, without recursion and case-insensitively;
		/// btnNewSite_Click uses it to reject a duplicate sub-site name.
		/// </summary>
		private bool DoesNodeContainName(TreeNode rootnode, string name) {
			bool found = false;
			foreach (object o in rootnode.Nodes) {
				if (((TreeNode)o).Text.ToLower().CompareTo(name.ToLower()) == 0)
					found = true;
			}
			return found;
		}
		#endregion

		#region Location tag support
		/// <summary>
		/// Tags are stored only when the registry value "locationtagmode" is 1; the default of 0
		/// means off.
		/// </summary>
		private void UpdateLocationTag() {
			if ((int)new WolfRegistry("PrineRexLive").GetRegistryItem("locationtagmode", 0) == 1) {
				LocationTags.StoreLocationTagFromSelectedLocation(_settings);
			}
		}
		#endregion

		#region Mode selection handling
		/// <summary>
		/// The path goes into the selection, _lastselection and the stored location name before
		/// UpdateWolfBar runs, because that method reads SelectionInfo.
		/// </summary>
		private void SetLocation(string loc) {
			SelectionInfo.Path = loc;
			_lastselection = loc;
			if (_settings != null)
				_settings.LoggerSettings.LocationName = loc;

			UpdateLocationTag();
			UpdateWolfBar();
		}

		/// <summary>
		/// Unlike SetLocation, this leaves _lastselection and the stored location name alone, so
		/// the logger keeps its last location while a site is selected.
		/// </summary>
		private void SetSite(string sitepath) {
			SelectionInfo.Path = sitepath;
			UpdateWolfBar();
		}
		#endregion

		#region Button handlers
		/// <summary>
		/// First works out a default site to offer the dialog. For a site node this is its full
		/// path. For a location it is the last folder of its parent, e.g. "A\B\Room" gives
		/// GetDirectoryName "A\B", whose last '\' is at 1, so the result is "B". Any error in that
		/// step is swallowed and leaves "Unknown" or a partial value.
		/// </summary>
		private void btnNewLoc_Click(object sender, EventArgs e) {
			if (_interfacelocked) return;
			try {
				string newsite = "";

				TreeNode selnode;
				string selitem = "Unknown";
				try {
					selnode = treeViewLocations.SelectedNode;
					if (selnode != null) {
						selitem = selnode.FullPath;
						if (selnode.ImageIndex == SITE) {
							if (selitem.Length == 0) {
								selitem = "";
							}
						} else {
							// A top-level location has no backslash, so no default site is
							// offered.
							if (selitem.IndexOf('\\') < 0) {
								selitem = "";
							} else {
								selitem = Path.GetDirectoryName(selitem);
							}
							if (selitem.EndsWith("\\")) {
								selitem = selitem.Substring(0, selitem.Length - 1);
							}
							int i = selitem.LastIndexOf('\\');
							if (i > 0) {
								selitem = selitem.Substring(i + 1);
							}
						}
					}
				} catch {
				}

				NewSiteOrLocation dlg = new NewSiteOrLocation(NewSiteOrLocation.Mode.NewLocation, "", selitem);

				if (dlg.ShowDialog() == DialogResult.Cancel) {
					return;
				}
				if (dlg.SelectedAction == NewSiteOrLocation.Action.Nothing) {
					return;
				}
				// The dialog can also ask for an outdoor air file, which is made from the current
				// tree selection instead of a typed name.
				if (dlg.SelectedAction == NewSiteOrLocation.Action.CreateOutdoorAirFile) {
					DoOutdoorAir();
					return;
				}

				string filename = "";
				string nfilename = dlg.Value;
				string subfilename = "";
				// Normalises the typed name and splits it at the last backslash. "Floor1/Room2"
				// gives subfilename "Floor1\" and nfilename "Room2". "\Sub\Room" gives "\Sub\",
				// which the leading-backslash check below turns into a path from the root.
				nfilename = nfilename.Replace("/", "\\");
				nfilename = nfilename.Replace("\\\\", "\\");
				if (nfilename.IndexOf("\\") >= 0) {
					int i = nfilename.LastIndexOf("\\");
					if (i > 0) {
						subfilename = nfilename.Substring(0, i);
						if (!subfilename.EndsWith("\\"))
							subfilename = subfilename + "\\";
						nfilename = nfilename.Substring(i + 1);
					}
				}

				// The target folder is the selected site itself or a location's parent; a
				// top-level location gives "".
				selnode = treeViewLocations.SelectedNode;
				string selection = "";
				if (selnode != null) {
					selection = selnode.FullPath;
					if (selnode.ImageIndex == SITE) {
						newsite = selection;
					} else {
						selnode = selnode.Parent;
						if (selnode != null) {
							newsite = selnode.FullPath;
						} else {
							newsite = "";
						}
					}
				} else {
					// With nothing selected the file goes under _root (in its typed sub-folder)
					// without SetLocation, so the stored selection does not change; the node is
					// added by hand, or the tree rebuilt for a sub-folder.
					filename = _root + subfilename.TrimStart('\\') + nfilename + ".loc";
					if (System.IO.File.Exists(filename)) {
						WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "LOCTAB_LOCEXISTS", "A location with that name already exists.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
						return;
					}
					LocationManager.CreateEmptyLocation(filename);
					// A sub-folder may create nodes that do not exist yet, so the whole tree is
					// rebuilt rather than one node added.
					if (subfilename.Length > 0) {
						RefreshTree();
						return;
					}
					TreeNode add = treeViewLocations.Nodes.Add(nfilename);
					add.ImageIndex = EMPTYLOC;
					add.SelectedImageIndex = EMPTYLOC;
					add.EnsureVisible();
					return;
				}

				if (newsite.Length > 0) {
					if (!newsite.EndsWith("\\")) {
						newsite = newsite + "\\";
					}
				}

				// A leading backslash means "from the root", so the selected site is dropped.
				if (subfilename.StartsWith("\\")) {
					subfilename = subfilename.Substring(1);
					newsite = "";
				}

				// Example: _root + "Plant\" + "Floor1\" + "Room2" + ".loc".
				filename = _root + newsite + subfilename + nfilename + ".loc";

				if (System.IO.File.Exists(filename)) {
					WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "LOCTAB_LOCEXISTS", "A location with that name already exists.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
					return;
				}

				LocationManager.CreateEmptyLocation(filename);

				// The selection is set before the rebuild, so PopulateTree can match and select
				// the new node.
				SetLocation(filename);
				RefreshTree();
			} catch {
				WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "ERRORCREATINGLOC", "There was an error creating the Location.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
			}

		}

		/// <summary>
		/// CreateSite targets the selected site or a location's parent; CreateTopLevelSite forces
		/// the root. Duplicates are checked against the tree's child nodes and then against the
		/// disk.
		/// </summary>
		private void btnNewSite_Click(object sender, EventArgs e) {
			if (_interfacelocked) return;
			try {
				string newsite = "";

				NewSiteOrLocation dlg = new NewSiteOrLocation(NewSiteOrLocation.Mode.NewSite, "", "");

				if (dlg.ShowDialog() == DialogResult.Cancel) {
					return;
				}

				string filename = dlg.Value;
				string found = "";
				TreeNode selnode = null;

				if (dlg.SelectedAction == NewSiteOrLocation.Action.Nothing) {
					return;
				}
				if (dlg.SelectedAction == NewSiteOrLocation.Action.CreateSite) {
					selnode = treeViewLocations.SelectedNode;
					if (selnode != null) {
						found = selnode.FullPath;
						if (selnode.ImageIndex == SITE) {
							newsite = found;
						} else {
							selnode = selnode.Parent;
							if (selnode != null) {
								newsite = selnode.FullPath;
							}
						}
					}
				}
				if (dlg.SelectedAction == NewSiteOrLocation.Action.CreateTopLevelSite) {
					newsite = "";
				}

				// Also reached when CreateSite found no parent, because nothing was selected or a
				// top-level location was selected; the user still confirms. This branch checks
				// only the disk for duplicates.
				if (newsite.Length == 0) {
					if (DialogResult.OK == WolfMessageBox.DisplayMessage(MainWindowForm, "Create a new top-level site named '" + filename + "'?", WolfMessageBox.GenericCaptions.Confirm, WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.CancelOK)) {
						string target = _root + filename;
						if (System.IO.Directory.Exists(target)) {
							WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "LOCTAB_SITEEXISTS", "A site with that name already exists.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
							return;
						}
						System.IO.Directory.CreateDirectory(target);
						TreeNode add = treeViewLocations.Nodes.Add(filename);
						add.ImageIndex = SITE;
						add.SelectedImageIndex = SITE;
						add.EnsureVisible();
						// The node is added by hand, so the master tree is only flagged for
						// rebuild rather than reloaded here.
						LocationManager.ForceMasterLocationTreeRebuild();
						SetSite(target);
						// Setting SelectedNode raises AfterSelect, which calls SetSite again with
						// _root + FullPath and clears the bar's notes.
						treeViewLocations.SelectedNode = add;
						HighlightSelection();
					}
					return;
				} else {
					if (selnode != null) {
						if (newsite.Length > 0) {
							if (DoesNodeContainName(selnode, filename)) {
								WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "LOCTAB_SITEEXISTS", "A site with that name already exists.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
								return;
							}

							string lastpath = DirectoryRelated.GetLastPath(_root + newsite);
							string question ="Create a new site '" + filename + "' within '" + lastpath + "?";

							if (DialogResult.OK ==  WolfMessageBox.DisplayMessage(this.MainWindowForm, question, WolfMessageBox.GenericCaptions.Confirm, WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.CancelOK)) {
								// newsite comes from FullPath, which has no trailing separator, so
								// one is inserted here.
								string target = _root + newsite + "\\" + filename;
								if (System.IO.Directory.Exists(target)) {
									WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "LOCTAB_SITEEXISTS", "A site with that name already exists.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
									return;
								}
								System.IO.Directory.CreateDirectory(target);
								SetSite(target);
								TreeNode add = selnode.Nodes.Add(filename);
								add.ImageIndex = SITE;
								add.SelectedImageIndex = SITE;
								add.EnsureVisible();
								treeViewLocations.SelectedNode = add;
								HighlightSelection();
								LocationManager.ForceMasterLocationTreeRebuild();
							}
						}
					}
				}
			} catch {
				WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "LOCTAB_ERRORCREATINGSITE", "There was an error creating the site.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
			}

		}


		/// <summary>
		/// Sites are renamed by moving the directory; locations go through
		/// LocationManager.RenameLocation, which returns the new path or null.
		/// </summary>
		private void btnRename_Click(object sender, EventArgs e) {
			if (_interfacelocked) return;
			try {
				string filename = "";
				string sel = "";

				TreeNode selnode = treeViewLocations.SelectedNode;
				if (selnode != null) {
					sel = selnode.FullPath;
					if (selnode.ImageIndex == SITE) {
						string oldname = selnode.Text;
						NewSiteOrLocation dlg = new NewSiteOrLocation(NewSiteOrLocation.Mode.Rename, oldname, "");
						if (dlg.ShowDialog() == DialogResult.Cancel) {
							return;
						}
						if (dlg.SelectedAction == NewSiteOrLocation.Action.Nothing) {
							return;
						}

						// Example: renaming node "Plant\Floor1" to "Level1" moves it to _root +
						// "Plant\" + "Level1".
						filename = _root + (selnode.Parent == null ? "" : selnode.Parent.FullPath + "\\") + dlg.Value;
						string sourcename = _root + sel;
						selnode.Text = dlg.Value;
						System.IO.Directory.Move(sourcename, filename);
						LocationManager.ForceMasterLocationTreeRebuild();
						SetSite(filename);
					} else {
						string oldname = selnode.Text;
						NewSiteOrLocation dlg = new NewSiteOrLocation(NewSiteOrLocation.Mode.Rename, oldname, "");
						if (dlg.ShowDialog() == DialogResult.Cancel) {
							return;
						}
						if (dlg.SelectedAction == NewSiteOrLocation.Action.Nothing) {
							return;
						}
						LocationManager.ForceMasterLocationTreeRebuild();
						selnode.Text = dlg.Value;

						// sel was read before the node text changed, so the old file path is
						// passed.
						filename = LocationManager.RenameLocation(_root + sel + ".loc", dlg.Value);
						if (filename != null) {
							SetLocation(filename);
						} else {
							// Thrown only so the catch shows the rename error.
							throw new Exception("Rename Error");
						}
					}
				}
			} catch {
				WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "LOCTAB_ERRORRENAME", "There was an error renaming the file.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
			}

		}

		/// <summary>
		/// A site needs two confirmations and is removed with everything under it. A location is
		/// handed to the DeleteLocation dialog. Either way a replacement location is then chosen.
		/// </summary>
		private void btnDel_Click(object sender, EventArgs e) {
			if (_interfacelocked) return;
			try {

				string filename = "";
				string selectedpath = "";

				TreeNode selnode = treeViewLocations.SelectedNode;
				if (selnode != null) {
					selectedpath = selnode.FullPath;
					if (selnode.ImageIndex == SITE) {

						filename = _root + selectedpath;
						string fileonly = DirectoryRelated.GetLastPath(filename);

						if (WolfMessageBox.DisplayMessage(this.MainWindowForm, "Are you sure you want to delete the site '" + fileonly + "' and all sub-sites and locations within?", "Delete", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo) == DialogResult.Yes) {
							if (WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "LOCTAB_DELETESITECONFIRM", "This action can not be undone! Are you really sure you want to remove all files, sites and sub-sites within?", WolfMessageBox.GenericCaptions.Confirm, WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo) == DialogResult.Yes) {
								// The rebuild is flagged before DestroyAll, whether or not the
								// deletion succeeds.
								LocationManager.ForceMasterLocationTreeRebuild();
								if (FileRelated.DestroyAll(filename)) {
									VoiceOver.Play(VoiceOver.VoiceOverTypes.Erase, true);
									selnode.Remove();
									// Clears the stored path, and EnsureLocationSet then finds a
									// replacement location.
									SelectNoLocation();
								}
							}
						}
					} else {
						filename = _root + selectedpath + ".loc";

						DeleteLocation dellocation = new DeleteLocation(filename);
						if (dellocation.ShowDialog() != DialogResult.Cancel) {
							LocationManager.ForceMasterLocationTreeRebuild();
							RefreshTree();
							SelectNoLocation();
						}
					}
				}
			} catch {
				WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "LOCTAB_ERRORDELETING", "There was an error deleting the file.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
			}

		}


		private void btnOutdoor_Click(object sender, EventArgs e) {
			if (_interfacelocked) return;
			DoOutdoorAir();
		}
		#endregion

		#region Graphics layout
		/// <summary>
		/// Only stored; it takes effect on the next DoLayout, which runs when ContainerPanel is set
		/// or Active becomes true.
		/// </summary>
		public ControlsMode ControlMode {
			set { _controlmode = value; }
		}

		/// <summary>
		/// Applied at once, and reapplied to the buttons by DoLayout.
		/// </summary>
		public Color ControlBackgroundColor {
			set {
				_controlbkcolor = value;

				panelLinks.BackColor = _controlbkcolor;
				btnDel.BackColor = _controlbkcolor;
				btnNewLoc.BackColor = _controlbkcolor;
				btnNewSite.BackColor = _controlbkcolor;
				btnOutdoor.BackColor = _controlbkcolor;
				btnRename.BackColor = _controlbkcolor;
				btnHelp.BackColor = _controlbkcolor;
			}
		}
		Color _treebkcolor = Color.White;
		public Color TreeBackgroundColor {
			set {
				_treebkcolor = value;
				panelLocTree.BackColor = _treebkcolor;
				treeViewLocations.BackColor = _treebkcolor;
			}
		}

		/// <summary>
		/// The setter lays out immediately, and DoLayout reads this panel's size, so a null panel
		/// throws there; Active = true needs it set first.
		/// </summary>
		public Panel ContainerPanel {
			get { return _containerpanel; }
			set { _containerpanel = value; DoLayout(); }
		}

		public bool NoCaption {
			set { _nocaption = value; }
		}

		/// <summary>
		/// Fills the container with a 2px margin: the tree panel above and a 40px button strip
		/// below. Example with a 310x380 container: the strip is 306x40 at (2,342), the tree panel
		/// is 306x340 at (2,2), and the tree is 296x330 at (5,5).
		/// </summary>
		private void DoLayout() {
			btnNewLoc.BackColor = _controlbkcolor;
			btnNewSite.BackColor = _controlbkcolor;
			btnRename.BackColor = _controlbkcolor;
			btnDel.BackColor = _controlbkcolor;
			btnOutdoor.BackColor = _controlbkcolor;
			btnHelp.BackColor = _controlbkcolor;

			Size qsize = new Size(40, 40);
			btnOutdoor.Size = qsize;
			btnNewLoc.Size = qsize;
			btnNewSite.Size = qsize;
			btnRename.Size = qsize;
			btnDel.Size = qsize;
			btnHelp.Size = qsize;

			panelLinks.Size = new Size(_containerpanel.Size.Width - 4, qsize.Height);

			panelLocTree.Dock = DockStyle.None;
			panelLocTree.Size = new Size(_containerpanel.Size.Width - 4, _containerpanel.Size.Height - panelLinks.Height);
			panelLocTree.Location = new Point(2, 2);

			int top = 5;
			int left = 5;
			int rightwidth = 0;
			treeViewLocations.Size = new Size(panelLocTree.Width - left * 2 - rightwidth, panelLocTree.Height - 2 * top);

			panelLocTree.Location = new Point(2, 2);
			// WolfSensePlatform.Platform is read here, not DevicePlatform.
			if (WolfSensePlatform.Platform == Platform.Windows) {
				treeViewLocations.BorderStyle = BorderStyle.FixedSingle;
			}

			treeViewLocations.Dock = DockStyle.None;
			treeViewLocations.Location = new System.Drawing.Point(left, top);

			panelLinks.Location = new Point(2, panelLocTree.Height + 2);

			// Each visible button moves x by 24 + 15 = 39. In Full mode the buttons sit at x 8,
			// 47, 86, 125, 164 and 203; in Partial mode Help lands at 125.
			int x = 8;
			int y = 0;
			int spacer = 15;

			if (_controlmode == ControlsMode.Full) {
				btnNewLoc.Visible = true;
				btnNewSite.Visible = true;
				btnRename.Visible = true;
				btnDel.Visible = true;
				btnOutdoor.Visible = true;
				btnHelp.Visible = true;
			}

			if (_controlmode == ControlsMode.Partial) {
				btnNewLoc.Visible = true;
				btnNewSite.Visible = true;
				btnRename.Visible = true;
				btnDel.Visible = false;
				btnOutdoor.Visible = false;
				btnHelp.Visible = true;
			}

			if (_controlmode == ControlsMode.None) {
				btnNewLoc.Visible = false;
				btnNewSite.Visible = false;
				btnRename.Visible = false;
				btnDel.Visible = false;
				btnOutdoor.Visible = false;
				btnHelp.Visible = false;
			}

			Position(btnNewLoc, ref x, ref y, spacer);
			Position(btnNewSite, ref x, ref y, spacer);
			Position(btnRename, ref x, ref y, spacer);
			if (_controlmode == ControlsMode.Full) {
				Position(btnDel, ref x, ref y, spacer);
				Position(btnOutdoor, ref x, ref y, spacer);
			}
			Position(btnHelp, ref x, ref y, spacer);
		}


		/// <summary>
		/// Hidden controls keep their old location and take no space.
		/// </summary>
		private void Position(System.Windows.Forms.Control c, ref int xpos, ref int ypos, int spacer) {
			if (c.Visible) {
				c.Location = new Point(xpos, ypos);
				xpos += 24;
				xpos = xpos + spacer;
			}
		}

		Platform _platform = Platform.Windows;
		public Platform DevicePlatform { get { return _platform; } set { _platform = value; } }

		bool isactive = false;
		/// <summary>
		/// On activation the master tree is flagged for rebuild before RefreshTree, so disk changes
		/// made while hidden appear; then layout runs.
		/// </summary>
		public bool Active {
			get { return isactive; }
			set {
				isactive = value;
				if (isactive) {
					LocationManager.ForceMasterLocationTreeRebuild();
					this.Show();
					RefreshTree();
					DoLayout();
				} else {
					this.Hide();
				}
			}
		}
		#endregion

		#region Support methods
		/// <summary>
		/// Rebuilds the tree from the master tree without flagging it for rebuild first.
		/// </summary>
		public void RescanFiles() {
			RefreshTree();
		}

		private void linkLabelOutdoor_Click(object sender, EventArgs e) {
			DoOutdoorAir();
		}

		/// <summary>
		/// For a site node, a path inside the site folder ending "\xxx.loc" is passed, so the
		/// file's folder is the site; for a location, its own file is passed. With nothing selected
		/// it does nothing. A failure is reported through _wolfactions, so the WolfActionProcessor
		/// must have been set.
		/// </summary>
		private void DoOutdoorAir() {
			string file = "";
			TreeNode selnode = treeViewLocations.SelectedNode;
			if (selnode != null) {
				string sel = selnode.FullPath;
				if (selnode.ImageIndex == SITE) {
					file = _root + sel + "\\xxx.loc";
				} else {
					file = _root + sel + ".loc";
				}
			}
			if (file.Length > 0) {
				string outdoorfilename;
				if (LocationManager.CreateOutdoorAirFile(file, out outdoorfilename)) {
					SetLocation(outdoorfilename);
					RefreshTree();
				} else {
					_wolfactions.WolfBar.SetErrorMessage("Unable to create outdoor air file.");
				}
			}
		}
		#endregion
		#region IWindowBarWindow implmentation
		/// <summary>
		/// Set from the WolfActionProcessor event; while true, the create, rename, delete and
		/// outdoor button handlers return at once.
		/// </summary>
		private bool _interfacelocked = false;
		public void InterfaceLocked(object sender, InterfaceLockedArgs arg) {
			_interfacelocked = arg.locked;
		}
		public void RemoveWindow() {
		}
		#endregion

		# region ILocationSelector implementation

		/// <summary>
		/// Picks the first unused "LocationN" name counting from 1, e.g. with Location1.loc and
		/// Location2.loc present it creates Location3.loc. With nothing selected the file goes in
		/// _root and its node is added by hand without SetLocation, so the selection stays as it
		/// was.
		/// </summary>
		private void AutoCreateLocation() {
			try {
				int num = 1;
				string newsite = "";
				string newfile = "";
				string file = "";
				string suffix = "";
				string found = "";

				TreeNode selnode = treeViewLocations.SelectedNode;
				if (selnode != null) {
					found = selnode.FullPath;
					if (selnode.ImageIndex == SITE) {
						newsite = found;
					} else {
						selnode = selnode.Parent;
						if (selnode != null) {
							newsite = selnode.FullPath;
						} else {
							newsite = "";
						}
					}
				} else {
					do {
						newfile = "Location" + num.ToString();
						file = _root + newfile + ".loc";
						num++;
					} while (System.IO.File.Exists(file));

					TreeNode add = treeViewLocations.Nodes.Add(newfile);
					add.ImageIndex = EMPTYLOC;
					add.SelectedImageIndex = EMPTYLOC;
					add.EnsureVisible();

					FileRelated.CreateEmptyFile(file);
					return;
				}
				if (newsite.Length > 0) {
					if (!newsite.EndsWith("\\")) {
						newsite = newsite + "\\";
					}
				}


				// num is bumped after each name is built, and the loop stops at the first name
				// with no file on disk.
				do {
					newfile = "Location" + num.ToString();
					file = _root + newsite + suffix + newfile + ".loc";
					num++;
				} while (System.IO.File.Exists(file));

				LocationManager.CreateEmptyLocation(file);

				SetLocation(file);
				RefreshTree();

			} catch {
				WolfMessageBox.DisplayMessageByResource(this.MainWindowForm, "ERRORCREATINGLOC", "There was an error creating the Location.", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
			}
		}

		/// <summary>
		/// Returns whether a location is chosen. A selected site offers to auto-create one inside
		/// it; a selected location is copied into the settings and tagged; any other selection type
		/// returns false.
		/// </summary>
		public bool ForceSelect() {
			if (SelectionInfo.Type == LocationSelectionInfo.SelectionType.Site) {
				string sname = DirectoryRelated.GetLastPath(SelectionInfo.Path);
				if (DialogResult.Yes == WolfMessageBox.DisplayMessage(_mainwindowform, "You have selected a Site folder, would you like to auto-create a location within '" + sname + "'?", "No location selected", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo)) {
					AutoCreateLocation();
					if (_settings != null) {
						_settings.LoggerSettings.LocationName = SelectionInfo.Path;
						UpdateLocationTag();
					}
					return true;
				}
				return false;
			}
			if (SelectionInfo.Type == LocationSelectionInfo.SelectionType.Location) {
				if (_settings != null) {
					_settings.LoggerSettings.LocationName = SelectionInfo.Path;
					UpdateLocationTag();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// For a site, the bar is given "Site_note.loc" inside that folder, adding a separator when
		/// needed, e.g. "Plant" becomes "Plant\Site_note.loc".
		/// </summary>
		protected void UpdateWolfBar() {
			if (_wolfbar == null)
				return;

			if (SelectionInfo.Type == LocationSelectionInfo.SelectionType.Site) {
				string note = SelectionInfo.Path + "Site_note.loc";
				if (!SelectionInfo.Path.EndsWith("\\")) {
					note = SelectionInfo.Path + "\\Site_note.loc";
				}
				_wolfbar.UpdateTheLocationName(note, false);
			} else {
				_wolfbar.UpdateTheLocationName(SelectionInfo.Path, false);
			}
		}

		/// <summary>
		/// If the path no longer exists, the first .loc file in the same folder is used; when there
		/// is none (or the folder is gone with its site), "" is returned, so the caller searches
		/// the tree.
		/// </summary>
		private string FindRealLocation(string path) {

			if (System.IO.File.Exists(path)) {
				return path;
			}
			string folder = DirectoryRelated.GetPath(path);
			// Directory.GetFiles does not guarantee any order, so the "first" file is whichever
			// the array happens to start with.
			string[] ff = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder, "*.loc") : null;
			if (ff == null || ff.Length == 0) {
				return "";
			}
			// In the folder's own form: under Mono the found name comes back after a '/'.
			return folder + System.IO.Path.GetFileName(ff[0]);
		}

		/// <summary>
		/// Searches the direct children before going deeper, depth-first, into each child. With
		/// emptyonly it accepts only EMPTYLOC nodes; otherwise only LOC nodes. It returns FullPath
		/// + ".loc" relative to _root, or null, and EnsureVisible expands the parents of the node
		/// it finds.
		/// </summary>
		private string FindSuitableLocation(TreeNode n, bool emptyonly) {

			//first just the locations

			foreach (TreeNode nn in n.Nodes) {
				if (nn.ImageIndex == LOC && !emptyonly) {
					nn.EnsureVisible();
					return nn.FullPath + ".loc";
				}
				if (emptyonly && nn.ImageIndex == EMPTYLOC) {
					nn.EnsureVisible();
					return nn.FullPath + ".loc";
				}
			}

			//now dive down

			foreach (TreeNode nn in n.Nodes) {
				string result = FindSuitableLocation(nn, emptyonly);
				if (result != null)
					return result;
			}
			return null;
		}

		/// <summary>
		/// _lastselection is left in place, so EnsureLocationSet can still look next to the old
		/// file.
		/// </summary>
		private void SelectNoLocation() {
			SelectionInfo.Path = "";
			if (_settings != null)
				_settings.LoggerSettings.LocationName = "";
			UpdateLocationTag();
			EnsureLocationSet();
		}

		/// <summary>
		/// This is designed to guarantee that a location is set after deleting a location, etc.
		/// </summary>
		private void EnsureLocationSet() {
			//automatically choose a location
			try {
				// Tries, in order: the current path; _lastselection or a .loc file beside it; the
				// selected node's subtree, empty locations first; then every top-level node, all
				// empty locations first and then the rest.
				string newspotname = SelectionInfo.Path;
				//empty? path removed since it is no good
				if (newspotname.Length == 0) {
					newspotname = FindRealLocation(_lastselection);
				}
				if (newspotname.Length <= 0) {

					string sitepath = null;

					//try down in selected node first
					TreeNode root2 = treeViewLocations.SelectedNode;
					if (root2 != null) {
						sitepath = FindSuitableLocation(root2, true);
						if (sitepath == null) {
							sitepath = FindSuitableLocation(root2, false);
						}
					}


					if (sitepath == null) {
						foreach (TreeNode n in treeViewLocations.Nodes) {
							if (sitepath == null) {
								sitepath = FindSuitableLocation(n, true);
							}
						}
						foreach (TreeNode n in treeViewLocations.Nodes) {
							if (sitepath == null) {
								sitepath = FindSuitableLocation(n, false);
							}
						}
					}

					if (sitepath != null) {
						newspotname = _root + sitepath;
					}
				}
				// A path containing both '$' and "recycle" is swapped for a new timestamped "Log
				// ..." file under the root, with ':' replaced by '-'. This step reads _settings,
				// so with no settings it throws into the silent catch below.
				if (newspotname.IndexOf('$') >= 0 && newspotname.ToLower().IndexOf("recycle") >= 0) {
					string loc = "Log " + StringRelated.FormatDateTime(System.DateTime.Now);
					loc = loc.Replace(":", "-");
					string emergencyfile = _settings.LoggerSettings.RootSitePath + loc + ".loc";
					if (!File.Exists(emergencyfile)) {
						FileRelated.CreateEmptyFile(emergencyfile);
					}
					newspotname = emergencyfile;
					_settings.LocationSelectionInfo.Path = emergencyfile;
				}
				// If nothing was found, newspotname is "" and an empty selection is stored.
				SetLocation(newspotname);
				RefreshTree();
			} catch {
			}
		}
		#endregion

		/// <summary>
		/// Any icon other than SITE, including EMPTYLOC, is treated as a location file at _root +
		/// FullPath + ".loc".
		/// </summary>
		private void treeViewLocations_AfterSelect(object sender, TreeViewEventArgs e) {
			if (_isupdating) {
				return;
			}
			string filename = "";
			string selectedpath = "";
			TreeNode selnode = treeViewLocations.SelectedNode;
			if (selnode != null) {
				selectedpath = selnode.FullPath;
				if (selnode.ImageIndex == SITE) {
					if (_wolfbar != null) {
						_wolfbar.ClearNotes();
					}
					SetSite(_root + selectedpath);
				} else {
					filename = _root + selectedpath + ".loc";
					SetLocation(filename);
				}
			}
		}

		private void btnHelp_Click(object sender, EventArgs e) {
			WolfSenseUserInterface.Help.Show("SitesAndLocations", this._mainwindowform);
		}

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panelLocTree;
		private System.Windows.Forms.Panel panelLinks;
		private System.Windows.Forms.ImageList imageListButtonsBig;
		private System.Windows.Forms.TreeView treeViewLocations;
		private PictureButton btnNewLoc;
		private System.Windows.Forms.ImageList imageListIconsSmall;
		private System.Windows.Forms.ImageList imageListIconsBig;
		private PictureButton btnOutdoor;
		private PictureButton btnDel;
		private PictureButton btnRename;
		private PictureButton btnNewSite;
		private PictureButton btnHelp;

		/// <summary>
		/// Disposes the designer's component container, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The order of images added here fixes the indexes used elsewhere: button pictures 0 to 5
		/// in the constructor, and LOC, SITE and EMPTYLOC in the icon lists. DoLayout later
		/// overrides these sizes, positions and the tree's Fill docking.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WolfSenseLocations));
			this.panelLocTree = new System.Windows.Forms.Panel();
			this.treeViewLocations = new System.Windows.Forms.TreeView();
			this.panelLinks = new System.Windows.Forms.Panel();
			this.btnHelp = new PictureButton();
			this.btnOutdoor = new PictureButton();
			this.btnDel = new PictureButton();
			this.btnRename = new PictureButton();
			this.btnNewSite = new PictureButton();
			this.btnNewLoc = new PictureButton();
			this.imageListButtonsBig = new System.Windows.Forms.ImageList();
			this.imageListIconsSmall = new System.Windows.Forms.ImageList();
			this.imageListIconsBig = new System.Windows.Forms.ImageList();
			this.panelLocTree.SuspendLayout();
			this.panelLinks.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLocTree
			// 
			this.panelLocTree.Controls.Add(this.treeViewLocations);
			this.panelLocTree.Location = new System.Drawing.Point(4, 20);
			this.panelLocTree.Name = "panelLocTree";
			this.panelLocTree.Size = new System.Drawing.Size(303, 256);
			// 
			// treeViewLocations
			// 
			this.treeViewLocations.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewLocations.Location = new System.Drawing.Point(0, 0);
			this.treeViewLocations.Name = "treeViewLocations";
			this.treeViewLocations.Size = new System.Drawing.Size(303, 256);
			this.treeViewLocations.TabIndex = 0;
			this.treeViewLocations.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewLocations_AfterSelect);
			// 
			// panelLinks
			// 
			this.panelLinks.Controls.Add(this.btnHelp);
			this.panelLinks.Controls.Add(this.btnOutdoor);
			this.panelLinks.Controls.Add(this.btnDel);
			this.panelLinks.Controls.Add(this.btnRename);
			this.panelLinks.Controls.Add(this.btnNewSite);
			this.panelLinks.Controls.Add(this.btnNewLoc);
			this.panelLinks.Location = new System.Drawing.Point(4, 297);
			this.panelLinks.Name = "panelLinks";
			this.panelLinks.Size = new System.Drawing.Size(303, 48);
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(231, 5);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(32, 32);
			this.btnHelp.TabIndex = 3;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnOutdoor
			// 
			this.btnOutdoor.Location = new System.Drawing.Point(185, 5);
			this.btnOutdoor.Name = "btnOutdoor";
			this.btnOutdoor.Size = new System.Drawing.Size(32, 32);
			this.btnOutdoor.TabIndex = 1;
			this.btnOutdoor.Click += new System.EventHandler(this.btnOutdoor_Click);
			// 
			// btnDel
			// 
			this.btnDel.Location = new System.Drawing.Point(140, 5);
			this.btnDel.Name = "btnDel";
			this.btnDel.Size = new System.Drawing.Size(32, 32);
			this.btnDel.TabIndex = 1;
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnRename
			// 
			this.btnRename.Location = new System.Drawing.Point(96, 5);
			this.btnRename.Name = "btnRename";
			this.btnRename.Size = new System.Drawing.Size(32, 32);
			this.btnRename.TabIndex = 2;
			this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
			// 
			// btnNewSite
			// 
			this.btnNewSite.Location = new System.Drawing.Point(53, 5);
			this.btnNewSite.Name = "btnNewSite";
			this.btnNewSite.Size = new System.Drawing.Size(32, 32);
			this.btnNewSite.TabIndex = 1;
			this.btnNewSite.Click += new System.EventHandler(this.btnNewSite_Click);
			// 
			// btnNewLoc
			// 
			this.btnNewLoc.Location = new System.Drawing.Point(8, 5);
			this.btnNewLoc.Name = "btnNewLoc";
			this.btnNewLoc.Size = new System.Drawing.Size(32, 32);
			this.btnNewLoc.TabIndex = 0;
			this.btnNewLoc.Click += new System.EventHandler(this.btnNewLoc_Click);
			// 
			// imageListButtonsBig
			// 
			this.imageListButtonsBig.ImageSize = new System.Drawing.Size(32, 32);
			this.imageListButtonsBig.Images.Clear();
			this.imageListButtonsBig.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
			this.imageListButtonsBig.Images.Add((System.Drawing.Image)resources.GetObject("resource1"));
			this.imageListButtonsBig.Images.Add((System.Drawing.Image)resources.GetObject("resource2"));
			this.imageListButtonsBig.Images.Add((System.Drawing.Image)resources.GetObject("resource3"));
			this.imageListButtonsBig.Images.Add((System.Drawing.Image)resources.GetObject("resource4"));
			this.imageListButtonsBig.Images.Add((System.Drawing.Image)resources.GetObject("resource5"));
			// 
			// imageListIconsSmall
			// 
			this.imageListIconsSmall.Images.Clear();
			this.imageListIconsSmall.Images.Add((System.Drawing.Image)resources.GetObject("resource6"));
			this.imageListIconsSmall.Images.Add((System.Drawing.Image)resources.GetObject("resource7"));
			this.imageListIconsSmall.Images.Add((System.Drawing.Image)resources.GetObject("resource8"));
			// 
			// imageListIconsBig
			// 
			this.imageListIconsBig.ImageSize = new System.Drawing.Size(24, 24);
			this.imageListIconsBig.Images.Clear();
			this.imageListIconsBig.Images.Add((System.Drawing.Image)resources.GetObject("resource9"));
			this.imageListIconsBig.Images.Add((System.Drawing.Image)resources.GetObject("resource10"));
			this.imageListIconsBig.Images.Add((System.Drawing.Image)resources.GetObject("resource11"));
			// 
			// WolfSenseLocations
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.panelLinks);
			this.Controls.Add(this.panelLocTree);
			this.Name = "WolfSenseLocations";
			this.Size = new System.Drawing.Size(310, 380);
			this.panelLocTree.ResumeLayout(false);
			this.panelLinks.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
