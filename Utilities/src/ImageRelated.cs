using System;
using System.Drawing;
using System.IO;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Picture helpers.
	/// </summary>
	public class ImageRelated
	{
		/// <summary>
		/// The picture scaled down, keeping its shape, to fit maxwidth x maxheight (never below
		/// minsize pixels a side); a picture that fits is given back as it is.
		/// </summary>
		public static Image ScaleToMax(Image image, int maxwidth, int maxheight, int minsize)
		{
			double scale = Math.Min((double)maxwidth / image.Width, (double)maxheight / image.Height);
			if (scale >= 1.0)
			{
				return image;
			}
			int w = Math.Max(minsize, (int)(image.Width * scale));
			int h = Math.Max(minsize, (int)(image.Height * scale));
			return new Bitmap(image, w, h);
		}

		/// <summary>
		/// A copy of the picture in the file fitted to width x height, read without keeping the
		/// file open. A file that can not be read gives a blank picture of that size, and the
		/// failure goes to the log when there is one.
		/// </summary>
		public static Image SmartThumbnail(string path, int width, int height, WolfErrorLog log)
		{
			try
			{
				using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(path)))
				using (Image image = Image.FromStream(ms))
				{
					return new Bitmap(ScaleToMax(image, width, height, 1));
				}
			}
			catch (Exception ex)
			{
				if (log != null)
				{
					log.Log(WolfErrorLog.ErrorMessageLevel.Error, "Thumbnail " + path + ": ", ex);
				}
				return new Bitmap(Math.Max(1, width), Math.Max(1, height));
			}
		}
	}
}
