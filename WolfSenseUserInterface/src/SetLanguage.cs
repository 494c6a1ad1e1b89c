/*
 * A language picker dialog. The constructor reads Language from the UI registry section, uses
 * English when it is empty, fills the combo box from the available resource languages and
 * preselects the matching entry. The caption bar's OK and the OK button both call DoSave. DoSave
 * maps the chosen entry to an International.Languages name, writes it back to the registry,
 * flushes, and closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class SetLanguage : Form, IWolfDialog, IActionDialog
    {
        WolfActionProcessor _actionprocessor;
        WolfCaptionBar _wolfcaptionbar;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelInstructs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        /// <summary>
        /// The language as read when the dialog opened.
        /// </summary>
        string _originalang = "";
        /// <summary>
        /// The current language name, set from the registry in the constructor and from the matched
        /// enum name in DoSave.
        /// </summary>
        string _selectedlanguage = "";
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SetLanguage(WolfActionProcessor ap)
        {
            _actionprocessor = ap;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            SetupWolfDialog();

            WolfRegistry rw = new WolfRegistry("UI");
            _selectedlanguage = (string)rw.GetRegistryItem("Language", "");
            // An empty or missing setting becomes English.
            if (_selectedlanguage.Length.Equals(0))
            {
                _selectedlanguage = "English";
            }
            _originalang = _selectedlanguage;
            // DropDownList limits the choice to listed entries.
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            int sel = 0;
            foreach (string s in com.PrineRex.Utilities.GlobalResources.Resource.AvailableLanguages)
            {
                int res = this.comboBox1.Items.Add(s);
                // A case-insensitive substring match, where the last matching entry wins and no
                // match leaves sel at 0; for example, a stored "English" selects an entry "English
                // (US)".
                if (s.ToLower().IndexOf(_selectedlanguage.ToLower()) >= 0)
                {
                    sel = res;
                }
            }
            // Gives SelectedIndex = 0 below an item to select even when no languages are
            // available.
            if (comboBox1.Items.Count == 0)
            {
                this.comboBox1.Items.Add("Error");
            }
            comboBox1.SelectedIndex = sel;
            labelInstructs.Text = "";
        }
        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _actionprocessor = value;
            }
        }
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
            _wolfcaptionbar.AutoSetControlWidth(comboBox1);

            WolfButtonLayout wb = new WolfButtonLayout(panelWolfDialog);
            wb.AddButton(this.buttonOK);
            wb.Layout();

            WolfFormStyles.SetButtonText(this.buttonOK, WolfFormStyles.ButtonText.Ok, false);
        }
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            // The caption bar's OK saves in the same way as the button does.
            DoSave();
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            DoSave();
        }
        private void DoSave()
        {
            int index = comboBox1.SelectedIndex;
            string item = comboBox1.Items[index].ToString().ToLower();
            // Each enum name is matched as a substring of the chosen text, and the last match
            // wins; with no match, _selectedlanguage keeps its current value and that value is
            // written back.
            foreach (International.Languages l in International.AllLanguages)
            {
                if (item.IndexOf(l.ToString().ToLower()) >= 0)
                {
                    _selectedlanguage = l.ToString();
                }
            }
            WolfRegistry rw = new WolfRegistry("UI");
            rw.WriteRegistryItem("Language", _selectedlanguage);

            int res = _selectedlanguage.CompareTo(_originalang);
            FlushRegistry.FlushUserRegistryKeys();
            // Setting DialogResult closes the modal form with OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.labelInstructs = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.labelInstructs);
            this.panelWolfDialog.Controls.Add(this.label1);
            this.panelWolfDialog.Controls.Add(this.comboBox1);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
            // 
            // labelInstructs
            // 
            this.labelInstructs.Location = new System.Drawing.Point(15, 95);
            this.labelInstructs.Name = "labelInstructs";
            this.labelInstructs.Size = new System.Drawing.Size(216, 117);
            this.labelInstructs.Text = "label2";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(199, 20);
            this.label1.Text = "Select Language:";
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(15, 41);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(216, 23);
            this.comboBox1.TabIndex = 12;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(159, 250);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 38);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "button1";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // SetLanguage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 298);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetLanguage";
            this.Text = "Language";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
