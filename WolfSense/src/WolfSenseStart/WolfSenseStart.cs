/*
 * Splash form that asks the first-run setup questions, then drives the initializer one step per
 * timer tick and closes with a dialog result. Each tick checks the serial number, runs one Process
 * step and reacts to its action. It then re-arms the timer unless the sequence launched or
 * aborted. On LaunchApplication, a second timer closes the form with OK after six seconds; a click
 * or the space key can cut this short. FatalAbort shows the error code and closes with Abort.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseStart
{
    public partial class WolfSenseStart : Form
    {
        private RunningWolf _running;
	    /// <summary>
	    /// Created by a field initializer, so the initializer's folder setup runs when this form is
	    /// constructed, before the constructor body.
	    /// </summary>
	    private Initializer _init = new Initializer();


        public WolfSenseStart()
        {
            InitializeComponent();

		WolfRegistry wr = new WolfRegistry("UI");
		// The flag makes the device question a one-time prompt. The chosen index, 0 for laptop or
		// desktop and 1 for tablet, is stored under both font settings.
		if (!wr.GetRegistryBool("WSLAPConfig", false))
		{
			string[] choices = new string[2];
			choices[0] = "Laptop/Desktop";
			choices[1] = "Tablet";

			int k = com.PrineRex.WolfSenseUserInterface.WolfMessageBox.DisplayGenericCombo(this, "Choose the type of device you will be using for optimal font and menu size:", com.PrineRex.WolfSenseUserInterface.WolfMessageBox.GenericCaptions.Information, choices, 0);
			wr.WriteRegistryItem("MenuFontSize", k);
            wr.WriteRegistryItem("bigfonts", k);

            wr.WriteRegistryItem("WSLAPConfig", true);

		}

        // Answers 0, 1 and 2 each write all three probe settings. Answer 3, deciding later, writes
        // none, yet the question is still marked as asked.
        if (!wr.GetRegistryBool("WSLAPBTConfig", false))
        {
            string[] choices = new string[4];
            choices[0] = "No, not using Bluetooth";
            choices[1] = "Bluetooth Low Energy (BLE)";
            choices[2] = "Bluetooth Classic";
            choices[3] = "Will decide later";
            int k = com.PrineRex.WolfSenseUserInterface.WolfMessageBox.DisplayGenericCombo(this, "Will you be connecting DirectSense II probes wirelessly?", com.PrineRex.WolfSenseUserInterface.WolfMessageBox.GenericCaptions.Information, choices, 0);                        
            wr.WriteRegistryItem("WSLAPBTConfig", true);
            if (k == 1)
            {
                WolfRegistry wp = new WolfRegistry("Probe");
                wp.WriteRegistryItem("SCAN_BLE", true);
                wp.WriteRegistryItem("BLE_ENABLED", true);
                wp.WriteRegistryItem("lookforBTprobes", false);
            }
            if (k == 0)
            {
                WolfRegistry wp = new WolfRegistry("Probe");
                wp.WriteRegistryItem("SCAN_BLE", false);
                wp.WriteRegistryItem("BLE_ENABLED", false);
                wp.WriteRegistryItem("lookforBTprobes", false);
            }
            if (k == 2)
            {
                WolfRegistry wp = new WolfRegistry("Probe");
                wp.WriteRegistryItem("SCAN_BLE", false);
                wp.WriteRegistryItem("BLE_ENABLED", false);
                wp.WriteRegistryItem("lookforBTprobes", true);
            }
        }
        
            BackColor = Color.LightGray;

        	this.FormBorderStyle = FormBorderStyle.FixedDialog;
            WindowState = FormWindowState.Normal;

            _running = new RunningWolf();

	        OEMManager oem = new OEMManager();
	        // A custom splash replaces the background only when the OEM image file exists; the
	        // animation is then hidden and never added to the panel.
	        if (oem.IsOEM && File.Exists(oem.AlternateSplashPath))
	        {
		        Bitmap bm = new Bitmap(oem.AlternateSplashPath);
	            BackgroundImage = bm;
		        WolfRegistry wp = new WolfRegistry("Themes");
		        wp.WriteRegistryItem("alignment", 2);
		        _running.Visible = false;
	        }
	        else
	        {
			    panelRunningWolf.Controls.Add(_running);
			    _running.Dock = DockStyle.Fill;
	        }
            labelStatus.Text = "Initializing...";
            
            labelVersion.Text = "Version: 2025.11 LAP";

            timerInitialize.Interval = 100;
            timerInitialize.Enabled = true;

            this.FormClosing += new FormClosingEventHandler(WolfSenseStart_FormClosing);
            this.FormClosed += new FormClosedEventHandler(WolfSenseStart_FormClosed);
        }

        void WolfSenseStart_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the animation and both timers so that no tick runs while the form closes.
            _running.Stop();
            timerInitialize.Enabled = false;
            timerLaunchApp.Enabled = false;
        }

        void WolfSenseStart_FormClosed(object sender, FormClosedEventArgs e)
        {
            timerInitialize.Dispose();
            timerLaunchApp.Dispose();
        }



        private void timerInitialize_Tick_1(object sender, EventArgs e)
        {
		    // Disabled during the tick so that the modal dialogs shown below cannot let another
		    // tick run the next step early.
		    timerInitialize.Enabled = false;

            WolfApplicationInfo wfil = new WolfApplicationInfo();
            // The serial is checked on every tick; when it is invalid, the splash drops TopMost so
            // the registration dialog can appear above it.
            if (!wfil.ValidSerial())
            {
                TopMost = false;
                RegistrationCode rc = new RegistrationCode();
                rc.StartPosition = FormStartPosition.CenterParent;
                if (DialogResult.OK != rc.ShowDialog())
                {
                    DialogResult = DialogResult.Abort;
                }
                TopMost = true;
            }

    	    // Exactly one initializer step runs per tick; the timer is re-armed at the end unless
    	    // the step returned LaunchApplication or FatalAbort.
    	    Initializer.Actions action = _init.Process();
		    if (action == Initializer.Actions.LaunchApplication)
		    {
		    	// Leaves the splash up for six seconds before closing with OK.
		    	timerLaunchApp.Interval = 6000;
			    timerLaunchApp.Enabled = true;

				return;
		    }
		    if (action == Initializer.Actions.PreloadContent)
		    {
                labelStatus.Text = "Preloading offline content (may take several minutes)....";
		    }

            if (action == Initializer.Actions.FatalAbort)
            {
                MessageBox.Show("A fatal error occurred while starting the WolfSense software. Please call Tech Support and give them the following code: " + _init.errorcode, "Fatal", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = System.Windows.Forms.DialogResult.Abort;
                return;
            }
            // Only a warning; the sequence continues on the next tick.
            if (action == Initializer.Actions.CheckFailed)
            {
                 MessageBox.Show("Warning: An error occurred while checking the WolfSense software. " + _init.errorcode, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            timerInitialize.Enabled = true;
        }

        private void timerLaunchApp_Tick(object sender, EventArgs e)
        {
            timerLaunchApp.Enabled = false;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        private void WolfSenseStart_KeyDown(object sender, KeyEventArgs e)
        {
            // Space closes the form early only while the launch countdown is running, so it has no
            // effect during the checks.
            if (e.KeyCode == Keys.Space && timerLaunchApp.Enabled)
            {
                timerLaunchApp.Enabled = false;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void WolfSenseStart_Click(object sender, EventArgs e)
        {
            if(timerLaunchApp.Enabled)
            {
                timerLaunchApp.Enabled = false;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
