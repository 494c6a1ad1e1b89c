/*
 * Dialog that shows sensor tips for one probe and sensor, with a selector strip across the top and
 * a tip viewer filling the rest. The window size is read from the UI registry section on open,
 * defaulting to 900 by 800, and written back on closing. Tip choices arrive through the selector's
 * event. A TVOC list choice closes the dialog with Yes, a disclaimer choice shows the disclaimer,
 * and anything else loads the tip's HTML, name and title into the viewer.
 */
namespace com.PrineRex.WolfSenseUserInterface {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class SensorTipsDisplay : System.Windows.Forms.Form,IResizableDialog {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelSelect;
        private System.Windows.Forms.Panel panelText;
        private SensorTipsSelector sensorTipsSelector;
        private SensorTipControl sensorTipControl;

        /// <summary>
        /// Sets the large font before Init runs. The window title reads SensorName back from the
        /// selector after SensorCode is set, so it shows whatever name the selector holds for that
        /// code.
        /// </summary>
        public SensorTipsDisplay(int paramcode,String probename,com.PrineRex.Utilities.WolfErrorLog wel) {
            InitializeComponent();
            sensorTipsSelector.OverrideFont=FontManager.GetFont(FontManager.FontSize.Large);

            Init();
            sensorTipsSelector.ProbeName=probename;
            sensorTipsSelector.SensorCode=paramcode;
            this.Text="Sensor Tips for "+ sensorTipsSelector.SensorName;
        }

        /// <summary>
        /// Unlike the code-based constructor, this one keeps the selector's designer font and uses
        /// the given name directly in the title.
        /// </summary>
        public SensorTipsDisplay(String paramname, String probename) {
            InitializeComponent();
            Init();
            sensorTipsSelector.ProbeName=probename;
            sensorTipsSelector.SensorName=paramname;
            this.Text="Sensor Tips for "+paramname;
        }

        /// <summary>
        /// Must run after InitializeComponent, because it sizes the form, hooks the closing and
        /// tip-selected handlers, and lays out panels created there.
        /// </summary>
        protected void Init() {
            com.PrineRex.Utilities.WolfRegistry wreg = new com.PrineRex.Utilities.WolfRegistry("UI");
            // Registry values are cast straight to int. The defaults 900 and 800 apply when no
            // size has been saved yet.
            Size fs=new Size((int)wreg.GetRegistryItem("ST_WIDE",900),(int)wreg.GetRegistryItem("ST_HIGH",800));
            this.Size=fs;
            this.StartPosition=FormStartPosition.CenterScreen;
            FormClosing+=new FormClosingEventHandler(SensorTipsDisplay_FormClosing);
            sensorTipsSelector.SensorTipSelected+=new SensorTipSelectedHandler(sensorTipsSelector_SensorTipSelected);
            Size sz=ClientSize;
            LayoutSize(sz);
        }

        /// <summary>
        /// Saves the outer form size rather than ClientSize, which matches what Init assigns to
        /// Size on the next open.
        /// </summary>
        private void SensorTipsDisplay_FormClosing(object sender,System.Windows.Forms.FormClosingEventArgs e) {
            com.PrineRex.Utilities.WolfRegistry wreg = new com.PrineRex.Utilities.WolfRegistry("UI");
            wreg.WriteRegistryItem("ST_WIDE",Size.Width);
            wreg.WriteRegistryItem("ST_HIGH", Size.Height);
        }


        private void sensorTipsSelector_SensorTipSelected(object sender,SensorTipSelectedArgs arg) {
            // Setting DialogResult on a modal form closes it, so the caller receives Yes. This
            // check comes before the disclaimer and HTML cases.
            if (arg.isTVOClist) {
                this.DialogResult=DialogResult.Yes;
                return;
            }

            if (arg.isDisclaimer) {
                sensorTipControl.ShowDisclaimer();
                return;
            }
            sensorTipControl.HTML=arg.HTML;
            sensorTipControl.ParameterName=arg.sensorLongName;
            sensorTipControl.TipTitle=arg.TipTitle;
        }

        private void SensorTipsDisplay_Resize(object sender,System.EventArgs e) {
            Size sz=ClientSize;
            LayoutSize(sz);
        }

        /// <summary>
        /// Keeps the selector strip 35 pixels high and gives the text panel the remaining height
        /// less 5. For a 506 by 434 client area this gives 506 by 35 and 506 by 394. The selector
        /// is handed its panel again on each resize.
        /// </summary>
        public void LayoutSize(Size sz) {
            panelSelect.Size=new Size(sz.Width,35);
            panelText.Size=new Size(sz.Width,sz.Height-panelSelect.Height-5);
            panelSelect.Dock=DockStyle.Top;
            panelText.Dock=DockStyle.Bottom;
            sensorTipsSelector.ContainerPanel=panelSelect;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorTipsDisplay));
            this.panelSelect = new System.Windows.Forms.Panel();
            this.sensorTipsSelector = new com.PrineRex.WolfSenseUserInterface.SensorTipsSelector();
            this.panelText = new System.Windows.Forms.Panel();
            this.sensorTipControl = new com.PrineRex.WolfSenseUserInterface.SensorTipControl();
            this.panelSelect.SuspendLayout();
            this.panelText.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSelect
            // 
            this.panelSelect.Controls.Add(this.sensorTipsSelector);
            this.panelSelect.Location = new System.Drawing.Point(6, 6);
            this.panelSelect.Name = "panelSelect";
            this.panelSelect.Size = new System.Drawing.Size(400, 24);
            this.panelSelect.TabIndex = 0;
            // 
            // sensorTipsSelector
            // 
            this.sensorTipsSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sensorTipsSelector.Location = new System.Drawing.Point(0, 0);
            this.sensorTipsSelector.Name = "sensorTipsSelector";
            this.sensorTipsSelector.OverrideFont = null;
            this.sensorTipsSelector.SensorName = null;
            this.sensorTipsSelector.Size = new System.Drawing.Size(400, 24);
            this.sensorTipsSelector.TabIndex = 0;
            // 
            // panelText
            // 
            this.panelText.Controls.Add(this.sensorTipControl);
            this.panelText.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelText.Location = new System.Drawing.Point(0, 39);
            this.panelText.Name = "panelText";
            this.panelText.Size = new System.Drawing.Size(506, 395);
            this.panelText.TabIndex = 1;
            // 
            // sensorTipControl
            // 
            this.sensorTipControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sensorTipControl.Location = new System.Drawing.Point(0, 0);
            this.sensorTipControl.Name = "sensorTipControl";
            this.sensorTipControl.OverrideFont = null;
            this.sensorTipControl.Size = new System.Drawing.Size(506, 395);
            this.sensorTipControl.TabIndex = 0;
            // 
            // SensorTipsDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(506, 434);
            this.Controls.Add(this.panelText);
            this.Controls.Add(this.panelSelect);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "SensorTipsDisplay";
            this.Text = "Sensor Tips Display";
            this.Resize += new System.EventHandler(this.SensorTipsDisplay_Resize);
            this.panelSelect.ResumeLayout(false);
            this.panelText.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
