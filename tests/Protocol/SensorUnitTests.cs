/*
 * Checks the static sensor-code helpers on Sensors and the name tables on Sensors and Units. It
 * covers which class a code falls in, how a code with a second number folded in is encoded and
 * normalized back, how names, aliases and unit symbols map to codes and back, and how many decimal
 * places a reading gets. Each fact builds its own objects, so the facts share no state.
 */
using System.Linq;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Protocol
{
	public class SensorUnitTests
	{
		[Fact]
		public void SensorCodesFallInTheirClasses()
		{
			Assert.True(Sensors.IsAirVelocity(5) && Sensors.IsAirVelocity(89));
			Assert.True(Sensors.IsCO2(4) && Sensors.IsCO2((int)SENSORSTUFF.CODES.CO2_PASSTHROUGH));
			Assert.True(Sensors.IsPID(86) && Sensors.IsPID(87));
			Assert.True(Sensors.IsEC((int)Sensors.ParamOut.Carbon_Monoxide) && Sensors.IsEC(18));
			Assert.True(Sensors.IsHCHO_EC(191));
			Assert.True(Sensors.IsBarometricPressure(136) && Sensors.IsDifferentialPressure(90));
			Assert.True(Sensors.IsParticleCount((int)Sensors.ParamOut.External_Particle_Counter_PM_2_5) && Sensors.IsParticleMass(162));
			Assert.True(new[] { 4, 10, 87, 191, 171 }.All(Sensors.IsGas));
			Assert.False(Sensors.IsGas(0) || Sensors.IsEC(4) || Sensors.IsPID(4) || Sensors.IsCO2(999) || Sensors.IsAirVelocity(-1));
		}

		[Fact]
		public void SensorCodesEncodeNormalizeAndLookUp()
		{
			// Here encoding 4 with 9 gives 9004, and normalizing that value strips the added part
			// to return 4.
			int encoded = Sensors.EncodeSensorCode(4, 9);
			Assert.Equal(9004, encoded);
			Assert.Equal(4, Sensors.NormalizeSensorCode(encoded));
			Assert.Equal(4, Sensors.NormalizeSensorCode(Sensors.EncodeSensorCode((int)SENSORSTUFF.CODES.CO2_PASSTHROUGH, 13)));
			Assert.Equal(89, Sensors.NormalizeSensorCode(89));
			Assert.Equal(-1, Sensors.NormalizeSensorCode(-1));

			Sensors s = new Sensors();
			Assert.Equal(4, s.LookupSensorCode("carbon dioxide"));
			// LookupSensorCode matches only the full name, and LookupSensorAlias finds the short
			// form. A miss in either returns -1.
			Assert.Equal(-1, s.LookupSensorCode("CO2"));
			Assert.Equal(4, s.LookupSensorAlias("co2"));
			Assert.Equal(1, s.LookupSensorAlias("rh"));
			Assert.Equal(-1, s.LookupSensorAlias("nothing"));
			Assert.Equal("Formaldehyde (EC)", s.LookupSensorName(191));
			Assert.Equal("PPM", s.LookupShortSensorName(87));
			Assert.Equal("", s.LookupSensorName(999));
			Assert.Contains("Oxygen", s.SensorNames);

			// The number of decimal places depends on the unit as well as the sensor. Sensor 87
			// gets 2 with unit 4 and 0 with unit 51, and an unknown sensor gets 1.
			Assert.Equal(2, Sensors.DPsForSensor(87, 4));
			Assert.Equal(0, Sensors.DPsForSensor(87, 51));
			Assert.Equal(0, Sensors.DPsForSensor(4, -1));
			Assert.Equal(1, Sensors.DPsForSensor(999, -1));
			// With the flag set, the value is rounded to the sensor's places (12.346 becomes
			// 12.35). Without it, plain ToString is used. The expected strings also go through
			// ToString, so the culture's decimal mark matches.
			Assert.Equal(12.35.ToString("F2"), s.FormatValBasedOnSensor(12.346, 87, true));
			Assert.Equal(12.5.ToString(), s.FormatValBasedOnSensor(12.5, 87, false));
		}

		[Fact]
		public void UnitsLookUpByCodeAndByName()
		{
			Units u = new Units();
			foreach (string name in u.UnitNames)
			{
				Assert.Equal(name, u.LookupUnitName(u.LookupUnitCode(name)));
			}
			Assert.Equal("ppb", u.LookupUnitName(51));
			Assert.Equal(51, u.LookupUnitCode("PPB"));
			Assert.Equal("cm", u.LookupUnitName(UnitsLib.ULCM));
			Assert.Equal(UnitsLib.UTFAH, u.LookupUnitCode("°F"));
			Assert.Equal(0, u.LookupUnitCode("C"));
			Assert.Equal(7, u.LookupUnitCode("ug/m3"));
			Assert.Equal((int)SensorUnits.UnitsOut.ug_m3, u.LookupUnitCode("µg/m³"));
			Assert.Equal(-1, u.LookupUnitCode("furlongs"));
			Assert.Equal("", u.LookupUnitName(999));
			// FlattenUnits turns the micro sign and superscript into plain ASCII, which is why
			// both spellings look up to the same unit code above.
			Assert.Equal("ug/m3", Units.FlattenUnits("µg/m³"));
		}
	}
}
