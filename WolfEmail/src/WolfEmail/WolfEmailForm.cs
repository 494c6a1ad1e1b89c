/*
 * Runs the mail window: the user picks a location or site, recipients, subject and text, and the
 * form passes them to one shared clsZipAndSendEmail instance through ZipAndQueue, or SendSupport
 * in Support mode. Clicking the button only arms timerQUE, whose tick calls DoSend. A successful
 * call arms timerTryToSend, which runs ProcessQueue once per tick and re-arms itself while emails
 * remain. When all are sent, or the user cancels, timerAllSent exits the application on its next
 * tick. Support mode locks the recipient and selection controls, and SendQued mode starts
 * minimized to work through the existing queue.
 */
using System;
using System.IO;
using System.Windows.Forms;
using com.PrineRex.Shared.Location;
using com.PrineRex.Utilities;
using com.PrineRex.WolfSenseUserInterface;
using MailKit;
using MimeKit;

namespace com.PrineRex.WolfEmail
{
    public partial class WolfEmailForm : Form
    {
        /// <summary>
        /// Location name read from the settings at startup, replaced only when the location dialog
        /// returns OK.
        /// </summary>
        private string _selectedlocationpath = "";
        /// <summary>
        /// Site path derived from that same location name with DirectoryRelated.GetPath, replaced
        /// only by a dialog selection of type Site.
        /// </summary>
        private string _selectedsitepath = "";
        /// <summary>
        /// Fixed for the life of the form; DoSend, buttonSend_Click and the constructor branch on
        /// it.
        /// </summary>
        clsZipAndSendEmail.SendMailMode _sendmode;

        /// <summary>
        /// Email form constructor
        /// </summary>
        public WolfEmailForm(clsZipAndSendEmail.SendMailMode sendmode)
        {
            _sendmode = sendmode;

            // Must run before any control is touched below, since it creates them all.
            InitializeComponent();
            ZipLocManager.CleanUp();

            labelStatus.Text = "Ready. WolfMail 1.09";

            InitEmailList();

            //emailing of .ZIP for Laptop/Tablet style software
            Rebex.Licensing.Keys.Add("YOUR_REBEX_LICENSE_KEY_1");
            Rebex.Licensing.Keys.Add("YOUR_REBEX_LICENSE_KEY_2");

            dropSendFormat.Items.Add("Send Portable Location File (PrineRex Format)");
            dropSendFormat.Items.Add("Send CSV plus notes in open format");
            dropSendFormat.Items.Add("Send Both Formats");
            // The three items are added in the order of the WolfMailSendFormat values, so the enum
            // cast here and the reverse cast in DoSend map between index and format. _zipandsend
            // already exists because field initializers run before the constructor body.
            dropSendFormat.SelectedIndex = (int)_zipandsend.SendFormat;

            WolfSettings s = new WolfSettings();

            // Both paths are set before dropSendWhat.SelectedIndex is assigned, because that
            // assignment raises SelectedIndexChanged, which builds the link text from them.
            _selectedlocationpath = s.LoggerSettings.LocationName;
            _selectedsitepath = DirectoryRelated.GetPath(s.LoggerSettings.LocationName);
            linkLabelMinimize.Visible = false;
            dropSendWhat.SelectedIndex = (int)_zipandsend.SendWhat;
            DisplayLINKableLabel();

            // Support mode fixes the single recipient and disables the list, selection and format
            // controls, so DoSend takes only its support branch.
            if (_sendmode == clsZipAndSendEmail.SendMailMode.Support)
            {
                dropSendWhat.Enabled = false;
                dropSendFormat.Visible = false;
                comboBoxToEmails.Items.Clear();
                comboBoxToEmails.Items.Add("tech_support@helpdesk.example");
                comboBoxToEmails.SelectedIndex = 0;
                comboBoxToEmails.Enabled = false;
                linkLabelClearEmailList.Enabled = false;
                linkLabelLocation.Enabled = false;
                labelStatus.Text = "Ready to send support email.";
                textBoxSubj.Text = "Support Request from WolfSensePRO software on Laptop/Tablet";
                textBoxBody.Text = "Please edit this text with specifics of your issue. Include your contact email and/or phone number.";
            }

            int jobs = MailManager.PendingJobCount();

            // SendQued starts the retry timer hidden. Otherwise the timer starts only if jobs are
            // already pending from earlier runs, so a fresh start with an empty queue just waits
            // for the user.
            if (_sendmode == clsZipAndSendEmail.SendMailMode.SendQued)
            {
                this.WindowState = FormWindowState.Minimized;
                timerTryToSend.Enabled = true;

            }
            else if (jobs > 0)
            {
                timerTryToSend.Enabled = true;
            }
            this.Text = "WolfMail";
        }

        private void DisplayLINKableLabel()
        {
            string linktext = "";

            // The text shown also acts as a flag: an empty condensed name or last path segment
            // becomes "<SELECT>", and buttonSend_Click refuses to send while the text contains
            // "<".
            if (dropSendWhat.SelectedIndex == (int)clsZipAndSendEmail.WolfMailSendWhat.Location)
            {
                linktext = StringRelated.CondensedLocationName(_selectedlocationpath);
            }
            else
            {
                linktext = DirectoryRelated.GetLastPath(_selectedsitepath);
            }

            if (linktext.Length == 0)
            {
                linktext = "<SELECT>";
            }
            linkLabelLocation.Text = linktext;
        }
        
        /// <summary>
        /// Rebuilds the drop-down from the stored address list. A null list leaves it empty, and
        /// the typed text is cleared too.
        /// </summary>
        private void InitEmailList()
        {
            comboBoxToEmails.Text = "";
            comboBoxToEmails.Items.Clear();

            string[] list = clsZipAndSendEmail.GetEmailList();
            if (list != null)
            {
                foreach (string s in list)
                {
                    comboBoxToEmails.Items.Add(s);
                }
            }
        }
        
        #region SEND
        private void timerQUE_Tick(object sender, EventArgs e)
        {
            // The timer disables itself first, so each click produces exactly one DoSend call. The
            // send therefore runs on a later UI message, after the "Preparing to send..." status
            // has been shown.
            timerQUE.Enabled = false;
            DoSend();
            buttonSend.Enabled = true;
        }
        /// <summary>
        /// Contact details typed in the support prompt, kept until DoSend prepends them to the
        /// message text.
        /// </summary>
        private string _contactinfo = "";
        
        private void buttonSend_Click(object sender, EventArgs e)
        {
                      
            // In Support mode, cancelling the contact prompt aborts the send. In other modes there
            // is no prompt, but a "<SELECT>" label blocks sending until a location or site is
            // picked.
            if (_sendmode == clsZipAndSendEmail.SendMailMode.Support)
            {
                TextPrompt t = new TextPrompt("Email Support", "Please enter your name/email/phone number so a technician can get in touch.", 
                    "", "", -1, 1000, UniversalInputPanel.KeyboardType.Text);
                if (t.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
                _contactinfo = t.Value;
            }
            else if (linkLabelLocation.Text.IndexOf("<") >= 0)
            {
                MessageBox.Show("You must select a SITE or LOCATION to email.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            labelStatus.Text = "Preparing to send...";
            // The button stays disabled until timerQUE_Tick re-enables it after DoSend, so a
            // second click cannot queue the same message twice.
            buttonSend.Enabled = false;
            timerQUE.Enabled = true;
        }

        private void DoSend()
        {
            WolfSettings s = new WolfSettings();
            string msgstatus = "";

            clsZipAndSendEmail.PrepareEmailTemplate();

            string email = comboBoxToEmails.Text.Trim();

            // Plain text: clsZipAndSendEmail encodes it and turns its line breaks into <br/>.
            string body = textBoxBody.Text.Trim();

            if (_sendmode == clsZipAndSendEmail.SendMailMode.Support)
            {
                // For example, contact "Ann 555" and text "Screen freezes" produce "FROM: Ann
                // 555", a blank line, then "Screen freezes".
                string newbody = "FROM: " + _contactinfo + "\r\n\r\n" + body;

                // On success, a non-empty status from the call replaces the default "Sending
                // emails...." and the inputs are cleared. A false return leaves the inputs in
                // place and shows no dialog.
                if (_zipandsend.SendSupport(email, textBoxSubj.Text, newbody, out msgstatus) == true)
                {
                    if (msgstatus.Length > 0)
                    {
                        labelStatus.Text = msgstatus;
                    }
                    else
                    {
                        labelStatus.Text = "Sending emails....";
                    }
                    timerTryToSend.Enabled = true;
                    textBoxSubj.Text = "";
                    textBoxBody.Text = "";
                    comboBoxToEmails.Text = "";
                }
            }
            else
            {
                bool issite = false;
                // The drop-down indexes are cast straight to the enums and stored on the shared
                // instance, so its SendFormat and SendWhat reflect the last send attempt.
                _zipandsend.SendFormat = (clsZipAndSendEmail.WolfMailSendFormat)dropSendFormat.SelectedIndex;
                _zipandsend.SendWhat = (clsZipAndSendEmail.WolfMailSendWhat)dropSendWhat.SelectedIndex;
                string select = _selectedlocationpath;

                // Site selection swaps in the site path and sets issite. Otherwise the location
                // path is used.
                if (dropSendWhat.SelectedIndex == (int)clsZipAndSendEmail.WolfMailSendWhat.Site)
                {
                    select = _selectedsitepath;
                    issite = true;
                }

                if (_zipandsend.ZipAndQueue(issite, select, s.LoggerSettings.RootSitePath, email, textBoxSubj.Text.Trim(), body, out msgstatus) == true)
                {
                    if (msgstatus.Length > 0)
                    {
                        labelStatus.Text = msgstatus;
                    }
                    else
                    {
                        labelStatus.Text = "Sending emails....";
                        // The minimize link appears only when the call returned no status message.
                        linkLabelMinimize.Visible = true;
                    }
                    // Only a successful queue saves the address and reloads the drop-down, so
                    // rejected addresses are not remembered.
                    clsZipAndSendEmail.SaveToEmailList(email);
                    InitEmailList();
                    timerTryToSend.Enabled = true;
                    textBoxBody.Text = "";
                    comboBoxToEmails.Text = "";
                    textBoxSubj.Text = "";
                }
                else
                {
                    MessageBox.Show(msgstatus, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        //at close of App
        private void WolfEmailForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs the same cleanup the constructor runs at startup, whatever way the window
            // closes.
            ZipLocManager.CleanUp();
        }

        #region Try/All Sent Timer
        /// <summary>
        /// Shared by the constructor, DoSend, the cancel handler and the retry timer; it is the
        /// only instance this form creates.
        /// </summary>
        clsZipAndSendEmail _zipandsend = new clsZipAndSendEmail();

        private void timerTryToSend_Tick(object sender, EventArgs e)
        {
            // Disabled for the duration of ProcessQueue, and re-enabled only on the paths below
            // that still have leftovers, so ticks never overlap.
            timerTryToSend.Enabled = false;

            linkLabelMinimize.Enabled = (_zipandsend.Pending > 0);

            int qcount;
            int leftover;
            string failedmsg;

            bool bOK = _zipandsend.ProcessQueue(out qcount, out leftover, out failedmsg);

            if (bOK == true)
            {
                labelStatus.Text = "Sending emails...";
            }

            // Outcomes: false with leftovers retries after 1000 ms; true with none arms
            // timerAllSent; true with leftovers falls through to the last block. For example, true
            // with 2 left shows "2 email(s) pending." and retries. False with no leftovers leaves
            // both timers off.
            if (bOK == false && leftover > 0)
            {
                labelStatus.Text = "Unable to send. " + leftover + " email(s) pending.";
                timerTryToSend.Enabled = true;
                return;
            }

            if (bOK == true && leftover == 0)
            {
                labelStatus.Text = "All emails successfully sent.";
                timerAllSent.Enabled = true;
                return;
            }

            if (leftover > 0)
            {
                timerTryToSend.Enabled = true;
                labelStatus.Text = leftover + " email(s) pending.";
            }
        }

        private void timerAllSent_Tick(object sender, EventArgs e)
        {
            // Fires 5000 ms after being armed, giving the final status time to be read before the
            // application exits.
            timerTryToSend.Enabled = false;
            timerAllSent.Enabled = false;
            Application.Exit();
        }
        #endregion

        private void linkLabelLocation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (dropSendWhat.SelectedIndex == (int)clsZipAndSendEmail.WolfMailSendWhat.Location)
            {
                WolfSettings s3 = new WolfSettings();

                // The selection dialog writes its choice into this settings object's LocationName.
                // The chosen value is read out first, then the previous name is written back.
                string old = s3.LoggerSettings.LocationName;
                SelectLocation sel = new SelectLocation(s3);

                if (sel.ShowDialog() == DialogResult.OK)
                {
                    _selectedlocationpath = s3.LoggerSettings.LocationName;

                    linkLabelLocation.Text = StringRelated.CondensedLocationName(_selectedlocationpath);
                }
                s3.LoggerSettings.LocationName = old;
            }
            else
            {
                WolfSettings s = new WolfSettings();

                string old = s.LoggerSettings.LocationName;
                SelectLocation sel = new SelectLocation(s, true);

                if (sel.ShowDialog() == DialogResult.OK)
                {
                    // In site mode, only a selection whose type is Site is accepted. Any other OK
                    // result leaves the site path and label unchanged.
                    if (sel.Selection.Type == LocationSelectionInfo.SelectionType.Site)
                    {
                        _selectedsitepath = sel.Selection.Path;
                        linkLabelLocation.Text = DirectoryRelated.GetLastPath(_selectedsitepath);
                    }
                }
                s.LoggerSettings.LocationName = old;
            }
        }

        private void linkLabelCancelSend_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            // With pending jobs, the user must confirm (No is the default) before all jobs are
            // deleted. Either way timerAllSent is armed, so the application exits about 5 s later.
            if (_zipandsend.Pending > 0)
            {
                if (MessageBox.Show("Are you sure you want to delete the message(s) and abort sending?", "Abort", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    MailManager.KillAllPendingMailJobs();

                    timerTryToSend.Enabled = false;
                    timerAllSent.Enabled = true;
                    labelStatus.Text = "Abort sending.";
                }
            }
            else
            {
                // With nothing pending, the form just disables every input and exits on the next
                // timerAllSent tick.
                timerTryToSend.Enabled = false;
                timerAllSent.Enabled = true;
                labelStatus.Text = "Closing....";
                buttonSend.Enabled = false;
                linkLabelLocation.Enabled = false;
                linkLabelMinimize.Enabled = false;
                linkLabelClearEmailList.Enabled = false;
                linkLabelCancelSend.Enabled = false;
                textBoxSubj.Enabled = false;
                textBoxBody.Enabled = false;
                comboBoxToEmails.Enabled = false;
            }

        }

        private void linkLabelMinimize_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void linkLabelClearEmailList_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The default button is Cancel, so only an explicit Yes clears the stored list.
            if (DialogResult.Yes == MessageBox.Show("Remove all stored emails from this list? Are you sure?", "Clear", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3))
            {
                clsZipAndSendEmail.ResetEmailList();
            }
        }

        /// <summary>
        /// Switching between location and site re-renders the link from the matching stored path.
        /// </summary>
        private void dropSendWhat_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayLINKableLabel();
        }
    }
}
