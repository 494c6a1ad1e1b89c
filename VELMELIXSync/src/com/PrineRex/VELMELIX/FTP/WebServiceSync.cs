/*
 * Uploads the files waiting in a sync folder through the Idevicexfer web service, then clears out
 * the files the service accepted. DoSync drives each pass. First it sends the .lxx files in name
 * order as text through SendLXXFiles. Then it sends every other file, except a fixed list of
 * skipped extensions, as bytes through SendNoteFiles. Both senders split a file into 2048-unit
 * chunks, send them in order with first, middle and last flags, and return the paths the service
 * accepted. Accepted files are deleted; rejected .lxx files are moved to a rejected subfolder, and
 * other failed files stay put for the next pass.
 */
using System;
using System.Collections;
using System.IO;
using VELMELIXSync.LAP_DeviceX_US;
using System.ServiceModel;
using Rebex.Net;
using com.PrineRex.Utilities;

namespace com.PrineRex.VELMELIX.FTP
{
    public class WebServiceSync
    {
        public enum WebServiceResults { Success, NothingToSend, Failed }
        protected WolfErrorLog _errorlog = null;
        protected string _useremail = "";
        /// <summary>
        /// Default only; the constructor always replaces it with its argument.
        /// </summary>
        protected string _syncfolder = @"\My Documents\VELMELIXSync\";


        private string _webServiceConfig = null;
        /// <summary>
        /// Created once in the constructor and shared by both senders, so every chunk of every file
        /// goes through this one client.
        /// </summary>
        private Idevicexfer devicetransfer = null;

        public WebServiceSync(string useremail, WolfErrorLog errlog, string syncfolder, string webservice)
        {
            _useremail = useremail;
            _syncfolder = syncfolder;
            _errorlog = errlog;
            _webServiceConfig = webservice;
            // The string goes to the client constructor; for a WCF generated client, a single
            // string names an endpoint configuration.
            devicetransfer = new IdevicexferClient(_webServiceConfig);

        }


        /// <summary>
        /// Sends each .lxx file as text and returns the paths the service accepted, reporting the
        /// others through rejectfiles. The PID sent with every chunk is the file name without its
        /// extension. Returns null for an empty list or when an exception escapes. rejectfiles is
        /// assigned first, so it is never null; after an exception it holds only the rejects found
        /// so far.
        /// </summary>
        private string[] SendLXXFiles(string[] files, out ArrayList rejectfiles)
        {
            rejectfiles = new ArrayList();
            ArrayList sentfiles = new ArrayList();

            try
            {
                if (files == null || files.Length == 0)
                {
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Nothing to send.");
                    return null;
                }

                for (int i = 0; i < files.Length; i++)
                {

                    string filename = files[i];
                    string PID = Path.GetFileNameWithoutExtension(filename);


                    // send the file (chunk by chunk)
                    bool failed = false;
                    bool duplicate = false;

                    // break file up into 2K chunks
                    string[] parts = StringRelated.BreakIntoSections(FileRelated.ReadTextFromFile(filename), 2048);

                    // send the parts
                    for (int j = 0; j < parts.Length; j++)
                    {
                        // Chunk flag: 1 for the first chunk and 2 for later ones, with 16 added to
                        // the last. Three chunks go out as 1, 2, 18; a file that fits in one chunk
                        // goes out as 17.
                        int whichpart = 2;
                        if (j == 0)
                            whichpart = 1;
                        if (j == (parts.Length - 1))
                            whichpart |= 16;

                        string result = devicetransfer.SendLogData(_useremail, PID, parts[j], whichpart);
                        // An empty reply means the chunk was accepted; null or any text is a
                        // failure. The remaining chunks are still sent after a failure.
                        if (result == null || result.Length > 0)
                        {
                            // A reply containing "duplicate" in any letter case means the service
                            // already holds this file.
                            if (result != null && result.Length > 0 && result.ToLower().IndexOf("duplicate") >= 0)
                                duplicate = true;
                            failed = true;
                        }


                    }
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Sent " + filename);

                    // A duplicate counts as sent even though failed is set, so the file is deleted
                    // rather than moved to the rejected folder.
                    if (!failed | duplicate) // succ
                    {
                        // this file was successfully sent 
                        sentfiles.Add(filename);
                    }
                    else
                    {
                        // the file was rejected..
                        rejectfiles.Add(filename);
                        _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Error sending file: " + filename + ".");
                    }
                }
                return StringRelated.ArrayListToStringArray(sentfiles);
            }
            catch (Exception exc)
            {
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Exception sending ANY files", exc);
            }
            return null;
        }
        /// <summary>
        /// Binary counterpart of SendLXXFiles for non-.lxx files. It reads the bytes, cuts them
        /// into 2048-byte sections and sends each through SendNoteData with the same 1/2/16 flags,
        /// passing the local path along with the PID. A file that can't be read, or any chunk with
        /// a null or non-empty reply, is left out of the result. There is no reject list, so such
        /// files stay in the folder.
        /// </summary>
        private string[] SendNoteFiles(string[] files)
        {
            ArrayList sentfiles = new ArrayList();

            try
            {
                if (files == null || files.Length == 0)
                {
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Nothing to send.");
                    return null;
                }

                for (int i = 0; i < files.Length; i++)
                {

                    string filename = files[i];
                    string PID = Path.GetFileNameWithoutExtension(filename);


                    // send the file (chunk by chunk)
                    bool failed = false;

                    // break file up into 2K chunks
                    byte[] buf = FileRelated.ReadBinaryFile(filename, true);
                    // A null buffer counts as a failure, and nothing is sent for that file.
                    if (buf != null)
                    {
                        ArrayList parts = StringRelated.BreakIntoSections(buf, 2048);

                        // send the parts
                        for (int j = 0; j < parts.Count; j++)
                        {
                            int whichpart = 2;
                            if (j == 0)
                                whichpart = 1;
                            if (j == (parts.Count - 1))
                                whichpart |= 16;

                            string result = devicetransfer.SendNoteData(_useremail, PID, filename, (byte[])parts[j], whichpart);
                            _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "SEND..." + filename);
                            if (result == null || result.Length > 0)
                            {
                                failed = true;
                            }

                        }
                    }
                    else
                        failed = true;

                    if (failed == false) // succ
                    {
                        // this file was successfully sent 
                        sentfiles.Add(filename);
                    }
                    else
                    {
                        // the file was rejected..
                        _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Error sending file: " + filename + ".");
                    }
                }
                return StringRelated.ArrayListToStringArray(sentfiles);
            }
            catch (Exception exc)
            {
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Exception sending files", exc);
            }
            return null;
        }

        /// <summary>
        /// Runs one upload pass. Returns NothingToSend when no file ended up accepted and Success
        /// when at least one was. Returns Failed only when an exception escapes, with its text in
        /// messages.
        /// </summary>
        public WebServiceResults DoSync(string useremail, out string messages)
        {
            messages = "";

            // get the list of lxx files, these are the notes from VELMELIX files..
            bool success = true;
            try
            {
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "Connected to remote.");
                string[] files = Directory.GetFiles(_syncfolder, "*.lxx");


                ArrayList lxxfiles = new ArrayList();
                foreach (string s in files)
                {
                    lxxfiles.Add(s);
                }
                // Sorting sends the .lxx files in name order rather than in whatever order the
                // directory listing returns them.
                lxxfiles.Sort();

                files = StringRelated.ArrayListToStringArray(lxxfiles);

                //
                // send the notes..
                ArrayList rejectfiles;
                string[] sentlocationfiles = SendLXXFiles(files, out rejectfiles);




                //
                // send all the other associated munge..
                files = Directory.GetFiles(_syncfolder, "*.*");

                ArrayList otherfiles = new ArrayList();
                foreach (string s in files)
                {
                    bool skip = false;
                    string ext = Path.GetExtension(s);
                    // These extensions are never uploaded here. The .lxx files were already sent
                    // as text above, and NoteSync keeps its .syc records and their .syn partners
                    // in this folder.
                    if (ext.ToLower().CompareTo(".syn") == 0
                    || (ext.ToLower().CompareTo(".lxx") == 0)
                    || (ext.ToLower().CompareTo(".rdg") == 0)
                    || (ext.ToLower().CompareTo(".syc") == 0)
                    || (ext.ToLower().CompareTo(".lck") == 0)
                    || (ext.ToLower().CompareTo(".loc") == 0))
                        skip = true;
                    if (skip == false)
                    {
                        otherfiles.Add(s);
                        _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "SEND..." + s);
                    }
                }

                files = StringRelated.ArrayListToStringArray(otherfiles);
                string[] sentotherfiles = null;
                // When no other files qualify, SendNoteFiles is skipped and sentotherfiles stays
                // null for the merge.
                if (files != null && files.Length > 0)
                    sentotherfiles = SendNoteFiles(files);

                //
                // combine the results of location and other file uploads..
                // this lets us see if anything worked or not
                string[] sentfiles = StringRelated.MergeArrays(sentlocationfiles, sentotherfiles, false);

                // This also happens when files existed but none was accepted. The rejected .lxx
                // files then stay in place, because the move below is not reached.
                if (sentfiles == null || sentfiles.Length == 0)
                    return WebServiceResults.NothingToSend;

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
                        // need to erase those files
                        try
                        {
                            FileInfo fi = new FileInfo(s);
                            // Attributes are reset so a read-only file can still be deleted. A
                            // file that can't be deleted stays and would be sent again on the next
                            // pass.
                            fi.Attributes = FileAttributes.Normal;
                            fi.Delete();
                        }
                        catch
                        {

                        }
                    }
                }

                //
                // and move the rejected files to a backup area..
                if (rejectfiles.Count > 0)
                {
                    try
                    {
                        string filearchivefoldername = _syncfolder;
                        if (!filearchivefoldername.EndsWith(@"\"))
                            filearchivefoldername += @"\";
                        // Rejected .lxx files go to a "rejected" subfolder of the sync folder,
                        // created on first use, so they are not retried on every pass.
                        filearchivefoldername += @"rejected\";
                        if (!Directory.Exists(filearchivefoldername))
                        {
                            Directory.CreateDirectory(filearchivefoldername);
                        }


                        foreach (string filename in rejectfiles)
                        {
                            string destfile = filearchivefoldername + Path.GetFileName(filename);
                            try
                            {
                                FileInfo fi = new FileInfo(filename);
                                fi.Attributes = FileAttributes.Normal;
                                // MoveTo throws if a file of that name already exists in the
                                // rejected folder. In that case, or any other failed move, the
                                // file is deleted instead.
                                fi.MoveTo(destfile);
                            }
                            catch
                            {
                                try
                                {
                                    new FileInfo(filename).Delete();
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch { }
                }

                return WebServiceResults.Success; // now sync done
            }
            catch (Exception exc)
            {
                success = false;
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Error in Sync", exc);
                messages = exc.ToString();
            }
            return WebServiceResults.Failed;

        }



    }
}
