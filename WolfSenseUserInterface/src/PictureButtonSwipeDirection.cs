namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// The direction a picture button was swiped in (see PictureButtonSwipedArgs).
	/// </summary>
	public enum PictureButtonSwipeDirection
	{
		Left,
		Right,
		Up,
		Down
	}
}
