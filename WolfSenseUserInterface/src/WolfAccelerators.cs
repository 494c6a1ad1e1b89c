namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// What a keyboard accelerator of the main window does (see WolfSenseMainWindow.ExecuteAccelerator).
	/// </summary>
	public enum WolfAccelerators
	{
		SimulateProbe,
		HideSimulation,
		ServiceMenu,
		BypassStabilization,
		ToggleBackup,
		PitotConstant,
		OEMProps,
		AdvancedProbeMenu,
		EnviroVariables,
		UserReadings,
		Development,
		ResetLicensing,
		SnapShotLogKey
	}
}
