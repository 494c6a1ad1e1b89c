/*
 * Starts the main window and, by default, lets only one copy run. A named mutex marks the running
 * copy. A second launch that cannot acquire the mutex looks up the first copy's window by title,
 * restores it and brings it forward, then exits. A registry flag under the UI key can switch this
 * rule off, and then the form runs with no mutex at all. Any exception that escapes startup is
 * shown in a message box with its stack trace.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

using System.Security;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSense
{
    static class Program
    {
	    /// <summary>
	    /// ShowWindow command that restores a minimized or maximized window to its normal size and
	    /// position.
	    /// </summary>
	    private const int SW_RESTORE = 9;

	    [DllImport("User32.dll")]
	    private static extern int SetForegroundWindow(IntPtr hwnd);

	    [DllImport("User32.dll")]
	    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

	    [DllImport("User32.dll")]
	    private static extern IntPtr FindWindow(String lpClassName, String lpWindowName);


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                WolfRegistry wr = new WolfRegistry("UI");
                bool allow = wr.GetRegistryBool("MultiRun", false);
                if (allow)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new WolfSenseForm());
                }
                else
                {                
			    
                    Mutex mutex = new Mutex(false, "WolfSense2009-x5516615");
                    // Waits at most 100 ms; only the copy that acquires the mutex runs the form,
                    // and it holds the mutex until Run returns.
                    if (mutex.WaitOne(100, false))
                    {
                	    Application.EnableVisualStyles();
                	    Application.SetCompatibleTextRenderingDefault(false);
                	    Application.Run(new WolfSenseForm());
		                mutex.ReleaseMutex();
                    }
                    else
                    {
                	    try
                	    {
				            WolfApplicationInfo afile = new WolfApplicationInfo();
                		    // Looks up the running copy's window by title; if none matches,
                		    // nothing is restored and this launch simply ends.
                		    IntPtr windowHandle = FindWindow(null, afile.AppName);
                		    if (windowHandle != IntPtr.Zero)
                		    {
                			    ShowWindow(windowHandle, SW_RESTORE);
                			    SetForegroundWindow(windowHandle);
                		    }
                        	    return;
                	    }
                	    catch
                	    {
                	    }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " " + ex.StackTrace);
            }

        }
    }
}
