// Stand-in for the maker's video player (modules\player\wolfplayerpc.exe), which the main
// program starts with a video note's path as its command line to play it. It hands the video to
// this machine's opener (xdg-open, Debian's xdg-utils), which plays it in the desktop's player,
// and ends. The path comes as the Windows program gets it: its words are joined again, and its
// backslashes are this machine's separators.
// Usage: wolfplayerpc.exe <video path>
using System;
using System.Diagnostics;
using System.IO;

namespace WolfPlayerPC
{
	public static class Player
	{
		public static int Main(string[] args)
		{
			string video = string.Join(" ", args).Trim().Trim('"').Replace('\\', Path.DirectorySeparatorChar);
			if (video.Length == 0 || !File.Exists(video))
			{
				Console.Error.WriteLine("wolfplayerpc: no video file: " + video);
				return 1;
			}
			Process.Start(new ProcessStartInfo("xdg-open", "\"" + video + "\"") { UseShellExecute = false });
			return 0;
		}
	}
}
