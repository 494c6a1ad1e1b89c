using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Label that shows text too long for its width as a sequence of word groups. The first group
    /// appears 900 ms after the text is set, each further group 2800 ms later, wrapping back to the
    /// first.
    /// </summary>
    public class ScrollingTextLabel : System.Windows.Forms.UserControl
    {
        public Color ControlBackgroundColor { 
            set
            {
                _bkcolor = value;
                label1.BackColor = value;
            } 
        }

        public bool IsErrorLabel
        {
            set 
            {
                _iserrorlabel = value;
                if(_iserrorlabel==true)
                    label1.ForeColor = Color.DarkRed;
                else
                    label1.ForeColor = Color.Black;
            }
        }
        
        const int SCROLLSPEED = 2800;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerScroll;
        private System.Windows.Forms.Label label1;

        private bool _iserrorlabel = false;

        private WolfErrorLog _errorlog = null;

        #region Public Methods
        //
        // Public Methods
        //
        public ScrollingTextLabel()
        {
            InitializeComponent();
            label1.Font = FontManager.GetFont(FontManager.FontSize.Small);
            _iserrorlabel = false;
        }
 
        public WolfErrorLog ErrorLogger
        {
            set { _errorlog = value; }
        }

        public ContentAlignment TextAlign
        {
            set { label1.TextAlign = value; }
        }

        #endregion

        #region Text Control
        //
        // Text Control section
        //
        private Color _bkcolor = Color.White;
        private string _text="";
        private string _lasttext = "";
        private int _maxcharstodisplay = 30;
        
        private string[] _words;
        private int _scrollindex;

        public override string Text
        {
            get { return _text; }
            set
            {
                // Setting the same text again is ignored, except on an error label, where it
                // restarts the scroll. value must not be null, since CompareTo is called on it.
                if (_iserrorlabel == false && value.CompareTo(_lasttext) == 0)
                    return;
                _text = value;
                _words = null;
                _lasttext = _text;
                KillScroll();
                // Check scroll needed -- if so configure scroll
                if (IsScrollNeeded() == true)
                    StartScroll();
                else
                    StopScroll();
            }
        }

        //
        // Scroll Setup
        //
        private void StartScroll()
        {
            _scrollindex = 0;
            // label1 keeps its previous text until this first tick.
            timerScroll.Interval = 900;
            timerScroll.Enabled = true;
        }

        public void KillScroll()
        {
            timerScroll.Enabled = false;
            _scrollindex = 0;
        }

        private void StopScroll()
        {
            timerScroll.Enabled = false;
            _scrollindex = 0;
            // Text that cannot scroll, such as a single long word, is cut to the character limit.
            label1.Text = SubText();
        }

        private string SubText()
        {
            // -1, set on resize, means the limit must be measured again.
            if (_maxcharstodisplay < 0)
                CalcMaxCharSize();
            if (_text.Length > _maxcharstodisplay)
                return _text.Substring(0, _maxcharstodisplay);
            return _text;
        }

        private void timerScroll_Tick(object sender, EventArgs e)
        {
            // The first interval is 900 ms; after the first tick every group stays 2800 ms.
            timerScroll.Enabled = false;
            if (_words == null || _words.Length == 0)
                return;
            label1.Text = _words[_scrollindex];
            ++_scrollindex;
            if (_scrollindex > _words.Length-1)
                _scrollindex = 0;
            timerScroll.Interval = SCROLLSPEED;
            timerScroll.Enabled = true;
        }

        /// <summary>
        /// IsScrollNeeded remeasures the limit on every text change, so a value set here lasts only
        /// until then.
        /// </summary>
        public int MaxCharsToDisplay
        {
            set {
                _maxcharstodisplay = value;
            }
        }

        private bool IsScrollNeeded()
        {
            CalcMaxCharSize();          // Ensure we have an accurate character display count
            _words = null;              // Assume no scrolling

            // Text exactly as long as the limit already takes the scroll path.
            if (_text.Length < _maxcharstodisplay)          // If text is short enough for the dispay then
                return false;                               // no scrolling neeeded

            string[] words;                                     // If here test needs to scroll for more space
            words = _text.Split(' ');                           // Split the test into words
            if (words.Length <= 1)                              // So if less than 2 words we are NOT goind to be able to scroll
                return false;                                   // so return to indicate no scrolling needed even though need is true

            ArrayList list = new ArrayList();                   // will form list of display strings here            

            int start = 0;                                      // Starting at word start
            // A word too long for the width can make a pass add nothing, so loopsafe caps the loop
            // at 99 passes.
            int loopsafe = 0;                                   // Safety measure
            while (start < words.Length && ++loopsafe < 100)    // Loop through words to see if we will scroll (loopsafe will prevent infinite loops)
            {
                string tmp = "";                                // create temp string 

                int last = 0;                                   // keep track of last word added (safety measure really)
                for (int i = start; i < words.Length; ++i)      // loop through worls to fill out what they all should look like
                {
                    // Example with limit 10 and "alpha beta gamma": 6+1+4=11 ends the first group
                    // at "alpha ", giving the groups "alpha ", "beta " and "gamma ".
                    if (tmp.Length > 0 && (tmp.Length + 1 + words[i].Length) >= _maxcharstodisplay)   // If this word would exceed max display chars
                        break;                                                      // then we are done with this display set
                    tmp += words[i] + " ";          // add current word to temp vector
                    last = i;                       // Keep track of last coord added here
                }
                
                start = last + 1; // bump start to after last value

                if (tmp.Length > 0)                         // Should always be true
                    list.Add(tmp);                          // Add temp accross the entire scrolling width
            }
            _words = StringRelated.ArrayListToStringArray(list);  // Convert the list to an array
                  
            return true; // indicate we must scroll
        }

        /// <summary>
        /// Measures ever longer prefixes of the test sentence in the label font. The first prefix
        /// wider than the control sets the limit to its length minus 2; for example, a 33-char
        /// prefix gives 31. If the whole sentence fits, the limit is its full length.
        /// </summary>
        private void CalcMaxCharSize()
        {
            Graphics gr = this.CreateGraphics();
            _maxcharstodisplay = maximumtestline.Length;
            int count = 0;
            do
            {
                string m = maximumtestline.Substring(0, ++count);
                if ((int)gr.MeasureString(m, label1.Font).Width > this.Width)
                {
                    _maxcharstodisplay = m.Length - 2;
                    gr.Dispose();
                    if (_errorlog != null)
                        _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Zero, "Scroll: MaxChars = " + _maxcharstodisplay.ToString());
                    return;
                }
            }
            while(count < maximumtestline.Length);
            gr.Dispose();
        }

        /// <summary>
        /// new hides Control.Height, so this setter, which keeps label1 the same height, runs only
        /// through a ScrollingTextLabel reference.
        /// </summary>
        public new virtual int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                label1.Height = value;
                base.Height = value;
            }
        }

        const string maximumtestline="This is a test of the emergancy broadcasting service, this is only a test, please stand by for futher instructions";

        private void ScrollingTextLabel_Resize(object sender, EventArgs e)
        {
            // Keeps the label one pixel narrower than the control.
            label1.Size = new Size(Width - 1, label1.Size.Height);
            _maxcharstodisplay = -1; // force recalc
            string tmp = this.Text;
            if (tmp == null || tmp.Length==0)
                return;
            try { this.Text = tmp; } catch { }
        }

        #endregion

        #region Component Designer generated code
        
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
    #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.timerScroll = new System.Windows.Forms.Timer();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // timerScroll
            // 
            this.timerScroll.Tick += new System.EventHandler(this.timerScroll_Tick);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(263, 15);
            this.label1.Text = "label1";
            // 
            // ScrollingTextLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label1);
            this.Name = "ScrollingTextLabel";
            this.Size = new System.Drawing.Size(278, 22);
            this.Resize += new System.EventHandler(this.ScrollingTextLabel_Resize);
            this.ResumeLayout(false);

        }
        #endregion
    #endregion
    }
}
