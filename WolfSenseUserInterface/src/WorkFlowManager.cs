using System;
using System.IO;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WorkFlowManager
	{
		public WorkFlowManager()
		{
		}

		//call this to make sure we process onlt prgms in WolfFlowFolder
		public static string MakeFullPath(string name)
		{
			string full = (new WolfPaths()).WolfFlowFolder;
			name = FileRelated.MakeSafeName(name);
			if(name.IndexOf('.') <= 0)
				full = full + name + ".sxm"; //give em a rearrangable extension
			else
				full += name;

			return full;
		}

		/// <summary>
		/// Returns null both when no .sxm files exist and when the folder cannot be read.
		/// </summary>
		public static string[] WorkFlowPrograms()
		{
			try
			{
				string[] list = Directory.GetFiles((new WolfPaths()).WolfFlowFolder,"*.sxm");
				if(list != null)
				{
					if(list.Length == 0) 
						return null;
				}
				return list;
			}
			catch{}
			return null;
		}
	}
}
