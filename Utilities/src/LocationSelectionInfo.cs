using System;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// What is selected among the sites and locations: a site (a folder), a location (a .loc
	/// file) or another data set file; the kind follows from the path.
	/// </summary>
	public class LocationSelectionInfo
	{
		public enum SelectionType
		{
			Site,
			Location,
			// The notes tab shows a selected location's notes as a data set: one value.
			DataSet = Location
		}

		private string _path = "";

		public string Path
		{
			get { return _path; }
			set { _path = value ?? ""; }
		}

		public SelectionType Type
		{
			get
			{
				if (_path.EndsWith("\\") || _path.EndsWith("/") || Directory.Exists(_path))
				{
					return SelectionType.Site;
				}
				if (_path.ToLower().EndsWith(".loc"))
				{
					return SelectionType.Location;
				}
				return SelectionType.DataSet;
			}
		}

		public bool IsEqual(LocationSelectionInfo other)
		{
			return other != null && string.Compare(_path, other._path, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// The note file of the selected site: "Site_note.loc" in its folder.
		/// </summary>
		public string GetSiteNote()
		{
			if (_path.EndsWith("\\") || _path.EndsWith("/"))
			{
				return _path + "Site_note.loc";
			}
			return _path + "\\Site_note.loc";
		}
	}
}
