using System;
using System.Drawing;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The colour that marks the readings and battery of one probe, by probe id.
	/// </summary>
	public class ProbeIDColors
	{
		private static readonly Color[] _colors = new Color[]
		{
			Color.RoyalBlue, Color.DarkOrange, Color.ForestGreen, Color.Firebrick,
			Color.DarkViolet, Color.Teal, Color.SaddleBrown, Color.DeepPink
		};

		/// <summary>
		/// Ids take the colours in turn; a negative id is black.
		/// </summary>
		public static Color GetProbeColorByID(int id)
		{
			if (id < 0)
			{
				return Color.Black;
			}
			return _colors[id % _colors.Length];
		}
	}
}
