using System;
using System.Windows.Forms;

namespace CSAudioModulePC
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The location name arrives unquoted, so a path with spaces comes in several parts.
            string locname = String.Join(" ", args);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormPC(locname));
        }
    }
}
