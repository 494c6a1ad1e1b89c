using System;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The program's folders, each ending with a separator. Three roots: the install folder
	/// (ApplicationFolder, where WolfSense.exe and its files are), the settings folder (under the
	/// user's application data) and the documents folder (MyDocsFolder, where the logs go).
	/// The roots the programs share are kept in the registry section "Application".
	/// </summary>
	public class WolfPaths
	{
		private WolfRegistry _registry = new WolfRegistry("Application");

		/// <summary>
		/// The install folder. Until it is set, the folder this library was loaded from.
		/// </summary>
		public string ApplicationFolder
		{
			get
			{
				string path = (string)_registry.GetRegistryItem("ApplicationPath", "");
				if (path.Length == 0)
				{
					path = Path.GetDirectoryName(typeof(WolfPaths).Assembly.Location);
				}
				return WithSeparator(path);
			}
			set { _registry.WriteRegistryItem("ApplicationPath", WithSeparator(value)); }
		}

		/// <summary>
		/// Looks for the program beside this library (the name's case does not matter). When it
		/// is there, that folder becomes the ApplicationFolder.
		/// </summary>
		public bool FindApplication(string exename)
		{
			try
			{
				string folder = Path.GetDirectoryName(typeof(WolfPaths).Assembly.Location);
				foreach (string f in Directory.GetFiles(folder))
				{
					if (string.Compare(Path.GetFileName(f), exename, StringComparison.OrdinalIgnoreCase) == 0)
					{
						ApplicationFolder = folder;
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		public string SettingsFolder
		{
			get { return WithSeparator(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)) + "PrineRex\\WolfSense\\Settings\\"; }
		}

		public string MyDocsFolder
		{
			get
			{
				string path = (string)_registry.GetRegistryItem("MyDocs", "");
				if (path.Length == 0)
				{
					path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
				return WithSeparator(path);
			}
			set { _registry.WriteRegistryItem("MyDocs", WithSeparator(value)); }
		}

		/// <summary>
		/// Where the sync program takes the files to send (read back as "VELMELIXSync").
		/// </summary>
		public string VELMELIXSyncFolder
		{
			set { _registry.WriteRegistryItem("VELMELIXSync", WithSeparator(value)); }
		}

		/// <summary>
		/// Where the sync program takes its commands (read back as "VELMELIXCommand").
		/// </summary>
		public string VELMELIXCommandFolder
		{
			set { _registry.WriteRegistryItem("VELMELIXCommand", WithSeparator(value)); }
		}

		public string ApplicationFilesFolder
		{
			get { return ApplicationFolder + "Application Files\\"; }
		}

		public string HelpFolder
		{
			get { return ApplicationFolder + "Help\\"; }
		}

		public string VideoHelpFolder
		{
			get { return ApplicationFolder + "Help\\Videos\\"; }
		}

		public string ExperimentDefinitionFolder
		{
			get { return ApplicationFolder + "Experiments\\"; }
		}

		public string WolfFlowFolder
		{
			// This system's separator: the programs listed from the folder and the one chosen
			// (WorkFlowManager.MakeFullPath) then read alike.
			get { return ApplicationFolder + "WolfFlow" + Path.DirectorySeparatorChar; }
		}

		public string ThemeFolder
		{
			get { return SettingsFolder + "Themes\\"; }
		}

		public string DefaultRegistryBackupFile
		{
			get { return SettingsFolder + "registry.xml"; }
		}

		/// <summary>
		/// The folder of the always-on log's safe copy.
		/// </summary>
		public string WolfSafeFolder()
		{
			return SettingsFolder + "WolfSafe\\";
		}

		/// <summary>
		/// The example data, a site folder in the root of the logged data; without a trailing
		/// separator, in the form Directory.GetDirectories gives it.
		/// </summary>
		public string ExampleDataFolder
		{
			get { return MemoryManager.TheRootSiteFolder + "Example Data"; }
		}

		public string LogFolderRoot
		{
			get { return MyDocsFolder + "WolfSenseLogs\\"; }
		}

		/// <summary>
		/// The log files, all sent with a support request.
		/// </summary>
		public string ErrorLogFolder
		{
			get { return LogFolderRoot; }
		}

		public string ErrorLoggerFile
		{
			get { return MakeErrorLoggerFile("WolfSenseLog.txt"); }
		}

		/// <summary>
		/// The path of a log file in ErrorLogFolder, creating the folder.
		/// </summary>
		public string MakeErrorLoggerFile(string name)
		{
			DirectoryRelated.CreateDirectory(ErrorLogFolder);
			return ErrorLogFolder + name;
		}

		private static string WithSeparator(string path)
		{
			if (path.EndsWith("\\") || path.EndsWith("/"))
			{
				return path;
			}
			return path + "\\";
		}
	}
}
