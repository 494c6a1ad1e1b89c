/*
 * Finds user-editable help content on disk and shows it. Text topics are read from the help folder
 * as "topicname.txt", with a language-suffixed file preferred when a language is selected, and
 * shown in a modal TextDisplay. Images and videos are found by file name in the help and video
 * folders, and null comes back when nothing matches or the lookup throws.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface {
    public class Help {
        public Help() {
        }

        public static void Show(string topicname, Form parentform) {
            //Read the help file.
            string helptext = Get(topicname);
            // Get returns null when the file read yields no text, so this swaps in a visible
            // message rather than showing an empty dialog.
            if (helptext == null || helptext.Length == 0) {
                helptext = "Help topic was not found.";
            }
            TextDisplay wc = new TextDisplay("Help", helptext);
            wc.ShowDialog(parentform);
        }

        public static void ShowHelpText(string data, Form parentform) {
            TextDisplay wc = new TextDisplay("Help", data);
            wc.ShowDialog(parentform);
        }

        /// <summary>
        /// This is a non-standard, but simple way of getting help from a text file.  
        /// The user can modify or add to the help files.  The file contains the topicname.txt 
        /// </summary>
        public static string Get(string topicname) {
            WolfPaths wolfpaths = new WolfPaths();

            string textfile = wolfpaths.HelpFolder + topicname + ".txt";
            if (GlobalResources.Resource.SelectedLanguage != International.Languages.None) {
                // For example, topic "Setup" is looked up as "Setup_" plus the language attribute
                // plus ".txt", and the plain "Setup.txt" path is kept if that file does not exist.
                string textfile2 = wolfpaths.HelpFolder + topicname + "_" + GlobalResources.Resource.LanguageAttributeString + ".txt";
                if (File.Exists(textfile2)) {
                    textfile = textfile2;
                }
            }

            string helptext = FileRelated.ReadTextFromFile(textfile);
            // Empty text becomes null, so callers need to check only for null.
            if (helptext == null || helptext.Length == 0) {
                helptext = null;
            }

            return helptext;
        }

        /// <summary>
        /// This is prettier, because the user can put .jpg and/or bitmap.
        /// </summary>
        public static Image GetImage(string topicname) {
            try {
                WolfPaths wolfpaths = new WolfPaths();
                // .bmp is checked before .jpg, so when both files exist the bitmap is returned;
                // any load failure is swallowed and gives null.
                string imagefile = wolfpaths.HelpFolder + topicname + ".bmp";
                if (File.Exists(imagefile)) {
                    return new Bitmap(imagefile);
                }

                imagefile = wolfpaths.HelpFolder + topicname + ".jpg";
                if (File.Exists(imagefile)) {
                    return new Bitmap(imagefile);
                }
            }
            catch { }
            return null;
        }

        public static string FindVideoHelp(string keyword1, string keyword2, string folder) {
            try {
                string[] paths = Directory.GetFiles(folder, "*.*");
                foreach (string path in paths) {
                    // Both keywords must appear, ignoring case, anywhere in the full path, folder
                    // names included; the first match in GetFiles order wins, and a missing folder
                    // throws and gives null.
                    if (path.ToLower().IndexOf(keyword1.ToLower()) >= 0 &&
                        path.ToLower().IndexOf(keyword2.ToLower()) >= 0) {
                        return path;
                    }
                }
            }
            catch { }
            return null;
        }
        public static string FindVideoHelp(string keyword1, string keyword2) {
            WolfPaths wolfpaths = new WolfPaths();

            string path = FindVideoHelp(keyword1, keyword2, wolfpaths.VideoHelpFolder);
            if (path != null) {
                return path;
            }

            // Falls back to the "PrineRex Videos" subfolder only when the main video folder has no
            // match.
            path = FindVideoHelp(keyword1, keyword2, wolfpaths.VideoHelpFolder + "PrineRex Videos\\");
            return path;
        }

    }
}
