/*
 * Decides which note types may be used. The configured type names are turned into note types once,
 * when the object is built. Each query then checks those types together with what the platform
 * allows for camera, video and field forms.
 */
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class NoteControl
	{
		Notes.NoteType[] _allowednotes;
		public NoteControl()
		{
			try
			{
				WolfConfig wc = new WolfConfig();
				string[] noteslist = wc.NoteTypes();
				_allowednotes = new Notes.NoteType[noteslist.Length];
				for(int i=0; i<noteslist.Length; i++)
					_allowednotes[i] = Notes.GetNoteFromTypeName(noteslist[i]);
			}
			catch
			{
				//No notes allowed...
			}
		}
		//============================
		public bool IsAllowed( Notes.NoteType nt )
		{
			// Null when reading the configuration failed, so no note type is allowed.
			if(_allowednotes==null)
				return false;
			for(int i=0;i<_allowednotes.Length; i++)
			{
				if(nt == Notes.NoteType.PhotoNote && PlatformCapabilities.CameraAllowed==false)
					return false;
				if(nt == Notes.NoteType.VideoNote && PlatformCapabilities.VideoAllowed==false)
					return false;
				if(nt == Notes.NoteType.FormNote && PlatformCapabilities.FieldFormAllowed==false)
					return false;
								
				if(nt == _allowednotes[i])
					return true;
				if(nt == Notes.NoteType.XMLReportNote && _allowednotes[i]==Notes.NoteType.FormNote)
					return true;
			}
			return false;
		}
	}
}
