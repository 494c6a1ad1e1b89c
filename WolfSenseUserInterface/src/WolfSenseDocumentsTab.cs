namespace com.PrineRex.WolfSenseUserInterface
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.IO;
	using System.Windows.Forms;
	using com.PrineRex.Utilities;


	///<summary>
	///This user control implements the client functions of the Documents tab on 
	///the desktop and mobile user interfaces
	///</summary>
	public class WolfSenseDocumentsTab : System.Windows.Forms.UserControl, IWindowBarWindow, IWolfSenseMainWindowControl
	{
		///<summary>The form that owns this created and managed using this class
		///</summary>
		private Form _mainwindowform = null;

		///<summary>The device platform on which this user control runs
		///</summary>
		private Platform _platform;

		///<summary>Manages client error logging
		///</summary>
		private WolfErrorLog _errorlogger = null;

		///<summary>The Wolf Action Processor
		///</summary>
		private WolfActionProcessor _actionprocessor = null;

		///<summary>The container panel that holds this user control - set as a property
		///</summary>
		private Panel _containerpanel = null;

		///<summary>Manages the manu bar - set as a property
		///</summary>
		private WolfBar _wolfbar = null;

		///<summary>Maanages documents
		///</summary>
		private DocumentsManager _manager = new DocumentsManager();

		///<summary>Required designer variable.
		///</summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelListDocs;
		private System.Windows.Forms.ContextMenu contextMenuList;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.LinkLabel linkLabelAdd;
		private System.Windows.Forms.LinkLabel linkLabelDel;
		private System.Windows.Forms.Button buttonOpen;
		private System.Windows.Forms.Label labelError;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.ImageList imageList;

		///<summary>Copy of the background color - set as a property
		///</summary>
        private Color _controlbkcolor = Color.White;

		///<summary>An internal list of remote documents
		///</summary>
		private ArrayList _links = new ArrayList();

		///<summary>An internal string for storing sub directory changes
		///</summary>
		private	string _sub = "";

		///<summary>This flag indicates whether or not the interface is locked
		///</summary>
		private bool _interfacelocked = false;

		private	PictureButton btnOPEN = new PictureButton();
		private	PictureButton btnADD = new PictureButton();
		private	PictureButton btnDEL = new PictureButton();

		///<summary>Constructs this user control - creates and adds screen components needed
		///for this control
		///</summary>
		public WolfSenseDocumentsTab()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// ClearError makes the link labels visible. They are hidden again below, so that order
			// must stay or the old links reappear beside the picture buttons.
			ClearError();

			buttonOpen.BackColor = Color.LightGray;
			Font f = FontManager.GetScalableFont();
			treeView1.Font = f;

			buttonOpen.Visible = false;
			linkLabelAdd.Visible = false;
			linkLabelDel.Visible = false;

			WolfSenseResources wsr = new WolfSenseResources(WolfSenseResources.ResourceSystem.WolfSenseMobile);

			btnOPEN.BackColor = Color.White;
			btnADD.BackColor = Color.White;
			btnDEL.BackColor = Color.White;

			btnOPEN.Picture = wsr.GetBitmap("opendocs32");
			btnOPEN.Size = new System.Drawing.Size(32, 32);
			btnOPEN.PictureButtonClicked += new PictureButtonClickedHandler(btnOPEN_PictureButtonClicked);
			btnOPEN.Name = "btnOPEN";
			// Each transparency color must equal the key color drawn in its own bitmap. The open
			// icon uses a different key from the add and delete icons.
			btnOPEN.TransparancyColor = System.Drawing.Color.FromArgb(255, 0, 255);

			btnADD.Picture = wsr.GetBitmap("add24");
			btnADD.Size = new System.Drawing.Size(24, 24);
			btnADD.PictureButtonClicked += new PictureButtonClickedHandler(btnADD_PictureButtonClicked);
			btnADD.Name = "btnADD";
			btnADD.TransparancyColor = System.Drawing.Color.FromArgb(240, 0, 240);

			btnDEL.Picture = wsr.GetBitmap("trash24");
			btnDEL.Size = new System.Drawing.Size(24, 24);
			btnDEL.PictureButtonClicked += new PictureButtonClickedHandler(btnDEL_PictureButtonClicked);
			btnDEL.Name = "btnDEL";
			btnDEL.TransparancyColor = System.Drawing.Color.FromArgb(240, 0, 240);

			// The picture buttons get their positions only when ContainerPanel is set.
			panelButtons.Controls.Add(btnDEL);
			panelButtons.Controls.Add(btnOPEN);
			panelButtons.Controls.Add(btnADD);
		}

		private void btnDEL_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{
			DoDelete();
		}

		private void btnADD_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{
			DoAdd();
		}

		private void btnOPEN_PictureButtonClicked(object sender, PictureButtonArgs arg)
		{
			DoOpen();
		}

		private void PopulateTree(string root, TreeNode node)
		{
			// The trailing backslash lets the recursive call and file paths be built by plain
			// concatenation, as in root + name + "\\".
			if (!root.EndsWith("\\"))
			{	root += "\\";
			}
			string name = "";

			// add the directories first
			string[] directories = Directory.GetDirectories(root, "*.*");
			foreach (string d in directories)
			{
				name = DirectoryRelated.GetLastPath(d);
				// The folder name may carry backslashes from GetLastPath. Stripping them keeps the
				// node text bare and stops the recursive path from doubling separators.
				name = name.Replace('\\',' ').Trim();
				TreeNode mynode = null;
				if (node == null)
				{	mynode = treeView1.Nodes.Add(name);
				}
				else
				{	mynode = node.Nodes.Add(name);
				}
				// A null Tag marks a folder node. GetSelectedPath relies on this to refuse folders
				// and return only file paths.
				mynode.Tag = null;
				if (mynode != null)
				{	mynode.ImageIndex = 1;
					mynode.SelectedImageIndex = 1;
					// Recursion is depth-first, so each folder's contents are filled before its
					// next sibling is added.
					PopulateTree(root + name + "\\", mynode);
				}
			}

			// now add the files
			string[] files = Directory.GetFiles(root, "*.*");
			// Folders are added before files, so folders always list first at every level.
			foreach (string f in files)
			{
				TreeNode mynode = null;
				name = DirectoryRelated.RemovePath(f);
				if (node == null)
				{	mynode = treeView1.Nodes.Add(name);
				}
				else
				{	mynode = node.Nodes.Add(name);
				}
				if (mynode != null)
				{	mynode.Tag = f;
					mynode.ImageIndex = 0;
					mynode.SelectedImageIndex = 0;
				}
			}
			// This runs at the end of every recursive level, so the whole tree is expanded once
			// the top call returns.
			treeView1.ExpandAll();
		}


		///<summary>This property gets and sets the form that owns this user control
		///</summary>
		public Form MainWindowForm
		{
			get
			{	return _mainwindowform;
			}
			set
			{	_mainwindowform = value;
			}
		}

		///<summary>This property gets or sets the device platform object
		///</summary>
		public Platform DevicePlatform
		{
			get
			{	return _platform;
			}
			set
			{	_platform = value;
			}
		}
	
		///<summary>Write-only property - Sets the background color of the user control
		///</summary>
		public System.Drawing.Color ControlBackgroundColor
		{
            set
            {
                _controlbkcolor = value;
                panelButtons.BackColor = value;
                panelListDocs.BackColor = value;
                this.BackColor = value;

                // The buttons take the panel color so their transparent areas blend into the row.
                btnOPEN.BackColor = panelButtons.BackColor;
                btnADD.BackColor = panelButtons.BackColor;
                btnDEL.BackColor = panelButtons.BackColor;
            }
        }

		///<summary>This property is not used, it always returns false. Set the 'true' value will make
		///this user control visible and hide the others.
		///</summary>
		public bool Active
		{
			get
			{	return false;
			}
			set
			{	if (value)
				{	Populate();
					Show();
				}
				else
				{	Hide();
				}
			}
		}

		///<summary>This property sets the error logger that this class will use to record errors
		///</summary>
		public WolfErrorLog ErrorLogger
		{
			set
			{	_errorlogger = value;
			}
		}

		///<summary>This property sets the Wolf Action Server that processes this classe's actions
		///</summary>
		public WolfActionProcessor WolfActionProcessor
		{
			set
			{	_actionprocessor = value;
				// Each lock change from the processor is recorded in _interfacelocked through
				// InterfaceLocked.
				_actionprocessor.InterfaceLocked +=  new InterfaceLockedHandler(InterfaceLocked);
			}
		}
		
		///<summary>Sets up the container panel that holds this user control
		///</summary>
		public Panel ContainerPanel
		{
			get
			{	return _containerpanel;
			}
			set
			{	_containerpanel = value;
				Size size = _containerpanel.Size;
				// This keeps a 5 px margin on each side and leaves 50 px below for the 40 px
				// button row. For example, a 240x300 container gives a 230x250 list at (5,5) and
				// buttons at (5,255) ending at y=295.
				panelListDocs.Size = new Size(size.Width-10,size.Height-50);
				panelListDocs.Location = new Point(5,5);
				treeView1.Dock = DockStyle.Fill;

				panelButtons.Location = new Point(5,panelListDocs.Size.Height+5);
				panelButtons.Size = new Size(size.Width-10, 40);

				btnOPEN.BackColor = panelButtons.BackColor;
				btnADD.BackColor = panelButtons.BackColor;
				btnDEL.BackColor = panelButtons.BackColor;

				// The x offsets 15, 62 and 106 space the 32 px open icon and the two 24 px icons
				// along the row.
				btnOPEN.Location = new Point(15, 4);
				btnADD.Location = new Point(62, 4);
				btnDEL.Location = new Point(106, 4);
			}
		}

		///<summary>Sets the WolfBar
		///</summary>
		public WolfBar WolfBar
		{
			set
			{	_wolfbar = value;
			}
		}

		private void SetError(string error)
		{
			labelError.Text = error;
			labelError.Visible = true;
			linkLabelAdd.Visible = false;
			linkLabelDel.Visible = false;
		}
		private void ClearError()
		{
			labelError.Visible = false;
			linkLabelAdd.Visible = true;
			linkLabelDel.Visible = true;
		}


		//
		// Private Methods
		//

		private void Populate()
		{
			// Clearing first prevents a repopulate from appending duplicate nodes.
			treeView1.Nodes.Clear();
			PopulateTree(_manager.Path, null);
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			DoOpen();
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			DoDelete();
		}

		private void menuItemAdd_Click(object sender, System.EventArgs e)
		{
			DoAdd();
		}

		private void linkLabelDel_Click(object sender, System.EventArgs e)
		{
			DoDelete();
		}

		private void linkLabelAdd_Click(object sender, System.EventArgs e)
		{
			DoAdd();
		}

		private void buttonOpen_Click(object sender, System.EventArgs e)
		{
			DoOpen();
		}

		private string GetSelectedPath()
		{
			TreeNode node = treeView1.SelectedNode;
            if (node != null)
            {
                if (node.Tag != null)
                {
                    return (string)node.Tag;
                }
                else
                {
                    // A folder selection reports a message, but no selection at all returns null
                    // silently. Either way callers must check for null.
                    _actionprocessor.WolfBar.SetErrorMessage("Select a document to open.");
                }
            }
			return null;
		}

		private void DoOpen()
		{
			if (_interfacelocked)
			{	return;
			}
			string path = GetSelectedPath();
			if (path != null)
			{	try
				{	com.PrineRex.Utilities.ProgramControl.ShellOpen(path);
				}
				catch
				{	_actionprocessor.WolfBar.SetErrorMessage("Unable to open document.");
				}
			}
		}

		private void DoDelete()
		{
			if (_interfacelocked)
			{	return;
			}
			string path = GetSelectedPath();
			if (path != null)
			{	string name = DirectoryRelated.RemovePath(path);
                // Nothing is deleted unless the user answers Yes.
                DialogResult result = WolfMessageBox.DisplayMessage(MainWindowForm, "Are you sure you want to delete the selected document '" + name + " '?", "Delete", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
				if (DialogResult.Yes == result)
				{	_manager.DeleteFile(path);
					// The tree is rebuilt so the deleted file's node disappears.
					Populate();
				}
			}
		}

		private void DoAdd()
		{
			if (_interfacelocked)
			{	return;
			}
			// The dialog starts at the root of the current drive.
			string path = @"\";
			OpenFileDialog dlg = new OpenFileDialog();
  
			dlg.Filter = "All Files (*.*)|*.*";
			dlg.FilterIndex = 0;
			dlg.InitialDirectory = path;

			DialogResult result = dlg.ShowDialog();
			if (result == DialogResult.OK)
			{
				// get the selected path
				string fpath = dlg.FileName;
				// _sub is never changed in this class, so it is always passed as an empty string
				// here.
				_manager.AddToDocuments(fpath, _sub);
				// The tree is rebuilt so the newly added document appears.
				Populate();
			}
		}

		///<summary>Called by the system when the interface lock state changes
		///</summary>
		///<param name="sender">Sender of the event</param>
		///<param name="arg">arg</param>
		public void InterfaceLocked(object sender, InterfaceLockedArgs arg)
		{
			_interfacelocked = arg.locked;
		}

		///<summary>Called by the framework, this method allows any created and managed
		///objects (panels, tables, etc.) to be removed from their containing objects.
		///</summary>		
		public void RemoveWindow()
		{
			// Only the tree nodes are released here. The controls stay in place so the tab can be
			// repopulated later.
			treeView1.Nodes.Clear();

		}


		///<summary>Method used by the framework to clean itself up  - release bitmaps, etc.
		///</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{	if (components != null)
				{	components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>Required method for Designer support - do not modify
		/// the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WolfSenseDocumentsTab));
			this.panelListDocs = new System.Windows.Forms.Panel();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList = new System.Windows.Forms.ImageList();
			this.contextMenuList = new System.Windows.Forms.ContextMenu();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.labelError = new System.Windows.Forms.Label();
			this.buttonOpen = new System.Windows.Forms.Button();
			this.linkLabelAdd = new System.Windows.Forms.LinkLabel();
			this.linkLabelDel = new System.Windows.Forms.LinkLabel();
			this.panelListDocs.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelListDocs
			// 
			this.panelListDocs.Controls.Add(this.treeView1);
			this.panelListDocs.Location = new System.Drawing.Point(13, 13);
			this.panelListDocs.Name = "panelListDocs";
			this.panelListDocs.Size = new System.Drawing.Size(210, 75);
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageList;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.Size = new System.Drawing.Size(210, 75);
			this.treeView1.TabIndex = 0;
			// 
			// imageList
			// 
			this.imageList.Images.Clear();
			this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			// 
			// contextMenuList
			// 
			this.contextMenuList.MenuItems.Add(this.menuItemOpen);
			this.contextMenuList.MenuItems.Add(this.menuItemDelete);
			this.contextMenuList.MenuItems.Add(this.menuItemAdd);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Text = "Open";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Text = "Delete";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Text = "Add";
			this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.labelError);
			this.panelButtons.Controls.Add(this.buttonOpen);
			this.panelButtons.Controls.Add(this.linkLabelAdd);
			this.panelButtons.Controls.Add(this.linkLabelDel);
			this.panelButtons.Location = new System.Drawing.Point(13, 91);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(209, 44);
			// 
			// labelError
			// 
			this.labelError.ForeColor = System.Drawing.Color.DarkRed;
			this.labelError.Location = new System.Drawing.Point(79, 12);
			this.labelError.Name = "labelError";
			this.labelError.Size = new System.Drawing.Size(122, 20);
			this.labelError.Text = "Error";
			// 
			// buttonOpen
			// 
			this.buttonOpen.Location = new System.Drawing.Point(7, 3);
			this.buttonOpen.Name = "buttonOpen";
			this.buttonOpen.Size = new System.Drawing.Size(62, 34);
			this.buttonOpen.TabIndex = 3;
			this.buttonOpen.Text = "Open";
			this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
			// 
			// linkLabelAdd
			// 
			this.linkLabelAdd.Location = new System.Drawing.Point(144, 10);
			this.linkLabelAdd.Name = "linkLabelAdd";
			this.linkLabelAdd.Size = new System.Drawing.Size(45, 20);
			this.linkLabelAdd.TabIndex = 2;
			this.linkLabelAdd.Text = "Add";
			this.linkLabelAdd.Click += new System.EventHandler(this.linkLabelAdd_Click);
			// 
			// linkLabelDel
			// 
			this.linkLabelDel.Location = new System.Drawing.Point(84, 10);
			this.linkLabelDel.Name = "linkLabelDel";
			this.linkLabelDel.Size = new System.Drawing.Size(53, 20);
			this.linkLabelDel.TabIndex = 1;
			this.linkLabelDel.Text = "Delete";
			this.linkLabelDel.Click += new System.EventHandler(this.linkLabelDel_Click);
			// 
			// WolfSenseDocumentsTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.panelListDocs);
			this.Name = "WolfSenseDocumentsTab";
			this.Size = new System.Drawing.Size(238, 193);
			this.panelListDocs.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
