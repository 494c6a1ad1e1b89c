/*
 * Finds a mode's ".sxm" configuration file, opens it through SecureXML.Decrypt, and turns its
 * sections into UI: text menus (classic Menu or ToolStrip), tab visibility and order, note types,
 * an autorun command and toolbar button definitions. Init picks the path once, preferring the OEM
 * modes folder over the application's Modes folder. Every query goes back to the file through
 * GetConfigNode, so nothing from the document is cached except the values the Read methods store
 * in fields. Before building menus the caller must set MenuTargets (click handlers) and
 * MenuCommands (a list that receives each action string). Each command node then consumes the next
 * handler in order. "edition" attributes "P" and "Z" hide entries on the Pebble platforms and on
 * ZenPocket respectively.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using System.Collections;

using com.PrineRex.Utilities;


namespace com.PrineRex.WolfSenseUserInterface
{

	public class WolfConfig
	{

		/// <summary>
		/// Each value selects the first root child with the matching lower-case element name
		/// (textmenu, tabs, notes, autorun, wolfbar); the comparison in GetConfigNode is
		/// case-sensitive.
		/// </summary>
		public enum ConfigNode
		{
			TextMenu,
			Tabs,
			Notes,
			AutoRun,
			Wolfbar
		}


		string _configpath;

		WolfErrorLog _errorlog;


		string _name = "";

		/// <summary>
		/// _targetcount is the index of the next handler to take from _menutargets; _maxtargets
		/// bounds it and comes from whichever of MenuCommands or MenuTargets was set last.
		/// </summary>
		int _targetcount;
		int _maxtargets;

		ArrayList _menucommands;
		ArrayList _menutargets;

		ArrayList _menubarcommands;
		ArrayList _menubaricons;

		string _autoruncommand = "";

		ArrayList _wolfbarinfo;

		string _wolfbardefaulticon = "";
		string _wolfbarmenuicon = "";
		string _wolfbarnexticon = "";
		string _wolfbarliveicon = "";
		string _wolfbarlogicon = "";
		string _wolfbarstoplogicon = "";
		string _wolfbarsnaplogicon = "";



		public WolfConfig (string name)
		{
			Init(name);
		}



		public WolfConfig ()
		{
			// The mode name comes from the "Configuration" item that ResetModeToStandard writes.
			WolfRegistry r = new WolfRegistry("UI");
			string a = r.GetEncryptedRegistryItem("Configuration","Standard");
			Init(a);
		}

		protected void Init(string name)
		{

			WolfPaths p = new WolfPaths();
			// An OEM copy of the mode wins when it exists; otherwise the application Modes path is
			// used without checking that the file is there.
			string modefilename = new OEMManager().OEMModesFolder + name + ".sxm";
			if(File.Exists(modefilename)){
				_configpath = modefilename;
				return;
			}
			
			_configpath = p.ApplicationFolder + "Modes\\" + name + ".sxm";
		}

			

		public static string SelectedMode()
		{
			WolfRegistry r = new WolfRegistry("UI");
			return r.GetEncryptedRegistryItem("Configuration","Standard");

		}

		public static void ResetModeToStandard()
		{
			WolfRegistry r = new WolfRegistry("UI");
			// Stores "Standard" as the Configuration item, so SelectedMode and the parameterless
			// constructor then resolve to the Standard mode.
			r.WriteEncryptedRegistryItem("Configuration","Standard");

		}

		public static bool InstallModeFile(string path)
		{
			try{
				// Lower case, as the mode name reaches Init (commands lower-case their parameters).
				string fn = Path.GetFileNameWithoutExtension(path).ToLower();
				string target = new OEMManager().OEMModesFolder + fn + ".sxm";
				// Overwrites an existing mode of the same name. Any failure, such as a missing
				// source, returns false instead of throwing.
				Directory.CreateDirectory(new OEMManager().OEMModesFolder);
				File.Copy(path,target,true);
				return true;
			}catch{
			}
			return false;

		}

		public static string[] ListOfModes(string addmode)
		{

			WolfPaths p = new WolfPaths();
			string folder = p.ApplicationFolder + "Modes\\";
			string[] names = Directory.GetFiles(folder,"*.*");


			string[] oems = null;

			try{
				string sf = new OEMManager().OEMModesFolder;
				oems = Directory.GetFiles(sf,"*.*");
			}catch{
				oems = null;
			}

			string[] t;
			// When the OEM folder holds any file, only OEM modes are listed and the application
			// Modes folder is ignored; a missing OEM folder falls back to the application list.
			if(oems != null && oems.Length > 0){
				t = oems;
			}else{
				t = names;
			}

			ArrayList arrl = new ArrayList();

			bool standardmodeneeded = false;

			foreach(string f in t){
				string a = System.IO.Path.GetFileNameWithoutExtension(f);

				// The check runs before the exclusion filter, so a file named "standard" in any
				// case prevents the extra "Standard" entry from being appended.
				if(a.ToLower().CompareTo("standard") == 0){
					standardmodeneeded = true;
				}


				// Names containing "tileboard" or "lock" in any case are left out. Kept names are
				// shown with only the first letter upper-case, e.g. "ADVANCED.sxm" becomes
				// "Advanced".
				if(a.ToLower().IndexOf("tileboard") < 0 && a.ToLower().IndexOf("lock") < 0){

					// capitalize first letter		
					string saveit = "";

					for (int i=0 ; i < a.Length ; i++) {

						if(i == 0){
							saveit += Char.ToUpper(a[i]);			
						}else{
							saveit += Char.ToLower(a[i]);		
						}

					}

					arrl.Add(saveit);
				}
			}


			if(!standardmodeneeded){
				arrl.Add("Standard");
			}


			// addmode is appended as given, even if an entry of the same name is already in the
			// list.
			if(addmode != null){
				arrl.Add(addmode);
			}

			return StringRelated.ArrayListToStringArray(arrl);
		}

		public string ConfigPath
		{
			get
			{ 
				return _configpath; 
			}
		}




		public WolfErrorLog ErrorLogger
		{
			get
			{ 
				return _errorlog; 
			}
			set
			{ 
				_errorlog = value; 
			}
		}



		public string Name
		{
			get
			{ 

				// Opens the file again on every read; a missing "name" attribute leaves the last
				// value seen, initially "".
				XmlDocument xmldec = SecureXML.Decrypt(_configpath);

				XmlNode n = xmldec.DocumentElement;
						
				try{
					_name = n.Attributes["name"].Value;
				}catch{
				}



				return _name; 
			}

		}





		public XmlNode GetConfigNode(ConfigNode targettype)
		{

			XmlDocument xmldec = SecureXML.Decrypt(_configpath);

			XmlNode n = null;
			XmlNode root = xmldec.DocumentElement;
					
			try{
				// Side effect: refreshes _name, so Name reflects the last file read.
				_name = root.Attributes["name"].Value;
			}catch{
			}

			foreach(XmlNode child in root.ChildNodes){
				
				if(child.Name.CompareTo("textmenu") == 0 && targettype == ConfigNode.TextMenu){
					n = child;
					break;
				}

				if(child.Name.CompareTo("wolfbar") == 0 && targettype == ConfigNode.Wolfbar){
					n = child;
					break;
				}

				if(child.Name.CompareTo("autorun") == 0 && targettype == ConfigNode.AutoRun){
					n = child;
					break;
				}


				if(child.Name.CompareTo("tabs") == 0 && targettype == ConfigNode.Tabs){
					n = child;
					break;
				}

				if(child.Name.CompareTo("notes") == 0 && targettype == ConfigNode.Notes){
					n = child;
					break;
				}
			}	
			return n;
		}



		public int TargetCount
		{
			get
			{ 
				return _targetcount; 
			}
			set
			{ 
				_targetcount = value; 
			}
		}


		public ArrayList MenuCommands
		{

			set
			{ 
				_menucommands = value;
				// The caller's list is kept by reference and grows as AddTextMenu appends actions.
				// When it starts empty, _menucommands[i] is the action of the i-th handler
				// consumed.
				_maxtargets = _menucommands.Count;
			}

		}


		public ArrayList MenuTargets
		{

			set
			{ 
				_menutargets = value;
				_maxtargets = _menutargets.Count;
			}

		}




		/// <summary>
		/// Builds a classic menu recursively. A node with both "name" and "action" is a command and
		/// takes the next handler. A node with only a name becomes a submenu. Text, comment and
		/// unnamed nodes pass their children to the current collection, because their attribute
		/// reads fail and fall back to "". If handlers run out, the error is logged and this node's
		/// whole subtree is skipped.
		/// </summary>
		public void AddTextMenu(XmlNode n,Menu.MenuItemCollection mic)
		{

			string menuname = "";
			try{
				menuname = n.Attributes["name"].Value.ToString();
			}catch{}

			string _action = "";
			try{
				_action = n.Attributes["action"].Value.ToString();
			}catch{}

			
			string _debugonly = "";
			try{
				_debugonly = n.Attributes["debug"].Value.ToString();
			}catch{}

			bool _pebbleonly = false;
			bool _zenonly = false;

			try{		
				if(n.Attributes["edition"].Value.ToUpper().CompareTo("P") == 0){
					_pebbleonly = true;
				}
			}catch{}

			try{		
				if(n.Attributes["edition"].Value.ToUpper().CompareTo("Z") == 0){
					_zenonly = true;
				}
			}catch{}


			string id = "";
			try{
				id = n.Attributes["id"].Value.ToString();
			}catch{}
					
			MenuItem item = new MenuItem();


			bool edition_ok = true;

			Menu.MenuItemCollection next;

			if(_action.Length > 0 && menuname.Length > 0){

				// Example: with 3 handlers and _targetcount already 3, the node is dropped instead
				// of indexing past the list.
				if(_targetcount >= _maxtargets){

					if(_errorlog != null){

						string msg = "Problem with menu definition file - not enough targets.";
						_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error,msg);

					}
					return;
				}



				// The debug and edition filters apply only to command nodes. A named node without
				// an action is always shown, even when it carries "debug" or "edition".
				if(_debugonly != null && _debugonly.Length > 0){
					edition_ok = false;
				}

				if(_pebbleonly){

					if(WolfSensePlatform.Platform == Platform.PebblePC ||WolfSensePlatform.Platform == Platform.PebblePocket){
						edition_ok = false;	
					}

				}

				if(_zenonly){

					if(WolfSensePlatform.Platform == Platform.ZenPocket){
						edition_ok = false;	
					}

				}




				// A hidden command consumes no handler and adds no action, so later commands still
				// line up with the next handler in order.
				if(edition_ok){
					EventHandler target = (EventHandler)_menutargets[_targetcount++];
					item.Click += target;
					_menucommands.Add(_action);
				}
			}


			// If the node is hidden, its children attach to the parent collection rather than
			// being dropped.
			next = mic;

			if((menuname.Length > 0) & edition_ok){

				// Set text
				item.Text = GlobalResources.Resource.MenuLookup(menuname, id);
				mic.Add( item);
				next = item.MenuItems;
			}



			// The "SEP" comparison is case-sensitive here. A SEP node without a name is added as a
			// "-" item.
			if(_action.CompareTo("SEP") == 0){
				item.Text = "-";					
				mic.Add( item);
			}



			foreach(XmlNode child in n.ChildNodes){
				AddTextMenu(child,next);
			}


		}








		/// <summary>
		/// This is the ToolStrip counterpart. Running out of handlers throws instead of logging.
		/// Only "debug" hides entries, since editions are not checked, and "SEP" matches in any
		/// case and adds a ToolStripSeparator.
		/// </summary>
		public void AddTextMenu(XmlNode n,ToolStripItemCollection tic)
		{

			string menuname = "";
			try{
				menuname = n.Attributes["name"].Value.ToString();
			}catch{}

			string _action = "";
			try{
				_action = n.Attributes["action"].Value.ToString();
			}catch{}
					
			string _id = "";
			try{
				_id = n.Attributes["id"].Value.ToString();
			}catch{}


			
			string d = "";
			try{
				d = n.Attributes["debug"].Value.ToString();
			}catch{}



			ToolStripMenuItem item = new ToolStripMenuItem();


			bool edition_ok = true;

			ToolStripItemCollection next;

			if(_action.Length > 0 && menuname.Length > 0){

				if(_targetcount >= _maxtargets){
					throw new Exception("Corrupt menu definition file.");
				}



				if(d != null && d.Length > 0){
					edition_ok = false;
				}


				if(edition_ok){

					EventHandler target = (EventHandler)_menutargets[_targetcount++];
					item.Click += target;
					_menucommands.Add(_action);
				}
			}

			next = tic;

			if(edition_ok && menuname.Length > 0){

				// Set text
				item.Text = GlobalResources.Resource.MenuLookup(menuname, _id);
				tic.Add( item);
				next = item.DropDownItems;
			}


			if(_action.ToUpper().CompareTo("SEP") == 0){
				ToolStripSeparator s = new ToolStripSeparator();
				tic.Add( s);
			}


			foreach(XmlNode child in n.ChildNodes){
				AddTextMenu(child,next);
			}


		}









		/// <summary>
		/// Returns true for the first tab whose name matches in any case and is allowed on this
		/// platform. A "Z" tab on ZenPocket returns false at once. A "P" tab on Pebble is skipped,
		/// so a later entry with the same name can still match. Any exception, such as a tab
		/// without a name or an unreadable file, yields false.
		/// </summary>
		public bool IsTabShown(string friendlyname)
		{
			
			try{

				XmlNode n = GetConfigNode(ConfigNode.Tabs);

				if(n != null){


					Platform platform = WolfSensePlatform.Platform;

					foreach(XmlNode child in n.ChildNodes){

						bool ponly = false;
						bool zenonly = false;

						try{
							if(child.Attributes["edition"].Value.ToUpper().CompareTo("P") == 0){
								ponly = true;
							}
						}catch{}

						try{
							if(child.Attributes["edition"].Value.ToUpper().CompareTo("Z") == 0){
								zenonly = true;
							}
						}catch{}


						if(child.Attributes["name"].Value.ToLower().CompareTo(friendlyname.ToLower()) == 0){

							if(zenonly && WolfSensePlatform.Platform == Platform.ZenPocket){
								return false;
							}

							if(!ponly || (platform != Platform.PebblePC && platform != Platform.PebblePocket)){
								return true;
							}

						}
					}
				}
			}catch{
			}

			return false;

		}





		/// <summary>
		/// Lists tab names in document order with no platform filtering. A missing tabs section
		/// gives an empty array. Any failure, including a child without "name", gives null.
		/// </summary>
		public string[] TabOrder()
		{

			try{

				ArrayList t = new ArrayList();

				XmlNode n = GetConfigNode(ConfigNode.Tabs);

				if(n != null){

					foreach(XmlNode child in n.ChildNodes){
						string nam = child.Attributes["name"].Value;
						t.Add(nam);
					}
				}



				string[] names = new string[t.Count];
				for(int i = 0; i < t.Count; i++){
					names[i] = (string)t[i];
				}
				return names;

			}catch{

			}



			return null;

		}




		/// <summary>
		/// Like TabOrder but filtered: "P" entries are dropped on PebblePC and PebblePocket, and
		/// "Z" entries on ZenPocket. A failure anywhere discards the whole list and returns null.
		/// </summary>
		public string[] NoteTypes()
		{

			try{

				Platform p = WolfSensePlatform.Platform;

				ArrayList t = new ArrayList();


				XmlNode n = GetConfigNode(ConfigNode.Notes);

				if(n != null){

					foreach(XmlNode child in n.ChildNodes){
						string nam = child.Attributes["name"].Value;

						bool ponly = false;
						bool zenonly = false;

						try{
							if(child.Attributes["edition"].Value.ToUpper().CompareTo("P") == 0){
								ponly = true;
							}
						}catch{}

						try{
							if(child.Attributes["edition"].Value.ToUpper().CompareTo("Z") == 0){
								zenonly = true;
							}
						}catch{}


						bool allowed = false;

						if(!ponly || (p != Platform.PebblePC && p != Platform.PebblePocket)){
							allowed = true;
						}

						if(zenonly && WolfSensePlatform.Platform == Platform.ZenPocket){
							allowed = false;
						}




						if(allowed){
							t.Add(nam);
						}
					}
				}



				string[] names = new string[t.Count];
				for(int i = 0; i < t.Count; i++){
					names[i] = (string)t[i];
				}
				return names;

			}catch{

			}



			return null;

		}


		public ArrayList MenuBarCommands
		{
			get
			{ 
				return _menubarcommands; 
			}
		}


		public ArrayList MenuBarIcons
		{
			get
			{ 
				return _menubaricons; 
			}
		}



		public string AutoRunCommand 
		{
			get
			{ 
				return _autoruncommand;
			}
		}



		public void ReadAutoRunConfig()
		{
			_autoruncommand = "";
			
			

			try{
				// A missing autorun section gives a null node; the resulting exception is caught
				// and leaves the command "".
				XmlNode n = GetConfigNode(ConfigNode.AutoRun);

				_autoruncommand = n.Attributes["command"].Value;
			}catch{
				_autoruncommand = "";				
			}

		}



		public ArrayList WolfBarInfo
		{
			get
			{ 
				return _wolfbarinfo;
			}
		}

		public string WolfBarDefaultIcon
		{
			get
			{ 
				return _wolfbardefaulticon;
			}
		}
		public string WolfBarMenuIcon
		{
			get
			{ 
				return _wolfbarmenuicon;
			}
		}
		public string WolfBarLiveIcon
		{
			get
			{ 
				return _wolfbarliveicon;
			}
		}
		public string WolfBarLogIcon
		{
			get
			{ 
				return _wolfbarlogicon;
			}
		}
		public string WolfBarStopLogIcon
		{
			get
			{ 
				return _wolfbarstoplogicon;
			}
		}
		public string WolfBarSnapLogIcon
		{
			get
			{ 
				return _wolfbarsnaplogicon;
			}
		}
		public string WolfBarNextIcon
		{
			get
			{ 
				return _wolfbarnexticon;
			}
		}


		/// <summary>
		/// Returns false when there is no wolfbar section or it lacks default, menu or next;
		/// _wolfbarinfo is then left as before. Otherwise the button list is rebuilt. Each child
		/// must carry text, action and iconname, because those reads are outside any try.
		/// </summary>
		public bool ReadWolfBarConfig()
		{

			XmlNode n = null;

			try{
				n = GetConfigNode(ConfigNode.Wolfbar);

				if(n == null)
					return false;

				_wolfbardefaulticon = n.Attributes["default"].Value.ToString();
				_wolfbarmenuicon = n.Attributes["menu"].Value.ToString();
				_wolfbarnexticon = n.Attributes["next"].Value.ToString();
			}catch{
				return false;
			}

			_wolfbarinfo = new ArrayList();


			Platform p = WolfSensePlatform.Platform;


			foreach(XmlNode nn in n.ChildNodes){


				string text = nn.Attributes["text"].Value.ToString();
				string action = nn.Attributes["action"].Value.ToString();
				string iconname = nn.Attributes["iconname"].Value.ToString();

				bool ponly = false;
				bool zenonly = false;

				if(nn.Attributes["edition"] != null){

					if(nn.Attributes["edition"].Value.ToUpper().CompareTo("P") == 0){
						ponly = true;
					}


					if(nn.Attributes["edition"].Value.ToUpper().CompareTo("Z") == 0){
						zenonly = true;
					}

				}



				// Button text is localised by an id built from it, e.g. text "Live" looks up
				// "ICON_LIVE" with "Live" as the fallback.
				string id = "ICON_" + text.ToUpper();
				text = GlobalResources.Resource.ButtonLookup(id, text);

				// The live, log and snap icons are recorded whether or not the button itself
				// passes the edition check below.
				if(action.ToLower().IndexOf("show.live") >= 0){
					_wolfbarliveicon = iconname;
				}

				if(action.ToLower().IndexOf("logger.start") >= 0){
					_wolfbarlogicon = iconname;
				}

				if(action.ToLower().IndexOf("logger.snap") >= 0){
					_wolfbarsnaplogicon = iconname;
				}

				bool editionok = true;


				// Video actions depend on the platform capability; the edition rules that follow
				// can only turn a button off, never back on.
				if(action.ToLower().IndexOf("video") >= 0){
					editionok = PlatformCapabilities.VideoAllowed;
				}




				if(ponly && p == Platform.PebblePC){
					editionok = false;
				}

				if(ponly && p == Platform.PebblePocket){
					editionok = false;
				}

				if(zenonly && p == Platform.ZenPocket){
					editionok = false;
				}

				
				try{

					// All four secondary attributes must be present and secondarycode must parse
					// as an int. Otherwise the catch adds the button with its primary fields only.
					string secondarytext = nn.Attributes["secondarytext"].Value.ToString();
					id = "ICON_" + secondarytext.ToUpper();
					secondarytext = GlobalResources.Resource.ButtonLookup(id, secondarytext);
					
					string secondaryaction = nn.Attributes["secondaryaction"].Value.ToString();

					int secondarycode = int.Parse(nn.Attributes["secondarycode"].Value.ToString());

					string secondaryiconname = nn.Attributes["secondaryiconname"].Value.ToString();

					if(secondaryaction.ToLower().IndexOf("logger.stop") >= 0){
						_wolfbarstoplogicon = secondaryiconname;
					}



					WolfBarMenuInfo info = new WolfBarMenuInfo(text,0,action,iconname,secondarytext,secondaryaction,secondaryiconname,secondarycode);


					if(editionok){
						_wolfbarinfo.Add(info);
					}

				}catch{
					WolfBarMenuInfo info = new WolfBarMenuInfo(text,0,action,iconname);
					if(editionok){
						_wolfbarinfo.Add(info);
					}
				}


			}

			return true;

		}



	}




	/// <summary>
	/// Describes one toolbar button and an optional second state. With the four-argument
	/// constructor, the secondary strings stay "" and secondarycode stays -1. ReadWolfBarConfig
	/// always passes 0 as the id.
	/// </summary>
	public class WolfBarMenuInfo
	{
		public const int STARTSTOPLOGSTATE = 1;

		public string text = "";
		public int id = -1;
		public string action = "";
		public string iconname = "";

		public string secondarytext = "";
		public string secondaryaction = "";
		public string secondaryiconname = "";
		public int secondarycode = -1;

		public WolfBarMenuInfo(string _text, int _id, string _action, string _iconname)
		{
			text = _text;
			id = _id;
			action = _action;
			iconname = _iconname;
		}

		public WolfBarMenuInfo(string _text, int _id, string _action, string _iconname, string _stext, string _saction, string _siconname, int _seccode)
		{

			text = _text;
			id = _id;
			action = _action;
			iconname = _iconname;

			secondaryaction = _saction;
			secondarytext = _stext;
			secondaryiconname = _siconname;

			secondarycode = _seccode;

		}

	}



	}
