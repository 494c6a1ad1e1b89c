using System.Collections.Generic;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// A node of the master location tree: a site (a folder) with its sub-sites and locations,
	/// or a location (a .loc file), Empty while it holds no data.
	/// </summary>
	public class LocationNode
	{
		public enum NodeType
		{
			Site,
			Location,
			Empty
		}

		private string _path;
		private string _shortname;
		private NodeType _type;
		private List<LocationNode> _subsites = new List<LocationNode>();
		private List<LocationNode> _sublocations = new List<LocationNode>();

		public LocationNode(string path, string shortname, NodeType type)
		{
			_path = path;
			_shortname = shortname;
			_type = type;
		}

		/// <summary>The folder of a site (no separator at the end) or the .loc file of a location.</summary>
		public string Path
		{
			get { return _path; }
		}

		public string Shortname
		{
			get { return _shortname; }
		}

		public NodeType Type
		{
			get { return _type; }
		}

		public List<LocationNode> GetSubSites()
		{
			return _subsites;
		}

		public List<LocationNode> GetSubLocations()
		{
			return _sublocations;
		}
	}
}
