/*
 * Copies a watched location file and its companion files into the sync folder whenever they
 * change. One .syc record per location remembers the file's path and when it was last copied.
 * NoteSyncData reads a record: its name gives a PID and a timestamp, and its text gives the
 * location path and last sync time. NoteSync.DoSync lists the records, drops older duplicates for
 * the same location, copies each changed companion under the PID, and rewrites the record.
 * CleanUpSyncList removes records whose location is gone or stale.
 */
using System;
using System.Collections;
using com.PrineRex.Utilities;
using System.IO;

namespace com.PrineRex.VELMELIX
{
    class NoteSyncData
    {
        public bool markfordeletion = false; 

        public string pid = "";
        public DateTime lastsync = DateTime.MinValue;
        public string locationname = "";
        public string syncfilename = "";
        public DateTime piddate = DateTime.MinValue;

        /// <summary>
        /// The PID is the file name without extension, cut to 28 characters. Characters 8–9, 10–11,
        /// 12–15, 16–17, 18–19 and 20–21 are read as day, month, year, hour, minute and second. A
        /// short or non-numeric name leaves piddate at MinValue; a missing or malformed body leaves
        /// locationname empty and lastsync at MinValue.
        /// </summary>
        public NoteSyncData(string filename)
        {
            syncfilename = filename;
            pid = Path.GetFileNameWithoutExtension(filename);
            if (pid.Length > 28)
                pid = pid.Substring(0, 28);
            try
            {
                int day = int.Parse(pid.Substring(8, 2));
                int mon = int.Parse(pid.Substring(10, 2));
                int yea = int.Parse(pid.Substring(12, 4));
                int hou = int.Parse(pid.Substring(16, 2));
                int min = int.Parse(pid.Substring(18, 2));
                int sec = int.Parse(pid.Substring(20, 2));
                piddate = new DateTime(yea, mon, day, hou, min, sec);
            }

            catch
            {

            }

            // in the form locationname, lastsync
            try
            {
                string syncdata = FileRelated.ReadTextFromFile(filename);
                if (syncdata != null)
                {
                    if (syncdata.Length > 0)
                    {
                        string[] stuff = syncdata.Split(',');
                        if (stuff.Length >= 2)
                        {
                            locationname = stuff[0];
                            // Only the first two comma-separated fields are used, so a location
                            // path containing a comma is cut at that comma.
                            lastsync = Parser.AutoDate(stuff[1]);
                        }
                    }

                }
                    
            }
            catch
            {
                
            }
        }

    }

	internal class NoteSync
	{
		protected string _syncfolder = @"\My Documents\VELMELIXSync\";

		public NoteSync(string syncfolder)
		{
			_syncfolder = syncfolder;
		}

		public ArrayList GetNoteSyncList()
		{
            ArrayList ret = new ArrayList();
			// Returns null rather than an empty list when the folder holds no .syc files.
			string[] files = Directory.GetFiles(_syncfolder, "*.syc");
			if (files == null || files.Length == 0)
				return null;
			foreach (string filename in files)
			{
                NoteSyncData nsd = new NoteSyncData(filename);
                ret.Add(nsd);
			}
			return ret;
		}

        /// <summary>
        /// Deletes the .syc record and its .syn partner for any location whose file no longer
        /// exists or whose last sync is over a year old. One exception ends the pass for all
        /// remaining records.
        /// </summary>
        public void CleanUpSyncList()
        {
            try
            {
                // clear directory of old data
                ArrayList syncinfo = this.GetNoteSyncList();
                if (syncinfo == null)
                    return;
                for (int i = 0; i < syncinfo.Count; i++)
                {
                    NoteSyncData nsd = (NoteSyncData)syncinfo[i];

                    if (!File.Exists(nsd.locationname))
                        nsd.markfordeletion = true;
                    if (nsd.lastsync < DateTime.Now.AddYears(-1))
                        nsd.markfordeletion = true;

                    if (nsd.markfordeletion)
                    {
                        new FileInfo(nsd.syncfilename).Delete();
                        new FileInfo(nsd.syncfilename.Replace(".syc", ".syn")).Delete();
                    }
                }
            }
            catch
            {
                
            }


        }
        /// <summary>
        /// Returns false when there are no records or an exception escapes the outer try. A failure
        /// on one record is swallowed and the others still run, so true does not mean every copy
        /// worked.
        /// </summary>
        public bool DoSync(WolfErrorLog errlog)
        {
            try
            {
                //
                // get list of notes being synched
                ArrayList syncinfo = this.GetNoteSyncList();
                if (syncinfo == null)
                {
                    errlog?.Log(WolfErrorLog.ErrorMessageLevel.Info, "Nothing to sync");
                    return false;
                }

                //
                // eliminate duplicates, taking the one with the newest time
                for (int i = 0; i < syncinfo.Count; i++)
                {
                    for (int j = i + 1; j < syncinfo.Count; j++)
                    {
                        NoteSyncData nsdi = (NoteSyncData)syncinfo[i];
                        NoteSyncData nsdj = (NoteSyncData)syncinfo[j];

                        // Names are compared ignoring case. The record with the earlier piddate is
                        // marked; if both dates are equal, both records are kept.
                        if (nsdi.locationname.ToLower().CompareTo(nsdj.locationname.ToLower()) == 0)
                        {
                            if (nsdi.piddate < nsdj.piddate)
                                nsdi.markfordeletion = true;

                            if (nsdj.piddate < nsdi.piddate)
                                nsdj.markfordeletion = true;
                        }
                    }
                }

                //
                // look for associated files
                foreach (NoteSyncData nsd in syncinfo)
                {
					try
					{
						if (!nsd.markfordeletion)
						{
							string locationfile = nsd.locationname;

							int synccount = 0;

							if (locationfile.Length > 0)
							{


								// get short version of file
								string locationroot = DirectoryRelated.RemoveExt(locationfile);
								// Companions are files with the location file's name and any
								// extension, plus files whose names start with that name followed
								// by an underscore or a space.
								string shortname = Path.GetFileNameWithoutExtension(locationfile);
								string locationfolder = DirectoryRelated.GetPath(locationfile);



								// now get all the files with this root that are newer than the sync time
								string[] allFiles = Directory.GetFiles(locationfolder, shortname + ".*");
								string[] synfiles = Directory.GetFiles(locationfolder, shortname + "_*.*");
								string[] spacefiles = Directory.GetFiles(locationfolder, shortname + " *.*");

								string[] notefiles = StringRelated.MergeArrays(allFiles, synfiles, false);
								notefiles = StringRelated.MergeArrays(notefiles, spacefiles, true);

								if (notefiles != null)
								{
									foreach (string filename in notefiles)
									{
										FileInfo fileinfo = new FileInfo(filename);
										if (fileinfo.Length > 0)
										{
											// A lastsync of MinValue makes every non-empty
											// companion count as changed, so a new record copies
											// all of them on its first pass.
											if (fileinfo.LastWriteTime > nsd.lastsync || fileinfo.CreationTime > nsd.lastsync)
											{
												string ext = Path.GetExtension(filename);
												if (ext.ToLower().CompareTo(".loc") != 0)
												{
													string basename = Path.GetFileNameWithoutExtension(filename);
													string suffix = "";
													if (basename.Length > shortname.Length)
														suffix = basename.Substring(shortname.Length);
													string thefile = locationfolder + basename + ext;
													// The copy puts the PID in place of the short name
													// and keeps the rest. With short name Site and
													// companion Site_2.jpg, the suffix is _2 and the
													// copy is the PID followed by _2.jpg in the sync
													// folder.
													string newname = _syncfolder + nsd.pid + suffix + ext;


													FileInfo outboxfile = new FileInfo(newname);
													if (outboxfile.Exists)
													{
														outboxfile.Attributes = FileAttributes.Normal;
														outboxfile.Delete();
													}

													File.Copy(thefile, newname, true);

													synccount++;
												}
											}
										}
									}
								}

							}


							// update the syc file..
							if (synccount > 0)
							{
								// The record is rewritten only when something was copied, so the
								// stored time advances only after a change. NoteSyncData reads it
								// back through Parser.AutoDate.
								string outdata = locationfile + "," + DateTime.Now.ToString("dd-MMM-yy hh:mm:ss tt");
								FileRelated.WriteTextFile(nsd.syncfilename, outdata, false);
							}
							// don't delete the .syc files because this is used to keep track of new caches that
							// are added to the system
						}
						else
						{
							try
							{
								// Marked duplicates lose their .syc record, so only the newest
								// record for each location remains.
								new FileInfo(nsd.syncfilename).Delete();
							}
							catch
							{

							}
						}
					}
					catch
					{

					}
                }
                return true;

            }
            catch (Exception exc)
            {
                errlog?.Log(WolfErrorLog.ErrorMessageLevel.Error, "NoteSync Error", exc);
            }

            return false;
        }

    }
}
