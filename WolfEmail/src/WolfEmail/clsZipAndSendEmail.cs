/*
 * Zips location files or site folders into mail jobs and sends those jobs later over SMTP, keeping
 * a few settings in a per-user registry area. ZipAndQueue and SendSupport check the recipients and
 * fill the mail job folder through MailManager: LCZ packages and CSV exports for a location or
 * site, or support files and error logs. They then wrap the HTML-encoded body in the stored HTML
 * template and save the job. ProcessQueue later connects once, sends each pending job and deletes
 * its folder. It skips jobs that failed earlier in the same run. PrepareEmailTemplate is meant to
 * run before queueing, so that GetEmailTemplate has a local template to read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using com.PrineRex.Shared.Location;
using com.PrineRex.Utilities;

using MimeKit;
using MailKit.Net.Smtp;

namespace com.PrineRex.WolfEmail
{
    public class clsZipAndSendEmail
    {
        /// <summary>
        /// Chooses which attachments ZipAndQueue builds. LCZ adds only the zipped package, CSV adds
        /// only the exported CSV and notes, and Both adds both.
        /// </summary>
        public enum WolfMailSendFormat
        {
            LCZ = 0,
            CSV = 1,
            Both = 2
        }

        /// <summary>
        /// Stored through the SendWhat registry value.
        /// </summary>
        public enum WolfMailSendWhat
        {
            Location = 0,
            Site = 1
        }

        public const string VERSION = "WolfMail 1.09";

        /// <summary>
        /// Every registry access in this class sets this value as OverrideKey, so all of its
        /// settings share one registry area.
        /// </summary>
        public const string WOLFMAILREGKEY = "WolfMail";
        public const string EMAILCREDENTIALSPATH_NEW = "https://apps.example/emailservicecredentials/emailcredentials.xml";
        /// <summary>
        /// Passed to SecureData.DecryptData in GetEmailLogin to turn the stored SMTP password into
        /// plain text.
        /// </summary>
        public const string EMAILDECRYPTKEY = "<decrypt-key>";

        public const string EMAILTEMPLATEURL = "https://apps.example/emailservicecredentials/htmltemplate.html";

        /// <summary>
        /// Counts the instances that are still alive, so the finaliser only clears the shared
        /// attachment folder when the last one is collected. Interlocked is used because
        /// constructors and the finaliser run on different threads.
        /// </summary>
        private static int liveInstances = 0;

        public clsZipAndSendEmail()
        {
            // The count goes up before cleanup, so a finaliser running at the same moment sees
            // this instance as alive and leaves the folder alone.
            System.Threading.Interlocked.Increment(ref liveInstances);
            // *** Clean out old attachments ***
            ZipLocManager.CleanUp();

            // *** Make attachments ***
            DirectoryRelated.GetTempFolder(true, "WolfMailAttachments");

        }

        /// <summary>
        /// The finaliser runs on the GC thread at an unpredictable time and clears the shared
        /// attachment folder. An instance collected while another one is still alive leaves the
        /// folder alone.
        /// </summary>
        ~clsZipAndSendEmail()
        {
            // *** Clean out old attachments ***
            if (System.Threading.Interlocked.Decrement(ref liveInstances) > 0) return;
            ZipLocManager.CleanUp();
            DirectoryRelated.GetTempFolder(true, "WolfMailAttachments");
        }

        /// <summary>
        /// Downloads the HTML template from the server when the local copy is empty, missing or
        /// more than 30 days old, and saves it for GetEmailTemplate. Any exception is swallowed, so
        /// a failed download or write leaves the previous file, if any, in place.
        /// </summary>
        public static void PrepareEmailTemplate()
        {
            try
            {
                // -- Ready the template --
                string def_template = "##REPLACE##";
                WolfRegistry template = new WolfRegistry("TEMPLATE");

                template.OverrideKey = WOLFMAILREGKEY;

                string template_path = DirectoryRelated.GetAppFolder(false, "WOLFMAILTEMPLATE") +
                "htmltemplate.html";

                // A null result, for example a missing file, is treated like an empty template. An
                // empty local template forces a download below, whatever the stored date says.
                string currtemplate = FileRelated.ReadTextFromFile(template_path);
                if (currtemplate == null)
                {
                    currtemplate = "";
                }
                if (currtemplate.Length > 0)
                {
                    def_template = currtemplate;
                }

                // -- Download a copy from the server once every 30 days --
                string tempTemplate = "";
                // A missing LASTUPDATE value falls back to a date far in the past, so a first run
                // always counts as stale and downloads. For example, a last update 31 days ago
                // gives 31 > 30 and downloads, while exactly 30 days does not.
                DateTime lastupdate = template.ReadRegistryDate("LASTUPDATE", new DateTime(2000, 1, 1));
                if ((DateTime.Now - lastupdate).TotalDays > 30 || currtemplate.Length == 0)
                {
                    tempTemplate = WebRelated.DownloadTemplate(EMAILTEMPLATEURL);
                    // A null or empty download leaves LASTUPDATE unchanged, so the next call tries
                    // again instead of waiting another 30 days.
                    if (tempTemplate == null)
                    {
                        tempTemplate = "";
                    }
                    else if (tempTemplate.Length > 0)
                    {
                        template.WriteRegistryDate("LASTUPDATE", DateTime.Now);

                        def_template = tempTemplate;

                        // ** Save any new or updated template **
                        FileInfo t_fi = new FileInfo(template_path);
                        if (t_fi.Exists)
                        {
                            t_fi.Delete();
                        }

                        // The file is written as UTF-8 without a byte order mark, so no stray BOM
                        // characters end up at the start of the HTML body.
                        File.WriteAllText(template_path, def_template, new UTF8Encoding(false));
                    }
                }

            }
            catch
            { }

        }

        /// <summary>
        /// Reads the locally stored Email template.
        /// If the template cannot be read, returns the bare placeholder.
        /// </summary>
        /// <returns></returns>
        protected static string GetEmailTemplate()
        {
            try
            {
                // -- Ready the template --
                string path = DirectoryRelated.GetAppFolder(false, "WOLFMAILTEMPLATE") + "htmltemplate.html";

                string currtemplate = FileRelated.ReadTextFromFile(path);
                if (currtemplate == null)
                {
                    // The bare placeholder makes the later Replace call produce just the encoded
                    // body text, with no surrounding HTML.
                    currtemplate = "##REPLACE##";
                }
                return currtemplate;
            }
            catch
            { }
            return "##REPLACE##"; ;
        }
        /// <summary>
        /// Fills in fixed SMTP settings for ProcessQueue. The password is decrypted here each time
        /// rather than kept in a field.
        /// </summary>
        protected static bool GetEmailLogin(out string server,
            out int port, out string user, out string pass,
            out string fromemail, out string errormess)
        {

            errormess = "";

            // -- WolfSenseMailer --
            server = "mail.authsmtp.com";
            user = "<smtp-user>";
            pass = SecureData.DecryptData("<encrypted-smtp-password>", EMAILDECRYPTKEY);
            port = 2525;
            fromemail = "EmailService@mailer.example";
            return true;



        }

        /// <summary>
        /// Checks one address that has already been split from the comma list. Commas or semicolons
        /// found after the first character are rejected, so a whole list passed in as one entry
        /// fails.
        /// </summary>
        public static bool isValidEmailAddress(string emailAddress)
        {
            if (emailAddress.Trim() == "")
            {
                return false;
            }
            if (emailAddress.IndexOf(",") > 0)
            {
                return false;
            }
            if (emailAddress.IndexOf(";") > 0)
            {
                return false;
            }

            if (!Regex.Match(emailAddress.Trim(), "^[^@]+@[^\\.]+\\.[^@]+$").Success)
            {
                return false;
            }

            return true;
        }

        public static void SaveToEmailList(string emaillist)
        {
            try
            {
                if (emaillist == null || emaillist.Length == 0) return;

                WolfRegistry registry = new WolfRegistry("MailList");
                registry.OverrideKey = WOLFMAILREGKEY;

                string currlist = (string)registry.GetRegistryItem("EmailList", "");
                // Once the stored list is longer than 4000 characters it stops growing, and new
                // entries are silently dropped.
                if (currlist.Length > 4000) return;

                // This is a plain substring test, so a value that already appears anywhere inside
                // the stored text is not added again.
                if (currlist.IndexOf(emaillist) >= 0) return;

                if (currlist.Length > 0) currlist += ";";
                currlist += emaillist;
                registry.WriteRegistryItem("EmailList", currlist);
            }
            catch
            { }
        }

        public static void ResetEmailList()
        {
            try
            {
                WolfRegistry registry = new WolfRegistry("MailList");
                registry.OverrideKey = WOLFMAILREGKEY;

                registry.WriteRegistryItem("EmailList", "");
            }
            catch
            { }
        }


        public static string[] GetEmailList()
        {
            try
            {
                WolfRegistry registry = new WolfRegistry("MailList");
                registry.OverrideKey = WOLFMAILREGKEY;
                string currlist = (string)registry.GetRegistryItem("EmailList", "");
                // Splitting an empty stored list gives an array holding one empty string, not an
                // empty array. Null is returned only when reading the registry throws.
                return currlist.Split(new char[] { ';' });
            }
            catch
            { }
            return null;
        }

        public WolfMailSendFormat SendFormat
        {
            get
            {
                WolfRegistry registry = new WolfRegistry("Email");
                registry.OverrideKey = WOLFMAILREGKEY;
                // Reads the stored integer as an enum value, with 0 (LCZ) as the default. The
                // getter is read twice in ZipAndQueue, and each read opens the registry again.
                return (WolfMailSendFormat)(int)registry.GetRegistryItem("SendFormat", 0);
            }
            set
            {
                WolfRegistry registry = new WolfRegistry("Email");
                registry.OverrideKey = WOLFMAILREGKEY;
                registry.WriteRegistryItem("SendFormat", (int)value);
            }
        }

        public WolfMailSendWhat SendWhat
        {
            get
            {
                WolfRegistry registry = new WolfRegistry("Email");
                registry.OverrideKey = WOLFMAILREGKEY;
                return (WolfMailSendWhat)(int)registry.GetRegistryItem("SendWhat", 0);
            }
            set
            {
                WolfRegistry registry = new WolfRegistry("Email");
                registry.OverrideKey = WOLFMAILREGKEY;
                registry.WriteRegistryItem("SendWhat", (int)value);
            }
        }

        /// <summary>
        /// Checks the input, builds one mail job folder with the attachments chosen by SendFormat,
        /// then saves recipients, subject and body through SaveMailJob. The result is true only if
        /// the job was saved. Messages from each failed step are added to mastererrormessage.
        /// Nothing is sent here; ProcessQueue does the sending.
        /// </summary>
        public bool ZipAndQueue(bool isSite, string locfile, string root, string recipients, string subject, string bodytext,
        out string mastererrormessage)
        {

            string errormessage = "";
            mastererrormessage = "";


            try
            {
                if (isSite == false)
                {
                    // ** can't have a huge location file **
                    FileInfo fi = new FileInfo(locfile);
                    // A location file over 1,000,000 bytes is refused before any work starts. A
                    // missing file passes this check.
                    if (fi.Exists && fi.Length > 1000000)
                    {
                        errormessage = "The Location file is too big to send via Email.";
                        mastererrormessage += errormessage;
                        return false;
                    }
                }
                else
                {
                    DirectoryInfo di = new DirectoryInfo(locfile);
                }

                // ** Check what to attach **
                bool attachlcz = SendFormat == WolfMailSendFormat.Both || SendFormat == WolfMailSendFormat.LCZ;
                bool attachcsv = SendFormat == WolfMailSendFormat.Both || SendFormat == WolfMailSendFormat.CSV; ;


                // ** Check email addresses **
                if (recipients.EndsWith(",") == true)
                {
                    recipients = recipients.Substring(0, recipients.Length - 1);
                }

                string[] addr = recipients.Split(new char[] { ',' });
                if (addr == null || addr.Length == 0)
                {
                    errormessage = "Please specify at least 1 email address.";
                    mastererrormessage += errormessage;
                    return false;
                }

                foreach (string a in addr)
                {

                    if (isValidEmailAddress(a) == false)
                    {
                        errormessage = "The email '" + a + "' is not valid. Please separate emails with commas.";
                        mastererrormessage += errormessage;
                        return false;
                    }
                }

                string emailsubject = "";
                // Creating the manager gives a new mail folder through MailPath, and every
                // attachment below is added there.
                MailManager manager = new MailManager();

                // A path that contains ".loc" after its first character, for example
                // "C:\data\site1.loc", is treated as a single location. Any other path is treated
                // as a site folder, and the location files under it are collected.
                if (locfile.ToLower().IndexOf(".loc") > 0)
                {
                    emailsubject = "WolfSense Location File: " + StringRelated.SensibleLocationName(locfile);
                    // ** Add the lcz if needed **
                    if (attachlcz && AddLCZAttachment(manager, locfile, root, out errormessage) == false)
                    {
                        mastererrormessage += errormessage;
                        return false;
                    }

                    // ** Derive the CSV and notes if needed **
                    if (attachcsv && OpenAddCSV(manager, locfile, out errormessage) == false)
                    {
                        mastererrormessage += errormessage;
                        // A CSV failure returns false without queueing the job, and the files
                        // attached so far are removed with the unsaved mail folder.
                        MailManager.DeleteMail(manager.MailPath);
                        return false;
                    }
                }
                else
                {
                    emailsubject = "WolfSense Site: " + DirectoryRelated.GetLastPath(locfile);
                    // ** Add the lcz if needed **
                    ArrayList locs = new ArrayList();
                    LocationManager.FindLocations(new DirectoryInfo(locfile), ref locs);

                    foreach (LocationManager.LocationFileInfo lc_fi in locs)
                    {
                        string lcpath = lc_fi.path;

                        // Each location in the site adds its own package and CSV to the same mail
                        // job, so a site with three locations and Both selected gets three LCZ
                        // attachments plus their CSV exports.
                        if (attachlcz && AddLCZAttachment(manager, lcpath, root, out errormessage) == false)
                        {
                            mastererrormessage += errormessage;
                            return false;
                        }

                        // ** Derive the CSV and notes if needed **
                        if (attachcsv && OpenAddCSV(manager, lcpath, out errormessage) == false)
                        {
                            mastererrormessage += errormessage;
                            MailManager.DeleteMail(manager.MailPath);
                            return false;
                        }
                    }
                }




                string def_template = GetEmailTemplate();

                // The text is encoded before line breaks are turned into tags, so user text cannot
                // add markup while the inserted <br/> tags still work. "\r\n" is replaced first,
                // so each Windows line break becomes one tag and not two. For example, "a<b\r\nc"
                // becomes "a&lt;b<br/>c".
                string contents = System.Net.WebUtility.HtmlEncode(bodytext);
                contents = contents.Replace("\r\n", "<br/>").Replace("\n", "<br/>");

                string msg = def_template.Replace("##REPLACE##", contents);

                // ** Get the email subject **
                string subj = "";
                // An empty subject falls back to the one built from the location or site name
                // above.
                if (subject.Length > 0)
                {
                    subj = subject;
                }
                else
                {
                    subj = emailsubject;
                }

                return MailManager.SaveMailJob(manager.MailPath, addr, subj, msg);


            }
            catch (Exception ex)
            {
                // Unexpected exceptions, such as a null recipients string or a bad path, end up as
                // a false result with the exception message appended.
                errormessage = ex.Message;
                mastererrormessage += errormessage;
                return false;
            }

        }

        /// <summary>
        /// Exports the location's CSV and human-readable notes into the shared attachment temp
        /// folder and attaches every file the exporter reports.
        /// </summary>
        public bool OpenAddCSV(MailManager manager, string locfile, out string errormessage)
        {
            errormessage = "";
            try
            {
                WolfPaths paths = new WolfPaths();
                WolfErrorLog dlog = new WolfErrorLog(WolfErrorLog.LogMessageLevel.LOGMESSAGES,
                    paths.MakeErrorLoggerFile("WolfEmailLog.txt"), "WOLFEMAIL");

                string tempfld = DirectoryRelated.GetTempFolder(true, "WolfMailAttachments");

                ExportLocationData LCdata = new ExportLocationData(dlog);
                // The output base name is the location file name without its extension, placed in
                // the temp folder. Two locations with the same name in one site therefore use the
                // same name.
                string newfilename = tempfld + Path.GetFileNameWithoutExtension(locfile);
                bool maxrowswarn = false;
                if (LCdata.ExportLocationCSVandHumanReadableNotes(locfile, newfilename, true, out maxrowswarn))
                {
                    foreach (string csvfile in LCdata.ExportedFiles)
                    {
                        MailManager.AddAttachments(manager.MailPath, csvfile);
                    }

                }
                else
                {
                    errormessage = "Can not attach notes and CSV file.";
                    return false;
                }

                // The method still returns true when the row limit is hit. The warning is only
                // left in errormessage, so callers that read the message only on failure will not
                // see it.
                if (maxrowswarn)
                {
                    errormessage = "Number of rows exceeds maximum CSV length, CSV file was not attached.";
                }

                return true;
            }
            catch
            {
                errormessage = "Can not attach notes and CSV file.";
            }
            return false;
        }

        /// <summary>
        /// Packs the location, with root passed to Pack, into a temporary zip file and attaches
        /// that file to the mail folder. The zip file stays in the temp area until
        /// ZipLocManager.CleanUp runs.
        /// </summary>
        public bool AddLCZAttachment(MailManager manager, string locfile, string root, out string errormessage)
        {
            errormessage = "";

            try
            {
                // ** Create temp lcz file as zip **
                string tempFile = ZipLocManager.CreateTempZIPFile(locfile);

                // ** Create lcz **
                ZipLocManager zmgr = new ZipLocManager(tempFile);

                if (zmgr.Pack(locfile, root) == false)
                {
                    errormessage = "Can not create package.";
                    return false;
                }

                MailManager.AddAttachments(manager.MailPath, tempFile);
                return true;

            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is returned, unlike the
                // short messages used elsewhere.
                errormessage = ex.ToString();
            }
            return false;
        }

        /// <summary>
        /// Queues a support message with the same recipient checks and template handling as
        /// ZipAndQueue. It attaches the support info file and the application's error logs in place
        /// of location data.
        /// </summary>
        public bool SendSupport(string recipients, string subject, string bodytext, out string errormessage)
        {
            errormessage = "";

            try
            {
                // ** Check email addresses **
                if (recipients.EndsWith(",") == true)
                {
                    recipients = recipients.Substring(0, recipients.Length - 1);
                }

                string[] addr = recipients.Split(new char[] { ',' });
                if (addr == null || addr.Length == 0)
                {
                    errormessage = "Please specify at least 1 email address.";
                    return false;
                }

                foreach (string a in addr)
                {

                    if (isValidEmailAddress(a) == false)
                    {
                        errormessage = "The email '" + a + "' is not valid. Please separate emails with commas.";
                        return false;
                    }
                }

                MailManager manager = new MailManager();

                string spfile = DirectoryRelated.GetTempFolder(false, "SUPPORT") + "SupportInfo.txt";

                string def_template = GetEmailTemplate();

                string contents = System.Net.WebUtility.HtmlEncode(bodytext);
                contents = contents.Replace("\r\n", "<br/>").Replace("\n", "<br/>");

                string msg = def_template.Replace("##REPLACE##", contents);

                // ** Get the email subject **
                string subj = "";
                if (subject.Length > 0)
                {
                    subj = subject;
                }
                else
                {
                    subj = "Automatic Support Message";
                }

                // SupportInfo.txt is attached from the support temp folder without checking that
                // it exists first.
                MailManager.AddAttachments(manager.MailPath, spfile);
                // ** Attachments **
                try
                {

                    WolfPaths paths = new WolfPaths();
                    // Every file in the error log folder is attached unless its lowercased full
                    // path contains "_bk". A failure while listing the folder is swallowed, so the
                    // job is still saved without logs.
                    string[] files = Directory.GetFiles(paths.ErrorLogFolder, "*.*");
                    foreach (string f in files)
                    {
                        if (f.ToLower().IndexOf("_bk") < 0)
                        {
                            MailManager.AddAttachments(manager.MailPath, f);
                        }
                    }
                }
                catch
                { }

                return MailManager.SaveMailJob(manager.MailPath, addr, subj, msg);
            }
            catch
            { }
            // This message is reached only when an exception was thrown. A false result from
            // SaveMailJob returns above with errormessage left empty.
            errormessage = "Unable to queue support email.";
            return false;

        }

        public int Pending
        {
            get
            {
                return MailManager.PendingJobCount();
            }
        }

        /// <summary>
        /// Sends all pending mail jobs over one authenticated SMTP connection. It returns true when
        /// nothing was pending or when at least one message went out. sent counts the messages
        /// delivered, and pending is the job count left afterwards.
        /// </summary>
        public bool ProcessQueue(out int sent, out int pending, out string errormessage)
        {
            // ** Locate mail jobs **
            WolfPaths paths = new WolfPaths();
            string logfile = paths.MakeErrorLoggerFile("WolfMail.txt");
            errormessage = "";
            sent = 0;
            pending = MailManager.PendingJobCount();

            string logtxt;

            string emailfrom = "";
            WolfRegistry registry = new WolfRegistry("Email");
            registry.OverrideKey = WOLFMAILREGKEY;
            // The From address read here is replaced by GetEmailLogin's fromemail output further
            // down.
            emailfrom = (string)registry.GetRegistryItem("From", "EmailService@mailer.example");

            try
            {
                if (pending <= 0)
                {
                    return true;
                }

                // ** Create a log **
                string smtplogpath = paths.MakeErrorLoggerFile("SMTPLog.txt");
                // The SMTP protocol log is deleted on every run that has work, so it only holds
                // the latest session.
                try
                {
                    FileInfo fi = new FileInfo(smtplogpath);
                    if (fi.Exists)
                    {
                        fi.Delete();
                    }
                }
                catch
                { }

                // ** Log onto server **
                string server;
                int port;
                string user;
                string pass;
                string loginerror;
                if (GetEmailLogin(out server, out port, out user, out pass,
                    out emailfrom, out loginerror) == false)
                {
                    errormessage = "Can not log onto outgoing email.";
                    logtxt = DateTime.Now.ToString("MMM-dd-yyyy HH:mm") +
                    " could not log onto email server: " + loginerror +
                    "\r\n";
                    FileRelated.WriteTextFile(logfile, logtxt, true);
                    return false;
                }

                var client = new SmtpClient(new MailKit.ProtocolLogger(smtplogpath));

                // STARTTLS is required on the given port. A failure to connect or to authenticate
                // throws and lands in the outer catch, which logs a login failure.
                client.Connect(server, port, MailKit.Security.SecureSocketOptions.StartTls);
                client.Authenticate(user, pass);

                bool wassend = false;
                if (client.IsConnected && client.IsAuthenticated)
                {
                    HashSet<string> failedQueue = new HashSet<string>();

                    // ** components of a message **
                    string[] recipients = null;
                    string subj = null;
                    string body = null;

                    // The job list is read again on every pass, because each successful send
                    // deletes its folder. The loop ends when no jobs are left, or when every
                    // remaining job has already failed in this run.
                    do
                    {
                        string[] all = MailManager.PendingMailJobs();
                        if (all == null || all.Length == 0) break;

                        string next = null;

                        foreach (string an in all)
                        {
                            string a = an;
                            // Paths get a trailing backslash so that they match the keys stored in
                            // failedQueue. Without that, a failed job could be chosen again and
                            // the loop would never end.
                            if (!a.EndsWith(@"\"))
                                a = a + @"\";

                            if (!failedQueue.Contains(a))
                            {
                                next = a;
                                break;
                            }
                        }

                        if (next == null)
                            break;

                        string mailfolder = next;

                        try
                        {

                        MimeMessage message = new MimeMessage();
                        message.From.Add(MailboxAddress.Parse(emailfrom));

                        // recipients, subj and body are filled through ref for each job. A bad
                        // address in them throws, which moves the job into failedQueue.
                        MailManager.GetMailHeader(mailfolder,
                        ref recipients, ref subj, ref body);

                        foreach (string t in recipients)
                        {
                            message.To.Add(MailboxAddress.Parse(t));
                        }
                        message.Subject = subj;

                        BodyBuilder builder = new BodyBuilder();
                        builder.HtmlBody = body;

                        // ** Attach files **
                        string[] attachs = MailManager.GetAttachments(mailfolder);
                        if (attachs != null)
                        {
                            foreach (string s in attachs)
                            {
                                builder.Attachments.Add(s);
                            }
                        }

                        message.Body = builder.ToMessageBody();

                            client.Send(message);
                            logtxt = DateTime.Now.ToString("MMM-dd-yyyy HH:mm") +
                            " sent to " + message.To +
                            " SUBJ: " + message.Subject + "\r\n";

                            FileRelated.WriteTextFile(logfile, logtxt, true);
                            // A job folder is deleted only after Send succeeds. Failed jobs stay
                            // on disk for a later ProcessQueue call.
                            MailManager.DeleteMail(mailfolder);
                            sent++;
                            wassend = true;
                        }
                        catch
                        {
                            // A job that fails is skipped for the rest of this run instead of
                            // being retried right away, so one bad job cannot block the others.
                            failedQueue.Add(mailfolder);
                        }

                        pending = MailManager.PendingJobCount();

                    }
                    while (pending > 0);
                }



                // This point is reached even when nothing was sent. wassend then stays false, and
                // false is returned although the connection worked.
                client.Disconnect(true);
                client.Dispose();


                return wassend;
            }
            catch
            {
            }

            // After an exception, pending is read again, so the caller sees how many jobs were
            // left undelivered.
            pending = MailManager.PendingJobCount();
            logtxt = DateTime.Now.ToString("MMM-dd-yyyy HH:mm") +
                " could not log onto email server.\r\n";

            FileRelated.WriteTextFile(logfile, logtxt, true);



            return false;
        }


        /// <summary>
        /// Names the three kinds of operation: queueing a location or site email, queueing a
        /// support email, and sending the queued jobs.
        /// </summary>
        public enum SendMailMode
        {
            Email = 0,
            Support = 1,
            SendQued = 2
        }
    }
}
