using System;
using System.Collections;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Finds the photos or videos on a camera card or other removable media, to import them as
	/// notes.
	/// </summary>
	public class ExternalPhotoVideoManager
	{
		public enum ImageMode
		{
			PHOTO,
			VIDEO
		}

		/// <summary>A picture or video found: its file, its date and its size in MB as text.</summary>
		public class WolfPictureInfo
		{
			public string path;
			public DateTime date;
			public string sizeinfo = "";
		}

		private static readonly string[] _photoext = new string[] { ".jpg", ".jpeg", ".png", ".bmp" };
		private static readonly string[] _videoext = new string[] { ".wmv", ".avi", ".mp4", ".mov", ".mpg", ".3gp" };

		/// <summary>The photos or videos on every removable medium, newest first.</summary>
		public static ArrayList GetCameraCardImageFiles(ImageMode mode)
		{
			ArrayList found = new ArrayList();
			string[] exts = mode == ImageMode.PHOTO ? _photoext : _videoext;
			foreach (string drive in DirectoryRelated.GetRemovableMedia(true))
			{
				Scan(new DirectoryInfo(drive), exts, found);
			}
			found.Sort(new NewestFirst());
			return found;
		}

		private static void Scan(DirectoryInfo dir, string[] exts, ArrayList found)
		{
			try
			{
				foreach (FileInfo fi in dir.GetFiles())
				{
					if (Array.IndexOf(exts, fi.Extension.ToLowerInvariant()) >= 0)
					{
						WolfPictureInfo info = new WolfPictureInfo();
						info.path = fi.FullName;
						info.date = fi.LastWriteTime;
						info.sizeinfo = (fi.Length / (1024.0 * 1024.0)).ToString("0.0");
						found.Add(info);
					}
				}
				foreach (DirectoryInfo sub in dir.GetDirectories())
				{
					Scan(sub, exts, found);
				}
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		private class NewestFirst : IComparer
		{
			public int Compare(object a, object b)
			{
				return ((WolfPictureInfo)b).date.CompareTo(((WolfPictureInfo)a).date);
			}
		}
	}
}
