namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The PrineRexLive service regions. A region code is the postfix of the web service
	/// endpoint name (WebRelated.WebServiceEndpoint_PostFix); "PM" is the one the code knows
	/// and the sync program's default.
	/// </summary>
	public class PrineRexLiveRegions
	{
		private static readonly string[] _codes = new string[] { "PM" };
		private static readonly string[] _names = new string[] { "PrineRexLive (PM)" };

		public static string[] RegionCodes()
		{
			return (string[])_codes.Clone();
		}

		/// <summary>The long names, in the order of RegionCodes.</summary>
		public static string[] LongRegions()
		{
			return (string[])_names.Clone();
		}

		/// <summary>The long name of a region code; "No region selected" for none or an unknown one.</summary>
		public static string PrineRexLiveRegionDescription(string code)
		{
			for (int i = 0; i < _codes.Length; i++)
			{
				if (code != null && code.CompareTo(_codes[i]) == 0)
				{
					return _names[i];
				}
			}
			return "No region selected";
		}
	}
}
