using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace com.PrineRex.WolfCameraPC
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Arguments are joined and the switches matched in any case, so "/VIDEO" and "/video"
            // match alike; the location path keeps its case (file names are case-sensitive off
            // Windows).
            string str = String.Join(" ", args);

            bool defaultvideo = false;
            
            if (str.ToLower().Contains("/video"))
            {
                defaultvideo = true;
            }
            
            // Whatever is left after removing both mode switches is the location path; with no
            // other arguments it is an empty string.
            string locname = Regex.Replace(str, "/video|/photo", "", RegexOptions.IgnoreCase).Trim();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new com.PrineRex.WolfCameraPC.CameraForm(locname, defaultvideo));

        }
    }
}
