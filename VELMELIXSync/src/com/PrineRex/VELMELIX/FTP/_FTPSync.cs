/*
 * Uploads the files waiting in a sync folder to an FTP server and deletes the ones that went
 * through. DoSync picks every file outside a short list of skipped extensions. SendFilesFTP opens
 * one connection with the credentials in LoginInfo and puts each file under its bare name, and its
 * list of uploaded paths decides what gets deleted. LoginInfo must be set before DoSync, or the
 * pass ends as Failed.
 */
using System;
using System.Collections;
using System.IO;
using com.PrineRex.Utilities;

using Rebex.Net;

namespace com.PrineRex.VELMELIX.FTP
{
    /// <summary>
    /// Connection details for one server plus the transfer kind; the field defaults apply unless a
    /// caller overwrites them.
    /// </summary>
    public class FTPLoginInfo
    {

        public enum TransferTypes { Unspecified, FTP, WebService };

        public TransferTypes TransferType = TransferTypes.Unspecified;
        public string host = "ftp.livesync.example";
        public string user = "sync-repo";
        public string pwd = "YOUR_FTP_PASSWORD";
    }



    public class FTPSync
    {
        public enum FTPResults { Success, NothingToSend, Failed }
        protected WolfErrorLog _errorlog = null;
        protected string _syncfolder = @"\My Documents\VELMELIXSync\";

        private FTPLoginInfo _login = null;

        public FTPSync(WolfErrorLog errlog, string syncfolder)
        {
            _syncfolder = syncfolder;
            _errorlog = errlog;

        }

        /// <summary>
        /// Uploads the given paths over a single connection and returns the ones the server took.
        /// Returns null for an empty list, for missing credentials, or when connecting, logging in
        /// or other code outside the per-file try throws. A single failed file is logged and
        /// skipped.
        /// </summary>
        private string[] SendFilesFTP(string[] files)
        {
            ArrayList sentfiles = new ArrayList();

            try
            {
                if (files == null || files.Length == 0)
                {
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Nothing to send.");
                    return null;
                }

                if (_login == null)
                {
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "No FTP Credentials.");
                    return null;
                }
                Ftp f = new Ftp();
                f.Connect(_login.host);
                f.Login(_login.user, _login.pwd);

                foreach(string file in files)
                {
                    // The remote name is whatever follows the last backslash, written to the
                    // server's current directory. Two local files with the same name in different
                    // folders therefore land on the same remote file.
                    string fname = file.Substring(file.LastIndexOf(@"\") + 1);

                    long l = 0;
                    try
                    {
                        _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Try sending file: " + file + ".");
                        l = f.PutFile(file, fname);
                    }
                    catch { }

                    // A count of zero or less is a failed upload; that includes the 0 left in
                    // place when PutFile threw.
                    if (l <= 0)
                        _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Error sending file: " + file + ".");
                    else
                    {
                        sentfiles.Add(file);
                    }
                }

                f.Disconnect();
                f.Dispose();


                return StringRelated.ArrayListToStringArray(sentfiles);

            }
            catch (Exception exc)
            {
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Exception sending files", exc);
            }
            return null;

        }

        /// <summary>
        /// One upload pass. Returns NothingToSend when the folder holds no eligible file, and
        /// Failed when none was uploaded or an exception escaped (its text goes to messages).
        /// Otherwise returns Success.
        /// </summary>
        public FTPResults DoSync(string useremail, out string messages)
        {
            messages = "";

            // get the list of lxx files, these are the notes from VELMELIX files..
            bool success = true;
            try
            {
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Connected to remote.");

                // try grabbing ALL the files in the outboung folder
                // assume that VELMELIX has cleaned up the files already, such that:
                // - only grab notes
                // - only grab related files..

                // or assume that VELMELIX will never place files in the outbound folder that don't need to be
                // synched..
                string[] files = Directory.GetFiles(_syncfolder, "*.*");

                ArrayList otherfiles = new ArrayList();
                foreach (string s in files)
                {
                    bool skip = false;
                    string ext = Path.GetExtension(s);
                    // Unlike the web service pass, .lxx files are not skipped here and are
                    // uploaded like any other file.
                    if (ext.ToLower().CompareTo(".syn") == 0
                        || (ext.ToLower().CompareTo(".rdg") == 0)
                        || (ext.ToLower().CompareTo(".syc") == 0)
                        || (ext.ToLower().CompareTo(".lck") == 0)
                        || (ext.ToLower().CompareTo(".loc") == 0))
                        skip = true;
                    if (skip == false)
                    {
                        otherfiles.Add(s);
                    }
                }

                files = StringRelated.ArrayListToStringArray(otherfiles);

                if (files == null || files.Length == 0)
                    return FTPResults.NothingToSend;


                string[] sentfiles = SendFilesFTP(files);

                if (sentfiles == null || sentfiles.Length == 0)
                    return FTPResults.Failed;

                if (success)
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Success.");
                else
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "No files were synced.");



                //
                // NOW go and erase those files after they have been synced..
                if (sentfiles != null)
                {
                    foreach (string s in sentfiles)
                    {
                        // erase the files
                        string pid = Path.GetFileNameWithoutExtension(s);
                        if (pid.Length > 28)
                            pid = pid.Substring(0, 28);
                        try
                        {
                            // need to erase those files
                            FileInfo fi = new FileInfo(s);
                            // Clearing attributes lets read-only files be deleted. A failed delete
                            // is ignored, and that file is uploaded again on the next pass.
                            fi.Attributes = FileAttributes.Normal;
                            fi.Delete();
                        }
                        catch
                        {

                        }
                    }
                }

                return FTPResults.Success; // now sync done
            }
            catch (Exception exc)
            {
                success = false;
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Error in Sync", exc);
                messages = exc.ToString();
            }
            return FTPResults.Failed;

        }

        // data block for FTP
        public FTPLoginInfo LoginInfo
        {
            get { return _login; }
            set { _login = value; }
        }



    }
}
