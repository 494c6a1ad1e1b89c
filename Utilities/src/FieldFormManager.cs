using System;
using System.Collections.Generic;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The field form templates (.rtf forms, .xml reports) in &lt;SettingsFolder&gt;Forms\. A
	/// hidden form keeps its file with "~" before its name. A form filled in for a location is
	/// the note "&lt;location&gt; &lt;form&gt;.&lt;ext&gt;" (MakeReportName).
	/// </summary>
	public class FieldFormManager
	{
		private const string HiddenPrefix = "~";
		private string _folder;

		public FieldFormManager()
		{
			_folder = new WolfPaths().SettingsFolder + "Forms\\";
			Directory.CreateDirectory(_folder);
		}

		public static bool IsHidden(string path)
		{
			return Path.GetFileName(path).StartsWith(HiddenPrefix);
		}

		/// <summary>The template files in name order; hidden ones only when not visibleonly, .xml ones only with includexml.</summary>
		public string[] GetPaths(bool visibleonly, bool includexml)
		{
			List<string> paths = new List<string>(Directory.GetFiles(_folder, "*.rtf"));
			if (includexml)
			{
				paths.AddRange(Directory.GetFiles(_folder, "*.xml"));
			}
			paths.RemoveAll(delegate (string p) { return visibleonly && IsHidden(p); });
			paths.Sort(delegate (string a, string b) { return string.Compare(FormName(a), FormName(b), true); });
			return paths.ToArray();
		}

		/// <summary>The form names, in the order of GetPaths.</summary>
		public string[] GetNames(bool visibleonly, bool includexml)
		{
			return Array.ConvertAll(GetPaths(visibleonly, includexml), FormName);
		}

		private static string FormName(string path)
		{
			string name = Path.GetFileNameWithoutExtension(path);
			return IsHidden(path) ? name.Substring(HiddenPrefix.Length) : name;
		}

		public void AddForm(string file)
		{
			File.Copy(file, _folder + Path.GetFileName(file), true);
		}

		public void HideForm(string path)
		{
			if (!IsHidden(path))
			{
				File.Move(path, Path.Combine(Path.GetDirectoryName(path), HiddenPrefix + Path.GetFileName(path)));
			}
		}

		public void ShowForm(string path)
		{
			if (IsHidden(path))
			{
				File.Move(path, Path.Combine(Path.GetDirectoryName(path), Path.GetFileName(path).Substring(HiddenPrefix.Length)));
			}
		}

		/// <summary>The template a form note was made from, or null when there is none.</summary>
		public string LocateSource(string reportpath)
		{
			string report = Path.GetFileName(reportpath);
			string found = null;
			foreach (string p in GetPaths(false, true))
			{
				string tail = " " + FormName(p) + Path.GetExtension(p);
				if (report.EndsWith(tail, StringComparison.OrdinalIgnoreCase) && (found == null || FormName(p).Length > FormName(found).Length))
				{
					found = p;
				}
			}
			return found;
		}

		/// <summary>The note of a form for a location: "Room 1.loc", "Checklist", ".rtf" give "Room 1 Checklist.rtf".</summary>
		public static string MakeReportName(string locpath, string formname, string ext)
		{
			return DirectoryRelated.RemoveExt(locpath) + " " + formname + ext;
		}
	}
}
