namespace com.PrineRex.WolfSenseUserInterface
{
    using System;
    using System.Collections;
    using WolfUtilities = com.PrineRex.Utilities;
    using System.Xml;
    using System.Windows.Forms;
    using System.Drawing;
    using com.PrineRex.Utilities;

    /// <summary>
    /// A WolfDisplay handles displaying readings that are conveyed from a WolfConnection
    /// object.  Readings are transmitted in an XML format that includes the current
    /// status of the WS-C connection.  The WolfDisplay will attempt to display to the 
    /// attached control and will maintain a radiobutton alongside a single reading it
    /// is providing a mode indicator based on the indicates mode from the reading XML.
    /// </summary>
    public class WolfDisplay
    {
        /// <summary>
        /// Delegate method to be called when the a reading display item is selected.
        /// </summary>
        public ReadingDisplaySelectedHandler ReadingSelected = null;

        /// <summary>
        /// Delegate method to be called when the a probe help item is selected.
        /// </summary>
        public ProbeHelpSelectedHandler ProbeHelpSelected = null;

        private bool _oemmode = false;
        private CcTransparentPanel _parentpanel;
        private WolfUtilities.ThemeManager _thememanager = new com.PrineRex.Utilities.ThemeManager();
        private WolfUtilities.WolfSenseResources _errorresources = new com.PrineRex.Utilities.WolfSenseResources(com.PrineRex.Utilities.WolfSenseResources.ResourceSystem.UserInterface);
        private FontFamily _fontFamily;

        // various font sizes
        private Font _parameterfont = null;
        private Font _readingfont = null;
        private Font _unitfont = null;
        private Font _statusfont = FontManager.GetLAPScalableFont();

        private int _numpages = 1;
        private int _currentpage = 0;
        private int _noportcount = 0;
        private int _maximumdisplay = 7;
        private int _maximumfontsize = 16;

        private int _numparams = 0;
        private string _probeactionlatch = "";
        private bool _bleenabled = false;
        private bool _bleset = false;

        private int _requires_delayed_reformat = 0;
        private int _calwarningcount = 0;

        // alarm/warning/stabilizing states
        private Hashtable _labellookup = new Hashtable();
        private bool[] _stabilizing;
        private int _numtrippedalarms = 0;
        private int _numtrippedwarnings = 0;
        private bool _hasalarmsorwarnings = false;

        // xml processing
        private XmlDocument _xml = new XmlDocument();
        public int _discomode = -1;

        private Platform _platform;

        // used during formatting
        private int _linecount = 0;
        private int _lineypos = 0;
        private int _readingfontsizeoffset = 0;
        private int _paramxcol = 10;
        private int _readxcol = 120;
        private int _unitxcol = 200;

        private int _paramxwidth = 100;
        private int _readxwidth = 50;
        private int _unitxwidth = 60;
        private int _lineyposstart = 20;
        private int _lineyheight = 20;
        private int _lineyspacer = 2;
        private int _fontsizeoffset = 3;

        // label control lists
        private System.Collections.ArrayList _readinglabellist = new ArrayList();
        private System.Collections.ArrayList _paramlabellist = new ArrayList();
        private System.Collections.ArrayList _unitlabellist = new ArrayList();
        private System.Collections.ArrayList _probeidpanellist = new ArrayList();

        private CcTransparentLinkLabel _clockline = null;
        private bool _readingalert = false;
        private bool _humidityalert = false;
        private bool _condensationalert = false;
        private bool _hasDSII = false;

        /// <summary>
        /// Constructs the WolfDisplay that will display info in the provided
        /// control.
        /// </summary>
        /// <param name="control">Control to display the info.</param>
        public WolfDisplay(Platform platform, CcTransparentPanel panel)
        {
            _platform = platform;
            _parentpanel = panel;
            _fontFamily = FontFamily.GenericSansSerif;
            InitLayout(0, 0, 0);
        }

        private void AdjustByPercent(ref int val, int percent)
        {
            double newval = val;
            double adjustpercent = percent;
            
            adjustpercent /= 100;
            // Grows val by percent of itself, then truncates toward zero: 100 with 15 gives 115,
            // and 100 with -15 gives 85.
            newval += newval * adjustpercent;
            val = (int)newval;
        }

        /// <summary>
        /// Initializes the readings display based on the given size.  numitems
        /// is the number of items in the display for the current sensor.  If 
        /// layout coefficients have been established the layout is created
        /// using those.  Otherwise a default layout is created.
        /// </summary>
        /// <param name="numitems">Primary params avail</param>
        /// <param name="maxreadinglength">Longest reading string</param>
        /// <param name="maxunitname">Longest unit string</param>
        void InitLayout(int numitems, int maxreadinglength, int maxunitname)
        {
            // Registry value 0, 1 or 2 scales the width cap and the largest font tried; any other
            // value widens the cap but leaves the maximum font at its base value.
            int fontoffset = (int)new WolfRegistry("UI").GetRegistryItem("bigfonts", 0);

            // We look at the panel dimensions and display accordingly.
            var size = _parentpanel.Size;
            
            var width = size.Width;

            // Caps the width used for the columns: 500 pixels at offset 0, 700 at 1, 900 at 2. A
            // wider panel keeps its spare space to the right of the unit column.
            var widthmax = 500 + (fontoffset * 200);
            if (width > widthmax)
            {
                width = widthmax;
            }
            // This first row count only divides the panel height into trial rows for the font
            // search; it is recomputed from the chosen row height further down.
            _maximumdisplay = 8;
            
            string stdmax = "";
            // The numitems argument is not used by IsUsingShortNames; only the "ShortChemNames"
            // registry value decides which branch runs.
            if (IsUsingShortNames(numitems))
            {
                // The measured sample is the longest parameter text expected in this naming mode.
                // Short names get three equal columns; long names get half the width for the
                // parameter.
                stdmax = "Hydrogen";

                _readxwidth = width / 3;
                _unitxwidth = width / 3;
                _paramxwidth = width / 3;

                _lineyheight = size.Height / _maximumdisplay;
                _lineyspacer = 2;
                _maximumfontsize = 20;
                if (fontoffset == 1)
                {
                    _maximumfontsize = 36;
                }
                if (fontoffset == 2)
                {
                    _maximumfontsize = 46;
                    
                }
            }
            else
            {
                stdmax = "Hydrogen Sulfide ";

                _readxwidth = width / 4;
                _unitxwidth = width / 4;
                _paramxwidth = width / 2;

                _lineyheight = size.Height / _maximumdisplay;
                _lineyspacer = 2;
                _maximumfontsize = 16;
                if (fontoffset == 1) 
                {
                    _maximumfontsize = 24;
                }
                if (fontoffset == 2)
                {
                    _maximumfontsize = 34;
                }

            }


            int xcolstart = 5;
            int boxspacer = 2;

            // so we measure the label width and height for a standard 
            // string the next biggest font we can use
            var g = _parentpanel.CreateGraphics();

            // Walks the font size up from 10 one point at a time until the sample text no longer
            // fits in the parameter column width or the trial row height, or the maximum is
            // passed. The last size that fitted is kept. If even size 10 does not fit, the 10
            // defaults stay in place.
            int parameterbestsize = 10;
            int bestreadsonglinesize = parameterbestsize;
            int bestlineheight = parameterbestsize;
            bool fontsizeAccepted = true;
            do
            {
                var testparamfont = new Font(_fontFamily, parameterbestsize, System.Drawing.FontStyle.Regular);
                var stdsize = g.MeasureString(stdmax, testparamfont);

                int stdmaxpixelwidth = (int)stdsize.Width;
                int stdmaxpixelheight = (int)stdsize.Height;

                if (stdmaxpixelwidth < _paramxwidth)
                {
                    if (stdmaxpixelheight < _lineyheight)
                    {
                        fontsizeAccepted = true;
                        bestreadsonglinesize = parameterbestsize;
                        // This holds the row height in pixels for the accepted
                        // size, not a font size: measured text height plus the spacer.
                        bestlineheight = stdmaxpixelheight + _lineyspacer;
                    }
                    else
                    {
                        fontsizeAccepted = false;
                    }
                }
                else
                {
                    fontsizeAccepted = false;
                }
                testparamfont.Dispose();
                testparamfont = null;

                // Always stepped, even on rejection, so when the loop ends this is one past the
                // last size tested; only bestreadsonglinesize records the size that fitted.
                parameterbestsize++;
            } while ((parameterbestsize <= _maximumfontsize) && fontsizeAccepted != false);

            g.Dispose();
            g = null;

            // Now, we test the length of the reading and if it lengthened
            // too much during our previous font size calcs (by a big amount).
            // we will lower them a bit.
            if (maxreadinglength >= 5)
            {
                bestreadsonglinesize -= 2;
                _readingfontsizeoffset = 3;
            }

            _lineyheight = bestlineheight;

            // Final rows per page. Example: a 240 pixel panel with 26 pixel rows and a 2 pixel
            // spacer gives 240 / 28 = 8 rows. Paging in Format and MakePageVisible depends on this
            // value.
            _maximumdisplay = size.Height / (_lineyheight + _lineyspacer);

            // The old fonts are disposed before being replaced. Labels built earlier still refer
            // to them, so layout must run only after ClearControls has removed those labels, as
            // Format does.
            if (_parameterfont != null)
            {
                _parameterfont.Dispose();
            }
            if (_readingfont != null)
            {
                _readingfont.Dispose();
            }
            if (_unitfont != null)
            {
                _unitfont.Dispose();
            }

            // Parameter text is 2 points and units 4 points below the reading font. The reading
            // size must stay above 4 or the unit font gets a size of zero or less, which the Font
            // constructor rejects.
            _parameterfont = new Font(_fontFamily, bestreadsonglinesize - 2, System.Drawing.FontStyle.Regular);
            _readingfont = new Font(_fontFamily, bestreadsonglinesize, System.Drawing.FontStyle.Bold);
            _unitfont = new Font(_fontFamily, bestreadsonglinesize - 4, System.Drawing.FontStyle.Regular);

            // set a column location
            _linecount = 0;
            _paramxcol = xcolstart;
            xcolstart += _paramxwidth;

            xcolstart += boxspacer;

            _readxcol = xcolstart;
            xcolstart += _readxwidth;

            xcolstart += boxspacer;

            _unitxcol = xcolstart;

            _lineyposstart = 3;
            _lineypos = _lineyposstart;
        }

        public int NumParameters
        {
            get
            {
                return _numparams;
            }
        }

        public bool HasAlarmsOrWarnings
        {
            get
            {
                return _hasalarmsorwarnings;
            }
        }

        public bool IsAgressiveDiscovering
        {
            get
            {
                return _discomode == 1;
            }
        }

        public string ProbeAction_Latched
        {
            get
            {
                string retval = _probeactionlatch;
                // Reading this property clears the latch, so each action reported by Quick is
                // returned once. A second read returns an empty string until Quick latches a new
                // one.
                _probeactionlatch = "";
                return retval;
            }
        }

        public int NumberTrippedAlarms
        {
            get
            {
                return _numtrippedalarms;
            }
        }

        public int NumberTrippedWarnings
        {
            get
            {
                return _numtrippedwarnings;
            }
        }

        /// <summary>
        /// Returns the number of 'pages' being used to display readings.
        /// </summary>
        public int NumPages
        {
            get
            {
                return _numpages;
            }
        }

        /// <summary>
        /// Sets and returns the current page of readings being displayed.
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return _currentpage;
            }
            set
            {
                _currentpage = value;
                // Wraps at both ends so next and previous buttons can cycle through pages: one
                // past the last page goes to 0, and -1 goes to the last page.
                if (_currentpage >= _numpages)
                {
                    _currentpage = 0;
                }
                if (_currentpage < 0)
                {
                    // When _numpages is 0, meaning everything fits on one page, this goes to page
                    // 0.
                    _currentpage = Math.Max(_numpages - 1, 0);
                }
                MakePageVisible(_currentpage);
            }
        }

        /// <summary>
        /// Sets and returns the panel the readings are displayed in.
        /// </summary>
        public CcTransparentPanel ParentTransparentPanel
        {
            get
            {
                return _parentpanel;
            }
            set
            {
                _parentpanel = value;
            }
        }

        public bool OEMMode
        {
            set
            {
                _oemmode = value;
            }
            get
            {
                return _oemmode;
            }
        }
        public enum WolfDisplayColWidth
        {
            Normal, Wide
        }

        /// <summary>
        /// Results of the display update. Full = items have been added/removed
        /// or have been reordered. Quick = Only values and/or alarm status
        /// have changed. Full calls Format() while Quick calls Quick()
        /// </summary>
        public enum DisplayUpdateStatus
        {
            Quick, Full, Empty, Error
        }

        /// <summary>
        /// Updates the display with the readings indicated in the provided
        /// XML.
        /// </summary>
        /// <param name="xml">Reading information in XML format.</param>
        public DisplayUpdateStatus Update(string xml)
        {
            // LoadXml runs outside the try, so malformed XML throws to the caller instead of
            // returning Error. Missing attributes inside the try return Error instead.
            _xml.LoadXml(xml);
            try
            {
                XmlNode root = _xml.DocumentElement;
                string subparts = root.Attributes["type"].Value.ToString();
                // A discovery value of 1 makes IsAgressiveDiscovering true.
                _discomode = int.Parse(root.Attributes["discovery"].Value.ToString());

                if (subparts.ToLower().CompareTo("quick") == 0)
                {
                    UpdateClock();
                    if(!Quick())
                    {
                        return DisplayUpdateStatus.Empty;
                    }
                    return DisplayUpdateStatus.Quick;
                }
                else if (subparts.ToLower().CompareTo("full") == 0)
                {
                    // Full rebuilds every label from this XML. Quick later matches values to
                    // labels by position, so the order of items in a quick update must follow the
                    // last full one.
                    Format();
                    return DisplayUpdateStatus.Full;
                }
            }
            catch { }
            // Also reached when the type is neither "quick" nor "full".
            return DisplayUpdateStatus.Error;
        }

        /// <summary>
        /// Returns the number of milliseconds recommended between updates.
        /// </summary>
        public int UpdateIntervalms
        {
            get
            {
                int numofitems = _readinglabellist.Count;
                if(numofitems < 10)
                {
                    return 500;
                }
                if(numofitems > 20)
                {
                    return 800;
                }
                return 500;
            }
        }

        /// <summary>
        /// Indicates there is a readings alert.
        /// </summary>
        public bool ReadingAlert
        {
            get
            {
                return _readingalert;
            }
        }

        public bool RequiresDelayedReformat
        {
            get
            {
                // Each read uses up one count. Format sets the count to 20, so with reads every
                // 500 ms the property reports true for about 19 reads, roughly ten seconds.
                if (_requires_delayed_reformat > 0)
                {
                    _requires_delayed_reformat--;
                }
                return _requires_delayed_reformat > 0;
            }
        }

        public bool HumidityAlert
        {
            get
            {
                return _humidityalert;
            }
        }

        public bool CondensationAlert
        {
            get
            {
                return _condensationalert;
            }
        }

        public bool Stabilizing
        {
            get
            {
                if (_stabilizing == null)
                {
                    return false;
                }
                foreach (bool st in _stabilizing)
                {
                    if (st == true)
                    {
                        return true;
                    }
                }
                return false; // none are stabilizing
            }
        }

        public bool HasDSII
        {
            get
            {
                return _hasDSII;
            }
        }

        /// <summary>
        /// Adds a line of reading info to the readout using the format [param] ... [reading] [unit]
        /// </summary>
        /// <param name="param">Parameter name</param>
        /// <param name="unit">Unit name</param>
        /// <param name="reading">Current reading</param>
        void AddLine(string param, string unit, string reading, string readingdata, bool usebackground, Color readcolor, int page, int probeid)
        {
            Panel box = new Panel();
            // The line counter is never advanced, so every line gets the same name suffix.
            // Controls are tracked through the lists, not by name.
            box.Name = "_gwss_probeid" + _linecount.ToString();
            box.Size = new System.Drawing.Size(2, _lineyheight);
            box.Location = new System.Drawing.Point(_paramxcol - 2, _lineypos + _fontsizeoffset);
            if (usebackground)
            {
                // The coloured probe marker is shown only when readings come from more than one
                // probe. Otherwise it stays as a plain 2-pixel strip.
                box.BackColor = ProbeIDColors.GetProbeColorByID(probeid);
            }
            _parentpanel.Controls.Add(box);
            _probeidpanellist.Add(box);

            CcTransparentLabel c = new CcTransparentLabel();
            c.Location = new System.Drawing.Point(_paramxcol, _lineypos + _fontsizeoffset);
            c.Name = "_gwss_param" + _linecount.ToString();
            c.Size = new System.Drawing.Size(_paramxwidth, _lineyheight);
            c.TabIndex = 0;
            c.Text = param;
            c.TextAlign = ContentAlignment.TopLeft;
            c.Font = _parameterfont;
            c.ForeColor = readcolor;
            c.Click += new EventHandler(ReadingLabelClicked_PPC);
            // The same reading XML is stored under all three labels of a line, so a click on any
            // of them reports the same reading. Hashtable.Add throws on a duplicate key, which
            // relies on each label being a new object.
            _labellookup.Add(c, readingdata);
            _parentpanel.Controls.Add(c);
            _paramlabellist.Add(c);

            c = new CcTransparentLabel();
            c.Location = new System.Drawing.Point(_readxcol, _lineypos + _readingfontsizeoffset);
            c.Name = "_gwss_read" + _linecount.ToString();
            c.Size = new System.Drawing.Size(_readxwidth, _lineyheight);
            c.TabIndex = 0;
            c.Text = reading;
            c.TextAlign = ContentAlignment.TopRight;
            c.Font = _readingfont;
            c.ForeColor = readcolor;
            c.Click += new EventHandler(ReadingLabelClicked_PPC);
            _labellookup.Add(c, readingdata);
            _readinglabellist.Add(c);
            _parentpanel.Controls.Add(c);

            c = new CcTransparentLabel();
            c.Location = new System.Drawing.Point(_unitxcol, _lineypos + _fontsizeoffset);
            c.Name = "_gwss_unit" + _linecount.ToString();
            c.Size = new System.Drawing.Size(_unitxwidth, _lineyheight);
            c.TabIndex = 0;
            c.Text = unit;
            c.TextAlign = ContentAlignment.TopLeft;
            c.Font = _unitfont;
            c.ForeColor = readcolor;
            c.Click += new EventHandler(ReadingLabelClicked_PPC);
            _labellookup.Add(c, readingdata);
            _parentpanel.Controls.Add(c);
            _unitlabellist.Add(c);

            // Rows on later pages reuse the same Y positions because Format resets _lineypos at
            // each page break. Only MakePageVisible keeps pages apart.
            _lineypos += _lineyheight + _lineyspacer;
        }

        /// <summary>
        /// Adds a line of status information to the readout.
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="readcolor">Display color</param>
        void AddStatusLine(string message, Color readcolor)
        {
            CcTransparentLabel c = new CcTransparentLabel();
            c.Location = new Point(_paramxcol, _lineypos + _fontsizeoffset);
            c.Name = "_gwss_param" + _linecount.ToString();
            // Three parameter widths equal the full row in short-name mode; in long-name mode this
            // is 1.5 times the usable width, and the label is cut off by the panel edge.
            c.Size = new System.Drawing.Size(_paramxwidth + _paramxwidth + _paramxwidth, _lineyheight);
            c.TabIndex = 0;
            c.Text = message;
            c.TextAlign = ContentAlignment.TopLeft;
            c.Font = _statusfont;
            c.ForeColor = readcolor;

            _parentpanel.Controls.Add(c);
            _lineypos += _lineyheight + _lineyspacer;
        }

        enum ProbeHelpAction
        {
            RescanProbes,
            SetTime,
            EnableParameters
        }

        /// <summary>
        /// Adds a link line of status information to the readout.
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="readcolor">Display color</param>
        void AddLinkLine(string message, Color readcolor, ProbeHelpAction action)
        {
            CcTransparentLinkLabel c = new CcTransparentLinkLabel();
            c.Location = new Point(_paramxcol, _lineypos + _fontsizeoffset);
            c.Name = "_gwss_param" + _linecount.ToString();
            c.Size = new Size(_paramxwidth + _paramxwidth + _paramxwidth, _lineyheight);
            c.TabIndex = 0;
            c.Text = message;
            c.TextAlign = ContentAlignment.TopLeft;
            c.Font = FontManager.GetFont(FontManager.GetSystemScalableFontSize(), FontStyle.Underline);
            c.ForeColor = _thememanager.StabilizingColor;
                
            _parentpanel.Controls.Add(c);

            _lineypos += _lineyheight + _lineyspacer;

            if (action == ProbeHelpAction.RescanProbes)
            {
                c.LinkClicked += new EventHandler(link_Click_Rescan);
            }
            if (action == ProbeHelpAction.EnableParameters)
            {
                c.LinkClicked += new EventHandler(link_Click_ParamEnable);
            }
            if (action == ProbeHelpAction.SetTime)
            {
                c.LinkClicked += new EventHandler(link_LinkClicked_SetTime);
                c.ForeColor = readcolor;
                // The clock line is tracked so it can be reached between full updates;
                // ClearControls resets it to null.
                _clockline = c;
                c.Font = FontManager.GetFont(FontManager.FontSize.Small, FontStyle.Underline);
            }
        }

        /// <summary>
        /// Handler for when the user clicks the 'scan' link to rerun the aggressive probe scan.
        /// </summary>
        void link_Click_Rescan(object sender, EventArgs e)
        {
            if(ProbeHelpSelected != null)
            {
                ProbeHelpSelected(this, 
                    new ProbeHelpSelectedArgs(
                        com.PrineRex.WolfSenseUserInterface.ProbeHelpAction.RescanProbes));
            }
        }
        /// <summary>
        /// Handler for when the user clicks the 'enable' link to show the system enable param dialog.
        /// </summary>
        void link_Click_ParamEnable(object sender, EventArgs e)
        {
            if (ProbeHelpSelected != null)
            {
                ProbeHelpSelected(this, 
                    new ProbeHelpSelectedArgs(
                        com.PrineRex.WolfSenseUserInterface.ProbeHelpAction.EnableParameters));
            }
        }

        /// <summary>
        /// Handler for when the user clicks the link to set the time.
        /// </summary>
        void link_LinkClicked_SetTime(object sender, EventArgs e)
        {
            if (ProbeHelpSelected != null)
            {
                ProbeHelpSelected(this, 
                    new ProbeHelpSelectedArgs(
                        com.PrineRex.WolfSenseUserInterface.ProbeHelpAction.SetTime));
            }
        }

        /// <summary>
        /// Handler for when a reading is selected and a detailed inspection is requested.
        /// </summary>
        void ReadingLabelClicked_PPC(object sender, EventArgs e)
        {
            try
            {
                // The cast throws for anything that is not a CcTransparentLabel, and the empty
                // catch drops the click in that case.
                CcTransparentLabel label = (CcTransparentLabel)sender;
                Point pos = label.Location;
                
                string labeldata = (string)_labellookup[label];
                if (ReadingSelected != null)
                {
                    ReadingSelected(this, new ReadingDisplaySelectedEventArgs(ReadingDisplayActionItem.Reading, labeldata, pos));
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Removes and clears up the ui labels
        /// </summary>
        void ClearControls()
        {
            foreach (CcTransparentLabel bl in _paramlabellist)
            {
                // The font disposed here is a shared layout font, so it is disposed once for each
                // label that uses it. InitLayout replaces those fonts on every Format.
                bl.Font.Dispose();
                bl.Dispose();
            }
            foreach (CcTransparentLabel bl in _readinglabellist)
            {
                bl.Font.Dispose();
                bl.Dispose();
            }
            foreach (CcTransparentLabel bl in _unitlabellist)
            {
                bl.Font.Dispose();
                bl.Dispose();
            }
            foreach (Panel box in _probeidpanellist)
            {
                box.Dispose();
            }
            // Also disposes status and link lines, which have no list of their own. Disposing a
            // control removes it from the collection, so the loop runs from the end.
            for (int ci = _parentpanel.Controls.Count - 1; ci >= 0; ci--)
            {
                _parentpanel.Controls[ci].Dispose();
            }
            _parentpanel.Controls.Clear();
            _paramlabellist.Clear();
            _readinglabellist.Clear();
            _unitlabellist.Clear();
            _probeidpanellist.Clear();
            _labellookup.Clear();

            _clockline = null;
        }

        /// <summary>
        /// Called when the display is locked.
        /// </summary>
        public void LockDisplay()
        {
            ClearControls();
            AddStatusLine("Reading display is locked.", Color.Red);
            AddStatusLine("Use SYSTEM menu to unlock.", Color.Black);
        }

        /// <summary>
        /// Iterates the parameter xml and updates the display accordingly.
        /// </summary>
        protected void Format()
        {
            try
            {
                // if there are any parameters that have a 
                // probe id other than 0(all probes)
                bool multipleprobes = false;

                ArrayList tempSensors = new ArrayList();

                // clear reading warnings
                _readingalert = false;
                _condensationalert = false;
                _humidityalert = false;

                XmlNode root = _xml.DocumentElement;
                // Resets the Y position so a rebuild after a loss of status-only output starts
                // again at the top.
                _lineypos = _lineyposstart; // so in case we lost communication before

                ClearControls();

                // pass 0, find how many unique sensors are present
                //           these will report together and probably have
                //           the same probeid
                int maxparamlength = 0;
                int numitems = 0;
                int maxunitlength = 0;
                string fssttploc = "";

                // The first pass only measures: item count, longest reading text, longest unit,
                // and whether more than one probe ID is present. Layout depends on these before
                // any label is built.
                foreach (XmlNode reading in root.ChildNodes)
                {
                    string chemical = reading.Attributes["parameter"].Value;
                    string reactivereading = reading.InnerText.ToString().Trim();
                    string unit = reading.Attributes["unit"].Value;

                    if (reactivereading.Length > maxparamlength)
                    {
                        maxparamlength = reactivereading.Length;
                    }
                    if (unit.Length > maxunitlength)
                    {
                        maxunitlength = unit.Length; // used for determining the columns
                    }

                    string probeid = reading.Attributes["probeid"].Value;

                    // The first probe ID becomes the reference value; any later different ID marks
                    // the display as multi-probe. An empty probe ID leaves the reference unset
                    // until a non-empty one is found.
                    if (fssttploc.Length == 0)
                    {
                        fssttploc = probeid;
                    }
                    if (fssttploc.CompareTo(probeid) != 0)
                    {
                        multipleprobes = true;
                    }

                    numitems++;

                    // PC-4000 and others have long sensor type names, adjust the column width for these
                    try
                    {
                        string probenames = reading.Attributes["probename"].Value.ToUpper();
                        if ((probenames.IndexOf("PC-4000") >= 0)
                            || (probenames.IndexOf("PC-3500") >= 0)
                            || (probenames.IndexOf("GW3016") >= 0)
                            )
                        {
                            // These probe types force the long-reading layout (5 characters or
                            // more) even when current readings are short, and ask the caller to
                            // reformat again over the next updates.
                            if (maxparamlength < 6)
                            {
                                maxparamlength = 6;
                            }
                            _requires_delayed_reformat = 20; // 10 seconds = 500ms per reading
                        }
                    }
                    catch { }
                }

                // One flag per item in document order. Quick indexes this array by the same
                // position as _readinglabellist.
                _stabilizing = new bool[numitems];
                for (int i = 0; i < numitems; i++)
                {
                    _stabilizing[i] = false;
                }

                InitLayout(numitems, maxparamlength, maxunitlength);
                _numparams = numitems;

                bool useShortNames = IsUsingShortNames(numitems);

                _numpages = 0;
                _currentpage = 0;

                // Ceiling division: 17 items at 8 per page gives 2 full pages plus 1, so 3 pages.
                // When everything fits, _numpages stays 0, and MakePageVisible still shows page 0.
                if (numitems > _maximumdisplay)
                {
                    _numpages = numitems / _maximumdisplay;
                    if (numitems % _maximumdisplay > 0)
                    {
                        _numpages++;
                    }
                }

                int ps = 0;
                // With no readings only status and link lines are shown. Their order sets the
                // message: a positive probecount overrides the BLE text, and the BLE registry
                // value is read once per instance.
                if (numitems == 0)
                {
                    // something is wrong probably, empty xml for port
                    string ttl = WolfUtilities.GlobalResources.Resource.Lookup(Utilities.International.GenericMessage.EmptyString);
                    if (!_bleset)
                    {
                        WolfRegistry blereg = new WolfRegistry("Probe");
                        _bleenabled = blereg.GetRegistryBool("SCAN_BLE", false);
                        _bleset = true;
                    }
                    if (_bleenabled)
                    {
                        ttl = "BLE System is initialized.";
                    }
                    int probecount = 0;
                    try
                    {
                        // The result is thrown away, but a missing or non-numeric portcount still
                        // throws and leaves probecount at 0.
                        int.Parse(root.Attributes["portcount"].Value.ToString());
                        probecount = int.Parse(root.Attributes["probecount"].Value.ToString());
                        if (probecount > 0)
                        {
                            ttl = "Available sensors are disabled.";
                        }
                    }
                    catch { }
                    AddStatusLine(ttl, _thememanager.ReadingWarningColor);

                    // only show the 'enable' and 'help' texts if its not in OEMMODE
                    // since there is no menus to access the enable screens and rescan
                    // tips are not applicable since they cannot solve the OEMMODE problem.
                    if (!_oemmode)
                    {
                        if (probecount > 0)
                        {
                            string enabletext = WolfUtilities.GlobalResources.Resource.Lookup("ENABLEPARAM", "Click to enable parameters.");
                            AddLinkLine(enabletext, _thememanager.ReadingWarningColor, ProbeHelpAction.EnableParameters);
                        }
                        string helptext = WolfUtilities.GlobalResources.Resource.Lookup("PROBEHELP", "Click for help with probe connection.");
                        AddLinkLine(helptext, _thememanager.ReadingWarningColor, ProbeHelpAction.RescanProbes);
                    }

                    MakePageVisible(_currentpage);
                    return;
                }

                // horizontal line per each column
                // after num lines, make new column

                // pass 1, display and assign line locations
                _noportcount = 0;

                int page = 0;

                int stabcount = 0;

                foreach (XmlNode reading in root.ChildNodes)
                {
                    string chemical = reading.Attributes["parameter"].Value;
                    string shortparam = reading.Attributes["shortparameter"].Value;
                    string unit = reading.Attributes["unit"].Value;
                    string reactivereading = reading.InnerText.ToString().Trim();
                    _ = reading.Attributes["channel"].Value;
                    string probeid = reading.Attributes["probeid"].Value;
                    string state = reading.Attributes["state"].Value;

                    int intprobeid = 0;
                    try
                    {
                        intprobeid = int.Parse(probeid);
                    }
                    catch { }

                    // Once set, _hasDSII is never cleared, even when a later full update has no
                    // such probe.
                    if(com.PrineRex.Shared.DSII.DSIIConstants.IsDSIIProbeID(intprobeid))
                    {
                        _hasDSII = true;
                    }

                    int sensor = -1;
                    try
                    {
                        sensor = int.Parse(reading.Attributes["sensor"].Value);
                    }
                    catch { }

                    if (sensor >= 0)
                    {
                        tempSensors.Add(sensor);
                    }

                    // LOD translation
                    reactivereading = TranslateReading(reactivereading);

                    // The state checks are not exclusive; the last matching one decides the
                    // colour. The reading alert flags are cleared only at the start of Format.
                    Color sc = _thememanager.ReadingColor;
                    if (state.ToLower().CompareTo("stabilizing") == 0)
                    {
                        _stabilizing[stabcount] = true;
                        sc = _thememanager.StabilizingColor;
                        _readingalert = true;
                    }
                    if (state.ToLower().CompareTo("condensation") == 0)
                    {
                        sc = _thememanager.WarningColor;
                        _readingalert = true;
                        _condensationalert = true;
                    }
                    if (state.ToLower().CompareTo("highhumidity") == 0)
                    {
                        sc = _thememanager.WarningColor;
                        _readingalert = true;
                        _humidityalert = true;
                    }
                    if (
                        state.ToLower().CompareTo("hcho_hico") == 0
                        || state.ToLower().CompareTo("hcho_lorh") == 0
                        || state.ToLower().CompareTo("hcho_noco") == 0)
                    {
                        sc = _thememanager.WarningColor;
                        _readingalert = true;
                    }

                    if (state.ToLower().CompareTo("calwarning") == 0)
                    {
                        // Cal warnings are only coloured after more than 100 such item updates in
                        // total. The counter is never reset and counts across items and full
                        // updates.
                        if (_calwarningcount++ > 100)
                        {
                            sc = _thememanager.ReadingWarningColor;
                            _readingalert = true;
                        }
                    }

                    if (state.ToLower().CompareTo("lowbattery") == 0)
                    {
                        sc = _thememanager.LowBatteryColor;
                        _readingalert = true;
                    }

                    if (useShortNames)
                    {
                        AddLine(shortparam, unit, reactivereading, reading.OuterXml, multipleprobes, sc, page, intprobeid);
                    }
                    else
                    {
                        AddLine(chemical, unit, reactivereading, reading.OuterXml, multipleprobes, sc, page, intprobeid);
                    }

                    // After _maximumdisplay rows, Y goes back to the top and the page number goes
                    // up. The page argument passed to AddLine is not used there; pages depend only
                    // on list position.
                    if (++ps >= _maximumdisplay)
                    {
                        _lineypos = _lineyposstart;
                        ps = 0;
                        page++;
                    }

                    stabcount++;
                }

                MakePageVisible(_currentpage);
            }
            catch (System.Exception) { }
        }

        void UpdateClock()
        {
        }

        /// <summary>
        /// Iterates the readings xml and updates the displayed readings.
        /// </summary>
        protected bool Quick()
        {
            XmlNode root = _xml.DocumentElement;

            string val = root.InnerText;
            string alarms = root.Attributes["alarms"].Value.Trim();

            if (root.Attributes["act"] != null)
            {
                string act = root.Attributes["act"].Value;
                if (act.Length > 0)
                {
                    _probeactionlatch = act;
                }
            }

            if (val.Trim().Length == 0)
            {
                // empty reading
                return false;
            }

            char[] sep = new char[1] { ',' };
            string[] vals = val.Split(sep);

            string[] alms = alarms.Split(sep);

            // A single value with no commas counts as no alarms unless exactly one reading is
            // shown and the value is not empty.
            _hasalarmsorwarnings = (alms != null && (alms.Length > 1 || (_readinglabellist.Count == 1 && alarms.Length > 0)));

            _numtrippedalarms = 0;
            _numtrippedwarnings = 0;

            for (int i = 0; i < _readinglabellist.Count; i++)
            {
                CcTransparentLabel label = (CcTransparentLabel)_readinglabellist[i];
                // Assumes one comma-separated value per label, in Format order. Fewer values than
                // labels throws IndexOutOfRange, which Update turns into Error.
                string reading = TranslateReading(vals[i].Trim());

                // if the reading has changed
                if (reading.CompareTo(label.Text) != 0)
                {
                    label.Text = reading;
                    label.Invalidate();
                }

                // are we in an alarm state?
                if (_hasalarmsorwarnings)
                {
                    string alarmstate = alms[i];

                    // red for alarm
                    // orange for warning

                    if (!_stabilizing[i])
                    {
                        Color withcolor = _thememanager.ReadingColor;

                        if (alarmstate.CompareTo("HA") == 0)
                        {
                            withcolor = _thememanager.AlarmColor;
                            _numtrippedalarms++;
                        }
                        if (alarmstate.CompareTo("LA") == 0)
                        {
                            withcolor = _thememanager.AlarmColor;
                            _numtrippedalarms++;
                        }
                        if (alarmstate.CompareTo("HW") == 0)
                        {
                            withcolor = _thememanager.WarningColor;
                            _numtrippedwarnings++;
                        }
                        if (alarmstate.CompareTo("LW") == 0)
                        {
                            withcolor = _thememanager.WarningColor;
                            _numtrippedwarnings++;
                        }
                        label.ForeColor = withcolor;
                    }
                }
                else
                {
                    label.ForeColor = _thememanager.ReadingColor;
                }
            }

            return true;
        }

        /// <summary>
        /// performs LOD translation on a given reading
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private string TranslateReading(string i)
        {
            if (i.IndexOf("LOD") == 0)
            {
                return "< LOD";
            }

            // Readings at or below these range codes are shown the same as LOD.
            if (i.IndexOf("LT10") == 0)
            {
                // 4141 sensors can remain at LT10 range when readings
                // are LOD legacy probes
                return "< LOD";
            }
            if (i.IndexOf("LT12") == 0)
            {
                return "< LOD";
            }

            if (Utilities.International.FormatNumbersWithComma)
            {
                // Removes thousands commas first, then turns the decimal point into a comma:
                // "1,234.5" becomes "1234,5". Swapping in the other order would remove the new
                // decimal comma.
                return i.Replace(",", "").Replace('.', ',');
            }

            return i;
        }

        /// <summary>
        /// Makes the indicated page of readings visible.
        /// </summary>
        /// <param name="page">Page number</param>
        protected void MakePageVisible(int page)
        {
            int pagestart = _maximumdisplay * page;
            // Inclusive range: page 1 with 8 rows covers indexes 8 to 15.
            int pageend = pagestart + _maximumdisplay - 1;
            bool makevisible;

            for (int i = 0; i < _readinglabellist.Count; i++)
            {
                makevisible = false;
                // The four lists must stay the same length and order, because they are indexed
                // together here.
                if (i >= pagestart && i <= pageend)
                {
                    makevisible = true;
                }
                ((CcTransparentLabel)_readinglabellist[i]).Visible = makevisible;
                ((CcTransparentLabel)_paramlabellist[i]).Visible = makevisible;
                ((CcTransparentLabel)_unitlabellist[i]).Visible = makevisible;
                ((Panel)_probeidpanellist[i]).Visible = makevisible;
            }
        }

        private bool IsUsingShortNames(int itemcount)
        {
            WolfRegistry reg = new WolfRegistry("UI");

            object ret = reg.GetRegistryItem("ShortChemNames", 1);
            // Direct cast: a registry value not stored as an int throws InvalidCastException.
            int iff = (int)ret;
            if (iff != 0)
            {
                return true;
            }
            return false;
        }
    }
}
