using System;
using System.Collections;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Where the logged data (the root site folder) is kept: in the documents folder or on a
	/// removable card. The choice is kept in the registry section "Application".
	/// </summary>
	public class MemoryManager
	{
		public enum MemoryTestResults
		{
			OK,
			BigFootError, // the root site folder can not be written
			RelocationError // the root site folder was gone, the default one is used again
		}

		private WolfSettings _settings;

		public MemoryManager(WolfSettings settings)
		{
			_settings = settings;
		}

		private static string DefaultRoot
		{
			get { return new WolfPaths().MyDocsFolder + "WolfSense\\"; }
		}

		/// <summary>
		/// The root site folder, ending with a separator.
		/// </summary>
		public static string TheRootSiteFolder
		{
			get { return (string)new WolfRegistry("Application").GetRegistryItem("RootSiteFolder", DefaultRoot); }
		}

		public string RootSiteFolder
		{
			get { return TheRootSiteFolder; }
			set { new WolfRegistry("Application").WriteRegistryItem("RootSiteFolder", value); }
		}

		/// <summary>
		/// Moves the logged data's root to the new folder (taking effect at the next start).
		/// </summary>
		public void ChangeMemoryLocation(string newroot)
		{
			DirectoryRelated.CreateDirectory(newroot);
			RootSiteFolder = newroot;
			_settings.LoggerSettings.RootSitePath = newroot;
		}

		/// <summary>
		/// Checks the root site folder: when it is gone the default root is used again
		/// (RelocationError); when it can not be written, BigFootError.
		/// </summary>
		public MemoryTestResults MemoryTest()
		{
			MemoryTestResults result = MemoryTestResults.OK;
			string root = RootSiteFolder;
			if (!Directory.Exists(root))
			{
				root = DefaultRoot;
				DirectoryRelated.CreateDirectory(root);
				RootSiteFolder = root;
				_settings.LoggerSettings.RootSitePath = root;
				result = MemoryTestResults.RelocationError;
			}
			string probe = root + "memtest.tmp";
			if (!FileRelated.WriteTextFile(probe, "WolfSense", false))
			{
				return MemoryTestResults.BigFootError;
			}
			File.Delete(probe);
			return result;
		}

		/// <summary>
		/// The places logged data can go: the documents folder, then each removable card.
		/// </summary>
		public string[] WhatsAvailable()
		{
			ArrayList places = new ArrayList();
			places.Add(new WolfPaths().MyDocsFolder);
			places.AddRange(DirectoryRelated.GetRemovableMedia(true));
			return StringRelated.ArrayListToStringArray(places);
		}
	}
}
