/*
 * Event data from photo review asking handlers to refresh or view, with the path of the photo
 * involved.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class PhotoReviewPhotoClickedArgs : EventArgs
	{
		public PhotoReviewAction Action;
		public string PhotoPath;
		public PhotoReviewPhotoClickedArgs(PhotoReviewAction a, string n)
		{
			Action = a;
			PhotoPath = n;
		}

		public enum PhotoReviewAction
		{ 
			Refresh,
			View
		};
	}
}
