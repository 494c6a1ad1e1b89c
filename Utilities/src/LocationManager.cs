using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Sites and locations on disk, under the root site folder (MemoryManager.TheRootSiteFolder):
	/// a site is a folder, a location is a .loc file in it, and a location's notes are the
	/// files beside it named from it ("name.*", "name_*", "name *"). Every change to a location
	/// takes its notes along.
	/// </summary>
	public class LocationManager
	{
		/// <summary>Why the master tree is rebuilt: a normal change, or a log that started or stopped.</summary>
		public enum RebuildMasterLocationTreeType
		{
			Standard,
			Logging
		}

		/// <summary>A location file found, with the time it was last written.</summary>
		public class LocationFileInfo
		{
			public string path;
			public DateTime date;

			public LocationFileInfo(string path, DateTime date)
			{
				this.path = path;
				this.date = date;
			}
		}

		private static LocationNode _mastertree = null;
		private static readonly object _treelock = new object();

		#region Related files

		/// <summary>
		/// The location file and its notes. Files that belong to another location whose name
		/// starts with this one's ("Room_1.loc" beside "Room.loc") are left out.
		/// </summary>
		public static string[] GetRelatedFiles(string locpath)
		{
			string dir = Path.GetDirectoryName(locpath);
			string name = Path.GetFileNameWithoutExtension(locpath);
			if (dir == null || !Directory.Exists(dir))
			{
				return new string[0];
			}
			List<string> others = new List<string>();
			foreach (string loc in Directory.GetFiles(dir, "*.loc"))
			{
				string other = Path.GetFileNameWithoutExtension(loc);
				if (other.Length > name.Length && other.StartsWith(name, StringComparison.OrdinalIgnoreCase))
				{
					others.Add(other);
				}
			}
			List<string> files = new List<string>();
			foreach (string f in DirectoryRelated.GetAllFilesRelatedToLocation(dir, name))
			{
				if (!BelongsTo(others, Path.GetFileName(f)))
				{
					files.Add(f);
				}
			}
			return files.ToArray();
		}

		private static bool BelongsTo(List<string> locations, string filename)
		{
			foreach (string loc in locations)
			{
				if (filename.Length > loc.Length && filename.StartsWith(loc, StringComparison.OrdinalIgnoreCase)
					&& "._ ".IndexOf(filename[loc.Length]) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Create

		/// <summary>Creates a site folder; true when it exists afterwards.</summary>
		public static bool CreateSite(string path)
		{
			try
			{
				Directory.CreateDirectory(path);
				ForceMasterLocationTreeRebuild();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Creates a location with no data (a file of zero bytes) and its site folder; an
		/// existing location is kept as it is.
		/// </summary>
		public static bool CreateEmptyLocation(string path)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				if (!File.Exists(path))
				{
					File.WriteAllBytes(path, new byte[0]);
				}
				ForceMasterLocationTreeRebuild();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The "Outdoor Air" location in the folder of the location given (or of the file named
		/// in a site), created empty when it is not there yet.
		/// </summary>
		public static bool CreateOutdoorAirFile(string locpath, out string outdoorfile)
		{
			outdoorfile = DirectoryRelated.GetPath(locpath) + "Outdoor Air.loc";
			return CreateEmptyLocation(outdoorfile);
		}

		#endregion

		#region Change

		/// <summary>
		/// Renames a location and its notes to newname in the same site. Returns the new
		/// location path, or null when that name is taken or the rename fails.
		/// </summary>
		public static string RenameLocation(string locpath, string newname)
		{
			try
			{
				string dir = Path.GetDirectoryName(locpath);
				string oldname = Path.GetFileNameWithoutExtension(locpath);
				string newpath = DirectoryRelated.GetPath(locpath) + newname + ".loc";
				if (File.Exists(newpath) || !File.Exists(locpath))
				{
					return null;
				}
				foreach (string f in GetRelatedFiles(locpath))
				{
					File.Move(f, Path.Combine(dir, newname + Path.GetFileName(f).Substring(oldname.Length)));
				}
				ForceMasterLocationTreeRebuild();
				return newpath;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Copies a location and its notes from under root to the same site folders under
		/// target; outputfolder is the folder they went to.
		/// </summary>
		public static void CopyLocation(string locpath, string root, string target, out string outputfolder)
		{
			string dir = Path.GetDirectoryName(locpath);
			string full = Path.GetFullPath(dir);
			string fullroot = Path.GetFullPath(root).TrimEnd('/', '\\');
			string relative = full.StartsWith(fullroot, StringComparison.OrdinalIgnoreCase) ? full.Substring(fullroot.Length).TrimStart('/', '\\') : Path.GetFileName(full);
			outputfolder = Path.Combine(target, relative);
			if (!outputfolder.EndsWith("\\") && !outputfolder.EndsWith("/"))
			{
				outputfolder += "\\";
			}
			Directory.CreateDirectory(outputfolder);
			foreach (string f in GetRelatedFiles(locpath))
			{
				File.Copy(f, outputfolder + Path.GetFileName(f), true);
			}
		}

		/// <summary>Empties a location of its data; its notes stay.</summary>
		public static void CleanLocation(string locpath)
		{
			try
			{
				File.WriteAllBytes(locpath, new byte[0]);
				ForceMasterLocationTreeRebuild();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Empties a location so a new log can take its place, and deletes its notes when asked.
		/// False when it can not be done.
		/// </summary>
		public static bool OverwriteLocation(string locpath, bool deletenotes)
		{
			try
			{
				if (deletenotes)
				{
					foreach (string f in GetRelatedFiles(locpath))
					{
						DeleteFile(f);
					}
				}
				File.WriteAllBytes(locpath, new byte[0]);
				ForceMasterLocationTreeRebuild();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>Deletes a location and its notes.</summary>
		public static void KillLocation(string locpath)
		{
			foreach (string f in GetRelatedFiles(locpath))
			{
				try
				{
					DeleteFile(f);
				}
				catch
				{
				}
			}
			ForceMasterLocationTreeRebuild();
		}

		private static void DeleteFile(string f)
		{
			File.SetAttributes(f, FileAttributes.Normal);
			File.Delete(f);
		}

		#endregion

		#region Find

		/// <summary>Adds every location in folder and the folders below it.</summary>
		public static void FindLocations(DirectoryInfo folder, ref ArrayList found)
		{
			foreach (FileInfo fi in folder.GetFiles("*.loc"))
			{
				if (Path.GetFileNameWithoutExtension(fi.Name) != Notes.SiteNoteName)
				{
					found.Add(new LocationFileInfo(fi.FullName, fi.LastWriteTime));
				}
			}
			foreach (DirectoryInfo sub in folder.GetDirectories())
			{
				FindLocations(sub, ref found);
			}
		}

		/// <summary>Every location under the root site folder.</summary>
		public static ArrayList GetAllLocationFiles()
		{
			ArrayList found = new ArrayList();
			DirectoryInfo root = new DirectoryInfo(MemoryManager.TheRootSiteFolder);
			if (root.Exists)
			{
				FindLocations(root, ref found);
			}
			return found;
		}

		/// <summary>
		/// The tree of sites and locations under the root site folder. It is built once and
		/// kept until ForceMasterLocationTreeRebuild.
		/// </summary>
		public static LocationNode GetMasterLocationTree()
		{
			lock (_treelock)
			{
				if (_mastertree == null)
				{
					string root = MemoryManager.TheRootSiteFolder;
					_mastertree = new LocationNode(root, Path.GetFileName(root.TrimEnd('/', '\\')), LocationNode.NodeType.Site);
					if (Directory.Exists(root))
					{
						Fill(_mastertree);
					}
				}
				return _mastertree;
			}
		}

		private static void Fill(LocationNode site)
		{
			string folder = site.Path;
			if (!folder.EndsWith("\\") && !folder.EndsWith("/"))
			{
				folder += "\\";
			}
			List<string> dirs = new List<string>(Directory.GetDirectories(folder));
			dirs.Sort(StringComparer.OrdinalIgnoreCase);
			foreach (string d in dirs)
			{
				string name = Path.GetFileName(d);
				LocationNode sub = new LocationNode(folder + name, name, LocationNode.NodeType.Site);
				Fill(sub);
				site.GetSubSites().Add(sub);
			}
			List<string> files = new List<string>(Directory.GetFiles(folder, "*.loc"));
			files.Sort(StringComparer.OrdinalIgnoreCase);
			foreach (string f in files)
			{
				string name = Path.GetFileNameWithoutExtension(f);
				if (name == Notes.SiteNoteName)
				{
					continue;
				}
				LocationNode.NodeType type = new FileInfo(f).Length == 0 ? LocationNode.NodeType.Empty : LocationNode.NodeType.Location;
				site.GetSubLocations().Add(new LocationNode(folder + name + ".loc", name, type));
			}
		}

		/// <summary>The next GetMasterLocationTree reads the disk again.</summary>
		public static void ForceMasterLocationTreeRebuild()
		{
			lock (_treelock)
			{
				_mastertree = null;
			}
		}

		public static void ForceMasterLocationTreeRebuild(RebuildMasterLocationTreeType type)
		{
			ForceMasterLocationTreeRebuild();
		}

		/// <summary>
		/// The master tree as XML: &lt;sites&gt; holding &lt;site name path&gt; elements, each with
		/// its sub-sites and &lt;location name path empty&gt; elements, paths relative to the root.
		/// </summary>
		public static string GetAllSitesAndLocationsAsXML()
		{
			ForceMasterLocationTreeRebuild();
			LocationNode root = GetMasterLocationTree();
			XmlDocument doc = new XmlDocument();
			XmlElement top = doc.CreateElement("sites");
			doc.AppendChild(top);
			AddXml(doc, top, root, root.Path);
			return doc.OuterXml;
		}

		private static void AddXml(XmlDocument doc, XmlElement parent, LocationNode site, string root)
		{
			foreach (LocationNode sub in site.GetSubSites())
			{
				XmlElement e = doc.CreateElement("site");
				e.SetAttribute("name", sub.Shortname);
				e.SetAttribute("path", sub.Path.Substring(root.Length));
				parent.AppendChild(e);
				AddXml(doc, e, sub, root);
			}
			foreach (LocationNode loc in site.GetSubLocations())
			{
				XmlElement e = doc.CreateElement("location");
				e.SetAttribute("name", loc.Shortname);
				e.SetAttribute("path", loc.Path.Substring(root.Length));
				e.SetAttribute("empty", (loc.Type == LocationNode.NodeType.Empty) ? "true" : "false");
				parent.AppendChild(e);
			}
		}

		#endregion
	}
}
