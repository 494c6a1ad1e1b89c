using System;
using System.IO;
using System.Threading;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Copies a file on a background thread, so that the caller goes on at once; with move set,
	/// the source is removed once copied. A failed copy leaves the source in place.
	/// </summary>
	public class BackgroundFileCopy
	{
		public BackgroundFileCopy(string source, string destination, bool move)
		{
			Thread t = new Thread(delegate ()
			{
				try
				{
					File.Copy(source, destination, true);
					if (move)
					{
						File.Delete(source);
					}
				}
				catch
				{
				}
			});
			t.IsBackground = true;
			t.Start();
		}
	}
}
