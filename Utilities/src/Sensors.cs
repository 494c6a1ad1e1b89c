using System;
using System.Collections.Generic;
using System.Globalization;

namespace com.PrineRex.Shared.Sensors
{
	/// <summary>
	/// The sensor codes the core and the probes report (the sensor attribute of a reading), with
	/// their names, short names, aliases and the class of sensor each one is.
	/// </summary>
	public class Sensors
	{
		public enum ParamOut
		{
			Temperature = 0,
			Relative_Humidity = 1,
			Dew_Point = 2,
			Carbon_Dioxide = 4,
			Air_Velocity = 5,
			Carbon_Monoxide = 10,
			Ozone = 11,
			Ammonia = 12,
			Nitric_Oxide = 13,
			Nitrogen_Dioxide = 14,
			Sulfur_Dioxide = 15,
			Hydrogen_Sulfide = 16,
			Chlorine = 17,
			Oxygen = 18,
			Hydrogen_Chloride = 19,
			Hydrogen_Cyanide = 20,
			Ethylene_Oxide = 21,
			Arsine = 22,
			Hydrogen_Fluoride = 23,
			Fluorine = 24,
			Phosphine = 25,
			Chlorine_Dioxide = 26,
			Phosgene = 27,
			Silane = 28,
			VOC_PPB = 86,
			VOC_PPM = 87,
			Air_Velocity_Pitot = 89,
			Differential_Pressure = 90,
			Barometric_Pressure = 136,
			External_Particle_Counter = 160,
			External_Particle_Counter_PM_2_5 = 161,
			Particulate_Mass = 162,
			FM801_Formaldehyde = 171,
			Carbon_Dioxide_Passthrough = 180,
			Formaldehyde_EC = 191
		}

		private enum SensorClass
		{
			Other, CO2, EC, PID, HCHO_EC, Gas, AirVelocity, BarometricPressure, DifferentialPressure, ParticleCount, ParticleMass
		}

		private class SensorDef
		{
			public int Code;
			public string Name;
			public string ShortName;
			public SensorClass Class;
			public int Decimals;
			public string[] Aliases;
		}

		private static readonly List<SensorDef> _table = new List<SensorDef>();

		private static void Def(ParamOut code, string name, string shortname, SensorClass c, int decimals, params string[] aliases)
		{
			_table.Add(new SensorDef() { Code = (int)code, Name = name, ShortName = shortname, Class = c, Decimals = decimals, Aliases = aliases });
		}

		static Sensors()
		{
			Def(ParamOut.Temperature, "Temperature", "T", SensorClass.Other, 1, "temp");
			Def(ParamOut.Relative_Humidity, "Relative Humidity", "%RH", SensorClass.Other, 1, "rh", "humidity");
			Def(ParamOut.Dew_Point, "Dew Point", "DP", SensorClass.Other, 1, "dewpoint");
			Def(ParamOut.Carbon_Dioxide, "Carbon Dioxide", "CO2", SensorClass.CO2, 0);
			Def(ParamOut.Air_Velocity, "Air Velocity", "AV", SensorClass.AirVelocity, 2, "velocity", "airspeed");
			Def(ParamOut.Carbon_Monoxide, "Carbon Monoxide", "CO", SensorClass.EC, 1);
			Def(ParamOut.Ozone, "Ozone", "O3", SensorClass.EC, 3);
			Def(ParamOut.Ammonia, "Ammonia", "NH3", SensorClass.EC, 1);
			Def(ParamOut.Nitric_Oxide, "Nitric Oxide", "NO", SensorClass.EC, 1);
			Def(ParamOut.Nitrogen_Dioxide, "Nitrogen Dioxide", "NO2", SensorClass.EC, 2);
			Def(ParamOut.Sulfur_Dioxide, "Sulfur Dioxide", "SO2", SensorClass.EC, 1);
			Def(ParamOut.Hydrogen_Sulfide, "Hydrogen Sulfide", "H2S", SensorClass.EC, 1);
			Def(ParamOut.Chlorine, "Chlorine", "Cl2", SensorClass.EC, 2);
			Def(ParamOut.Oxygen, "Oxygen", "O2", SensorClass.EC, 1);
			Def(ParamOut.Hydrogen_Chloride, "Hydrogen Chloride", "HCl", SensorClass.EC, 1);
			Def(ParamOut.Hydrogen_Cyanide, "Hydrogen Cyanide", "HCN", SensorClass.EC, 1);
			Def(ParamOut.Ethylene_Oxide, "Ethylene Oxide", "EtO", SensorClass.EC, 1);
			Def(ParamOut.Arsine, "Arsine", "AsH3", SensorClass.EC, 2);
			Def(ParamOut.Hydrogen_Fluoride, "Hydrogen Fluoride", "HF", SensorClass.EC, 1);
			Def(ParamOut.Fluorine, "Fluorine", "F2", SensorClass.EC, 2);
			Def(ParamOut.Phosphine, "Phosphine", "PH3", SensorClass.EC, 2);
			Def(ParamOut.Chlorine_Dioxide, "Chlorine Dioxide", "ClO2", SensorClass.EC, 2);
			Def(ParamOut.Phosgene, "Phosgene", "COCl2", SensorClass.EC, 2);
			Def(ParamOut.Silane, "Silane", "SiH4", SensorClass.EC, 1);
			Def(ParamOut.VOC_PPB, "VOC (PPB)", "PPB", SensorClass.PID, 0, "tvoc", "voc");
			Def(ParamOut.VOC_PPM, "VOC (PPM)", "PPM", SensorClass.PID, 2, "tvoc ppm");
			Def(ParamOut.Air_Velocity_Pitot, "Air Velocity (Pitot)", "Pitot", SensorClass.AirVelocity, 2, "pitot tube");
			Def(ParamOut.Differential_Pressure, "Differential Pressure", "dP", SensorClass.DifferentialPressure, 2);
			Def(ParamOut.Barometric_Pressure, "Barometric Pressure", "Baro", SensorClass.BarometricPressure, 2, "barometric", "pressure");
			Def(ParamOut.External_Particle_Counter, "Particle Count", "PC", SensorClass.ParticleCount, 0, "particles");
			Def(ParamOut.External_Particle_Counter_PM_2_5, "Particle Count PM2.5", "PM2.5", SensorClass.ParticleCount, 0);
			Def(ParamOut.Particulate_Mass, "Particulate Mass", "PM", SensorClass.ParticleMass, 0, "particulates");
			Def(ParamOut.FM801_Formaldehyde, "Formaldehyde", "HCHO", SensorClass.Gas, 3, "formaldehyde meter");
			Def(ParamOut.Carbon_Dioxide_Passthrough, "Carbon Dioxide (Passthrough)", "CO2", SensorClass.CO2, 0);
			Def(ParamOut.Formaldehyde_EC, "Formaldehyde (EC)", "HCHO", SensorClass.HCHO_EC, 3, "hcho");
		}

		private static SensorDef Find(int code)
		{
			foreach (SensorDef d in _table)
			{
				if (d.Code == code)
				{
					return d;
				}
			}
			return null;
		}

		private static bool IsClass(int code, SensorClass c)
		{
			SensorDef d = Find(code);
			return d != null && d.Class == c;
		}

		public static bool IsCO2(int code) { return IsClass(code, SensorClass.CO2); }

		public static bool IsEC(int code) { return IsClass(code, SensorClass.EC); }

		public static bool IsPID(int code) { return IsClass(code, SensorClass.PID); }

		public static bool IsHCHO_EC(int code) { return IsClass(code, SensorClass.HCHO_EC); }

		public static bool IsAirVelocity(int code) { return IsClass(code, SensorClass.AirVelocity); }

		public static bool IsBarometricPressure(int code) { return IsClass(code, SensorClass.BarometricPressure); }

		public static bool IsDifferentialPressure(int code) { return IsClass(code, SensorClass.DifferentialPressure); }

		public static bool IsParticleCount(int code) { return IsClass(code, SensorClass.ParticleCount); }

		public static bool IsParticleMass(int code) { return IsClass(code, SensorClass.ParticleMass); }

		/// <summary>
		/// Any gas sensor: CO2, electrochemical, PID, formaldehyde.
		/// </summary>
		public static bool IsGas(int code)
		{
			return IsCO2(code) || IsEC(code) || IsPID(code) || IsHCHO_EC(code) || IsClass(code, SensorClass.Gas);
		}

		/// <summary>
		/// One code for a sensor on a probe, as data columns carry it: probe id * 1000 + sensor.
		/// NormalizeSensorCode takes the sensor back out.
		/// </summary>
		public static int EncodeSensorCode(int sensor, int probeid)
		{
			return probeid * 1000 + sensor;
		}

		/// <summary>
		/// The plain sensor code: the probe part of an encoded code is dropped, and a
		/// passthrough code becomes the sensor it passes through.
		/// </summary>
		public static int NormalizeSensorCode(int code)
		{
			if (code < 0)
			{
				return code;
			}
			code = code % 1000;
			if (code == (int)ParamOut.Carbon_Dioxide_Passthrough)
			{
				code = (int)ParamOut.Carbon_Dioxide;
			}
			return code;
		}

		/// <summary>
		/// Decimal places for a sensor shown in a unit: ppb and µg/m³ are whole, mg/m³ takes 3,
		/// any other unit (or -1) the sensor's own count (1 for an unknown sensor).
		/// </summary>
		public static int DPsForSensor(int sensor, int unit)
		{
			if (unit == 51 || unit == 7)
			{
				return 0;
			}
			if (unit == 23)
			{
				return 3;
			}
			SensorDef d = Find(sensor);
			return (d == null) ? 1 : d.Decimals;
		}

		/// <summary>
		/// The value with the sensor's decimal places; fixeddecimals false drops trailing zeros.
		/// </summary>
		public string FormatValBasedOnSensor(double value, int sensor, bool fixeddecimals)
		{
			int dps = DPsForSensor(sensor, -1);
			if (fixeddecimals)
			{
				return value.ToString("F" + dps.ToString(), CultureInfo.CurrentCulture);
			}
			return Math.Round(value, dps).ToString(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// "" for an unknown code.
		/// </summary>
		public string LookupSensorName(int code)
		{
			SensorDef d = Find(code);
			return (d == null) ? "" : d.Name;
		}

		public string LookupShortSensorName(int code)
		{
			SensorDef d = Find(code);
			return (d == null) ? "" : d.ShortName;
		}

		/// <summary>
		/// The code of a sensor by its full name, ignoring case; -1 when there is none.
		/// </summary>
		public int LookupSensorCode(string name)
		{
			foreach (SensorDef d in _table)
			{
				if (string.Compare(d.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return d.Code;
				}
			}
			return -1;
		}

		/// <summary>
		/// The code of a sensor by its short name or another name it goes by, ignoring case; -1
		/// when there is none.
		/// </summary>
		public int LookupSensorAlias(string alias)
		{
			foreach (SensorDef d in _table)
			{
				if (string.Compare(d.ShortName, alias, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return d.Code;
				}
				foreach (string a in d.Aliases)
				{
					if (string.Compare(a, alias, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return d.Code;
					}
				}
			}
			return -1;
		}

		public IEnumerable<string> SensorNames
		{
			get
			{
				foreach (SensorDef d in _table)
				{
					yield return d.Name;
				}
			}
		}
	}
}
