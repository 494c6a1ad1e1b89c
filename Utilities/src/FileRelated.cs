using System;
using System.Collections;
using System.IO;
using System.Text;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// File helpers.
	/// </summary>
	public class FileRelated
	{
		/// <summary>
		/// Writes text to a file, appending to it or replacing it. Returns false when the file can
		/// not be written.
		/// </summary>
		public static bool WriteTextFile(string filename, string text, bool append)
		{
			try
			{
				using (StreamWriter sw = new StreamWriter(filename, append))
				{
					sw.Write(text);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Writes text in the given encoding, appending to the file or replacing it.
		/// </summary>
		public static bool WriteTextFile(string filename, string text, bool append, Encoding encoding)
		{
			try
			{
				using (StreamWriter sw = new StreamWriter(filename, append, encoding))
				{
					sw.Write(text);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the lines, each ended with a line break.
		/// </summary>
		public static bool WriteTextFile(string filename, string[] lines, bool append)
		{
			return WriteTextFile(filename, string.Join("\r\n", lines) + "\r\n", append);
		}

		/// <summary>
		/// The whole text of a file; null when it can not be read.
		/// </summary>
		public static string ReadTextFromFile(string filename)
		{
			try
			{
				return File.ReadAllText(filename);
			}
			catch
			{
				return null;
			}
		}

		public static string ReadTextFromFile(string filename, Encoding encoding)
		{
			try
			{
				return File.ReadAllText(filename, encoding);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// The lines of a text file; null when it can not be read.
		/// </summary>
		public static string[] ReadTextFile(string filename)
		{
			try
			{
				return File.ReadAllLines(filename);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// The bytes of a file, read while others may write it when shared is set; null when it
		/// can not be read.
		/// </summary>
		public static byte[] ReadBinaryFile(string filename, bool shared)
		{
			try
			{
				using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, shared ? FileShare.ReadWrite : FileShare.Read))
				{
					byte[] buf = new byte[fs.Length];
					int read = 0;
					while (read < buf.Length)
					{
						read += fs.Read(buf, read, buf.Length - read);
					}
					return buf;
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Creates the file empty, replacing one that is there.
		/// </summary>
		public static void CreateEmptyFile(string filename)
		{
			File.Create(filename).Close();
		}

		/// <summary>
		/// True when the file holds nothing or is not there.
		/// </summary>
		public static bool IsEmptyFile(string filename)
		{
			try
			{
				return new FileInfo(filename).Length == 0;
			}
			catch
			{
				return true;
			}
		}

		/// <summary>
		/// The characters a file name can not hold (a folder name may hold '\' when folderok).
		/// </summary>
		private static string BadChars(bool folderok)
		{
			return folderok ? "/:*?\"<>|" : "\\/:*?\"<>|";
		}

		/// <summary>
		/// The characters a name can not hold, spaced for a message.
		/// </summary>
		public static string GetBadCharsForDisplay(bool folderok)
		{
			return string.Join(" ", Array.ConvertAll(BadChars(folderok).ToCharArray(), c => c.ToString()));
		}

		/// <summary>
		/// True when the name can be a file name: not empty and none of the bad characters.
		/// </summary>
		public static bool IsSafeName(string name)
		{
			return name != null && name.Trim().Length > 0 && name.IndexOfAny(BadChars(false).ToCharArray()) < 0;
		}

		/// <summary>
		/// As IsSafeName, but the name may name folders below each other with '\'.
		/// </summary>
		public static bool IsSafeNameFolderOK(string name)
		{
			return name != null && name.Trim().Length > 0 && name.IndexOfAny(BadChars(true).ToCharArray()) < 0;
		}

		/// <summary>
		/// The name with each bad character replaced by '_'.
		/// </summary>
		public static string MakeSafeName(string name)
		{
			foreach (char c in BadChars(false))
			{
				name = name.Replace(c, '_');
			}
			return name;
		}

		/// <summary>
		/// Adds to found (FileInfo) every file of that name in the folder and the folders below.
		/// </summary>
		public static void FindAll(string folder, string filename, ref ArrayList found)
		{
			try
			{
				foreach (FileInfo fi in new DirectoryInfo(folder).GetFiles(filename, SearchOption.AllDirectories))
				{
					found.Add(fi);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Removes the folder with everything in it. False when something could not be removed.
		/// </summary>
		public static bool DestroyAll(string folder)
		{
			try
			{
				Directory.Delete(folder, true);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Removes everything in the folder, and the folder itself when removefolder is set.
		/// </summary>
		public static void DestroyAll(string folder, bool removefolder)
		{
			DestroyAll(folder, "*", removefolder, null);
		}

		/// <summary>
		/// Removes the files matching pattern in the folder and the folders below, and the folders
		/// left empty, but nothing in the folder except (the example data); the folder itself too
		/// when removefolder is set.
		/// </summary>
		public static void DestroyAll(string folder, string pattern, bool removefolder, string except)
		{
			if (!Directory.Exists(folder))
			{
				return;
			}
			string keep = except == null ? null : Path.GetFullPath(except).TrimEnd('\\', '/');
			foreach (string sub in Directory.GetDirectories(folder))
			{
				if (keep == null || string.Compare(Path.GetFullPath(sub).TrimEnd('\\', '/'), keep, StringComparison.OrdinalIgnoreCase) != 0)
				{
					DestroyAll(sub, pattern, true, except);
				}
			}
			foreach (string f in Directory.GetFiles(folder, pattern))
			{
				File.SetAttributes(f, FileAttributes.Normal);
				File.Delete(f);
			}
			if (removefolder && Directory.GetFileSystemEntries(folder).Length == 0)
			{
				Directory.Delete(folder);
			}
		}
	}
}
