/*
 * Builds a multi-page data-entry dialog at run time from the experiment's query XML, lets the user
 * type, pick or measure each value, and hands the entries back to the experiment as XML for
 * validation. The constructor walks the root element's children once, creating a label and an
 * input per child and recording each in parallel lists (_mapnames, _datatypes, _datafields,
 * _unitctrls, _unittypes, _descs) at the same index. Fields with a Measure, location or help link
 * are also recorded in the _measure lists, whose index picks one of 18 prewired click handlers.
 * Pages are panels stacked in panelWolfDialog, and ShowActivePanel makes only the one at
 * _panelposition visible. Leaving the last page runs ExtractData, which reads the controls back
 * through those lists, writes values to ExperimentRegistry (the store the constructor prefills
 * from) and passes the XML to ValidateAndExtractUserInput.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using com.PrineRex.Analysis;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Closes with one of four results: Yes when the last page passes validation and the location
    /// check, No when Back leaves the first page or a single-page dialog, Cancel when the user
    /// confirms quitting, and OK from the Save button.
    /// </summary>
    public class GenericExperimentWizard : Form, IResizableDialog, IWolfDialog, IActionDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.Button buttonQuit;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonSave;

        /// <summary>
        /// True when the root element's type attribute is "form" in any case; only then is Save
        /// left visible and only then does ShowActivePanel manage Back, Done and Save.
        /// </summary>
        private bool _isform = false;

        /// <summary>
        /// Supplies the query XML, validates the extracted XML and holds the unit system chosen in
        /// the units droplist.
        /// </summary>
        private com.PrineRex.Analysis.IExperiment _experiment = null;

        /// <summary>
        /// Created in SetupWolfDialog; its close button leads to the same confirmation as Quit.
        /// </summary>
        private WolfCaptionBar _wolfcaptionbar;

        private enum UnitMode { Metric, Imperial };

        /// <summary>
        /// These six lists get one entry per child element of the definition, all at the same
        /// index, so entry i of each describes the same field; a field with no control, unit or
        /// label holds null there. Readers cast by position, so a new field type must add to all
        /// six at the same point in the loop.
        /// </summary>
        private ArrayList _unittypes = new ArrayList();
        private ArrayList _mapnames = new ArrayList();
        private ArrayList _datafields = new ArrayList();
        private ArrayList _unitctrls = new ArrayList();
        private ArrayList _datatypes = new ArrayList();
        private ArrayList _descs = new ArrayList();
        /// <summary>
        /// These lists describe the controls that carry a click action (Measure, location and help
        /// links) and share one index k: _measurefields[k] is the text box or link label,
        /// _measuretypes[k] the unit or kind, _measureavgtimes[k] the averaging seconds, and
        /// _measuretargets[k] the handler that calls ExecuteMeasure(k).
        /// </summary>
        private ArrayList _measurefields = new ArrayList();
        private ArrayList _measuretypes = new ArrayList();
        private ArrayList _measureavgtimes = new ArrayList();
        /// <summary>
        /// Holds the 18 handlers added by AddTargets before any field is built, which caps the
        /// linked controls per definition at 18; a nineteenth lookup throws out of range and ends
        /// the build.
        /// </summary>
        private ArrayList _measuretargets = new ArrayList();

        /// <summary>
        /// One Panel per page in creation order; the last one is the page AddToPanel and TagPanel
        /// work on while the constructor builds.
        /// </summary>
        private ArrayList _dialogpanels = new ArrayList();

        private WolfActionProcessor _actionprocessor = null;

        /// <summary>
        /// Index into _dialogpanels of the page on screen; Back and Next move it, and
        /// ShowActivePanel moves it again when it lands on a duct page.
        /// </summary>
        private int _panelposition = 0;
        /// <summary>
        /// Stays Imperial until UnitsChanged sees a metric item; ExecuteMeasure reads it to choose
        /// metric unit ids.
        /// </summary>
        private UnitMode _selectedunit = UnitMode.Imperial;

        /// <summary>
        /// Text of the quit confirmation; the definition's cancel attribute can replace it.
        /// </summary>
        private string _cancelmessage = "Are you sure you want to cancel the test?";

        /// <summary>
        /// Unit id whose name labels air velocity fields in imperial mode; ImperialAirVelocityUnits
        /// can change it after construction.
        /// </summary>
        private int _imperialAirVelocityUnits = UnitsLib.UTCFPM;

        /// <summary>
        /// Order matters here: AddTargets must run before the field loop, which looks handlers up
        /// by index, and the first page must exist before AddToPanel is called. An exception while
        /// building stops at the failing child, keeps the controls made so far and sets the error
        /// label instead of throwing to the caller.
        /// </summary>
        public GenericExperimentWizard(com.PrineRex.Analysis.IExperiment experiment, WolfActionProcessor ap)
        {
            _actionprocessor = ap;
            this.InitializeComponent();

            // Every resize reapplies the working client size through LayoutSize.
            this.Resize += new EventHandler(GenericExperimentWizard_Resize);
            labelError.AutoSize = false;

            // SetupWolfDialog moves and resizes labelError, so it runs before the label is cleared
            // below.
            SetupWolfDialog();

            _experiment = experiment;

            labelError.Visible = true;
            labelError.Text = "";

            // Fills _measuretargets; the location, help and measure branches below read from it by
            // position, so this call must come before them.
            AddTargets();

            // Non-desktop platforms keep the extra-small and regular bold fonts; desktop moves
            // both up one size.
            Font fontSmall = FontManager.GetFont(FontManager.FontSize.XSmall);
            Font fontMainText = FontManager.GetBoldFont(FontManager.FontSize.Regular);
            if (WolfSensePlatform.Platform == Platform.Desktop)
            {
                fontSmall = FontManager.GetFont(FontManager.FontSize.Regular);
                fontMainText = FontManager.GetBoldFont(FontManager.FontSize.Large);
            }

            try
            {
                // The first page is created before the definition is read so that the heading and
                // instructions land on it.
                AddAPanel();
                Panel panel = (Panel)_dialogpanels[_dialogpanels.Count - 1];

                // A null document means the definition is not available: an error is shown and
                // logged, the result is set to Cancel and no fields are built.
                XmlDocument doc = _experiment.GetQueryXML;
                if(doc == null)
                {
                    WolfMessageBox.DisplayMessage(this, "The experiment definition file is not installed.", "Error", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                    _actionprocessor.ErrorLogger.Log(WolfErrorLog.ErrorMessageLevel.Emergency, "Could not open Experiment file.");
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                // caption, instructions and heading are required; a missing one throws here, the
                // outer catch sets "An error occurred." and no fields are built.
                this.Text = doc.DocumentElement.Attributes["caption"].Value;
                string instructions = doc.DocumentElement.Attributes["instructions"].Value;
                // Instructions get one 30-pixel row, or two when longer than 100 characters, so
                // 120 characters gives a 60-pixel block.
                int instructionsheight = 30;
                if(instructions.Length > 100)
                {
                    instructionsheight += 30;
                }
                
                string title = doc.DocumentElement.Attributes["heading"].Value;

                string decoration = "";
                Color titleColor = Color.Black;
                // decoration is optional; a missing attribute throws inside this try and leaves
                // the heading black.
                try
                {
                    decoration = doc.DocumentElement.Attributes["decoration"].Value;
                    if (decoration.ToLower().IndexOf("color=") >= 0)
                    {
                        try
                        {
                            // Reads the six characters after "color=" as RRGGBB hex, e.g.
                            // "color=1E90FF" gives (30, 144, 255); fewer than six characters or a
                            // non-hex pair leaves the default colour.
                            int ii = decoration.ToLower().IndexOf("color=");
                            string c = decoration.Substring(ii + 6, 6);
                            int r = int.Parse(c.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                            int g = int.Parse(c.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                            int b = int.Parse(c.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                            titleColor = System.Drawing.Color.FromArgb(r, g, b);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }

                #region Modify 1 August 2015
                // type defaults to "Experiment"; any value other than "form" hides Save.
                string s_type = "Experiment";
                try
                {
                    s_type = doc.DocumentElement.Attributes["type"].Value;
                }
                catch
                {
                }
                if (s_type.ToLower().CompareTo("form") != 0)
                {
                    buttonSave.Visible = false;
                } else
                {
                    _isform = true;
                }
                try
                {
                    // Optional; replaces the default text of the quit confirmation.
                    _cancelmessage = doc.DocumentElement.Attributes["cancel"].Value;
                }
                catch
                {
                }
                #endregion

                #region PLATFORM_LAYOUT
                // Default metrics in pixels; at most one ScreenType block below overrides them. In
                // the loop unitwidth is the width of each field's description label, descwidth the
                // width of droplists, string boxes and checkboxes, and btnwidth the width of
                // numeric boxes.
                int leftmargin = 10;
                int topmargin = 10;
                int usablewidth = panel.Width - leftmargin - leftmargin;
                // Tracks the largest row position reached on any page; after the loop it only sets
                // the final topmargin.
                int maxheight = -1;
                int ctrlheight = 20;
                int labeltitleheight = 40;
                int descwidth = 175;
                int unitwidth = 175;
                int btnwidth = 80;
                int unitlabelwidth = 100;
                int leftcontrolmargin = 5;
                int topcontrolmargin = 4;
                int measurecontrolwidth = 80;
                if(WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.HighDef)
                {
                    ctrlheight = 25;
                    labeltitleheight = 45;
                    descwidth = 195;
                    unitwidth = 195;
                    btnwidth = 100;
                    unitlabelwidth = 120;
                    leftcontrolmargin = 7;
                    topcontrolmargin = 6;
                    measurecontrolwidth = 110;
                }
                
                // Square and Mobile shrink the margins, so they also recompute usablewidth from
                // the new leftmargin.
                if(WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.Square)
                {
                    leftmargin = 4;
                    topmargin = 4;
                    usablewidth = panel.Width - leftmargin - leftmargin;
                    maxheight = -1;
                    ctrlheight = 17;
                    measurecontrolwidth = 100;
                    labeltitleheight = 30;
                    descwidth = 100;
                    unitwidth = 100;
                    btnwidth = 70;
                    unitlabelwidth = 50;
                    leftcontrolmargin = 3;
                    topcontrolmargin = 4;
                    
                }

                if(WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.Mobile)
                {
                    leftmargin = 4;
                    topmargin = 4;
                    usablewidth = panel.Width - leftmargin - leftmargin;
                    maxheight = -1;
                    ctrlheight = 20;
                    measurecontrolwidth = 65;
                    labeltitleheight = 45;
                    descwidth = 100;
                    unitwidth = 125;
                    btnwidth = 80;
                    unitlabelwidth = 50;
                    leftcontrolmargin = 3;
                    topcontrolmargin = 6;
                    
                }

                #endregion

                
                // The heading label spans the usable width at the top of the first page and
                // advances the row by labeltitleheight.
                Label l = new Label();
                l.Location = new System.Drawing.Point(leftmargin, topmargin);
                l.Size = new Size(usablewidth, labeltitleheight);
                l.Text = title;
                l.Font = fontMainText;
                l.ForeColor = titleColor;
                AddToPanel(l);
                topmargin += labeltitleheight;

                // Blank or whitespace-only instructions add no control and no height.
                if (instructions.Trim().Length > 0)
                {
                    MultiPlatformTextDisplay l2 = new MultiPlatformTextDisplay();
                    l2.Location = new System.Drawing.Point(leftmargin, topmargin);
                    l2.Size = new Size(usablewidth, instructionsheight);
                    l2.Text = instructions;
                    l2.FontSize = FontManager.FontSize.Regular;
                    if(WolfSensePlatform.Platform != Platform.Desktop)
                    {
                        l2.FontSize = FontManager.FontSize.XSmall;
                    }
                    AddToPanel(l2);
                    topmargin += instructionsheight;
                }
                topmargin += 10;

                // The units droplist and its handler are kept so the handler can be run once after
                // every unit label exists.
                Label labelunits = null;
                ComboBox combobox = null;
                EventHandler combowatch = null;
                // measureindex is the number of the page being filled, starting at 1. A panel value
                // of "*" therefore means the next page, and any positive panel number other than
                // the current one starts a new page.
                int measureindex = 1;
                // unitwidth can grow by 30 for a long unitless label; this is the width a field
                // with a unit or a new page restores.
                int defaultunitwidth = unitwidth;
                // Set once a page's label column has been widened, so the widening happens at most
                // once per page; a new page clears it.
                bool notesIndent = false;
                // Each child element becomes one field. Every child needs name, desc and type
                // attributes; a missing one, or a child with no attributes such as a comment node,
                // throws and ends the build through the outer catch.
                foreach (XmlNode n in doc.DocumentElement.ChildNodes)
                {
                    // These locals become the field's entries in the parallel lists; whatever a
                    // field type does not set stays null.
                    object unittype = null;
                    object datafield = null;
                    object mapname = null;
                    object datatype = null;
                    object unitdisplay = null;
                    // Right edge of the input or link built for this field, used to place the unit
                    // label; it stays 0 in branches that do not set it.
                    int specialwidth = 0;

                    string name = n.Attributes["name"].Value;
                    string desc = n.Attributes["desc"].Value;
                    string type = n.Attributes["type"].Value;
                    // Optional text used as the checkbox caption.
                    string instr = "";
                    try
                    {
                        instr = n.Attributes["instructions"].Value;
                    }
                    catch
                    {
                    }

                    // A missing panel attribute leaves npanel at -1, so the field stays on the
                    // current page.
                    int npanel = -1;
                    try
                    {
                        string spanel = n.Attributes["panel"].Value;
                        if (spanel[0] == '*')
                        {
                            npanel = measureindex + 1;
                        }
                        else
                        {
                            // Page numbers must be whole numbers; "2.5" or "abc" throws inside
                            // this try and also leaves the field on the current page.
                            npanel = int.Parse(spanel);
                        }
                    }
                    catch
                    {
                    }
                    // Page numbers only mark a switch: a request for 5 after page 2 creates the
                    // third panel, and a later request for 2 creates a fourth panel rather than
                    // going back to the earlier one.
                    if (npanel > 0 & npanel != measureindex)
                    {
                        AddAPanel();
                        measureindex = npanel;
                        notesIndent = false;
                        unitwidth = defaultunitwidth;
                        panel = (Panel)_dialogpanels[_dialogpanels.Count - 1];

                        // New pages start hidden; ShowActivePanel decides visibility. Rows restart
                        // 10 pixels down, without the heading space of the first page.
                        panel.Visible = false;
                        topmargin = 10;

                    }
                      
                    string decor = "";
                    try
                    {
                        decor = n.Attributes["decoration"].Value;
                    }
                    catch
                    {
                    }
                    bool disabled = false;
                    try 
                    {
                        #region Disable check for fields after splitting ES13 Design into multiple files
                        // disabled must parse as a bool ("true" or "false", any case); a missing
                        // attribute or any other text leaves the field enabled.
                        disabled = bool.Parse(n.Attributes["disabled"].Value);
                        #endregion
                    }
                    catch
                    {
                    }

                    // Prefill value: whatever ExtractData last wrote under this name, or null;
                    // each branch below lets it replace the field's default.
                    object aValue = Analysis.ExperimentRegistry.GetItem(name, null);
                    mapname = name;
                    datatype = type;
                    string units = "";
                    XmlAttribute unitatt = n.Attributes["unit"];
                    if (unitatt != null)
                    {
                        units = unitatt.Value;
                    }

                    // The first unitless field on a page whose description is longer than 17
                    // characters widens the label column by 30, e.g. 175 to 205 at default
                    // metrics, shifting every later input right. The next field with a unit
                    // restores the default, and the column does not widen again on that page.
                    if (!notesIndent && (units.Length == 0))
                    {
                        if (desc.Length > 17)
                        {
                            unitwidth += 30;
                            notesIndent = true;
                        }
                    }
                    
                    if(units.Length > 0)
                    {
                        unitwidth = defaultunitwidth;
                    }
                  

                    // Every field gets this description label first; the help branch collapses it
                    // again.
                    l = new Label();
                    l.Location = new System.Drawing.Point(leftmargin, topmargin);
                    l.Size = new Size(unitwidth, ctrlheight);
                    l.Font = fontSmall;
                    l.AutoSize = false;
                    // A "text" field is label-only: the label spans the page width, no input is
                    // added, and ExtractData emits nothing for it.
                    if(type.ToLower().CompareTo("text") == 0)
                    {
                        l.Size = new Size(panel.Width - leftmargin * 2, ctrlheight);
                    }

                    l.Text = desc;

                    // The font keywords are tested in order, so smallfont or tinyfont wins over
                    // bold, and tinyfont wins over smallfont.
                    if (decor.ToLower().IndexOf("bold") >= 0)
                    {
                        l.Font = FontManager.GetBoldFont(FontManager.FontSize.Large);
                    }
                    #region Modified 23 June 2015
                    if (decor.ToLower().IndexOf("smallfont") >= 0)
                    {
                        l.Font = FontManager.GetFont(FontManager.FontSize.Small);
                    }
                    if (decor.ToLower().IndexOf("tinyfont") >= 0)
                    {
                        l.Font = FontManager.GetFont(FontManager.FontSize.Tiny);
                    }
                    #endregion
                    // Matching is by substring, so "wraplarge" and "wraphuge" also enter this
                    // branch. With ctrlheight 20: wrap gives a 40-pixel label and moves the input
                    // down 20; wraplarge an 80-pixel label and a move of 20 + 60 = 80; wraphuge
                    // 140 pixels and 20 + 120 = 140.
                    if (decor.ToLower().IndexOf("wrap") >= 0)
                    {
                        l.Size = new Size(panel.Width - leftmargin * 2, ctrlheight * 2);
                        topmargin += ctrlheight;
                    }
                    #region Modified 6 Jan 2016
                    if (decor.ToLower().IndexOf("wraplarge") >= 0)
                    {
                        l.Size = new Size(panel.Width - leftmargin * 2, ctrlheight * 4);
                        topmargin += ctrlheight * 3;
                    }
                    if (decor.ToLower().IndexOf("wraphuge") >= 0)
                    {
                        l.Size = new Size(panel.Width - leftmargin * 2, ctrlheight * 7);
                        topmargin += ctrlheight * 6;
                    }
                    #endregion
                    // Same RRGGBB parsing as for the heading; a bad value keeps the default
                    // colour.
                    if (decor.ToLower().IndexOf("color=") >= 0)
                    {
                        try
                        {
                            int ii = decor.ToLower().IndexOf("color=");
                            string c = decor.Substring(ii + 6, 6);
                            int r = int.Parse(c.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                            int g = int.Parse(c.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                            int b = int.Parse(c.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                            Color c2 = System.Drawing.Color.FromArgb(r, g, b);
                            l.ForeColor = c2;
                        }
                        catch
                        {
                        }
                    }
                    AddToPanel(l);

                   

                    // Choices are the element's text split on commas, kept as written including
                    // spaces. The prefill is matched exactly; the last matching item wins, and
                    // with no match the first item is selected. A droplist without a unit is 30
                    // pixels wider.
                    if (type.ToLower().CompareTo("droplist") == 0)
                    {
                        ComboBox drop = new ComboBox();
                        drop.DropDownStyle = ComboBoxStyle.DropDownList;
                        string items = n.InnerText;
                        drop.Location = new System.Drawing.Point(leftmargin + unitwidth + leftcontrolmargin, topmargin);
                        drop.Size = new Size(descwidth, ctrlheight);
                        if (units.Length == 0)
                        {
                            drop.Size = new Size(descwidth + 30, ctrlheight);
                        }
                        
                      
                        drop.Font = fontSmall;
                        char[] seperator = new char[] { ',' };
                        string[] aList = items.Split(seperator);
                        int loc = -1;
                        int select = 0;
                        string sValue = "";
                        try
                        {
                            if (aValue != null)
                            {
                                sValue = (string)aValue;
                            }
                        }
                        catch { }
                        foreach (string item in aList)
                        {
                            loc = drop.Items.Add(item);
                            if (sValue.CompareTo(item) == 0)
                            {
                                select = loc;
                            }
                        }
                        drop.SelectedIndex = select;

                        // A droplist named "units" in any case drives UnitsChanged, which sets the
                        // experiment's unit system and relabels every unit label.
                        if (name.ToLower().CompareTo("units") == 0)
                        {
                            combowatch = new EventHandler(UnitsChanged);
                            drop.SelectedIndexChanged += combowatch;
                            combobox = drop;
                        }

                        datafield = drop;
                        AddToPanel(drop);
                        // Drop fields take 3 pixels more vertical room than other fields.
                        topmargin += 3;
                    }

                    // Items are shown as written but compared by the number GetDropNumber takes
                    // from them. Without a prefill the target is 0.0, so an item whose number is 0
                    // is preselected; otherwise the last item equal to the stored number, or else
                    // the first item.
                    if (type.ToLower().CompareTo("dropnumber") == 0)
                    {
                        ComboBox drop = new ComboBox();
                        drop.DropDownStyle = ComboBoxStyle.DropDownList;
                        string items = n.InnerText;
                        drop.Location = new System.Drawing.Point(leftmargin + unitwidth + leftcontrolmargin, topmargin);
                        drop.Size = new Size(descwidth, ctrlheight);
                        drop.Font = fontSmall;
                        char[] seperator = new char[] { ',' };
                        string[] aList = items.Split(seperator);
                        int loc = -1;
                        int select = 0;

                        double dValue = 0.0;
                        try
                        {
                            if (aValue != null)
                            {
                                dValue = Parser.AutoSenseDouble(aValue.ToString());
                            }
                        }
                        catch { }
                        foreach (string item in aList)
                        {
                            loc = drop.Items.Add(item);
                            if(GetDropNumber(item) == dValue)
                            {
                                select = loc;
                            }
                        }
                        drop.SelectedIndex = select;

                        datafield = drop;
                        AddToPanel(drop);
                        topmargin += 3;
                    }

                    // Default text is the element's inner text, replaced by the prefill, with a
                    // 256-character limit. The "notes" decoration makes a three-row multiline box
                    // of up to 4096 characters and pushes the following rows down by two rows.
                    if (type.ToLower().CompareTo("string") == 0)
                    {
                        TextBox t2 = new TextBox();
                        t2.Location = new System.Drawing.Point(leftmargin + unitwidth + leftcontrolmargin, topmargin);
                        t2.MaxLength = 256;
                        if (decor.ToLower().IndexOf("notes") >= 0)
                        {
                            int notesheight = ctrlheight * 3;
                            t2.Size = new Size(descwidth, notesheight);
                            topmargin += ctrlheight * 2;
                            t2.MaxLength = 4096;
                            t2.Multiline = true;
                        }
                        else
                        {
                            t2.Size = new Size(descwidth, ctrlheight);
                        }
                        t2.Text = n.InnerText;
                        try
                        {
                            if (aValue != null)
                            {
                                t2.Text = aValue.ToString();
                            }
                        }
                        catch { }
                        t2.Font = fontSmall;
                        datafield = t2;
                        specialwidth = t2.Location.X + t2.Size.Width;
                        AddToPanel(t2);
                    }

                    // Shows the location currently in the logger settings, with its file name kept
                    // in Tag for ExtractData. " (overwrite)" is added only for location fields
                    // whose file exists and is not empty. With no location set Tag stays null and
                    // ExtractData emits no element for the field.
                    if (type.ToLower().CompareTo("location") == 0 || type.ToLower().CompareTo("experimentstore") == 0)
                    {
                        bool experimentstore = type.ToLower().CompareTo("experimentstore") == 0;
                        LinkLabel location = new LinkLabel();
                        location.Location = new System.Drawing.Point(leftmargin + unitwidth + leftcontrolmargin, topmargin);
                        location.Size = new Size(panel.Width - leftmargin * 2, ctrlheight);
                        string filename = _actionprocessor.WolfSettings.LoggerSettings.LocationName;
                        if (filename != null && filename.Length > 0)
                        {
                            string overwrite = "";
                            if (File.Exists(filename))
                            {
                                if(!FileRelated.IsEmptyFile(filename) && !experimentstore)
                                {
                                    overwrite = " (overwrite)";
                                }
                            }
                            location.Text = StringRelated.SensibleSiteAndLocationName(filename, 35) + overwrite;
                            location.Tag = filename;
                        }
                        else
                        {
                            location.Text = "SELECT LOCATION";
                        }
                        location.Font = fontSmall;
                        // The raw type goes into _measuretypes so ExecuteMeasure can route the
                        // click; the 0 in _measureavgtimes is never read for these kinds because
                        // ExecuteMeasure returns before reaching it.
                        _measurefields.Add(location);
                        _measuretypes.Add(type);
                        _measureavgtimes.Add(0);
                        int index = _measurefields.Count - 1;
                        // The handler at the same index calls ExecuteMeasure with this link's
                        // position in _measurefields.
                        EventHandler h = (EventHandler)_measuretargets[index];
                        location.Click += h;
                        datafield = location;
                        specialwidth = location.Location.X + location.Size.Width;
                        AddToPanel(location);
                    }

                    // The description label is emptied and collapsed, and a link showing the
                    // description takes its place. No data control is recorded, so nothing is
                    // extracted for the field.
                    if (type.ToLower().CompareTo("help") == 0)
                    {
                        l.Text = "";
                        l.Size = new Size(0, 0);
                        LinkLabel help = new LinkLabel();
                        help.Location = new System.Drawing.Point(leftmargin, topmargin);
                        help.Size = new Size(panel.Width - 5, ctrlheight);
                        help.Text = desc;
                        // The field name is kept as the help target that GiveHelp passes to
                        // Help.Show.
                        help.Tag = name;
                        help.Font = fontSmall;
                        _measurefields.Add(help);
                        _measuretypes.Add("help");
                        _measureavgtimes.Add(0);
                        int index = _measurefields.Count - 1;
                        EventHandler h = (EventHandler)_measuretargets[index];
                        help.Click += h;
                        specialwidth = help.Location.X + help.Size.Width;
                        AddToPanel(help);
                    }

                    // Any type starting with "double" matches. The inner text is the default, the
                    // prefill replaces it, and input is limited to 10 characters.
                    if (type.ToLower().IndexOf("double") == 0)
                    {
                        TextBox t = new TextBox();
                        t.Location = new System.Drawing.Point(leftmargin + unitwidth + leftcontrolmargin, topmargin);
                        t.Size = new Size(btnwidth, ctrlheight);
                        t.Text = n.InnerText;
                        t.Font = fontSmall;
                        try
                        {
                            if (aValue != null)
                            {
                                t.Text = aValue.ToString();
                            }
                        }
                        catch { }
                        t.MaxLength = 10;
                        datafield = t;
                        AddToPanel(t);
                        specialwidth = t.Location.X + t.Size.Width;
                    }

                    // Measure types take the form measure.<unit>.<seconds>, e.g. "measure.temp.30"
                    // gives unit "temp" and 30 seconds of averaging; with fewer than three
                    // dot-separated parts the unit is "?" and averaging "0".
                    if (type.ToLower().IndexOf("measure") == 0)
                    {

                        TextBox t = new TextBox();
                        t.Location = new System.Drawing.Point(leftmargin + unitwidth + leftcontrolmargin, topmargin);
                        t.Size = new Size(btnwidth, ctrlheight);
                        t.Text = n.InnerText;
                        t.Font = fontSmall;
                        try
                        {
                            if (aValue != null)
                            {
                                t.Text = aValue.ToString();
                            }
                        }
                        catch { }
                        t.MaxLength = 10;
                        datafield = t;
                        AddToPanel(t);
                        specialwidth = t.Location.X + t.Size.Width;

                        LinkLabel measure = new LinkLabel();
                        measure.Location = new System.Drawing.Point(t.Location.X + t.Width + leftcontrolmargin, topmargin);
                        measure.Size = new Size(measurecontrolwidth, ctrlheight);
                        measure.Font = fontSmall;

                        string[] measureparams = type.Split('.');
                        string measureunits = "?";
                        string averagesecs = "0";
                        if (measureparams.Length > 2)
                        {
                            measureunits = measureparams[1];
                            averagesecs = measureparams[2];
                        }

                        measure.Text = "Measure";
                        specialwidth = measure.Location.X + measure.Size.Width;
                        // The text box rather than the link is recorded, so ExecuteMeasure writes
                        // the reading straight into the field that ExtractData reads.
                        _measurefields.Add(t);
                        _measuretypes.Add(measureunits);
                        _measureavgtimes.Add(averagesecs);
                        int index = _measurefields.Count - 1;
                        EventHandler h = (EventHandler)_measuretargets[index];
                        measure.Click += h;
                        AddToPanel(measure);
                    }

                    // Exact "int" only; otherwise handled like a double field.
                    if (type.ToLower().CompareTo("int") == 0)
                    {
                        TextBox t = new TextBox();
                        t.Location = new System.Drawing.Point(leftmargin + unitwidth + leftcontrolmargin, topmargin);
                        t.Size = new Size(btnwidth, ctrlheight);
                        t.Text = n.InnerText;
                        t.Font = fontSmall;
                        try
                        {
                            if (aValue != null)
                            {
                                t.Text = aValue.ToString();
                            }
                        }
                        catch { }
                        t.MaxLength = 10;
                        datafield = t;
                        specialwidth = t.Location.X + t.Size.Width;
                        AddToPanel(t);
                    }

                    // A unit attribute adds a label whose text stays "unit" until UpdateUnitFields
                    // runs: after the loop when a units droplist exists, or when
                    // ImperialAirVelocityUnits is set for an imperial experiment.
                    if (units.Length > 0)
                    {
                        l = new Label();
                        // x is specialwidth plus the control gap; for a double field at default
                        // metrics the box ends at 10 + 175 + 5 + 80 = 270, so the unit label
                        // starts at 275.
                        l.Location = new System.Drawing.Point(specialwidth + leftcontrolmargin, topmargin);
                        l.Size = new Size(unitlabelwidth, ctrlheight);
                        l.Text = "unit";
                        l.Font = fontSmall;
                        AddToPanel(l);
                        unittype = units;
                        unitdisplay = l;

                    }

                    // Marks the whole current page with the field name; ShowActivePanel never
                    // shows a marked page and opens DuctCalSetup when the name contains "duct".
                    if (type.ToLower().CompareTo("external") == 0)
                    {
                        TagPanel(name);
                    }
                    // The caption comes from the instructions attribute. A prefill value wins when
                    // present; otherwise the inner text is parsed, and an unparsable value from
                    // either source leaves the box unchecked.
                    if (type.ToLower().IndexOf("checkbox") == 0)
                    {
                        CheckBox c = new CheckBox();
                        c.Location = new System.Drawing.Point(leftmargin + unitwidth + leftcontrolmargin, topmargin);
                        c.Size = new Size(descwidth, ctrlheight);
                        c.Text = instr;
                        c.Font = fontSmall;

                        try
                        {
                            c.Checked = false;
                            if (aValue != null)
                            {
                                try
                                {
                                    bool b = bool.Parse(aValue.ToString());
                                    c.Checked = b;
                                }
                                catch { }
                            }
                            else
                            {
                                bool b = bool.Parse(n.InnerText);
                                c.Checked = b;
                            }
                        }
                        catch
                        {
                        }
                        datafield = c;
                        AddToPanel(c);

                        specialwidth = c.Location.X + c.Size.Width;
                    }
                    // Each field advances the row by ctrlheight plus the gap, on top of any height
                    // added by the wrap, notes or drop branches.
                    topmargin += ctrlheight;
                    topmargin += topcontrolmargin;

                    if (topmargin > maxheight)
                    {
                        maxheight = topmargin;
                    }

                    // Added for every child, even those with no control, so list positions follow
                    // the child order of the definition.
                    _unittypes.Add(unittype);
                    _mapnames.Add(mapname);
                    _datafields.Add(datafield);
                    _datatypes.Add(datatype);
                    _unitctrls.Add(unitdisplay);
                    _descs.Add(desc);

                    // A disabled field is still read by ExtractData; only editing is blocked.
                    if ((datafield != null) & disabled)
                    {
                        ((Control)datafield).Enabled = false;
                    }
                }
                topmargin = maxheight + topcontrolmargin;
                topmargin += topcontrolmargin;
                if(combobox != null && combowatch != null)
                {
                    // The droplist's initial SelectedIndex was set before the handler was
                    // attached, so no event fired; running it once here gives the unit labels real
                    // names for that selection.
                    combowatch(combobox, null);
                }
                // Shows page 0 and, for forms, sets the starting button states.
                ShowActivePanel();
            }
            catch (Exception)
            {
                // Controls added before the failure stay on their pages.
                labelError.Text = "An error occurred.";
            }
        }

        private void GenericExperimentWizard_Resize(object sender, EventArgs e)
        {
            LayoutSize(Size);
        }
        /// <summary>
        /// "english" and "imperial" map to Imperial, "metric" to Metric, and any other item text
        /// also to Imperial. The experiment's unit system is set to match before the labels are
        /// redrawn; an exception anywhere is swallowed.
        /// </summary>
        private void UnitsChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox c = (ComboBox)sender;
                int index = c.SelectedIndex;
                string actual = (string)c.Items[index];
                UnitMode mode = UnitMode.Imperial;
                if (actual.ToLower().CompareTo("english") == 0)
                {
                    mode = UnitMode.Imperial;
                }
                if (actual.ToLower().CompareTo("imperial") == 0)
                {
                    mode = UnitMode.Imperial;
                }
                if (actual.ToLower().CompareTo("metric") == 0)
                {
                    mode = UnitMode.Metric;
                }

                _selectedunit = mode;

                _experiment.Data.Units = ExperimentData.UnitType.Imperial;
                if (mode == UnitMode.Metric)
                {
                    _experiment.Data.Units = ExperimentData.UnitType.Metric;
                }

                UpdateUnitFields(mode);
            }
            catch
            { }
        }

        /// <summary>
        /// Visits only fields that have a unit label. A known unit kind is replaced by its name for
        /// the mode, e.g. "length" shows "feet" or "meters"; an unknown kind shows the attribute
        /// text itself, and "time" shows "hours" in both modes.
        /// </summary>
        private void UpdateUnitFields(UnitMode unitmode)
        {
            for (int p = 0; p < _unitctrls.Count; p++)
            {
                if (_unitctrls[p] != null)
                {
                    string t = (string)_unittypes[p];
                    string unittype = (string)_unittypes[p];
                    Label l = (Label)_unitctrls[p];
                    if (unittype.ToLower().CompareTo("weight") == 0)
                    {
                        if (unitmode == UnitMode.Imperial) { t = "lbs"; }
                        if (unitmode == UnitMode.Metric) { t = "kg"; }
                    }
                    if (unittype.ToLower().CompareTo("length") == 0)
                    {
                        if (unitmode == UnitMode.Imperial) { t = "feet"; }
                        if (unitmode == UnitMode.Metric) { t = "meters"; }
                    }
                    if (unittype.ToLower().CompareTo("smalllength") == 0)
                    {
                        if (unitmode == UnitMode.Imperial) { t = "inches"; }
                        if (unitmode == UnitMode.Metric) { t = "cm"; }
                    }
                    if (unittype.ToLower().CompareTo("volume") == 0)
                    {
                        if (unitmode == UnitMode.Imperial) { t = "cu feet"; }
                        if (unitmode == UnitMode.Metric) { t = "cu m"; }
                    }
                    if (unittype.ToLower().CompareTo("volumeflow") == 0)
                    {
                        if (unitmode == UnitMode.Imperial) { t = "CFM"; }
                        if (unitmode == UnitMode.Metric) { t = "m3/H"; }
                    }
                    // In imperial mode the air velocity label shows the name looked up for
                    // _imperialAirVelocityUnits rather than a fixed text.
                    if (unittype.ToLower().CompareTo("airvelocity") == 0)
                    {
                        if (unitmode == UnitMode.Imperial)
                        {
                            Units unitLookup = new Units();
                            t = unitLookup.LookupUnitName(_imperialAirVelocityUnits);
                        }
                        if (unitmode == UnitMode.Metric) { t = "m/s"; }
                    }
                    if (unittype.ToLower().CompareTo("area") == 0)
                    {
                        if (unitmode == UnitMode.Imperial) { t = "sq feet"; }
                        if (unitmode == UnitMode.Metric) { t = "sq meters"; }
                    }
                    if (unittype.ToLower().CompareTo("barometric") == 0)
                    {
                        if (unitmode == UnitMode.Imperial) { t = "inHg"; }
                        if (unitmode == UnitMode.Metric) { t = "mbar"; }
                    }
                    if (unittype.ToLower().CompareTo("temperature") == 0)
                    {
                        if (unitmode == UnitMode.Imperial) { t = "°F"; }
                        if (unitmode == UnitMode.Metric) { t = "°C"; }
                    }
                    if (unittype.ToLower().CompareTo("time") == 0)
                    {
                        t = "hours";
                    }
                    l.Text = t;
                }
            }
        }

        /// <summary>
        /// Takes the text before the first '=' or, when there is none, before the first '-', and
        /// parses it: "2.5=Medium" gives 2.5 and "10-High" gives 10. A separator at position 0 is
        /// ignored, so the whole of "-5" is parsed. Input that fails to parse returns
        /// double.MinValue, which ExtractData then stores as the value.
        /// </summary>
        private double GetDropNumber(string s)
        {
            try
            {
                string req = s;
                int p = req.IndexOf('=');
                if (p < 0) p = req.IndexOf('-');
                if (p > 0)
                {
                    req = s.Substring(0, p);
                }
                return Parser.AutoSenseDouble(req);
            }
            catch
            {
                return double.MinValue;
            }
        }

        /// <summary>
        /// Reads each field back through the parallel lists and builds &lt;experimentsettings&gt;
        /// with one &lt;data&gt; element per field that yields a value, carrying name, type and the
        /// unit shown on screen. Values are also written to ExperimentRegistry under the field
        /// name, except empty numeric boxes and drops with nothing selected. Returns "" if building
        /// the string itself fails.
        /// </summary>
        public string ExtractData()
        {
            try
            {
                string xml = "<experimentsettings>";

                for (int i = 0; i < _datatypes.Count; i++)
                {
                    string type = (string)_datatypes[i];
                    string desc = (string)_descs[i];
                    string mapname = (string)_mapnames[i];

                    // The unit is the label's current text, e.g. "feet"; fields without a unit
                    // label give "".
                    string unit = "";
                    try
                    {
                        Label l = (Label)_unitctrls[i];
                        if (l != null)
                        {
                            unit = l.Text;

                        }
                    }
                    catch
                    {
                    }

                    // val stays null for kinds no branch handles (text, help, external), and null
                    // skips the element.
                    string val = null;
                    try
                    {
                        if (type.ToLower().CompareTo("string") == 0)
                        {
                            TextBox t = (TextBox)_datafields[i];
                            val = SafeData(t.Text);
                            Analysis.ExperimentRegistry.WriteItem(mapname, val);
                        }
                        if (type.ToLower().CompareTo("checkbox") == 0)
                        {
                            CheckBox t = (CheckBox)_datafields[i];
                            val = false.ToString();
                            if (t.Checked)
                            {
                                val = true.ToString();
                            }
                            Analysis.ExperimentRegistry.WriteItem(mapname, val);
                        }
                        if (type.ToLower().CompareTo("droplist") == 0)
                        {
                            ComboBox dl = (ComboBox)_datafields[i];
                            int idx = dl.SelectedIndex;
                            // With nothing selected the value becomes a message wrapped in '!' and
                            // the registry is left unchanged.
                            if (idx < 0)
                            {
                                val = "!Nothing was selected for '" + desc + "'!";
                            }
                            else
                            {
                                val = (string)dl.Items[idx];
                                val = SafeData(val);
                                Analysis.ExperimentRegistry.WriteItem(mapname, val);
                            }
                            // Droplists are reported as type "string" and dropnumbers, below, as
                            // "double".
                            type = "string";
                        }
                        // The value is the file name kept in Tag, which is null until a location
                        // has been set, so no element is emitted then.
                        if (type.ToLower().CompareTo("location") == 0 || type.ToLower().CompareTo("experimentstore") == 0)
                        {
                            val = (string)((LinkLabel)_datafields[i]).Tag;
                            Analysis.ExperimentRegistry.WriteItem(mapname, val);
                        }
                        if (type.ToLower().CompareTo("int") == 0)
                        {
                            val = ((TextBox)_datafields[i]).Text;
                            // An empty box still emits an element with empty content but leaves
                            // the registry entry unchanged.
                            if (val.Length > 0)
                            {
                                Analysis.ExperimentRegistry.WriteItem(mapname, val);
                            }
                        }

                        if (type.ToLower().IndexOf("double") == 0)
                        {
                            val = ((TextBox)_datafields[i]).Text;
                            if (val.Length > 0)
                            {
                                Analysis.ExperimentRegistry.WriteItem(mapname, val);
                            }
                        }
                        
                        if (type.ToLower().IndexOf("measure") == 0)
                        {
                            val = ((TextBox)_datafields[i]).Text;
                            if (val.Length > 0)
                            {
                                Analysis.ExperimentRegistry.WriteItem(mapname, val);
                            }
                        }
                        if (type.ToLower().CompareTo("dropnumber") == 0)
                        {
                            ComboBox dl = (ComboBox)_datafields[i];
                            int idx = dl.SelectedIndex;
                            if (idx < 0)
                            {
                                val = "!Nothing was selected for '" + desc + "'!";
                            }
                            else
                            {
                                val = (string)dl.Items[idx];
                                val = SafeData(val);
                                // The stored and emitted value is the item's number, so
                                // "2.5=Medium" becomes "2.5".
                                val = GetDropNumber(val).ToString();
                                Analysis.ExperimentRegistry.WriteItem(mapname, val);
                            }
                            type = "double";
                        }
                    }
                    catch
                    {
                        // Any exception while reading a control replaces the value with this '!'
                        // message for the field.
                        val = "!A number was expected in '" + desc + "'!";
                    }

                    if (val != null)
                    {
                        xml += "<data name=\"";
                        xml += mapname;
                        xml += "\" type=\"";
                        xml += type;
                        xml += "\" ";
                        xml += "unit=\"";
                        xml += unit;
                        xml += "\">";
                        xml += val;
                        xml += "</data>";
                    }
                }

                xml += "</experimentsettings>";
                return xml;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Escapes the three characters that would break element text; '&amp;' is replaced first so
        /// the '&amp;' of the entities added after it is not escaped again, e.g. "a&lt;b" becomes
        /// "a&amp;lt;b", not "a&amp;amp;lt;b".
        /// </summary>
        private string SafeData(string data)
        {
            return data.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Runs ExtractData, which also updates the registry, and hands the XML to the experiment.
        /// Any returned strings are joined into one message box and the red label is set; returns
        /// true only when the list is empty.
        /// </summary>
        private bool DoExtractData()
        {
            labelError.Text = "";
            string xml = ExtractData();
            // The experiment returns a list of error strings; an empty list means the input was
            // accepted.
            ArrayList errors = _experiment.ValidateAndExtractUserInput(xml);
            if (errors.Count > 0)
            {
                string allerrors = "There were errors in your input. Please correct them before proceeding.\n";
                labelError.Text = "Form input errors!";
                for (int i = 0; i < errors.Count; i++)
                {
                    string s = (string)errors[i];
                    allerrors += s;
                    allerrors += "\n";

                }
                MessageBox.Show(allerrors, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses ExtractData's output again, which writes the registry a second time, takes the
        /// last element whose type is "location" and asks before reusing a non-empty file; No
        /// returns false. Experimentstore fields are not checked. Anything that throws, including
        /// empty or unparsable XML, returns true, which lets DoNext finish.
        /// </summary>
        private bool CheckLocation()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(this.ExtractData());
                string filename = "";
                foreach (XmlNode n in doc.DocumentElement.ChildNodes)
                {
                    if (n.Attributes["type"].Value.ToLower().CompareTo("location") == 0)
                    {
                        filename = n.InnerText;
                    }
                }
                
                // No location element, or an empty file name, skips the question.
                if (filename.Length > 0)
                {
                    if (File.Exists(filename))
                    {
                        if (!FileRelated.IsEmptyFile(filename))
                        {
                            DialogResult d = WolfMessageBox.DisplayMessage(this, "The location selected to store data for this test currently contains data. Would you like to overwrite the existing data in this file?", "Overwrite", WolfMessageBox.MessageType.Warning, WolfMessageBox.MessageButtons.YesNo);
                            if (DialogResult.No == d)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            catch
            {
                return true;
            }
        }

        #region IWolfDialog
        /// <summary>
        /// Applies the shared style, adds the caption bar and lays out the four buttons in the
        /// order Quit, Save, Back, Next. labelError is then sized 125 by 15 and placed with its
        /// right edge on Next's right edge, 18 pixels above it.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
            WolfButtonLayout buttonlayout = new WolfButtonLayout(panelWolfDialog);
            buttonlayout.AddButton(buttonQuit);
            buttonlayout.AddButton(buttonSave);
            buttonlayout.AddButton(buttonBack);
            buttonlayout.AddButton(buttonNext);
            buttonlayout.Layout();
            int x = buttonNext.Location.X + buttonNext.Width - 125;
            int y = buttonNext.Location.Y - 18;
            labelError.Location = new System.Drawing.Point(x, y);
            labelError.Size = new Size(125, 15);
            WolfFormStyles.SetButtonText(buttonQuit, WolfFormStyles.ButtonText.Cancel, false);
            WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, false);
            WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, false);

        }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            DoQuit();
        }
        /// <summary>
        /// The size argument is not used; the working client size is recomputed from the form.
        /// </summary>
        public void LayoutSize(System.Drawing.Size sz)
        {
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 2);
        }

        #endregion

        /// <summary>
        /// Write-only; replaces the processor given to the constructor, which supplies settings,
        /// the error log, the probe check and the measurement calls.
        /// </summary>
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _actionprocessor = value;
            }
        }

        #region IActionDialog Members

        /// <summary>
        /// Setting it relabels the unit fields at once when the experiment is in imperial units; in
        /// metric the new value shows on the next switch to imperial.
        /// </summary>
        public int ImperialAirVelocityUnits 
        {
            get
            {
				return _imperialAirVelocityUnits;
            }
            set
            {
				_imperialAirVelocityUnits = value;

                if (_experiment != null && _experiment.Data.Units == ExperimentData.UnitType.Imperial)
                {
                    this.UpdateUnitFields(UnitMode.Imperial);
                }
            }
        }
        #endregion

        #region Panels and Tags
        /// <summary>
        /// Always adds to the newest page, so a page's controls must all be added before AddAPanel
        /// starts the next one; errors are swallowed.
        /// </summary>
        private void AddToPanel(Control c)
        {
            try
            {
                ((Panel)_dialogpanels[_dialogpanels.Count - 1]).Controls.Add(c);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Marks the newest page; ShowActivePanel casts the tag to string.
        /// </summary>
        private void TagPanel(object o)
        {
            try
            {
                ((Panel)_dialogpanels[_dialogpanels.Count - 1]).Tag = o;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Every page is docked to fill panelWolfDialog, so all pages overlap and visibility alone
        /// decides which one shows.
        /// </summary>
        private void AddAPanel()
        {
            Panel p = new Panel();
            _dialogpanels.Add(p);
            this.panelWolfDialog.Controls.Add(p);
            p.Dock = DockStyle.Fill;
        }
        /// <summary>
        /// Returns -1 if reading the count throws; Back and Next then treat the dialog as having no
        /// pages.
        /// </summary>
        private int NumPanels
        {
            get
            {
                try
                {
                    return _dialogpanels.Count;
                }
                catch
                {
                    return -1;
                }
            }
        }
        #endregion

        #region Navigation
        /// <summary>
        /// For forms, Back is disabled on the first page, and on the last page Next reads Done and
        /// Save is disabled; other experiments keep the buttons as SetupWolfDialog left them. Then
        /// the page at _panelposition is shown and every other page hidden.
        /// </summary>
        private void ShowActivePanel()
        {
            #region Modified 1 Aug 2015
            bool restart = false;
            if (this._isform)
            {
                if (_dialogpanels.Count == 1)
                {
                    buttonBack.Enabled = false;
                }
                else
                {
                    if (_panelposition == 0)
                    {
                        buttonBack.Enabled = false;
                    }
                    else
                    {
                        buttonBack.Enabled = true;
                    }
                }
                if (_dialogpanels.Count == 1)
                {
                    WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Done, false);
                    buttonSave.Enabled = false;
                } else
                {
                    if (_panelposition == _dialogpanels.Count - 1)
                    {
                        WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Done, false);
                        buttonSave.Enabled = false;
                    }
                    else
                    {
                        WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, false);
                        buttonSave.Enabled = true;
                    }
                }
            }
            #endregion
            // A tagged page is never shown. If its tag contains "duct", DuctCalSetup runs; Yes
            // moves forward, any other result moves back. A tagged page without "duct", or a
            // position outside 0..Count-1, leaves all pages hidden.
            do
            {
                restart = false;
                for (int i = 0; i < _dialogpanels.Count; i++)
                {
                    Panel p = (Panel)_dialogpanels[i];
                    if (i == _panelposition)
                    {
                        if (p.Tag != null)
                        {
                            string panelprompt = (string)p.Tag;
                            p.Visible = false;

                            if (panelprompt.ToLower().IndexOf("duct") >= 0)
                            {
                                DuctCalSetup setup = new DuctCalSetup(_experiment);
                                if (setup.ShowDialog() == DialogResult.Yes)
                                {
                                    _panelposition++;
                                }
                                else
                                {
                                    _panelposition--;
                                }
                                // The break leaves later pages unvisited, so restart runs the
                                // whole pass again with the new position, which may land on
                                // another tagged page.
                                restart = true;
                                break;
                            }
                        }
                        else
                        {
                            p.Visible = true;
                        }
                    }
                    else
                    {
                        p.Visible = false;
                    }
                }
            } while (restart);
        }
        #endregion

        #region Form and Experiment Workflow
        /// <summary>
        /// With several pages Back steps one page back; with one page it closes with No at once.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            labelError.Text = "";
            if (NumPanels > 1)
            {
                _panelposition--;
                // Stepping back from page 0 closes the dialog with No instead of showing a page.
                if (_panelposition < 0)
                {
                    this.DialogResult = DialogResult.No;
                    return;
                }
                ShowActivePanel();
            }
            else
            {
                this.DialogResult = DialogResult.No;
            }
        }       

        private void buttonNext_Click_1(object sender, EventArgs e)
        {
            DoNext();
        }

        /// <summary>
        /// Every dialog with at least one page is handled here. Moving past the last page
        /// validates the input and checks the location. If both pass, the dialog closes with Yes.
        /// Otherwise the user is taken back to the first page, and the entries are kept.
        /// </summary>
        private void DoNext()
        {
            //To reset any previous error messages explaining why we couldn't move forward
            labelError.Text = "";
            if (NumPanels > 0)
            {
                _panelposition++;
                // Next on the last page pushes the position to the page count, which triggers
                // validation; with 3 pages, Next on page 2 gives 3.
                if (_panelposition >= NumPanels)
                {
                    if(DoExtractData() && CheckLocation())
                    {
                        this.DialogResult = DialogResult.Yes;
                        return;
                    }
                    else
                    {
                        WolfMessageBox.DisplayMessage(this, "Please modify/ correct the experiment setup data. You will be returned to the beginning of the data entry process with your previous entries intact.", "Enter Data", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                        _panelposition = 0;
                        ShowActivePanel();
                        return;
                    }
                }
                ShowActivePanel();
            }

        }
        #endregion

        #region Measure
        /// <summary>
        /// Click action for entry i of the _measure lists. Location, experimentstore and help kinds
        /// go to their own handlers; any other kind fills the text box with a reading and returns
        /// whether one was obtained. The click handlers discard the result.
        /// </summary>
        private bool ExecuteMeasure(int i)
        {
            // The throwaway text box keeps t non-null, so the catch below can write "Error" even
            // when the failure comes before the real box is fetched.
            TextBox t = new TextBox();
            try
            {
                string unit = (string)_measuretypes[i];
                if (unit.ToLower().CompareTo("location") == 0)
                {
                    return this.ExecuteLocation(i, true);
                }
                if (unit.ToLower().CompareTo("experimentstore") == 0)
                {
                    return this.ExecuteLocation(i, false);
                }
                if (unit.ToLower().CompareTo("help") == 0)
                {
                    return this.GiveHelp(i);
                }
                labelError.Text = "";
                t = (TextBox)_measurefields[i];

                // "Wait..." stays in the box if the volume flow path returns early without writing
                // a value.
                t.Text = "Wait...";

                string averagesecs = (string)_measureavgtimes[i];


                // Each known kind sets a sensor, a unit id and the decimals to keep. All kinds
                // except co2 are matched by prefix, and an unknown kind such as "?" keeps -1 for
                // both ids and is still sent to the probe.
                int sensor = -1;
                int unitid = -1;
                int resolution = 0;
                if (unit.ToLower().CompareTo("co2") == 0)
                {
                    sensor = 4;
                    unitid = 4;
                    resolution = 0;
                }
                if (unit.ToLower().IndexOf("temp") == 0)
                {
                    sensor = 0;
                    unitid = UnitsLib.UTFAH;
                    resolution = 1;
                    // Metric mode swaps the unit id for temperature here and for barometric
                    // pressure below.
                    if (_selectedunit == UnitMode.Metric) { unitid = 0; }
                }
                if (unit.ToLower().IndexOf("rh") == 0)
                {
                    sensor = 1;
                    unitid = UnitsLib.UHPCT;
                    resolution = 1;
                }
                if (unit.ToLower().IndexOf("barometric") == 0)
                {
                    sensor = 136;
                    unitid = UnitsLib.USINHG;
                    resolution = 2;
                    if (_selectedunit == UnitMode.Metric) { unitid = 55; }
                }
                // Volume flow comes from SimpleVolumeFlowCalc rather than the probe, so no probe
                // check applies. A result in the wanted unit is used as is; one in unit id 12 is
                // multiplied by 3.6; any other unit writes "Unit error".
                if (unit.ToLower().IndexOf("volumeflow") == 0)
                {
                    unitid = UnitsLib.UCFM;
                    if (_selectedunit == UnitMode.Metric) { unitid = 9; }
                    SimpleVolumeFlowCalc v = new SimpleVolumeFlowCalc(_actionprocessor);
                    v.AutoClose = true;
                    v.ShowDialog();
                    double val = v.CalcVolFlow;
                    //Catch error on dialog
                    if (val == double.MinValue) { return false; }
                    if (v.TargetVolFlowUnits == unitid)
                    {
                        t.Text = val.ToString();
                    }
                    else if (v.TargetVolFlowUnits == 12)
                    {
                        val *= 3.6;
                        t.Text = val.ToString();
                    }
                    else
                    {
                        t.Text = "Unit error";
                        return false;
                    }

                    return true;
                }

                // Probe readings need a connected probe; otherwise the box shows "No probe" and
                // nothing is sent.
                if (!_actionprocessor.IsProbeConnected())
                {
                    labelError.Text = "No probe!";
                    t.Text = "No probe";
                    return false;
                }

                com.PrineRex.Utilities.Parameters p = new Parameters();
                p.Add("sensor", sensor.ToString());
                p.Add("unit", unitid.ToString());
                p.Add("average", averagesecs);
                // The request carries the sensor, the unit id and the averaging seconds exactly as
                // written in the type.
                string command = Function.Encode("Probe", "GetValueBySensorAndUnit", p);

                // A non-numeric seconds value leaves iaverage at -1 and keeps the averaging
                // message; 0 switches to a plain measuring message.
                int iaverage = -1;
                string message = "Averaging and measuring " + unit.ToUpper() + " ....";
                try
                {
                    iaverage = int.Parse(averagesecs);
                    if (iaverage == 0)
                    {
                        message = "Measuring " + unit.ToUpper() + " ....";
                    }
                }
                catch
                {
                }

                // The unit name, with a leading space, follows the live value in the reading
                // dialog.
                Units u = new Units();
                string unittype = " " + u.LookupUnitName(unitid);

                GetAveragedReadings r = new GetAveragedReadings(message, "Measure", "Current value = ", unittype);
                r.AverageSecs = iaverage;
                r.WolfActionProcessor = _actionprocessor;

                r.WolfCoreCommand = command;
                r.ShowDialog();
                

                // A response that is not OK shows "Error" and the red label and returns false.
                if (r.CommandResponse.IsOK)
                {
                    double ret = r.Average;
                    // Rounded to the kind's decimals, e.g. 72.46 with one decimal becomes 72.5;
                    // unknown kinds keep 0 decimals.
                    ret = Math.Round(ret, resolution);
                    t.Text = ret.ToString();
                    return true;
                }
                else
                {
                    labelError.Text = "Error getting reading!";
                    t.Text = "Error";
                    return false;
                }
            }
            catch
            {
                labelError.Text = "Error getting reading!";
                t.Text = "Error";
                return false;
            }
        }
        #endregion

        #region Location
        /// <summary>
        /// Opens the location picker; on OK the link shows the location now in the logger settings
        /// and Tag takes its file name for ExtractData. The overwrite warning appears only for
        /// location fields whose file exists and holds data. Returns true whether or not a location
        /// was chosen.
        /// </summary>
        private bool ExecuteLocation(int i, bool checkoverwrite)
        {

            SelectLocation s = new SelectLocation(_actionprocessor.WolfSettings);
            if (s.ShowDialog() == DialogResult.OK)
            {

                LinkLabel l = (LinkLabel)_measurefields[i];
                l.Tag = _actionprocessor.WolfSettings.LoggerSettings.LocationName;

                string filename = _actionprocessor.WolfSettings.LoggerSettings.LocationName;
                string overwrite = "";
                if (File.Exists(filename))
                {
                    if (checkoverwrite && !FileRelated.IsEmptyFile(filename))
                    {
                        overwrite = " (overwrite)";
                        WolfMessageBox.DisplayMessage(this, "The location selected to store data for this test currently contains data. The file will be overwritten.", "Overwrite", WolfMessageBox.MessageType.Warning, WolfMessageBox.MessageButtons.OK);
                    }
                }
                l.Text = StringRelated.SensibleSiteAndLocationName(filename, 35) + overwrite;
            }
            return true;
        }
        #endregion

        #region Help
        /// <summary>
        /// Opens help using the field name kept in the link's Tag; returns false if Help.Show
        /// throws.
        /// </summary>
        private bool GiveHelp(int i)
        {
            try
            {
                Help.Show((string)((LinkLabel)_measurefields[i]).Tag, this);
                return true;
            }
            catch
            {
            }
            return false;
        }
        #endregion

        #region targets
        /// <summary>
        /// A click handler carries no field index, so each of these fixed handlers passes its own
        /// position to ExecuteMeasure.
        /// </summary>
        private void MeasureTarget0_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(0);
        }

        private void MeasureTarget1_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(1);
        }

        private void MeasureTarget2_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(2);
        }

        private void MeasureTarget3_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(3);
        }

        private void MeasureTarget4_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(4);
        }

        private void MeasureTarget5_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(5);
        }

        private void MeasureTarget6_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(6);
        }

        private void MeasureTarget7_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(7);
        }

        private void MeasureTarget8_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(8);
        }

        private void MeasureTarget9_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(9);
        }

        private void MeasureTarget10_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(10);
        }

        private void MeasureTarget11_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(11);
        }

        private void MeasureTarget12_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(12);
        }

        private void MeasureTarget13_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(13);
        }

        private void MeasureTarget14_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(14);
        }

        private void MeasureTarget15_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(15);
        }

        private void MeasureTarget16_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(16);
        }

        private void MeasureTarget17_Click(object sender, EventArgs e)
        {
            ExecuteMeasure(17);
        }

        /// <summary>
        /// Order here is the contract: the k-th handler added must be MeasureTargetk_Click so that
        /// _measuretargets[k] calls ExecuteMeasure(k). The 18 entries set the limit on linked
        /// controls per definition.
        /// </summary>
        private void AddTargets()
        {
            EventHandler handler;

            handler = new System.EventHandler(MeasureTarget0_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget1_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget2_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget3_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget4_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget5_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget6_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget7_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget8_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget9_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget10_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget11_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget12_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget13_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget14_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget15_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget16_Click);
            _measuretargets.Add(handler);
            handler = new System.EventHandler(MeasureTarget17_Click);
            _measuretargets.Add(handler);
        }
        #endregion

        #region Quit
        private void buttonQuit_Click(object sender, EventArgs e)
        {
            DoQuit();
        }

        /// <summary>
        /// Asks with _cancelmessage; Yes closes with Cancel and returns true, anything else leaves
        /// the dialog open and returns false.
        /// </summary>
        private bool DoQuit()
        {
            if (DialogResult.Yes == WolfMessageBox.DisplayMessage(this, _cancelmessage, "Cancel", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
            {
                this.DialogResult = DialogResult.Cancel;
                return true;
            }
            return false;
        }
        #endregion

        #region Save
        /// <summary>
        /// Extracts and validates, so the registry is updated and any error box is shown, then
        /// closes with OK whatever DoExtractData returned.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            DoExtractData();
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        /// <summary>
        /// The dynamically built pages sit in panelWolfDialog's control tree and are released with
        /// the form by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Positions and texts here are starting values only: SetupWolfDialog lays out the buttons
        /// and labelError again and sets the Quit, Next and Back texts, the constructor clears
        /// labelError, and the definition's caption replaces the title.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.labelError = new System.Windows.Forms.Label();
            this.buttonQuit = new System.Windows.Forms.Button();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.buttonSave = new System.Windows.Forms.Button();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(316, 271);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 35);
            this.buttonNext.TabIndex = 7;
            this.buttonNext.Text = "Next >>";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click_1);
            // 
            // buttonBack
            // 
            this.buttonBack.Location = new System.Drawing.Point(235, 271);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(75, 35);
            this.buttonBack.TabIndex = 6;
            this.buttonBack.Text = "<< Back ";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // labelError
            // 
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(3, 197);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(192, 18);
            this.labelError.Text = "There is an error on this form.";
            // 
            // buttonQuit
            // 
            this.buttonQuit.Location = new System.Drawing.Point(154, 271);
            this.buttonQuit.Name = "buttonQuit";
            this.buttonQuit.Size = new System.Drawing.Size(75, 35);
            this.buttonQuit.TabIndex = 5;
            this.buttonQuit.Text = "Quit";
            this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.AutoScroll = true;
            this.panelWolfDialog.Controls.Add(this.buttonSave);
            this.panelWolfDialog.Controls.Add(this.buttonNext);
            this.panelWolfDialog.Controls.Add(this.labelError);
            this.panelWolfDialog.Controls.Add(this.buttonQuit);
            this.panelWolfDialog.Controls.Add(this.buttonBack);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(418, 412);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(73, 271);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 35);
            this.buttonSave.TabIndex = 9;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // GenericExperimentWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(424, 418);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenericExperimentWizard";
            this.Text = "z";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
