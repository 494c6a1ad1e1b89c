/*
 * A modal dialog that lets the user choose how the device powers down. The choice is stored in
 * PowerDownMode, and the dialog closes with OK, or with Cancel if nothing was chosen. The
 * constructor sets fonts and the explanatory text for each platform. On the listed newer platforms
 * it hides the suspend button and its text, so only Power Off and Cancel show. SetupWolfDialog
 * lays out Cancel, Power Off and the power-off text on a grid, and it must run after
 * InitializeComponent has created those controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class PowerDown : Form, IWolfDialog
    {
        /// <summary>
        /// Stays Unknown unless a Sleep or Power Off click sets it, so callers should read it only
        /// after an OK result.
        /// </summary>
        private WolfActionProcessor.PowerDownModes _powerdownmode = WolfActionProcessor.PowerDownModes.Unknown;
        private WolfCaptionBar _wolfcaptionbar;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelWolfDialog;
        private MultiPlatformTextDisplay multiPlatformTextDisplayOff;
        private MultiPlatformTextDisplay multiPlatformTextDisplaySuspend;
        private System.Windows.Forms.Button buttonPowerOff;
        private System.Windows.Forms.Button buttonSleep;
        private System.Windows.Forms.Button buttonCancel;

        public PowerDown()
        {
            InitializeComponent();
            SetupWolfDialog();
            multiPlatformTextDisplaySuspend.Font = FontManager.GetFont(FontManager.FontSize.Small);
            multiPlatformTextDisplayOff.Font = FontManager.GetFont(FontManager.FontSize.Small);

            // The platform checks are separate ifs. A platform matching none of them keeps the
            // designer labels "Suspend" and "Off", and no text is assigned to either display.
            if (WolfSensePlatform.Platform == Platform.WolfPack)
            {
                multiPlatformTextDisplaySuspend.Text = "Use SUSPEND mode to turn off display, power-down probes and enter a minimal power state. This is recommended if you will be using your WolfPack within 1-2 days.";
                multiPlatformTextDisplayOff.Text = "Use POWER OFF mode to completely turn off the WolfPack. This is recommended if you will not be using your WolfPack within a few days.";
            }
            if (WolfSensePlatform.Platform == Platform.AdvancedSense)
            {
                multiPlatformTextDisplaySuspend.Text = "Use suspend mode to turn off display, power-down probes and enter a minimal power state. This is recommended if you will be using your AdvancedSense within 1-2 days.";
                multiPlatformTextDisplayOff.Text = "Use POWER OFF mode to completely turn off the AdvancedSense. This is recommended if you will not be using your AdvancedSense within a few days.";
            }
            if (WolfSensePlatform.Platform == Platform.AdvancedSensePro || WolfSensePlatform.Platform == Platform.AdvancedSensePro_SMT || 
                WolfSensePlatform.Platform == Platform.ASAV || WolfSensePlatform.Platform == Platform.Zephyr)
            {
                buttonPowerOff.Text = "Power Off";
                // The sleep button is relabelled and then hidden. If it is shown again, its click
                // still records StandBy.
                buttonSleep.Text = "Reboot";
                buttonSleep.Visible = false;
                multiPlatformTextDisplaySuspend.Text = "Restart the unit and reinitialize all probe connections.";
                multiPlatformTextDisplaySuspend.Visible = false;
                // Built from WolfSensePlatform.PlatformName, so it names whichever of the four
                // platforms is running.
                multiPlatformTextDisplayOff.Text = "Tap the POWER OFF button to completely turn off the " + WolfSensePlatform.PlatformName;
            }
        }

        public void SetupWolfDialog()
        {
            //Standard setup for WolfSense 
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);
            // The Cancel button is shown here and relabelled by the shared style helper.
            buttonCancel.Visible = true;
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel);
            // Only Cancel and Power Off are handed to the grid. The sleep button and the suspend
            // text keep their designer positions.
            LayoutGrid grid = new LayoutGrid(this, panelWolfDialog, 5, 1);
            grid.Buttons.AddButton(this.buttonCancel);
            grid.Buttons.AddButton(this.buttonPowerOff);

            grid.CreateLayoutGrid();
            // The power-off text takes a new full-width row three cells high, with its font scaled
            // to fit.
            grid.PositionControl(multiPlatformTextDisplayOff, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.AutoScale);
            buttonPowerOff.BackColor = Color.Red;
      }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            this.DialogResult = arg.result;
        }



        public WolfActionProcessor.PowerDownModes PowerDownMode
        {
            get { return _powerdownmode; }
        }

        private void buttonSleep_Click(object sender, EventArgs e)
        {
            // The Sleep button maps to StandBy, and OK closes the modal dialog.
            _powerdownmode = WolfActionProcessor.PowerDownModes.StandBy;
            DialogResult = DialogResult.OK;
        }

        private void buttonPowerOff_Click(object sender, EventArgs e)
        {
            // The Power Off button maps to DeepSleep.
            _powerdownmode = WolfActionProcessor.PowerDownModes.DeepSleep;
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves PowerDownMode at Unknown.
            DialogResult = DialogResult.Cancel;
        }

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
            this.multiPlatformTextDisplayOff = new MultiPlatformTextDisplay();
            this.multiPlatformTextDisplaySuspend = new MultiPlatformTextDisplay();
            this.buttonPowerOff = new System.Windows.Forms.Button();
            this.buttonSleep = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplayOff);
            this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplaySuspend);
            this.panelWolfDialog.Controls.Add(this.buttonPowerOff);
            this.panelWolfDialog.Controls.Add(this.buttonSleep);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
            // 
            // multiPlatformTextDisplayOff
            // 
            this.multiPlatformTextDisplayOff.Location = new System.Drawing.Point(15, 208);
            this.multiPlatformTextDisplayOff.Name = "multiPlatformTextDisplayOff";
            this.multiPlatformTextDisplayOff.Size = new System.Drawing.Size(210, 80);
            this.multiPlatformTextDisplayOff.TabIndex = 3;
            // 
            // multiPlatformTextDisplaySuspend
            // 
            this.multiPlatformTextDisplaySuspend.Location = new System.Drawing.Point(15, 73);
            this.multiPlatformTextDisplaySuspend.Name = "multiPlatformTextDisplaySuspend";
            this.multiPlatformTextDisplaySuspend.Size = new System.Drawing.Size(210, 76);
            this.multiPlatformTextDisplaySuspend.TabIndex = 2;
            // 
            // buttonPowerOff
            // 
            this.buttonPowerOff.Location = new System.Drawing.Point(56, 155);
            this.buttonPowerOff.Name = "buttonPowerOff";
            this.buttonPowerOff.Size = new System.Drawing.Size(130, 47);
            this.buttonPowerOff.TabIndex = 1;
            this.buttonPowerOff.Text = "Off";
            this.buttonPowerOff.Click += new System.EventHandler(this.buttonPowerOff_Click);
            // 
            // buttonSleep
            // 
            this.buttonSleep.Location = new System.Drawing.Point(56, 22);
            this.buttonSleep.Name = "buttonSleep";
            this.buttonSleep.Size = new System.Drawing.Size(130, 47);
            this.buttonSleep.TabIndex = 0;
            this.buttonSleep.Text = "Suspend";
            this.buttonSleep.Click += new System.EventHandler(this.buttonSleep_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(193, 169);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 20);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // PowerDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 298);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PowerDown";
            this.Text = "Power Down";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
