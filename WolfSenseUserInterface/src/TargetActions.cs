namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// The item chosen in a reading's pop-up menu (see ReadingMenuManager and TargetData).
	/// </summary>
	public enum TargetActions
	{
		ChangeUnitTo,
		TVOCList,
		Disable,
		SensorTips,
		SetAlarms,
		ShowAlarms,
		BypassStabilization,
		CalibrationWarning,
		CondensationWarning,
		HumidityWarning,
		HCHO_HICO,
		HCHO_LORH,
		HCHO_NOCO,
		BatteryWarning
	}
}
