using System;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// File helpers.
	/// </summary>
	public class FileRelated
	{
		/// <summary>
		/// Writes text to a file, appending to it or replacing it. Returns false when the file can
		/// not be written.
		/// </summary>
		public static bool WriteTextFile(string filename, string text, bool append)
		{
			try
			{
				using (StreamWriter sw = new StreamWriter(filename, append))
				{
					sw.Write(text);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
