/*
 * Dialog that asks for a serial number and checks it for the desktop platform; when it is valid,
 * the dialog writes the application info file and closes with OK.
 */
using System;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using com.PrineRex.WolfSenseUserInterface;

namespace com.PrineRex.WolfSenseStart
{
    public partial class RegistrationCode : Form
    {
        private LapKeyboardControl lapkeys = new LapKeyboardControl();

        public RegistrationCode()
        {
            InitializeComponent();

            labelError.Text = "";

            FormClosing += new FormClosingEventHandler(RegistrationCode_FormClosing);
            // Input starts here and ends on FormClosing, so the two calls bracket the dialog's
            // lifetime.
            lapkeys.StartInput();
        }

        void RegistrationCode_FormClosing(object sender, FormClosingEventArgs e)
        {
            lapkeys.EndInput();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            labelError.Text = "";
            string code = textBox1.Text.ToUpper();

            WolfApplicationInfo wai = new WolfApplicationInfo();
            if (wai.ValidateRegistrationCode(code, Platform.Desktop))
            {
                // If writing the file fails, no result is set and no message is shown, so the
                // dialog stays open.
                if (wai.ProduceAppInfoFile(code))
                {
                    DialogResult = DialogResult.OK;
                }
            }
            else
            {
                labelError.Text = "Invalid serial number.";
            }
        }
    }
}
