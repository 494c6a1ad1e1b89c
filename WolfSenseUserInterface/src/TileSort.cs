/*
 * Orders TileDef objects by usage, highest first; comparing rather than subtracting keeps
 * int.MaxValue from overflowing.
 */
using System.Collections;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for TileSort.
	/// </summary>
	public class TileSort : IComparer
	{
		public TileSort()
		{
		}
		int IComparer.Compare(object x, object y) 
		{
			TileDef td1 = (TileDef)x;
			TileDef td2 = (TileDef)y;
			if(td1.usage < td2.usage){return 1;}
			if(td1.usage > td2.usage){return -1;}
			return 0;
		}
	}
}
