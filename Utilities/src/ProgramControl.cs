using System;
using System.Diagnostics;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Finds and stops other programs.
	/// </summary>
	public class ProgramControl
	{
		/// <summary>
		/// True when a program shows a main window of that title.
		/// </summary>
		public static bool CanFindWindow(string title)
		{
			foreach (Process p in Process.GetProcesses())
			{
				try
				{
					if (p.MainWindowTitle == title)
					{
						return true;
					}
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Ends the process; nothing happens when it has already ended.
		/// </summary>
		public static void KillProcessByID(int id)
		{
			try
			{
				Process.GetProcessById(id).Kill();
			}
			catch
			{
			}
		}
	}
}
