using System.Drawing;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// One tile of the tile board as read from the tile file (see TileManager): its colours,
	/// action, texts, icon, width, the condition and platforms it shows under, and how often it
	/// was used, which orders the board (see TileSort).
	/// </summary>
	public class TileDef
	{
		public Color standard;
		public Color flash;
		public string action;
		public string text;
		public string iconname;
		public string label;
		public int width;
		public string condition;
		public string platforms;
		public int usage;
	}
}
