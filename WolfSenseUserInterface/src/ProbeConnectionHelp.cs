/*
 * A dialog that shows help on connecting probes, chosen for the running platform and brand, with
 * OK and Rescan Probes actions. The help text comes from Help.Get with a platform-specific key,
 * and a null result is replaced by a fixed message. The action processor arrives through the
 * write-only WolfActionProcessor property. Rescan executes probe rescan only if that processor was
 * set, and in every case closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using com.PrineRex.Utilities;


namespace com.PrineRex.WolfSenseUserInterface
{
    public class ProbeConnectionHelp : Form, IActionDialog, IWolfDialog
    {
        WolfActionProcessor _actionprocessor;
        WolfCaptionBar _wolfcaptionbar;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.LinkLabel linkLabelRescan;
        private MultiPlatformTextDisplay multiPlatformTextDisplay1;
        private System.Windows.Forms.Button buttonOK;
        public ProbeConnectionHelp()
        {
            InitializeComponent();
            // OK is wired here rather than in the designer code.
            buttonOK.Click += new EventHandler(buttonOK_Click);
            SetupWolfDialog();
            string text = "";
            // These are separate ifs; ASAV reuses the wolfpack key, and both AdvancedSensePro
            // variants share one key.
            if (WolfSensePlatform.Platform == Platform.LAP)
            {
                text = Help.Get("probeconnection_lap");
            }
            if (WolfSensePlatform.Platform == Platform.WolfPack)
            {
                text = Help.Get("probeconnection_wolfpack");
            }
            if (WolfSensePlatform.Platform == Platform.ASAV)
            {
                text = Help.Get("probeconnection_wolfpack");
            }
            if (WolfSensePlatform.Platform == Platform.AdvancedSense)
            {
                text = Help.Get("probeconnection_advancedsense");
            }
            if (WolfSensePlatform.Platform == Platform.AdvancedSensePro_SMT)
            {
                text = Help.Get("probeconnection_advancedsensepro");
            }
            if (WolfSensePlatform.Platform == Platform.AdvancedSensePro)
            {
                text = Help.Get("probeconnection_advancedsensepro");
            }
            if (WolfSensePlatform.Platform == Platform.Zephyr)
            {
                text = Help.Get("probeconnection_zephyr");
            }
            if (WolfSensePlatform.Platform == Platform.DesktopWindowsIntegrated) //WolfSense PC
            {
                text = Help.Get("probeconnection_winmobile");
                // On the desktop platform the Somo14 brand overrides the winmobile key.
                if (WolfSensePlatform.Brand == Brand.Somo14)
                    text = Help.Get("probeconnection_somo");
            }
            // Replaces a null lookup result with a fixed message.
            if (text == null)
            {
                text = "No help text found.";
            }

              multiPlatformTextDisplay1.Text = text;
        }

        void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }



        #region IActionDialog Members

        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _actionprocessor = value;

            }
        }

        #endregion

        #region IWolfDialog Members

        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            // The caption bar carries its own OK button, and its click is forwarded as the dialog
            // result.
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
            // Widths are set by the caption bar after the form has been sized for the working
            // area.
            _wolfcaptionbar.AutoSetControlWidth(multiPlatformTextDisplay1);
            _wolfcaptionbar.AutoSetControlWidth(linkLabelRescan);
            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok);

            // Places the OK button with the shared button layout.
            WolfButtonLayout wbl = new WolfButtonLayout(panelWolfDialog);
            wbl.AddButton(buttonOK);
            wbl.Layout();

        }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            this.DialogResult = arg.result;
        }

        private void linkLabelRescan_Click(object sender, EventArgs e)
        {
            // Without a processor the rescan is skipped, but the dialog still closes.
            if (_actionprocessor != null)
            {
                _actionprocessor.Execute("probe", "rescan", null, null);
            }
            DialogResult = DialogResult.OK;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.linkLabelRescan = new System.Windows.Forms.LinkLabel();
            this.multiPlatformTextDisplay1 = new MultiPlatformTextDisplay();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelRescan);
            this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplay1);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(442, 325);
            // 
            // linkLabelRescan
            // 
            this.linkLabelRescan.Location = new System.Drawing.Point(13, 193);
            this.linkLabelRescan.Name = "linkLabelRescan";
            this.linkLabelRescan.Size = new System.Drawing.Size(192, 20);
            this.linkLabelRescan.TabIndex = 2;
            this.linkLabelRescan.Text = "Rescan Probes";
            this.linkLabelRescan.Click += new System.EventHandler(this.linkLabelRescan_Click);
            // 
            // multiPlatformTextDisplay1
            // 
            this.multiPlatformTextDisplay1.Location = new System.Drawing.Point(13, 14);
            this.multiPlatformTextDisplay1.Name = "multiPlatformTextDisplay1";
            this.multiPlatformTextDisplay1.Size = new System.Drawing.Size(416, 175);
            this.multiPlatformTextDisplay1.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(357, 270);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 41);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            // 
            // ProbeConnectionHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(449, 332);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProbeConnectionHelp";
            this.Text = "Probe Connection Help";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
