using System;
using System.Windows.Forms;
using com.PrineRex;
using com.PrineRex.Utilities;

namespace com.PrineRex.VELMELIX
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // Under Mono a web service call made on the UI thread can wait forever for its reply
            // when the Windows Forms synchronization context is installed.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Application.Run(new Form1());

        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // This handler only logs the crash to a fixed file; the process still terminates.
            string msg = "Terminating VELMELIX at " + StringRelated.FormatDateTime(DateTime.Now) + " EXCEPTION " + e.ExceptionObject;
            FileRelated.WriteTextFile(@"\Storage Card\WolfSenseLogs\UNHANDLED.txt", msg, true);
        }
    }
}
