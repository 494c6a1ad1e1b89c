using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Which entries of a reading's pop-up menu a reseller (OEM) allows, and whether the menu
	/// shows at all. Each is a switch in the registry section "OEMPopUpMenu" (1 allows, 0 hides);
	/// all are allowed until set.
	/// </summary>
	public static class OEMPopUpMenuControl
	{
		private static bool Allowed(string name)
		{
			return (int)new WolfRegistry("OEMPopUpMenu").GetRegistryItem(name, 1) != 0;
		}

		public static bool PopUpMenuAllowed { get { return Allowed("PopUpMenu"); } }

		public static bool ChangeUnitAllowed { get { return Allowed("ChangeUnit"); } }

		public static bool SensorTipsAllowed { get { return Allowed("SensorTips"); } }

		public static bool SetAlarmsAllowed { get { return Allowed("SetAlarms"); } }

		public static bool DisableParamsAllowed { get { return Allowed("DisableParams"); } }
	}
}
