using System;
using System.Windows.Forms;

namespace WolfSenseBLEServer
{
	internal static class Program
	{
		/// <summary>
		///  The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Form1's constructor starts the manager and the pipe before the message loop runs.
			Application.Run(new Form1());
		}
	}
}
