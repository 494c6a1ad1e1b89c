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
		/// Hands a file or an address to the system's opener, as a shell start does. Mono (6.8) on
		/// Linux finds xdg-open for a shell start but never runs it, so there xdg-open is started
		/// here, with the file's path in this system's form.
		/// </summary>
		public static Process ShellOpen(string target)
		{
			if (Environment.OSVersion.Platform != PlatformID.Unix)
			{
				return Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
			}
			return Process.Start(new ProcessStartInfo("xdg-open", "\"" + target.Replace('\\', System.IO.Path.DirectorySeparatorChar) + "\"") { UseShellExecute = false });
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
