/*
 * Shows a summary of the BLE manager's JSON: thread status, the device count with their serial
 * numbers, and the manager version. The designer leaves the timer at its default 100 ms interval,
 * so the first refresh comes almost at once and each tick then sets the interval to 5 s.
 */
using System.Linq;
using System;
using System.Text;
using System.Windows.Forms;
using com.PrineRex.Shared.BLECore;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace WolfSenseBLEServer
{
    public partial class StatusForm : Form
    {
        private DSII_BLEManager bleManager;
        public StatusForm(DSII_BLEManager manager)
        {
            bleManager = manager;
            InitializeComponent();
            timerUpdate.Enabled = true;
        }

        /// <summary>
        /// The timer is off while the JSON is parsed; an unparsable string or a missing
        /// threadStatus or serialNumber lands in the catch and blanks the output, leaving the
        /// header unchanged. Two devices with serials A and B give "2 device(s) are connected." and
        /// "Connected Serial Numbers: A, B"; an empty devices array gives a count of 0 with a blank
        /// list, while "No devices are connected." appears only when the devices key is absent.
        /// </summary>
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            timerUpdate.Enabled = false;
            try
            {
                var o = JObject.Parse(bleManager.TheJSON);
                var sb = new StringBuilder();
                sb.AppendLine("Status = " + o["threadStatus"].ToString());
                
                var devices = o["devices"];
                if (devices != null)
                {
                    sb.AppendLine(devices.Count().ToString() + " device(s) are connected.");
                    string serialnumbers = "";
                    foreach (JToken token in devices)
                    {
                        if (serialnumbers.Length > 0) { serialnumbers += ", "; }
                        serialnumbers += token["serialNumber"].ToString();
                    }
                    sb.AppendLine("Connected Serial Numbers: " + serialnumbers);
                }
                else
                {
                    sb.AppendLine("No devices are connected.");
                }
                
                labelOutput.Text = sb.ToString();
                labelHeader.Text = "BLE Server v" + bleManager.GetBLEManagerVersionString();
            }
            catch (Exception ex)
            {
                labelOutput.Text = "";
            }
            

            timerUpdate.Interval = 5000;
            timerUpdate.Enabled = true;


        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
