using System;
using System.Collections;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Folder and path helpers. Paths may use either separator ('\' or '/'); a folder path ends
	/// with one.
	/// </summary>
	public class DirectoryRelated
	{
		private static readonly char[] Separators = new char[] { '\\', '/' };

		/// <summary>
		/// Creates the folder and the folders above it. True when it exists afterwards.
		/// </summary>
		public static bool CreateDirectory(string path)
		{
			try
			{
				Directory.CreateDirectory(path);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The folder part of a file path, with its separator: "C:\a\Site1\Loc.loc" gives "C:\a\Site1\".
		/// </summary>
		public static string GetPath(string filepath)
		{
			return filepath.Substring(0, filepath.LastIndexOfAny(Separators) + 1);
		}

		/// <summary>
		/// The file name without its folder.
		/// </summary>
		public static string RemovePath(string filepath)
		{
			return filepath.Substring(filepath.LastIndexOfAny(Separators) + 1);
		}

		/// <summary>
		/// The last name of a path, whether it ends in a separator or not: "C:\a\Site1\" gives "Site1".
		/// </summary>
		public static string GetLastPath(string path)
		{
			return RemovePath(path.TrimEnd(Separators));
		}

		/// <summary>
		/// The folder above the last name of a path, without a closing separator.
		/// </summary>
		public static string GetParentPath(string path)
		{
			return GetPath(path.TrimEnd(Separators)).TrimEnd(Separators);
		}

		/// <summary>
		/// The path without the extension of its file name.
		/// </summary>
		public static string RemoveExt(string filepath)
		{
			int dot = filepath.LastIndexOf('.');
			if (dot <= filepath.LastIndexOfAny(Separators))
			{
				return filepath;
			}
			return filepath.Substring(0, dot);
		}

		/// <summary>
		/// The extension of the file name, without its dot ("" when there is none).
		/// </summary>
		public static string GetExt(string filepath)
		{
			string name = RemovePath(filepath);
			int dot = name.LastIndexOf('.');
			return dot < 0 ? "" : name.Substring(dot + 1);
		}

		/// <summary>
		/// The name of a location from its file path: the file name without folder or extension.
		/// </summary>
		public static string GetLocationName(string filepath)
		{
			return RemoveExt(RemovePath(filepath));
		}

		/// <summary>
		/// The path relative to root, when it lies under root; else the path as it is.
		/// </summary>
		public static string SubtractPath(string path, string root)
		{
			if (path.StartsWith(root, StringComparison.OrdinalIgnoreCase))
			{
				return path.Substring(root.Length);
			}
			return path;
		}

		/// <summary>
		/// A location's files in its folder: the location itself and its notes, photos and
		/// reports, named "&lt;location&gt;.*", "&lt;location&gt;_*" or "&lt;location&gt; *".
		/// </summary>
		public static string[] GetAllFilesRelatedToLocation(string path, string locname)
		{
			ArrayList files = new ArrayList();
			foreach (string pattern in new string[] { locname + ".*", locname + "_*", locname + " *" })
			{
				foreach (string f in Directory.GetFiles(path, pattern))
				{
					if (!files.Contains(f))
					{
						files.Add(f);
					}
				}
			}
			return StringRelated.ArrayListToStringArray(files);
		}

		/// <summary>
		/// A folder of that name in the temporary folder, created, and emptied when clean is set.
		/// </summary>
		public static string GetTempFolder(bool clean, string name)
		{
			return MakeFolder(Path.GetTempPath(), clean, name);
		}

		/// <summary>
		/// A folder of that name in the program's application data, created, and emptied when
		/// clean is set.
		/// </summary>
		public static string GetAppFolder(bool clean, string name)
		{
			return MakeFolder(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\PrineRex\\", clean, name);
		}

		private static string MakeFolder(string root, bool clean, string name)
		{
			if (!root.EndsWith("\\") && !root.EndsWith("/"))
			{
				root += "\\";
			}
			string folder = root + name + Path.DirectorySeparatorChar;
			if (clean)
			{
				FileRelated.DestroyAll(folder, false);
			}
			CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// A file path in the temporary folder.
		/// </summary>
		public static string MakeTempFile(string name)
		{
			return GetTempFolder(false, "") + name;
		}

		/// <summary>
		/// A file path in a temporary folder of that name; replace removes a file already there.
		/// </summary>
		public static string MakeTempFile(string name, string folder, bool replace)
		{
			string path = GetTempFolder(false, folder) + name;
			if (replace && File.Exists(path))
			{
				File.Delete(path);
			}
			return path;
		}

		/// <summary>
		/// As above; a null name gets a new unique name with the extension ext (".jpg").
		/// </summary>
		public static string MakeTempFile(string name, string ext, string folder, bool replace)
		{
			if (name == null)
			{
				name = Guid.NewGuid().ToString("N") + ext;
			}
			return MakeTempFile(name, folder, replace);
		}

		/// <summary>
		/// The roots of the removable drives (cards, sticks); with readyonly, only those that
		/// hold a medium. A folder set as "removablemedia" in the registry section "Hardware"
		/// comes first, as a drive where the system lists none (Mono lists no card or stick).
		/// </summary>
		public static string[] GetRemovableMedia(bool readyonly)
		{
			ArrayList roots = new ArrayList();
			string media = (string)new WolfRegistry("Hardware").GetRegistryItem("removablemedia", "");
			if (media.Length > 0 && (!readyonly || Directory.Exists(media)))
			{
				roots.Add(media);
			}
			foreach (DriveInfo d in DriveInfo.GetDrives())
			{
				try
				{
					if (d.DriveType == DriveType.Removable && (!readyonly || d.IsReady))
					{
						roots.Add(d.Name);
					}
				}
				catch
				{
				}
			}
			return StringRelated.ArrayListToStringArray(roots);
		}
	}
}
