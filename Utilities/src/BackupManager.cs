using System;
using System.Collections;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Backs up the most recent locations, with their notes, to a backup folder (a card or a
	/// second drive), in the same site folders as under the root site folder. The folder and
	/// whether backup is on are kept under the registry section "Backup" ("path", "enabled");
	/// with no path set, the first removable drive (as Export Data offers) is the folder.
	/// </summary>
	public class BackupManager
	{
		private WolfSettings _settings;
		private WolfErrorLog _errorlog;
		private WolfRegistry _registry = new WolfRegistry("Backup");
		private long _memorymb = -1;

		public BackupManager(WolfSettings settings, WolfErrorLog errorlog)
		{
			_settings = settings;
			_errorlog = errorlog;
		}

		/// <summary>The backup folder; when none is set, the first removable drive; empty when there is neither.</summary>
		public string BackupPath
		{
			get
			{
				string[] removable = DirectoryRelated.GetRemovableMedia(true);
				return (string)_registry.GetRegistryItem("path", removable.Length > 0 ? removable[0] : "");
			}
		}

		/// <summary>A backup folder is set and the drive it is on is there.</summary>
		public bool BackupPathValid
		{
			get
			{
				string p = BackupPath;
				if (p.Length == 0)
				{
					return false;
				}
				string root = Path.GetPathRoot(Path.GetFullPath(p));
				return root != null && Directory.Exists(root);
			}
		}

		public bool BackupEnabled
		{
			get { return _registry.GetRegistryBool("enabled", false); }
			set { _registry.WriteRegistryItem("enabled", value); }
		}

		public bool OkToBackup
		{
			get { return BackupEnabled && BackupPathValid; }
		}

		/// <summary>The free space on the backup device, in MB, as the caller measured it; -1 when not known.</summary>
		public long MemoryMBOnBackupDevice
		{
			get { return _memorymb; }
			set { _memorymb = value; }
		}

		/// <summary>
		/// Copies the location written n-th most recently (0 the newest) and its notes to the
		/// backup folder. False when there is no such location or the copy fails.
		/// </summary>
		public bool BackupMostRecentFile(int n)
		{
			try
			{
				if (!OkToBackup)
				{
					return false;
				}
				ArrayList files = LocationManager.GetAllLocationFiles();
				files.Sort(new NewestFirst());
				if (n < 0 || n >= files.Count)
				{
					return false;
				}
				string output;
				LocationManager.CopyLocation(((LocationManager.LocationFileInfo)files[n]).path, MemoryManager.TheRootSiteFolder, BackupPath, out output);
				return true;
			}
			catch (Exception ex)
			{
				if (_errorlog != null)
				{
					_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, "Backup failed.", ex);
				}
				return false;
			}
		}

		private class NewestFirst : IComparer
		{
			public int Compare(object a, object b)
			{
				return ((LocationManager.LocationFileInfo)b).date.CompareTo(((LocationManager.LocationFileInfo)a).date);
			}
		}
	}
}
