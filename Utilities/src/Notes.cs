using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The notes of one location: files beside the location file, named from it. For the
	/// location "Room 1.loc":
	///   "Room 1.txt", "Room 1.wav", ...        one note of each kind, its extension by type
	///   "Room 1_photo1.jpg", "_photo2.jpg"...   photo notes, numbered from 1
	///   "Room 1_video1.wmv" + "_video1_thumb.jpg" video notes and their thumbnails
	///   "Room 1_photo1.cap", "_video1.cap"      the caption of a photo or video
	///   "Room 1_experiment1.exp", ...           experiment results
	///   "Room 1 Checklist.rtf"                  a field form (FieldFormManager.MakeReportName)
	/// A site's notes are the notes of "Site_note.loc" in the site's folder. A caption file is
	/// plain text: the first line is the time "yyyy-MM-dd HH:mm:ss", the rest the caption.
	/// </summary>
	public class Notes
	{
		/// <summary>
		/// The note types. The mode file and the note bar use other names for some of them;
		/// those share the value of the type they name.
		/// </summary>
		public enum NoteType
		{
			TextNote,
			Text = TextNote,
			note_text = TextNote,
			PhotoNote,
			note_photo = PhotoNote,
			VideoNote,
			note_video = VideoNote,
			AudioNote,
			note_phone = AudioNote,
			DrawingNote,
			EventNote,
			FormNote,
			fieldform = FormNote,
			FormOrReport = FormNote,
			Template = FormNote,
			XMLReportNote,
			FormOrReportXML = XMLReportNote,
			UserDefinedNote,
			note_document = UserDefinedNote,
			StatisticsNote,
			ExperimentNote,
			Calibration = ExperimentNote,
			ExperimentResults,
			Trigger,
			FieldNote,
			field = FieldNote,
			note_location,
			note_comment,
			note_aliastext,
			note_forcetrilateration,
			note_dpathloss,
			note_path,
			note_browser,
			note_zone
		}

		public const string SiteNoteName = "Site_note";
		private const string CaptionTimeFormat = "yyyy-MM-dd HH:mm:ss";

		private static readonly NoteType[] _filetypes = new NoteType[] {
			NoteType.TextNote, NoteType.AudioNote, NoteType.DrawingNote, NoteType.EventNote,
			NoteType.StatisticsNote, NoteType.ExperimentNote, NoteType.ExperimentResults,
			NoteType.Trigger, NoteType.FieldNote, NoteType.XMLReportNote, NoteType.UserDefinedNote };

		private string _base;
		private NoteType _type = NoteType.TextNote;
		private bool _issite = false;

		/// <summary>The notes of a location, from its .loc path or the path of one of its notes.</summary>
		public Notes(string path)
		{
			_base = DirectoryRelated.RemoveExt(path);
		}

		public Notes(string path, NoteType type) : this(path)
		{
			_type = type;
		}

		#region Names and paths

		/// <summary>The file extension of a note type, without the dot.</summary>
		public static string GetExtension(NoteType type)
		{
			switch (type)
			{
				case NoteType.TextNote: return "txt";
				case NoteType.PhotoNote: return "jpg";
				case NoteType.VideoNote: return "wmv";
				case NoteType.AudioNote: return "wav";
				case NoteType.DrawingNote: return "bmp";
				case NoteType.EventNote: return "evt";
				case NoteType.FormNote: return "rtf";
				case NoteType.XMLReportNote: return "xml";
				case NoteType.StatisticsNote: return "sta";
				case NoteType.ExperimentNote: return "cal";
				case NoteType.ExperimentResults: return "exp";
				case NoteType.Trigger: return "trg";
				case NoteType.FieldNote: return "fld";
			}
			return "doc";
		}

		/// <summary>The name shown for a note type; GetNoteFromTypeName reads it back.</summary>
		public string GetNoteDescription(NoteType type)
		{
			return Describe(type);
		}

		private static string Describe(NoteType type)
		{
			switch (type)
			{
				case NoteType.TextNote: return "Text Note";
				case NoteType.PhotoNote: return "Photo";
				case NoteType.VideoNote: return "Video";
				case NoteType.AudioNote: return "Audio Note";
				case NoteType.DrawingNote: return "Drawing";
				case NoteType.EventNote: return "Event Log";
				case NoteType.FormNote: return "Field Form";
				case NoteType.XMLReportNote: return "Report";
				case NoteType.UserDefinedNote: return "Document";
				case NoteType.StatisticsNote: return "Statistics";
				case NoteType.ExperimentNote: return "Calibration";
				case NoteType.ExperimentResults: return "Experiment Results";
				case NoteType.Trigger: return "Trigger";
				case NoteType.FieldNote: return "Field Note";
				case NoteType.note_location: return "Location";
			}
			return type.ToString().Replace("note_", "");
		}

		/// <summary>
		/// The note type of a name from the mode file or a command: a type name or a
		/// description, in any case. Anything else is a user-defined note.
		/// </summary>
		public static NoteType GetNoteFromTypeName(string name)
		{
			string n = (name ?? "").Trim();
			foreach (string en in Enum.GetNames(typeof(NoteType)))
			{
				if (string.Compare(en, n, true) == 0)
				{
					return (NoteType)Enum.Parse(typeof(NoteType), en);
				}
			}
			foreach (NoteType t in Enum.GetValues(typeof(NoteType)))
			{
				if (string.Compare(Describe(t), n, true) == 0)
				{
					return t;
				}
			}
			return NoteType.UserDefinedNote;
		}

		/// <summary>Only notes made by the program can be edited in it.</summary>
		public static bool IsNoteEditable(NoteType type)
		{
			return type == NoteType.TextNote || type == NoteType.DrawingNote || type == NoteType.EventNote
				|| type == NoteType.FormNote || type == NoteType.XMLReportNote || type == NoteType.PhotoNote
				|| type == NoteType.AudioNote;
		}

		/// <summary>Notes the program derives (statistics, results) and the location itself stay.</summary>
		public static bool IsNoteDeletable(NoteType type)
		{
			return type != NoteType.StatisticsNote && type != NoteType.note_location && type != NoteType.ExperimentResults;
		}

		/// <summary>The path of the one note of a type.</summary>
		public string Path(NoteType type)
		{
			return _base + "." + GetExtension(type);
		}

		public string FullLocationPath
		{
			get { return _base + ".loc"; }
		}

		public string ShortLocationName
		{
			get { return System.IO.Path.GetFileName(_base); }
		}

		/// <summary>The name of the folder the notes are in: the site.</summary>
		public string ShortSiteName
		{
			get { return System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(_base)); }
		}

		/// <summary>Set when these are the notes of a site rather than of a location.</summary>
		public bool IsSite
		{
			get { return _issite; }
			set { _issite = value; }
		}

		/// <summary>
		/// The notes of each site that holds path, from the nearest folder up to the root site
		/// folder; null when path is not in a site.
		/// </summary>
		public static Notes[] GetSiteNotes(string path)
		{
			string root = System.IO.Path.GetFullPath(MemoryManager.TheRootSiteFolder).TrimEnd('/', '\\');
			string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
			if (System.IO.Path.GetFileNameWithoutExtension(path) == SiteNoteName)
			{
				dir = System.IO.Path.GetDirectoryName(dir);
			}
			List<Notes> sites = new List<Notes>();
			while (dir != null && dir.Length > root.Length && dir.StartsWith(root, StringComparison.OrdinalIgnoreCase))
			{
				sites.Add(new Notes(dir + "\\" + SiteNoteName + ".loc"));
				dir = System.IO.Path.GetDirectoryName(dir);
			}
			return sites.Count == 0 ? null : sites.ToArray();
		}

		/// <summary>The location whose photo note this is: "Room_photo2.jpg" gives "Room.loc".</summary>
		public static string PhotoNoteRootLocation(string photopath)
		{
			string b = DirectoryRelated.RemoveExt(photopath);
			int i = b.LastIndexOf("_photo", StringComparison.OrdinalIgnoreCase);
			if (i > 0)
			{
				b = b.Substring(0, i);
			}
			return b + ".loc";
		}

		/// <summary>The form's name in a field form note: "Room 1 Checklist.rtf" gives "Checklist".</summary>
		public string GetShortReportName(string reportpath)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(reportpath);
			string loc = ShortLocationName;
			if (name.StartsWith(loc + " ", StringComparison.OrdinalIgnoreCase))
			{
				return name.Substring(loc.Length + 1);
			}
			return name;
		}

		#endregion

		#region Numbered notes

		/// <summary>The next free photo note path, with the extension asked for.</summary>
		public string GetNextPhotoPath(string ext)
		{
			return NextPath("_photo", ext);
		}

		/// <summary>The next free video note path, with the extension asked for.</summary>
		public string GetNextVideoPath(string ext)
		{
			return NextPath("_video", ext);
		}

		/// <summary>The next free experiment results path.</summary>
		public string GetNextExperimentPath()
		{
			return NextPath("_experiment", GetExtension(NoteType.ExperimentResults));
		}

		/// <summary>
		/// base + tag + the number after the highest one in use, so a deleted note's number is
		/// not taken again while later ones exist.
		/// </summary>
		private string NextPath(string tag, string ext)
		{
			int next = 1;
			foreach (string f in Numbered(tag))
			{
				next = Math.Max(next, NumberOf(f, tag) + 1);
			}
			return _base + tag + next.ToString() + "." + ext.TrimStart('.').ToLowerInvariant();
		}

		/// <summary>Files of this location named base + tag + number, of any extension.</summary>
		private List<string> Numbered(string tag)
		{
			List<string> found = new List<string>();
			string dir = System.IO.Path.GetDirectoryName(_base);
			if (dir == null || !Directory.Exists(dir))
			{
				return found;
			}
			foreach (string f in Directory.GetFiles(dir, System.IO.Path.GetFileName(_base) + tag + "*"))
			{
				if (NumberOf(f, tag) > 0)
				{
					found.Add(f);
				}
			}
			found.Sort(delegate (string a, string b) { return NumberOf(a, tag).CompareTo(NumberOf(b, tag)); });
			return found;
		}

		private int NumberOf(string file, string tag)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(file);
			string start = System.IO.Path.GetFileName(_base) + tag;
			if (!name.StartsWith(start, StringComparison.OrdinalIgnoreCase))
			{
				return -1;
			}
			int n;
			return int.TryParse(name.Substring(start.Length), NumberStyles.None, CultureInfo.InvariantCulture, out n) ? n : -1;
		}

		/// <summary>The photo notes in number order; with images only, captions and other files are left out.</summary>
		public string[] FindPhotoNotes(bool imagesonly)
		{
			List<string> photos = new List<string>();
			foreach (string f in Numbered("_photo"))
			{
				if (!imagesonly || IsImage(f))
				{
					photos.Add(f);
				}
			}
			return photos.ToArray();
		}

		/// <summary>The video notes in number order, without their captions and thumbnails.</summary>
		public string[] FindVideoNotes()
		{
			List<string> videos = new List<string>();
			foreach (string f in Numbered("_video"))
			{
				if (!f.EndsWith(".cap", StringComparison.OrdinalIgnoreCase))
				{
					videos.Add(f);
				}
			}
			return videos.ToArray();
		}

		private static bool IsImage(string f)
		{
			string ext = System.IO.Path.GetExtension(f).ToLowerInvariant();
			return ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".bmp" || ext == ".gif";
		}

		#endregion

		#region Captions

		public static string CaptionPathFromPhoto(string photopath)
		{
			return DirectoryRelated.RemoveExt(photopath) + ".cap";
		}

		public static string CaptionPathFromVideo(string videopath)
		{
			return DirectoryRelated.RemoveExt(videopath) + ".cap";
		}

		public static string ThumbnailPathFromVideo(string videopath)
		{
			return DirectoryRelated.RemoveExt(videopath) + "_thumb.jpg";
		}

		public static void WritePhotoCaption(string photopath, string caption, DateTime time)
		{
			WriteCaption(CaptionPathFromPhoto(photopath), caption, time);
		}

		public static void WriteVideoCaption(string videopath, string caption, DateTime time)
		{
			WriteCaption(CaptionPathFromVideo(videopath), caption, time);
		}

		/// <summary>
		/// The caption of a photo, and its time; null when it has none, and the time is then the
		/// photo's own.
		/// </summary>
		public static string GetPhotoCaption(string photopath, out DateTime time)
		{
			return ReadCaption(CaptionPathFromPhoto(photopath), photopath, out time);
		}

		public static string GetVideoCaption(string videopath, out DateTime time)
		{
			return ReadCaption(CaptionPathFromVideo(videopath), videopath, out time);
		}

		private static void WriteCaption(string path, string caption, DateTime time)
		{
			File.WriteAllText(path, time.ToString(CaptionTimeFormat, CultureInfo.InvariantCulture) + "\n" + (caption ?? ""), Encoding.UTF8);
		}

		private static string ReadCaption(string path, string mediapath, out DateTime time)
		{
			time = File.Exists(mediapath) ? File.GetLastWriteTime(mediapath) : DateTime.Now;
			if (!File.Exists(path))
			{
				return null;
			}
			string text = File.ReadAllText(path, Encoding.UTF8);
			int nl = text.IndexOf('\n');
			string first = nl < 0 ? text : text.Substring(0, nl);
			DateTime t;
			if (DateTime.TryParseExact(first.Trim(), CaptionTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
			{
				time = t;
				return nl < 0 ? "" : text.Substring(nl + 1);
			}
			return text;
		}

		/// <summary>The thumbnail saved with a video, or null when there is none.</summary>
		public static Image GetVideoThumbnail(string videopath)
		{
			string thumb = ThumbnailPathFromVideo(videopath);
			if (!File.Exists(thumb))
			{
				return null;
			}
			using (Image img = Image.FromFile(thumb))
			{
				return new Bitmap(img);
			}
		}

		#endregion

		#region The notes there are

		/// <summary>Every note file of the location, the location file itself left out.</summary>
		public List<string> GetAllNotes()
		{
			List<string> notes = new List<string>();
			foreach (string f in LocationManager.GetRelatedFiles(FullLocationPath))
			{
				if (!f.EndsWith(".loc", StringComparison.OrdinalIgnoreCase))
				{
					notes.Add(f);
				}
			}
			return notes;
		}

		/// <summary>
		/// A NoteTagData for each note there is (captions and thumbnails go with their photo or
		/// video); with header, the location itself comes first.
		/// </summary>
		public ArrayList GetAllNoteTagData(bool header)
		{
			ArrayList tags = new ArrayList();
			if (header)
			{
				tags.Add(new NoteTagData(NoteType.note_location, FullLocationPath, ShortLocationName, false));
			}
			foreach (string f in GetAllNotes())
			{
				string ext = System.IO.Path.GetExtension(f).ToLowerInvariant();
				if (ext == ".cap" || f.EndsWith("_thumb.jpg", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				NoteType t = TypeOfFile(f);
				tags.Add(new NoteTagData(t, f, Describe(t), false));
			}
			return tags;
		}

		public ArrayList GetAllNoteTagData()
		{
			return GetAllNoteTagData(false);
		}

		private NoteType TypeOfFile(string f)
		{
			if (NumberOf(f, "_photo") > 0)
			{
				return NoteType.PhotoNote;
			}
			if (NumberOf(f, "_video") > 0)
			{
				return NoteType.VideoNote;
			}
			if (NumberOf(f, "_experiment") > 0)
			{
				return NoteType.ExperimentResults;
			}
			string ext = System.IO.Path.GetExtension(f).TrimStart('.').ToLowerInvariant();
			if (System.IO.Path.GetFileNameWithoutExtension(f).Length > ShortLocationName.Length)
			{
				return ext.IndexOf("xml") >= 0 ? NoteType.XMLReportNote : (ext == "rtf" ? NoteType.FormNote : NoteType.UserDefinedNote);
			}
			foreach (NoteType t in _filetypes)
			{
				if (GetExtension(t) == ext)
				{
					return t;
				}
			}
			return NoteType.UserDefinedNote;
		}

		/// <summary>
		/// The types a note can still be added of: photos, videos and forms always, the others
		/// while the location has none.
		/// </summary>
		public ArrayList GetAddableNotes()
		{
			ArrayList types = new ArrayList();
			foreach (NoteType t in new NoteType[] { NoteType.TextNote, NoteType.PhotoNote, NoteType.VideoNote, NoteType.AudioNote,
				NoteType.DrawingNote, NoteType.EventNote, NoteType.FormNote, NoteType.FormOrReportXML })
			{
				if (t == NoteType.PhotoNote || t == NoteType.VideoNote || t == NoteType.FormNote || t == NoteType.XMLReportNote || !File.Exists(Path(t)))
				{
					types.Add(t);
				}
			}
			return types;
		}

		/// <summary>The note bar's add buttons: text, photo, video and audio.</summary>
		public ArrayList GetSimpleAddableNoteTagData()
		{
			ArrayList tags = new ArrayList();
			foreach (NoteType t in new NoteType[] { NoteType.TextNote, NoteType.PhotoNote, NoteType.VideoNote, NoteType.AudioNote })
			{
				tags.Add(new NoteTagData(t, Path(t), Describe(t), true));
			}
			return tags;
		}

		/// <summary>The statistics note's text, or null when the location has none.</summary>
		public string GetStats()
		{
			string p = Path(NoteType.StatisticsNote);
			return File.Exists(p) ? File.ReadAllText(p) : null;
		}

		#endregion
	}
}
