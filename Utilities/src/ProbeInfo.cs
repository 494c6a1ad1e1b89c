using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// One attached probe, as the probe status gives it (see ProbeStatusDecode).
	/// </summary>
	public class ProbeInfo
	{
		public int id = -1;
		public string name = "";
		public string serial = "";
		public int probemodelnum = 0;
		public bool ready = false;
		public bool simulated = false;
		public bool batteryok = true;
		public int batterypercent = 0;
		public string batterystatus = "";
	}
}
