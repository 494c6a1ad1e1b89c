using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Finds and stops other programs.
	/// </summary>
	public class ProgramControl
	{
		[DllImport("User32.dll")]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		/// <summary>
		/// True when a top-level window of that title is open, found as user32's FindWindow finds it.
		/// </summary>
		public static bool CanFindWindow(string title)
		{
			return FindWindow(null, title) != IntPtr.Zero;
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
