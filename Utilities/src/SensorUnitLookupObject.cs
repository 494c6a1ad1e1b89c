using System;

namespace com.PrineRex.Shared.Sensors
{
	/// <summary>
	/// One entry of a SensorUnitLookupTable: a sensor or unit code and its name.
	/// </summary>
	public class SensorUnitLookupObject
	{
		private string _name;
		private int _code;

		public SensorUnitLookupObject(string name, int code)
		{
			_name = name;
			_code = code;
		}

		public string Name { get { return _name; } }

		public int Code { get { return _code; } }
	}
}
