namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A step of the calibration wizard: it works on the shared calibration and hands it back,
	/// and runs its commands through the action processor (IActionDialog).
	/// </summary>
	public interface ICalibrationWizardDialog : IActionDialog
	{
		Calibration Calibration { get; set; }
	}
}
