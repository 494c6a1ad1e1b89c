using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The documents kept with the program (manuals, forms to read in the field), in the folder
	/// "WolfSense Documents" of the documents folder.
	/// </summary>
	public class DocumentsManager
	{
		private string _path;

		public DocumentsManager()
		{
			_path = new WolfPaths().MyDocsFolder + "WolfSense Documents\\";
			Directory.CreateDirectory(_path);
		}

		/// <summary>The documents folder, ending in a separator.</summary>
		public string Path
		{
			get { return _path; }
		}

		/// <summary>Copies a file into the documents, in the sub-folder sub ("" for the top).</summary>
		public void AddToDocuments(string file, string sub)
		{
			string target = _path + (sub.Length > 0 ? sub.TrimEnd('\\', '/') + "\\" : "");
			Directory.CreateDirectory(target);
			File.Copy(file, target + System.IO.Path.GetFileName(file), true);
		}

		public void DeleteFile(string file)
		{
			File.SetAttributes(file, FileAttributes.Normal);
			File.Delete(file);
		}
	}
}
