namespace com.PrineRex.Utilities
{
	/// <summary>
	/// One note as the note bar and the notes tab show it: its type, its file (or a control
	/// entry such as "!!SHOW"), the text shown, and whether it is an entry to add a note.
	/// </summary>
	public class NoteTagData
	{
		private Notes.NoteType _type;
		private string _notepath;
		private string _text;
		private bool _addable;

		public NoteTagData(Notes.NoteType type, string notepath, string text, bool addable)
		{
			_type = type;
			_notepath = notepath;
			_text = text;
			_addable = addable;
		}

		public Notes.NoteType Type
		{
			get { return _type; }
		}

		public string NotePath
		{
			get { return _notepath; }
		}

		public string Text
		{
			get { return _text; }
		}

		public bool Addable
		{
			get { return _addable; }
		}
	}
}
