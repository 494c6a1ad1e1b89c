/*
 * Orders menu-bar icons by use, keeping a count per menu id in the "Icons" registry section under
 * "B" plus the id. ButtonUsed and EscalateButton raise counts, and InitRegistry seeds them once.
 * SelectAndOrderIcons filters the menus, sorts their ids with WolfIconSorter (which reads the same
 * counts) and maps the ids back to menu entries. Ids 0 and NEXTBUTTON are never counted.
 */
using System;
using System.Collections;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// WolfBarIconManager.
	/// </summary>
	public class WolfBarIconManager
	{
		public const int NEXTBUTTON=1000;

		private int _maxicons=0;
		private com.PrineRex.Utilities.WolfRegistry _buttonregistry=new Utilities.WolfRegistry("Icons");
		private bool _sortbyusage=true;

		public bool SortByUsage
		{
			set {_sortbyusage=value;}
		}
		public WolfBarIconManager()
		{
		}
		public void EscalateButton(int id)
		{
			// Sets the id's count to one more than the highest of B0 to B(_maxicons-1), so it
			// sorts ahead of them. Before InitRegistry runs, _maxicons is 0 and the count becomes
			// 1.
			if (id==0 || id==NEXTBUTTON) return;

			int maxuse=0;
			for (int i=0;i<_maxicons;i++)
			{
				string icon="B" + i.ToString();
				int usecount=(int)_buttonregistry.GetRegistryItem(icon,0);
				if (usecount>maxuse) maxuse=usecount;
			}
			string icon1="B" + id.ToString();
			_buttonregistry.WriteRegistryItem(icon1,maxuse+1);
		}
		public void ButtonUsed(int id)
		{
			if (id==0 || id==NEXTBUTTON) return;
			
			string icon="B" + id.ToString();
			int usecount=(int)_buttonregistry.GetRegistryItem(icon,0);
			_buttonregistry.WriteRegistryItem(icon,++usecount);
		}
		
		
		public void InitRegistry(int max)
		{
			_maxicons=max;
			// Seeds only when the key does not exist yet, though _maxicons is updated either way.
			// With max 4 it writes B1=3, B2=2, B3=1, so lower ids start ahead.
			if (_buttonregistry.TestForKey()) return;

			for (int i=1;i<max;i++)
			{
				string icon="B" + i.ToString();
				int usecount=max-i;
				_buttonregistry.WriteRegistryItem(icon,usecount);
			}
		}
		public ArrayList SelectAndOrderIcons(ArrayList allmenus, out int nexticonpos)
		{
			ArrayList objMenu=new ArrayList();
			

			// The first and last entries of allmenus are skipped here; the first is put back at
			// the front below.
			for (int i=1;i<allmenus.Count-1;i++)
			{
				WolfBarMenuInfo wbmi=(WolfBarMenuInfo)allmenus[i];

				//filter for capabilities
				bool added=true;
				// For note actions each later match overrides the earlier one, so an action naming
				// both photo and video follows VideoAllowed.
				if (wbmi.action.ToLower().IndexOf("note")>=0)
				{					
					if (wbmi.action.ToLower().IndexOf("photo")>0) added=PlatformCapabilities.CameraAllowed;				
					if (wbmi.action.ToLower().IndexOf("video")>0) added=PlatformCapabilities.VideoAllowed;	
					if (wbmi.action.ToLower().IndexOf("audio")>0) added=PlatformCapabilities.AudioAllowed;					
				}
				if (added)
					objMenu.Add(wbmi.id);
			}
			if (_sortbyusage)
			{
				InitRegistry(objMenu.Count);
				objMenu.Sort(new WolfIconSorter());
			}
				// NEXTBUTTON goes last but appears only if allmenus holds an entry with that id.
				// Any id without a matching entry is dropped.
				objMenu.Add(NEXTBUTTON); //next group 	
			
			ArrayList finalist=new ArrayList();
			if (allmenus.Count>0) finalist.Add(allmenus[0]);

			//assumes that the more/next is the final button
			for (int i=0;i<objMenu.Count;i++)	
			{
				int j=i;
				if (j<objMenu.Count)
				{
					int isel=(int)objMenu[j];
					for (int k=0;k<allmenus.Count;k++)
					{
						WolfBarMenuInfo wbmi=(WolfBarMenuInfo)allmenus[k];
						if (isel==wbmi.id) //is the function # we need
						{
							finalist.Add(wbmi);  
							break;
						}
					}	
				}
			}
			// Index of the last entry, which is the next button when it was matched.
			nexticonpos=finalist.Count-1;
			return finalist;
		}
	}
}
