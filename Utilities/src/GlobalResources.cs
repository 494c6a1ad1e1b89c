using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The program's one StringResource: every text it shows in the selected language.
	/// </summary>
	public class GlobalResources
	{
		private static StringResource _resource = new StringResource();

		public static StringResource Resource
		{
			get
			{
				return _resource;
			}
		}
	}
}
