using System;
using System.Linq;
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
            // Arguments are joined and lowercased, so "/VIDEO" and "/video" match alike and the
            // camera parameter reaches the form lowercased.
            string str = String.Join(" ", args);
            str = str.ToLower();

            bool defaultvideo = false;
            
            if (str.Contains("/video"))
            {
                defaultvideo = true;
            }
            
            // Whatever is left after removing both mode switches is the camera selection; with no
            // other arguments it is an empty string.
            string cameraParm = str.Replace("/video", "").Replace("/photo", "").Trim();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new com.PrineRex.WolfCameraPC.CameraForm(cameraParm, defaultvideo));

        }
    }
}
