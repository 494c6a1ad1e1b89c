/*
 * Prepares folders at construction, then runs a fixed sequence of startup checks, one per call to
 * Process. The constructor resolves the application and settings folders, sets the documents and
 * application-data folders on a path object, and creates any that are missing. Process keeps a
 * step counter, so the caller must keep calling it until it returns LaunchApplication or
 * FatalAbort. On failure, a short code is left in errorcode for the caller to show.
 */
using System;
using System.IO;

using com.PrineRex.Utilities;
using com.PrineRex.Shared.LiveUpdate;



namespace com.PrineRex.WolfSenseStart
{
    public class Initializer
    {
        /// <summary>
        /// Public so the caller can display it after FatalAbort or CheckFailed; each failing step
        /// overwrites it, and no successful step resets it.
        /// </summary>
        public string errorcode = "SX00";

        private string _applicationPath = "";
        private string _settingsPath = "";
        /// <summary>
        /// Number of Process calls made so far; it starts at zero, so step 1 runs on the first
        /// call.
        /// </summary>
        private int _step;
        private string _mydocs = "";
        private string _gwlsync = "";
	    private string _gwlcommand = "";
        private bool _preload = false;

        public enum Actions
        {
            FatalAbort,
            CheckFailed,
            CheckOK,
            NoCheckPerformed,
            PreloadContent,
            LaunchApplication
        }

        public Initializer()
        {
	    WolfPaths wpaths = new WolfPaths();
	    
	    // When the path object cannot locate the executable, the working directory is used
	    // instead, but only if the executable is actually there; otherwise the folder stays as the
	    // path object reports it.
	    if (!wpaths.FindApplication("wolfsense.exe"))
	    {
		    string tempapp = Environment.CurrentDirectory;
		    // Folder strings keep a trailing backslash because file names are joined to them by
		    // plain concatenation, both here and in Process.
		    if (!tempapp.EndsWith("\\"))
		    {
			    tempapp += "\\";
		    }
		    if (File.Exists(tempapp + "wolfsense.exe"))
		    {
			    wpaths.ApplicationFolder = tempapp;
		    }
	    }
	    
        _applicationPath = wpaths.ApplicationFolder;
	    _settingsPath = wpaths.SettingsFolder;

	    _mydocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        if (!_mydocs.EndsWith("\\"))
        {
            _mydocs += "\\";
        }
	    wpaths.MyDocsFolder = _mydocs;

	    _gwlsync = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        if (!_gwlsync.EndsWith("\\"))
        {
            _gwlsync += "\\";
        }
	    _gwlsync += "VELMELIXSync\\";
	    // Both application-data subfolders are created if missing, before they are stored on the
	    // path object.
	    if (!Directory.Exists(_gwlsync))
	    {
		    Directory.CreateDirectory(_gwlsync);
	    }
	

        _gwlcommand = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        if (!_gwlcommand.EndsWith("\\"))
        {
            _gwlcommand += "\\";
        }
	    _gwlcommand += "VELMELIXCommand\\";
	    if (!Directory.Exists(_gwlcommand))
	    {
		    Directory.CreateDirectory(_gwlcommand);
	    }

	    wpaths.VELMELIXSyncFolder = _gwlsync;
	    wpaths.VELMELIXCommandFolder = _gwlcommand;

        if (!Directory.Exists(_settingsPath))
        {
            Directory.CreateDirectory(_settingsPath);
        }
        Directory.CreateDirectory(wpaths.ThemeFolder);
    }

        public string AppPath
        {
            get
            {
                return _applicationPath;
            }
        }

        public Actions Process()
        {
            try
            {
                // The counter is incremented first, so even a step that throws counts as done, and
                // the next call runs the following step.
                _step++;
                if (_step == 1)
                {
                    if (AppPath == null || AppPath.Length == 0)
                    {
                        errorcode = "SX92";

                        return Actions.FatalAbort;
                    }
                    // The standard mode file may be in the application's Modes folder or, failing
                    // that, in the OEM modes folder; either one passes.
                    if (File.Exists(AppPath + "Modes\\standard.sxm"))
                    {
                        return Actions.CheckOK;
                    }
		            else
		            {
			            OEMManager oem = new OEMManager();
			            if (File.Exists(oem.OEMModesFolder + "standard.sxm"))
                    	{
                        	return Actions.CheckOK;
                    	}
		            }
                    
                    errorcode = "SX13";

                    return Actions.FatalAbort;
                }
                else if (_step == 2)
                {
                    // load the registry with the default file
                    WolfSettings ws = new WolfSettings();
                    // Defaults are loaded only when the registry test fails, and a failed load is
                    // ignored, so this step always reports CheckOK.
                    if (!ws.TestRegistry())
                    {
                        try
                        {
                            ws.Load(_settingsPath + "registry.xml");
                        }
                        catch { }
                    }
                    return Actions.CheckOK;
                }
                else if (_step == 3)
                {
                    if (File.Exists(_applicationPath + "wolfcorepc.dll"))
                    {
                        return Actions.CheckOK;
                    }
                    errorcode = "SX17";

                    return Actions.FatalAbort;
                }
                else if (_step == 4)
                {
                    // make sure settings file points to active path
                    WolfSettings ws = new WolfSettings();
                    MemoryManager mm = new MemoryManager(ws);
                    // The root folder is reset when either the memory manager's root or the
                    // logger's root path is empty; both are then set to the same fixed folder
                    // under the user's documents.
                    if (mm.RootSiteFolder == null || mm.RootSiteFolder.Length == 0 ||
                        ws.LoggerSettings == null || ws.LoggerSettings.RootSitePath == null ||
                        ws.LoggerSettings.RootSitePath.Length == 0)
                    {
					    mm.RootSiteFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\WolfSense\\";
                        ws.LoggerSettings.RootSitePath = mm.RootSiteFolder;
                        if (!Directory.Exists(mm.RootSiteFolder))
					    {
						    try
						    {
							    // Failing to create the folder is the only fatal case here; a
							    // folder that already exists is reused as is.
							    Directory.CreateDirectory(mm.RootSiteFolder);
						    }
						    catch
						    {
							    errorcode = "SX887";
							    return Actions.FatalAbort;
						    }
					    }
                    }

                    // BigFootError aborts, while RelocationError only warns, so the sequence goes
                    // on with the next call.
                    MemoryManager.MemoryTestResults r = mm.MemoryTest();
                    if (r == MemoryManager.MemoryTestResults.BigFootError)
                    {
                        errorcode = "SX882";
                        return Actions.FatalAbort;
                    }
                    if (r == MemoryManager.MemoryTestResults.RelocationError)
                    {
                        errorcode = "WARNING SX881: Memory location has been changed. (This may be due to a folder on your device being renamed or deleted.)";
                        return Actions.CheckFailed;
                    }

                    //  check for the first case
                    //    -- example data exists but no site 1 and location 1
                    //  if it is the first case create the site1 and location1
                    //  and set the location name.  This is normaly handled by the backend.
                    //  but this goofiness causes the preview data fail and the live to get
                    // pushed to a grey circle -- don't ask.  So with the workaround we dont
                    // have to worry about changing the backend code.
                    try
                    {
                        WolfPaths wp = new WolfPaths();
                        // Any existing data counts: a .loc file directly in the root, or any
                        // subfolder whose full path differs from the example data folder, ignoring
                        // case. For example, a root that holds only the example data folder and no
                        // .loc files leaves found false, so Site1 with an empty Location1.loc is
                        // created and made the current location.
                        string[] locations1 = Directory.GetFiles(mm.RootSiteFolder, "*.loc");
                        string[] sites1 = Directory.GetDirectories(mm.RootSiteFolder);

                        bool found = false;
                        if (locations1.Length != 0)
                            found = true;
                        if (sites1.Length != 0)
                        {
                            foreach (string s in sites1)
                            {
                                if (s.ToLower().CompareTo(wp.ExampleDataFolder.ToLower()) != 0)
                                    found = true;
                            }
                        }

                        if (!found)
                        {
                            Directory.CreateDirectory(mm.RootSiteFolder + "Site1");
                            string firstlocation = mm.RootSiteFolder + "Site1\\Location1.loc";
                            FileRelated.CreateEmptyFile(firstlocation);
                            ws.LoggerSettings.LocationName = firstlocation;
                        }
                    }
                    catch {}


                    return Actions.CheckOK;
                }
                else if (_step == 5)
                {
                    // This step has no return of its own, so it falls through and yields
                    // NoCheckPerformed.
                    UpdateLiveUpdate.Update();
                }
                else if (_step == 6)
                {
		            WolfApplicationInfo wfil = new WolfApplicationInfo();
		            if (!wfil.ValidSerial())
		            {
                        errorcode = "SX611";
			            return Actions.FatalAbort;
		            }
		            return Actions.CheckOK;
                }
                else if (_step == 7)
                {
                    // The result is kept in the field so that step 8, on the next call, knows
                    // whether to preload after the caller has shown its PreloadContent notice.
                    _preload = SensorTipsManager.ShouldPreLoadAllTips();
                    if (_preload)
                    {
                        return Actions.PreloadContent;
                    }
                    return Actions.CheckOK;
                }
                else if (_step == 8)
                {
                    if (_preload)
                    {
                        SensorTipsManager.DoPreLoadAllTips();
                    }
                    return Actions.CheckOK;
                }
                else if (_step == 9)
                {
                    return Actions.LaunchApplication;
                }



                // Reached by step 5 and by any call after step 9.
                return Actions.NoCheckPerformed;
            }
            catch (Exception ex)
            {

                // Any exception from a step becomes a fatal abort that carries the exception
                // message.
                errorcode = "SX15: " + ex.Message;
                return Actions.FatalAbort;
            }
        }

    }
}
