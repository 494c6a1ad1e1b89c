using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Builds the JSON document of one set of live readings posted to the web service:
	///
	///   { "utc": "2026-03-01T10:00:00Z", "auth": "...", "generator": "WolfSense", "deviceid": "...",
	///     "model": "...", "stationid": "...", "battery": "Ok", "status": "Ok",
	///     "data": [ { "name": "Carbon Dioxide", "unit": "ppm", "sensor": 9004, "unitcode": 4,
	///                 "value": "450", "probeid": "9" } ] }
	/// </summary>
	public class PrineRexJSON
	{
		private JObject _doc;
		private JArray _data;

		public void StartJSON(DateTime utc, string auth, string generator, string deviceid, string model, string stationid, string battery, string status)
		{
			_data = new JArray();
			_doc = new JObject();
			_doc["utc"] = utc.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "Z";
			_doc["auth"] = auth;
			_doc["generator"] = generator;
			_doc["deviceid"] = deviceid;
			_doc["model"] = model;
			_doc["stationid"] = stationid;
			_doc["battery"] = battery;
			_doc["status"] = status;
			_doc["data"] = _data;
		}

		public void AddData(string name, string unit, int sensorcode, int unitcode, string value, string probeid)
		{
			JObject d = new JObject();
			d["name"] = name;
			d["unit"] = unit;
			d["sensor"] = sensorcode;
			d["unitcode"] = unitcode;
			d["value"] = value;
			d["probeid"] = probeid;
			_data.Add(d);
		}

		public string Finish()
		{
			return _doc.ToString(Newtonsoft.Json.Formatting.None);
		}
	}
}
