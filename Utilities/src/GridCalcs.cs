using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// One way to lay a square grid of measure points over a rectangular duct: the grid size, the
	/// number of points, the offsets that centre the grid and the percent of area left unmeasured.
	/// </summary>
	public class GridCalcs
	{
		public double gridsize;
		public double points;
		public double xoff;
		public double yoff;
		public double waste_percent;
	}
}
