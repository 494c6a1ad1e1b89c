/*
 * Builds the tile list from an encrypted XML tile board file. Each child element becomes a TileDef
 * with its color, action, text, icon, label and width, plus an optional condition, platform list
 * and edition. A usage count kept in the registry orders the result, highest first. Colors are
 * looked up by name in a fixed table.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Xml;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for TileManager.
	/// </summary>
	internal class TileManager
	{
		public static ArrayList GetTiles  ()
		{
			ArrayList tiles = new ArrayList();
			try
			{
				WolfRegistry wr = new WolfRegistry("Tiles");
				WolfPaths paths = new WolfPaths();
				string tilepath = paths.ApplicationFolder + "Modes\\tileboard.sxm";
				OEMManager oem = new OEMManager();
				string tilepathoem = oem.OEMModesFolder + "tileboard.sxm";
				// The DLO registry file name wins over an OEM file, which wins over the default; a
				// name whose file is missing falls back.
				if(File.Exists(tilepathoem)){tilepath = tilepathoem;}
				string directlyopenlabel =(string)wr.GetRegistryItem("DLO","");
				if(directlyopenlabel.Length >0)
				{
					string newmodefile = paths.ApplicationFolder + "Modes\\" + directlyopenlabel;
					if(File.Exists(newmodefile))
					{
						tilepath = newmodefile;
					}
				}
				XmlDocument doc = SecureXML.Decrypt(tilepath);
				Platform p = WolfSensePlatform.Platform;
				// ct starts at the node count and drops by one per node, hidden ones included. A
				// label seen for the first time is therefore seeded with its file position: with
				// three nodes, the first gets 3, the second 2 and the third 1.
				int ct = doc.DocumentElement.ChildNodes.Count;
				foreach(XmlNode child in doc.DocumentElement.ChildNodes)
				{
					TileDef td =new TileDef ();
					// A missing required attribute or a non-numeric width throws, and the catch
					// below then returns null for the whole board, not a partial list.
					td.standard = TranslateTileColor(child.Attributes["color"].Value);
					td.flash = Color.FromArgb(128,128,128);
					td.action = child.Attributes["action"].Value;
					td.text = child.Attributes["text"].Value;
					td.iconname = child.Attributes["icon"].Value;
					td.label = child.Attributes["label"].Value;
					td.width = int.Parse(child.Attributes["width"].Value);
					Boolean isRestricted = false;
					if(child.Attributes["edition"] != null)
					{
						isRestricted  = (child.Attributes["edition"].Value.CompareTo("P") ==0);
					}

					if(child.Attributes["condition"] != null)
					{
						td.condition = child.Attributes["condition"].Value;
					}
					else
					{
						td.condition = "";
					}
					if(child.Attributes["platforms"] != null)
					{
						td.platforms = child.Attributes["platforms"].Value;
					}
					else
					{
						td.platforms = "*";
					}

					int currentposition = (int)wr.GetRegistryItem(td.label,-1);
					if(currentposition <= -1)
					{
						wr.WriteRegistryItem(td.label,ct);
					}
					
					// A label of LIVE, in any case, is forced to int.MaxValue so it sorts ahead of
					// every other tile.
					if(td.label.ToUpper().CompareTo("LIVE") ==0)
					{
                        wr.WriteRegistryItem(td.label,int.MaxValue);
					}
					td.usage = (int)wr.GetRegistryItem(td.label,0);
					ct--;
					Boolean show = true;
					// Edition P tiles are left out on Windows Phone and iOS.
					if(isRestricted)
					{
						if(p== Platform.WindowsPhone || p== Platform.iOS)
						{
							show = false;
						}
					}
					if(show)
					{
						tiles.Add(td);
					}
				}
                // Sorts by usage, highest first; ArrayList.Sort is not stable, so tiles with equal
                // counts may swap places.
                tiles.Sort(new TileSort());
				return tiles;

			}
			catch{}
			return null;
		}

		/// <summary>
		/// These are the colors used in the modern tileboard
		/// </summary>
		public static Hashtable TileColors()
		{
			Hashtable h = new Hashtable();
			h.Add("MAGENTA",Color.FromArgb(216,0,115));
			h.Add("PURPLE",Color.FromArgb(162,0,255));
			h.Add("TEAL",Color.FromArgb(0,171,169));
			h.Add("LIME",Color.FromArgb(140,191,38));
			h.Add("BROWN",Color.FromArgb(160,80,0));
			h.Add("PINK",Color.FromArgb(244,114,208));
			h.Add("ORANGE",Color.FromArgb(254,124,34));
			h.Add("YELLOW",Color.FromArgb(227,200,0));
			h.Add("RED",Color.FromArgb(229,20,0));
			h.Add("GREEN",Color.FromArgb(96,169,23));
			h.Add("EMERALD",Color.FromArgb(0,138,0));
			h.Add("AMBER",Color.FromArgb(240,163,10));
			h.Add("MAUVE",Color.FromArgb(118,96,138));
			h.Add("STEEL",Color.FromArgb(100,118,135));
			h.Add("SLATE",Color.FromArgb(0,77,96));
			h.Add("OLIVE",Color.FromArgb(109,135,100));
			h.Add("CRIMSON",Color.FromArgb(162,0,37));
			h.Add("INDIGO",Color.FromArgb(106,0,255));
			h.Add("CYAN",Color.FromArgb(27,161,226));
			h.Add("COBALT",Color.FromArgb(0,80,239));
			h.Add("PRINEREX",Color.FromArgb(0,88,169));
			return h;
		}

		/// <summary>
		/// Looks up the upper-cased name. An unknown name yields null from the Hashtable and
		/// unboxing it throws, as does a null name, so both fall back to HotPink.
		/// </summary>
		public static Color TranslateTileColor(string name)
		{
			Hashtable h = TileColors();
			try
			{
				return (Color)h[name.ToUpper()];
			}
			catch
			{
				return System.Drawing.Color.HotPink;
			}
		}
	}
}
