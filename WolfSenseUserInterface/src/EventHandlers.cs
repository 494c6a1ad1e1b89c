/*
 * Declares the delegate types that the user interface's controls, dialogs and action processor use
 * for their events. Each takes the sender first and an argument object second, so a handler method
 * must match that signature exactly to be subscribed.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	// The handlers of the events the user interface raises, each with the arguments its raisers
	// pass.
	public delegate void ActivateMenuHandler(object sender, ActivateMenuArgs arg);
	public delegate void AirVelocityMeasureClickedHandler(object sender, AirVelocityMeasureClickedArgs arg);
	public delegate void AutoProcessHandler(object sender, AutoProcessArgs arg);
	public delegate void CalibrationWarningHandler(object sender, CalibrationWarningArgs arg);
	/// <summary>
	/// The dialogs subscribe with this type to WolfCaptionBar.CaptionButtonClicked. EasterEgg,
	/// HomeSurvey and StartLogger each use it to set their DialogResult.
	/// </summary>
	public delegate void CaptionButtonClickedHandler(object sender, CaptionButtonArgs arg);
	public delegate void InterfaceLockedHandler(object sender, InterfaceLockedArgs arg);
	public delegate void KeyboardRequestedHandler(object sender, KeyboardRequestedArgs arg);
	public delegate void LoggerStateChangedEventHandler(object sender, LoggerStateChangedEventArgs e);
	public delegate void MeasurePointClickedHandler(object sender, MeasurePointArgs arg);
	public delegate void NotesEditHandler(object sender, NotesEditArgs e);
	public delegate void PhotoReviewPhotoClickedHandler(object sender, PhotoReviewPhotoClickedArgs arg);
	public delegate void PictureButtonClickedHandler(object sender, PictureButtonArgs arg);
	public delegate void PictureButtonSwipedHandler(object sender, PictureButtonSwipedArgs arg);
	public delegate void ProbeHelpSelectedHandler(object sender, ProbeHelpSelectedArgs arg);
	/// <summary>
	/// Unlike its neighbours, this name has no Handler suffix. WolfActionProcessor declares an
	/// event with the same name, ProbeSimulationStarted, of this type.
	/// </summary>
	public delegate void ProbeSimulationStarted(object sender, EventArgs e);
	public delegate void ProbeStateChangedHandler(object sender, ProbeStateChangedArgs e);
	public delegate void ReadingDisplaySelectedHandler(object sender, ReadingDisplaySelectedEventArgs arg);
	public delegate void ReadingEnableStateChangedHandler(object sender, ReadingEnableStateChangedArgs e);
	public delegate void SensorTipSelectedHandler(object sender, SensorTipSelectedArgs arg);
	public delegate void SIPButtonClickedHandler(object sender, SIPButtonArgs arg);
	public delegate void TileButtonClickedHandler(object sender, TileButtonArgs arg);
	public delegate void UpdateLocationsEventHandler(object sender, EventArgs e);
	public delegate void UpdateWolfStatusHandler(object sender, EventArgs arg);
	/// <summary>
	/// WolfActionProcessor's WifiStatusChanged event is of this type. It is raised with a new
	/// EventArgs after the live-service dialog closes with a result that is not Retry, Cancel or
	/// Abort.
	/// </summary>
	public delegate void WifiStatusChangedHandler(object sender, EventArgs e);
	public delegate void WindowButtonClickedHandler(object sender, WindowButtonEventArgs e);
	public delegate void WindowTabSelectedHandler(object sender, WindowTabSelectedArgs arg);
	public delegate void WolfWindowMessageHandler(object sender, WolfWindowMessageArgs arg);
}
