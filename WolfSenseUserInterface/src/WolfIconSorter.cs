/*
 * Orders menu ids by their use counts in the "Icons" registry section, highest first.
 */
using System;
using System.Collections;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// WolfIconSorter.
	/// </summary>
	public class WolfIconSorter : IComparer
	{
		private com.PrineRex.Utilities.WolfRegistry _buttonregistry=new Utilities.WolfRegistry("Icons");
		public WolfIconSorter()
		{
		}
		int IComparer.Compare( Object x, Object y)
		{
			string icon1="B" + x.ToString();
			string icon2="B" + y.ToString();
			
			int usecount1=(int)_buttonregistry.GetRegistryItem(icon1,0);
			int usecount2=(int)_buttonregistry.GetRegistryItem(icon2,0);
			
			// The reversed result gives descending order. Missing counts read as 0, and ties
			// compare equal.
			if (usecount1 < usecount2)	return 1;
			if (usecount1 > usecount2)	return -1;
			
			return 0;  
		}
	}
}
