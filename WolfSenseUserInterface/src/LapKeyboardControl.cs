/*
 * Finds the on-screen keyboard program once, stores its path (or a not-found marker) in the UI
 * registry section, and then starts, kills or toggles one keyboard process on request. The
 * constructor sets the availability flag and path that every other method checks. The process
 * handle is the only state that StartInput, EndInput, ToggleInput and IsOSKOpen share.
 */
namespace com.PrineRex.WolfSenseUserInterface {
    using System;
    using System.Diagnostics;
    using com.PrineRex.Utilities;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Collections;
    using System.IO;

    public class LapKeyboardControl {
        /// <summary>
        /// Handle of the keyboard process this instance started. Null means none is held;
        /// ToggleInput and IsOSKOpen test only this value, not whether the process is still
        /// running.
        /// </summary>
        private Process _lapkeyboardprocess;
        private bool _LapKeyBoardAvailable;

        public bool LapKeyboardAvailable {
            get {
                return _LapKeyBoardAvailable;
            }
        }

        public LapKeyboardControl() {
            _oskexe="";
            WolfRegistry wreg = new WolfRegistry("UI");
            try {
                // Reads a path stored by an earlier run. An empty result falls through to the
                // folder search below.
                String osk = (String)wreg.GetRegistryItem("OSK", "");
                if (osk.Length > 0) {
                    // A stored value starting with "<" is the marker written at the end of a
                    // failed search, so later runs skip the search and report unavailable.
                    if (osk.StartsWith("<")) {
                        _LapKeyBoardAvailable = false;
                        return;
                    }
                    _LapKeyBoardAvailable = true;
                    _oskexe = osk;
                    return;
                }

                // Searches the Windows, 32-bit system and system folders in that order. The first
                // match with a nonzero file length is used and stored, so later runs take the
                // early return above.
                List<string> paths = new List<string>();
                paths.Add(Environment.GetFolderPath(Environment.SpecialFolder.Windows));
                paths.Add(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86));
                paths.Add(Environment.GetFolderPath(Environment.SpecialFolder.System));

                foreach (String path in paths) {
                    // An error while searching one folder is swallowed so the next folder is still
                    // tried.
                    try {
                        ArrayList found = new ArrayList();
                        FileRelated.FindAll(path, "osk.exe", ref found);
                        if (found.Count > 0) {
                            FileInfo fi = (FileInfo)found[0];
                            if (fi.Length > 0) {
                                _oskexe = fi.FullName;
                                _LapKeyBoardAvailable = true;
                                wreg.WriteRegistryItem("OSK", _oskexe);
                                break;
                            }
                        }
                    } catch (Exception) {
                    }
                }
            } catch (Exception ) {
            }
            // Reached when no usable file was found or the search threw first. Writing the marker
            // makes the next construction take the early "<" return instead of searching again.
            if (_oskexe.Length==0) {
                wreg.WriteRegistryItem("OSK", "<NOTFOUND>");
            }
        }
        private String _oskexe;

        public void StartInput() {
            if (!_LapKeyBoardAvailable) return;

            try {
                // A process is started only while no handle is held, so repeated calls keep the
                // existing one.
                if (_lapkeyboardprocess == null) {
                    _lapkeyboardprocess=Process.Start(_oskexe);
                }
                return;
            } catch {
            }
        }

        public void EndInput() {
            if (!_LapKeyBoardAvailable) return;
            try {
                if (_lapkeyboardprocess != null) {
                    _lapkeyboardprocess.Kill();
                }
            } catch { }
            // Cleared even if Kill threw, so the next StartInput launches a fresh process.
            _lapkeyboardprocess = null;
        }

        public void ToggleInput() {
            // Chooses by the held handle alone, so a keyboard closed outside this class still
            // counts as open until EndInput runs.
            if (_lapkeyboardprocess == null) {
                StartInput();
            } else {
                EndInput();
            }
        }

        public bool IsOSKOpen() {
            return (_lapkeyboardprocess != null && _LapKeyBoardAvailable);
        }

        /// <summary>
        /// Gives focus to the first direct child of the panel whose runtime type name contains
        /// "textbox" in any letter case. Nested controls are not searched, and nothing happens if
        /// no child matches.
        /// </summary>
        public void FocusInTextBox(ref Panel panel) {
            String ts;
            String extras = "";
            foreach (Control c in panel.Controls) {
                ts = c.GetType().ToString().ToLower();
                extras += ts;
                if (c.GetType().ToString().ToLower().IndexOf("textbox") >= 0) {
                    c.Focus();
                    return;
                }
            }
        }
    }
}
