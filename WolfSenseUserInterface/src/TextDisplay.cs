/*
 * Read-only text window with a caption that can be closed automatically by a timer. Its font comes
 * from the font manager at construction and is disposed when the form closes. Setting
 * SetAutoKillinMS starts the timer, and its first tick closes the form.
 */
namespace com.PrineRex.WolfSenseUserInterface {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class TextDisplay:System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;
        private System.Drawing.Font _thefont = FontManager.GetFont(FontManager.FontSize.Regular);
        private System.Windows.Forms.TextBox textBox1;
        private Timer _autokill;
        /// <summary>
        /// One minute in milliseconds (1000 × 60 = 60000), for callers to pass to SetAutoKillinMS.
        /// </summary>
        public const int  STANDARDAUTOKILL_MS=1000*60;

        public TextDisplay(string caption ,string data) {
            InitializeComponent();

            textBox1.Font=_thefont;

            textBox1.Text=data;
            textBox1.ReadOnly=true;
            // Places the caret at the start with nothing selected, so the text is not shown
            // highlighted.
            textBox1.Select(0,0);
            this.Text=caption;
            this.StartPosition=FormStartPosition.WindowsDefaultLocation;
        }


        private void TextDisplay_FormClosing(object sender,System.Windows.Forms.FormClosingEventArgs e) {
            // Detaches the font from the text box before disposing it, so the box is not left
            // holding a disposed font.
            textBox1.Font=null;
            _thefont.Dispose();
        }

        /// <summary>
        /// Each assignment creates and starts a new timer. The value is the interval in
        /// milliseconds.
        /// </summary>
        public int SetAutoKillinMS {
            set {
                _autokill=new Timer();
                _autokill.Tick+=new EventHandler(_autokill_Tick);
                _autokill.Interval=value;
                _autokill.Enabled=true;
            }
        }

        private void _autokill_Tick(object sender,EventArgs e) {
            // Stops the timer before closing so the close is requested only once.
            _autokill.Enabled=false;
            this.Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextDisplay));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Margin = new System.Windows.Forms.Padding(10);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(438, 429);
            this.textBox1.TabIndex = 0;
            // 
            // TextDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(438, 429);
            this.Controls.Add(this.textBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextDisplay";
            this.Text = "TextDisplay";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TextDisplay_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
