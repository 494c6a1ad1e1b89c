/*
 * Shows experiment results as a tree built from an XML document. The document comes either from
 * live ExperimentData, whose results are turned into XML, or from a saved results file named by
 * path. PopulateGrid loads it and hands its root to GetXMLData, which walks it recursively into
 * treeView1; ExpandNode then opens the first two levels. Only the file-backed view can delete its
 * file through the trash button, and AttachResults passes the loaded XML text to a NotesEditor.
 * SetupWolfDialog lays the form out once, and LayoutSize repeats the sizing on every resize.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using com.PrineRex.Utilities;
using com.PrineRex.Analysis;
using static com.PrineRex.Utilities.Notes;

namespace com.PrineRex.WolfSenseUserInterface {
    public partial class ExperimentResults : Form, IResizableDialog, IWolfDialog {

        private WolfSettings _settings = null;
        private ExperimentData _expdata = null;
        private WolfErrorLog _errorlog = null;
        private string _xmlpath = null;
        /// <summary>
        /// Filled by PopulateGrid and read later by AttachResults; stays null when loading failed.
        /// </summary>
        private XmlDocument _xml = null;

        WolfCaptionBar _wolfcaptionbar;

        public ExperimentResults(ExperimentData expdata, WolfSettings settings, WolfErrorLog log) {
            InitializeComponent();
            _errorlog = log;
            // Runs before _expdata is assigned, so the layout and fonts are already in place
            // before the tree is filled.
            SetupWolfDialog();

            _settings = settings;
            _expdata = expdata;

            // PopulateGrid reads _expdata, so it must be assigned first. On failure, expanding an
            // empty tree is skipped.
            if(!PopulateGrid()) {
                return;
            }

            ExpandNode();


            // A live result has no file behind it, so there is nothing for the trash button to
            // delete.
            pictureButtonTrash.Visible = false;
        }

        public ExperimentResults(String xmlpath, WolfErrorLog log) {
            InitializeComponent();
            _errorlog = log;
            _settings = null;
            _expdata = null;
            // Must be set before PopulateGrid, which loads from this path when it is non-null.
            _xmlpath = xmlpath;
            SetupWolfDialog();

            if(!PopulateGrid()) {
                return;
            }

            ExpandNode();

        }

        /// <summary>
        /// Uses the logger location from the settings, or from default settings when none were
        /// given. Any exception is swallowed, so a failed attach shows nothing to the user.
        /// </summary>
        public void AttachResults() {

            try {
                string logloc;

                if(_settings != null) {
                    logloc = _settings.LoggerSettings.LocationName;
                }
                else {
                    // should never happen.
                    WolfSettings set = new WolfSettings();
                    logloc = set.LoggerSettings.LocationName;
                }

                NotesEditor noteseditor = new NotesEditor(logloc, NoteType.ExperimentResults, _errorlog);

                noteseditor.AttachExperimentResults(_xml.OuterXml);
            } catch { }

        }

        /// <summary>
        /// Opens the root and each of its direct children, but not deeper levels. An empty tree
        /// makes Nodes[0] throw, and the catch ignores that.
        /// </summary>
        private void ExpandNode() {

            try {
                treeView1.Nodes[0].Expand();
                foreach(TreeNode node in treeView1.Nodes[0].Nodes) {
                    node.Expand();
                }
                treeView1.Nodes[0].EnsureVisible();
            }
            catch { }

        }

        private bool PopulateGrid() {
            _xml = null;

            try {
                // there are two ways we can get here, we either have an Experiment data, which we can generate a xml record,
                // or a file name of a saved result xml

                if(_expdata != null) {
                    _xml = new XmlDocument();        
                    // Leaving the resolver null means no external resources, such as DTDs, are
                    // fetched while parsing.
                    _xml.XmlResolver = null;
                    _xml.LoadXml(_expdata.GetResultsXML());
                }

                // Only one constructor sets each source. If both were set, the file would replace
                // the generated XML.
                if(_xmlpath != null) {
                    _xml = new XmlDocument();
                    _xml.XmlResolver = null;
                    _xml.Load(_xmlpath);
                }
            }
            catch { }

            // if we couldn't load the _xml document, leave.
            if(_xml == null) {
                return false;
            }

            try {
                // walk the xml document and put in the grid.
                GetXMLData(_xml.DocumentElement, null);
                return true;
            }
            catch(Exception ) {
                MessageBox.Show("There was a problem displaying your results.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }

            return false;

        }

        // node <-- the xml node we're starting to recurse at.
        // treenode <-- the tree node of the tree we're building with.
        void GetXMLData(XmlNode node, TreeNode treenode) {

            // Text nodes have a null Attributes collection, so the check below also stops
            // recursion into an element's text. Only elements produce tree nodes.
            if(node.NodeType == XmlNodeType.Comment) {
                return;
            }

            bool nodesprouting = true;
            string desc = "Error";

            if(node.Attributes == null) {
                return;
            }

            // An element with a "desc" attribute becomes a branch labelled with it. Without one,
            // the "name" attribute labels a leaf that shows its value. If neither exists, the
            // label stays "Error".
            XmlAttribute xmlatt = node.Attributes["desc"];

            if(xmlatt == null) {
                xmlatt = node.Attributes["name"];
                nodesprouting = false;
            }

            if(xmlatt != null) {
                desc = xmlatt.Value;
            }

            string val = "Error";
            string unity = "";
            xmlatt = node.Attributes["unit"];
            if(xmlatt != null) {
                unity = xmlatt.Value;
            }
            // For example, name="Temp", unit=" C " and text 21 give the leaf "Temp = 21 C". A
            // missing or blank unit shows just "Temp = 21".
            unity = unity.Trim();
            if(unity.Length > 0) {
                val = node.InnerText + " " + unity;
            }
            else {
                val = node.InnerText;
            }

            if(nodesprouting) {
                if(treenode == null) {
                    // A branch with no parent becomes a top-level node of the tree.
                    treenode = treeView1.Nodes.Add(desc);
                }
                else {
                    treenode = treenode.Nodes.Add(desc);
                }
            }
            else {
                treenode = treenode.Nodes.Add(desc + " = " + val);
            }

            // process all children of this current node.
            if(node.ChildNodes.Count >= 1) {
                // Children are walked even under a leaf. Their text nodes return early, but nested
                // elements still add nodes below it.
                foreach(XmlNode child in node.ChildNodes) {
                    GetXMLData(child, treenode);
                }
            }

        }

        private void ExperimentResults_Resize(object sender, EventArgs e) {
            LayoutSize(this.Size);
        }

        private void buttonClose_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
        }

        #region IWolfDialog Members

        public void SetupWolfDialog() {
            WolfFormStyles.SetStyle(this, true);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            // The panel margin here is 3, while LayoutSize uses 5 on later resizes.
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            WolfSenseResources rm = new WolfSenseResources( WolfSenseResources.ResourceSystem.Cfx );

            pictureButtonTrash.Picture = rm.GetBitmap("trash24");
            pictureButtonTrash.TransparancyColor = System.Drawing.Color.FromArgb(0xF0, 0, 0xF0);

            _wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog,false,WolfCaptionBar.ButtonType.Close);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

            _wolfcaptionbar.AutoSetControlWidth(panelGrid);

            WolfFormStyles.SetButtonText(buttonClose, WolfFormStyles.ButtonText.Close, false);

            WolfButtonLayout wbl = new WolfButtonLayout(panelWolfDialog);
            wbl.AddButton(buttonClose);
            wbl.Layout();

            // The grid height comes from the button position, so the button layout must run first.
            // For example, a Close button at Y 244 gives a grid 224 high.
            panelGrid.Height = buttonClose.Location.Y - 20;
            pictureButtonTrash.Location = new System.Drawing.Point(5, buttonClose.Location.Y);

            if((WolfSensePlatform.Platform == com.PrineRex.Utilities.Platform.Laptop)) {
                treeView1.Font = FontManager.GetFont(FontManager.FontSize.Small);
            }
            else {
                treeView1.Font = FontManager.GetFont(FontManager.FontSize.Regular);
            }
        }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg) {
            this.DialogResult = arg.result;
        }

        public void LayoutSize(System.Drawing.Size sz) {

            try {
                // Skips layout until SetupWolfDialog has created the caption bar.
                if(_wolfcaptionbar != null) {
                    WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 5);
                    _wolfcaptionbar.AutoSetControlWidth(panelGrid);
                    WolfButtonLayout wbl = new WolfButtonLayout(panelWolfDialog);
                    wbl.AddButton(buttonClose);
                    wbl.Layout();

                    // For example, a 305-high panel and a 48-high button give 247. Heights of 50
                    // or less are ignored, so a very small window keeps the previous grid height.
                    int tvh = panelWolfDialog.Height - buttonClose.Height - 10;
                    if(tvh > 50)
                        panelGrid.Height = tvh;

                }
            }
            catch(Exception ) {}
        }

        #endregion// IWolfDialog Members

        /// <summary>
        /// Works only for a file-backed view. After confirmation the file is deleted and the dialog
        /// closes with OK. A failed delete is swallowed and the dialog stays open.
        /// </summary>
        private void pictureButtonTrash_Click(object sender, EventArgs e) {

            DialogResult dr = DialogResult.Cancel;

            try {
                if(_xmlpath == null || _xmlpath.Length == 0) {
                    return;
                }

                dr = WolfMessageBox.DisplayMessage(this, "Are you sure you want to delete the results? There is no undo!", 
                        "Delete", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);

                if(dr == DialogResult.Yes) {
                    FileInfo fileinfo = new FileInfo(_xmlpath);
                    fileinfo.Delete();
                    DialogResult = DialogResult.OK;
                }

            }
            catch { }

        }

    }
}
