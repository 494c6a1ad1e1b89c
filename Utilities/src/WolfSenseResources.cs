using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Text and pictures of the resources assembly (com.PrineRex.WolfSenseResources). The assembly
	/// declares the namespace com.PrineRex.WolfSenseResources, which hides this class from any code
	/// that references it, so it is loaded by name at run time: from the program's folder, else
	/// from the folder of this library. A name that is not there (or a missing assembly) gives the
	/// caller's default for text and null for a picture.
	/// </summary>
	public class WolfSenseResources
	{
		/// <summary>
		/// The names callers give a resource set. Names that mean one set read the same set:
		/// the error texts, the general texts, the menu and navigation pictures, the wolf animation.
		/// </summary>
		public enum ResourceSystem
		{
			NORMAL,
			ERROR,
			Error,
			Errors,
			General,
			Standard,
			UI,
			UserInterface,
			UserApp,
			Tile,
			Cfx,
			WolfSenseMobile,
			LightIconSet11,
			Animations
		}

		public const string AssemblyName = "com.PrineRex.WolfSenseResources";
		private const string BaseNamePrefix = "com.PrineRex.WolfSenseResources.Properties.";

		private static Assembly _assembly;
		private static bool _assemblyloaded = false;
		private static Dictionary<string, ResourceManager> _managers = new Dictionary<string, ResourceManager>();
		private static object _lock = new object();

		private ResourceManager _manager;

		public WolfSenseResources(ResourceSystem system)
		{
			_manager = Manager(SetName(system));
		}

		/// <summary>
		/// The designer class (resource set) of the resources assembly that a name reads.
		/// </summary>
		internal static string SetName(ResourceSystem system)
		{
			switch (system)
			{
				case ResourceSystem.ERROR:
				case ResourceSystem.Error:
				case ResourceSystem.Errors:
					return "Errors";
				case ResourceSystem.NORMAL:
				case ResourceSystem.General:
				case ResourceSystem.Standard:
					return "General";
				case ResourceSystem.Animations:
					return "RunWolfAnimation";
				default:
					return "MenusAndNav";
			}
		}

		/// <summary>
		/// The text of a name in the selected language, or the default when it is not there.
		/// </summary>
		public string GetString(string name, string defaultvalue)
		{
			string s = null;
			try
			{
				if (_manager != null)
				{
					s = _manager.GetString(name, GlobalResources.Resource.Culture);
				}
			}
			catch (MissingManifestResourceException)
			{
			}
			return s ?? defaultvalue;
		}

		/// <summary>
		/// The picture of a name, or null when it is not there. Names are matched without regard
		/// to case (the animation asks for ANIM8, stored as anim8).
		/// </summary>
		public Bitmap GetBitmap(string name)
		{
			if (_manager == null || name == null)
			{
				return null;
			}
			try
			{
				return _manager.GetObject(name, GlobalResources.Resource.Culture) as Bitmap;
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}

		/// <summary>
		/// The one manager of a set, or null when the resources assembly is not installed.
		/// </summary>
		internal static ResourceManager Manager(string setname)
		{
			lock (_lock)
			{
				ResourceManager rm;
				if (_managers.TryGetValue(setname, out rm))
				{
					return rm;
				}
				Assembly a = ResourcesAssembly;
				if (a != null)
				{
					rm = new ResourceManager(BaseNamePrefix + setname, a);
					rm.IgnoreCase = true;
				}
				_managers[setname] = rm;
				return rm;
			}
		}

		/// <summary>
		/// The resources assembly, loaded once; null when it is found in neither place.
		/// </summary>
		internal static Assembly ResourcesAssembly
		{
			get
			{
				if (!_assemblyloaded)
				{
					_assemblyloaded = true;
					try
					{
						_assembly = Assembly.Load(AssemblyName);
					}
					catch (IOException)
					{
						string beside = Path.Combine(Path.GetDirectoryName(typeof(WolfSenseResources).Assembly.Location), AssemblyName + ".dll");
						if (File.Exists(beside))
						{
							_assembly = Assembly.LoadFrom(beside);
						}
					}
				}
				return _assembly;
			}
		}
	}
}
