/*
 * Event data pairing a note request from the nested NoteAction enum with the NoteTagData of the
 * note it concerns.
 */
using System;
using com.PrineRex.Analysis;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class NotesEditArgs : EventArgs
	{
		public NoteAction action;
		public NoteTagData notedata;

		public NotesEditArgs(NoteAction a, NoteTagData ntd)
		{
			action = a;
			notedata = ntd;
		}
		public enum NoteAction
		{
			None,
			Edit,
			Display,
			ReviewPhotos,
			ReviewVideos
		}
	}
}
