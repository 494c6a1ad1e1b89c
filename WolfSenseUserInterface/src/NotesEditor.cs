/*
 * Creates, opens, attaches and deletes one note of a location, choosing a dialog or an outside
 * program by note type. A constructor settles the type, either from a name or as given. Init then
 * turns the path into the note's file path and builds a Notes object for it. Create, ShowOrEdit,
 * Attach and Delete each branch on the type. Create hands types the program edits itself on to
 * Edit, and ShowOrEdit hands a photo or video whose file does not exist yet to Create. Several
 * actions ask the action processor to refresh the notes after they add a file.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;

namespace com.PrineRex.WolfSenseUserInterface
{
public class NotesEditor
{
	private Notes.NoteType _notetype;
	private string _path;
	private Notes _notes;
	private WolfActionProcessor _actionprocessor;
	private WolfErrorLog _errorlog = null;
	//==========================
	public void OverridePath(string p)
	{
		_path = p;
	}
	//==========================
	public Notes.NoteType GetNoteType()
	{
		return _notetype;
	}
	//==========================
	public NotesEditor(WolfActionProcessor ap, string path, string typename, WolfErrorLog log)
	{
		_actionprocessor = ap;
		_errorlog = log;
		_notetype = Notes.GetNoteFromTypeName(typename);
		Init(path, _notetype);
	}
	//==========================
	public NotesEditor(string path, Notes.NoteType type, WolfErrorLog log)
	{
		_errorlog  = log;
		_notetype = type;
		Init(path, type);
	}
	//=====================
	protected void Init(string path, Notes.NoteType type)
	{
		if(_errorlog!=null)
			_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "NOTEMANAGER: Path = "+path); //Temporary

		// With no extension, the note type's extension is appended; the dot is left out when the
		// path already holds one anywhere. For a text note, "Room 1" becomes "Room 1.txt".
		string pathextension = DirectoryRelated.GetExt(path).ToLower();
		string ditch = ".";
		if(path.IndexOf(ditch)>=0)
			ditch = "";
		if(pathextension.Length==0) //Maybe a tiny error here. Location name has a decimal valued number in it.
			path = path+ditch+Notes.GetExtension(_notetype);
			
		// A location path gets the note type's extension in place of its own, so the note file
		// sits beside the location file.
		if(pathextension.IndexOf("loc")>=0) //If _path is a location file... then set the extension to what it should be depending on the note type
		{
			path = Path.ChangeExtension(path, Notes.GetExtension(_notetype));
		}
		_path = path;
		if(_errorlog!=null)
			_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Info, "NOTEMANAGER: _path = "+_path); //Temporary

		_notes = new Notes(path, _notetype);

		// Any ".loc" still in the path after the change above, as in a folder name, ends
		// construction with an exception.
		if(path.ToLower().IndexOf(".loc")>0)
		{
			throw new Exception("Bad note path name. Can not contain .loc!");
		}
		
		_path = path;
		_notetype = type;
		
		_notes = new Notes(path, _notetype);
	}
	//=========================
	public bool Create()
	{
		// Types the program edits itself open their editor on the new path. A field form first
		// copies its template there, and when that copy fails nothing opens.
		if(_notetype == Notes.NoteType.TextNote)
			return Edit();
		if(_notetype == Notes.NoteType.DrawingNote)
			return Edit();
		if(_notetype == Notes.NoteType.EventNote)
			return Edit();
		if(_notetype == Notes.NoteType.FormNote)
			return CreateReport()&&Edit();
		if(_notetype == Notes.NoteType.XMLReportNote)
			return Edit();
		if(_notetype == Notes.NoteType.PhotoNote)
			return CapturePhoto(_path);
		if(_notetype == Notes.NoteType.UserDefinedNote)
			return AttachUser();
		if(_notetype ==  Notes.NoteType.AudioNote)
			return AudioNotes(_path);
		if(_notetype == Notes.NoteType.VideoNote)
			return CaptureVideo(_path);
		return false;
	}
	//=======================
	public bool Attach()
	{
		if(_notetype == Notes.NoteType.PhotoNote)
			return AttachExistingPhoto();
		if(_notetype == Notes.NoteType.VideoNote)
			return AttachExistingVideo();
		return false;
	}
	//========================
	public bool Delete()
	{
		try
		{
			// Attributes are reset to Normal first, since deleting a read-only file throws. A
			// missing file still counts as deleted, and any failure gives false.
			FileInfo fineinfo = new FileInfo(_path);
			if(fineinfo.Exists)
			{
				fineinfo.Attributes = FileAttributes.Normal;
				fineinfo.Delete();
			}
			if(_notetype == Notes.NoteType.PhotoNote)
			{
				fineinfo = new FileInfo(Notes.CaptionPathFromPhoto(_path));
				if(fineinfo.Exists)
				{
					fineinfo.Attributes = FileAttributes.Normal;
					fineinfo.Delete();
				}
			}
			return true;
		}
		catch
		{
		}
		return false;
	}
	//=============================
	public bool Edit()
	{
		return ShowOrEdit(false);
	}
	//==============================
	public bool Show()
	{
		return ShowOrEdit(true);
	}
	//=================================
	public bool ShowOrEdit(bool showonly)
	{
		string name = StringRelated.SensibleLocationName(_path);
		bool exists = false;
		try
		{
			FileInfo file = new FileInfo(_path);
			exists = file.Exists;
		}
		catch
		{
		}
		if(_notetype == Notes.NoteType.TextNote)
		{
			TextEdit te = new TextEdit("Text Note: "+name, _path);
			if(showonly)
				te.ReadOnly = true;
			te.ShowDialog();
			return true;
		}
		if(_notetype == Notes.NoteType.StatisticsNote)
		{
			TextEdit te = new TextEdit("Statistics: "+name);
			string stats = _notes.GetStats();
			if(stats==null)
				stats = "Stats are not available for this file.";
			te.Value = stats;
			te.ReadOnly = true;
			te.ShowDialog();
			return true;
		}
		if(_notetype == Notes.NoteType.DrawingNote)
		{
			DrawPad dp = new DrawPad("Drawing Note: " + name, _path);
			// The drawing is copied over the note only when the pad closes with OK and has left a
			// temporary file.
			if(dp.ShowDialog()==DialogResult.OK && dp.TempSaveFile.Length>0)
			{
				new BackgroundFileCopy(dp.TempSaveFile, _path, true);
			}
			return true;
		}
		if(_notetype == Notes.NoteType.EventNote)
		{
			EventNote dude = new EventNote("Event Note: " + name, _path);
			dude.ShowDialog();
			return true;
		}
		if(_notetype == Notes.NoteType.PhotoNote)
		{
			// An existing photo opens in a form shown without blocking, and a missing one is
			// captured instead through Create. If the form cannot be made, no later branch matches
			// and the result is false.
			if(exists)
			{
				try
				{
					DrawingAndPhotoForm frm = new DrawingAndPhotoForm(_path, "Photo Note: "+name, _actionprocessor);
					frm.ErrorLog = _errorlog;
					frm.Show();
					frm.TopMost = true; //Otherwise it shows up creepy far in the back
					return true;
				}
				catch(Exception e)
				{
					e.ToString();
				}
			}
			else
				return Create();
		}
		if(_notetype == Notes.NoteType.ExperimentNote)
		{
			CalibrationExplorer ce = new CalibrationExplorer(_path, "Calibration: "+name);
			ce.ShowDialog();
			return true;
		}
		if(_notetype == Notes.NoteType.ExperimentResults)
		{
			ExperimentResults dude = new ExperimentResults(_path, _errorlog);
			dude.ShowDialog();
			return true;
		}
		if(_notetype == Notes.NoteType.FormNote)
			return ExternalEditor();
		if(_notetype == Notes.NoteType.XMLReportNote)
			return EditXMLReport();
		if(_notetype == Notes.NoteType.AudioNote)
			return AudioNotes(_path);
		// A missing video is recorded through Create rather than played.
		if(_notetype == Notes.NoteType.VideoNote)
		{
			if(exists)
				return PlayVideo(_path);
			return Create();
		}
		if(_notetype == Notes.NoteType.UserDefinedNote)
			return ExternalEditor();
			
		return false;
	}
	//========================
	protected Image LoadPhoto(string f)
	{
		return new Bitmap(f);
	}
	//===============================
	private bool CreateReport()
	{
		if(PlatformCapabilities.FieldFormAllowed==false)
			return false;

		FieldFormManager ffm = new FieldFormManager();
		// LocateSource finds the form template for this note path; when there is none, no report
		// is made.
		string source = ffm.LocateSource(_path);
		if(source== null)
			return false;
		try
		{
			// The copy overwrites any file already at the note path, and its attributes are set to
			// Normal so the copy can be edited.
			File.Copy(source, _path, true);
			FileInfo fineinfo = new FileInfo(_path);
			fineinfo.Attributes = FileAttributes.Normal;
			if(_actionprocessor!=null)
				_actionprocessor.RefreshNotes();
			return true;
		}
		catch
		{
		}
		return false;
	}
	//==========================
	public void AutoAddEvent(DateTime tm, String s)
	{
		// Each call adds one entry and saves the event note at once.
		Events events = new Events(_path);
		events.AddItem(tm, s);
		events.Save();
	}
	//=========================
	private bool ExternalEditor()
	{
		try
		{
			ProgramControl.ShellOpen(_path);
			return true;
		}
		catch
		{
		}
		return false;
	}
	//=========================
	private bool PlayVideo(string videopath)
	{
		try
		{
			return (LaunchExternalApp.Launch(LaunchExternalApp.ExternalAppType.VideoPlayer, videopath, true, false, _errorlog));
			
		}
		catch
		{
		}
		return false;
	}
	//=======================
	private bool AudioNotes(string locname)
	{
		try
		{
			WolfPaths paths = new WolfPaths();
			try
			{
				// An empty name falls back to "location.loc" under the root site path. A name with
				// no dot is taken as a folder and gets "location.loc" inside it. The file is
				// created empty when missing, and a failure in this block still lets the audio
				// program launch.
				if(locname.Length==0)
				{
					locname = _actionprocessor.WolfSettings.LoggerSettings.RootSitePath+"location.loc";
				}
				if(locname.IndexOf('.')<0)
				{
					if(locname.EndsWith("\\"))
						locname+="location.loc";
					else
						locname+="\\location.loc";
				}
				if(!File.Exists(locname))
				{
					FileRelated.CreateEmptyFile(locname);
				}
			}
			catch
			{
			}
			return LaunchExternalApp.Launch(LaunchExternalApp.ExternalAppType.Audio, locname, true, false, _errorlog);
		}
		catch
		{
		}
		return false;
	}
	//======================
	public bool AttachUser()
	{
		OpenFileDialog fd = new OpenFileDialog();
		WolfPaths paths= new WolfPaths();
		fd.Filter = "All Files (*.*)|*.*";
		fd.FilterIndex = 0;
		fd.InitialDirectory = paths.MyDocsFolder;

		if(fd.ShowDialog()==DialogResult.OK)
		{
			string srcpath = fd.FileName;
			string ext = DirectoryRelated.GetExt(srcpath);
			// The chosen file is copied beside the note as its base name plus "_user" and the
			// file's extension. An existing file of that name makes the copy fail, and the result
			// is then false.
			string destpath = DirectoryRelated.RemoveExt(_path)+"_user."+ext;

			try
			{
				File.Copy(srcpath, destpath, false);
				_actionprocessor.RefreshNotes();
				return true;
			}
			catch
			{
			}
		}
		return false;
	}
	//======================
	public bool CapturePhoto(string locname)
	{
		if(PlatformCapabilities.CameraAllowed==false)
			return false;
			
		return LaunchExternalApp.Launch(LaunchExternalApp.ExternalAppType.Camera, locname, true, false, _errorlog);
	}
	//======================
	public bool CaptureVideo(string locname)
	{
		if(PlatformCapabilities.VideoAllowed==false)
			return false;
			
		return LaunchExternalApp.Launch(LaunchExternalApp.ExternalAppType.VideoCamera, locname, true, false, _errorlog);
	}
	//======================
	public bool AttachExistingPhoto()
	{
		ImportPhotos importphotos = new ImportPhotos(_notes, false);
		importphotos.ErrorLog = _errorlog;
		importphotos.ShowDialog();
		if(_actionprocessor!= null)
			_actionprocessor.RefreshNotes();
		return true;
	}
	//======================
	public bool AttachExistingVideo()
	{
		ImportPhotos importphotos = new ImportPhotos(_notes, true);
		importphotos.ErrorLog = _errorlog;
		importphotos.ShowDialog();
		if(_actionprocessor!= null)
			_actionprocessor.RefreshNotes();
		return true;
	}
	//======================
	public bool AttachExperimentResults(string expdata)
	{
		// The number goes after the highest experiment number in use. With "Room_experiment1.exp"
		// and "Room_experiment3.exp" present, this gives "Room_experiment4.exp".
		string filepath = _notes.GetNextExperimentPath();

		try
		{
			FileRelated.WriteTextFile(filepath, expdata, false);
			if(_actionprocessor!=null)
				_actionprocessor.RefreshNotes();
			return true;
		}
		catch
		{
		}
		return false;
	}
	//==========================
	public bool ManageFieldForms()
	{
		ManageTemplates mt = new ManageTemplates();
		mt.ShowDialog();
		return true;
	}
	//=====================
	public bool AddToTextNote(string path, string text)
	{
		try
		{
			// Writes to the path given, not to this editor's note; any failure gives false.
			FileRelated.WriteTextFile(path, text, true);
			return true;
		}
		catch
		{
			return false;
		}
	}
	//=======================
	protected bool EditXMLReport()
	{
		FieldFormManager ffm = new FieldFormManager();
		string templatepath = ffm.LocateSource(_path);
		Analysis.ExperimentData ed = new Analysis.ExperimentData();
		Analysis.GenericForm genericform = new Analysis.GenericForm(templatepath, _notes.GetShortReportName(_path));
		genericform.Data = ed;
		// The form is filled from the note path before the wizard opens, so editing starts from
		// what was saved there.
		genericform.LoadExperimentFrom(_path);
		DialogResult result = DialogResult.None;
		// Retry opens the wizard again on the same form. Cancel or No ends without saving, and any
		// other result saves the form back to the note path.
		do
		{
			GenericExperimentWizard wizard = new GenericExperimentWizard(genericform, _actionprocessor);
			result = wizard.ShowDialog();
			if(result==DialogResult.Cancel || result==DialogResult.No)
				return false;
		}while(result == DialogResult.Retry);

		if(result==DialogResult.Cancel)
			return false;
		genericform.SaveExperimentTo(_path);
		return true;
	}
}
}
