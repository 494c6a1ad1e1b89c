/*
 * Feeds hand-written reply XML to the decoder classes and checks the values the display,
 * calibration and alarm code read from them. The replies cover live readings, probe and port
 * status, a DSII probe's sensors and heartbeat, channel lists, calibration summaries with their
 * saved history, calibration reminders, alarm reports, statistics and OEM check points. The last
 * test writes alarm and hardware settings to the registry and reads them back through AlarmDetails
 * and HardwareConfig. Struct wraps a fragment in an ok REPLY, so decoders get the STRUCT node the
 * way Response hands it out.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using com.PrineRex.Shared.DSII;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Protocol
{
	public class DecoderTests
	{
		/// <summary>
		/// Returns the STRUCT element itself, so decoders receive PROBESTATUS, CHANNELS and similar
		/// nodes as its children.
		/// </summary>
		static XmlNode Struct(string inner)
		{
			return new Response("<REPLY result=\"ok\"><STRUCT>" + inner + "</STRUCT></REPLY>").StructuredData;
		}

		/// <summary>
		/// A full reading from two probes: the first value has spaces around it, and the second
		/// probe is stabilizing.
		/// </summary>
		const string Readings = "<READINGS type=\"full\" discovery=\"0\" portcount=\"1\" probecount=\"2\" alarms=\"\" status=\"Ready\">"
			+ "<READING parameter=\"Carbon Dioxide\" shortparameter=\"CO2\" unit=\"ppm\" channel=\"0\" probeid=\"9\" probename=\"IQ-610\" serial=\"12345\" sensor=\"4\" state=\"normal\"> 450 </READING>"
			+ "<READING parameter=\"Carbon Monoxide\" shortparameter=\"CO\" unit=\"ppm\" channel=\"2\" probeid=\"13\" probename=\"DSII-8\" serial=\"1001\" sensor=\"10\" state=\"stabilizing\">1.2</READING>"
			+ "</READINGS>";

		[Fact]
		public void ReadingsDecodeAsTheDisplayReadsThem()
		{
			ProbeReadingsDecode r = new ProbeReadingsDecode(Readings, true);
			Assert.Equal(new[] { "Carbon Dioxide", "Carbon Monoxide" }, r.Sensors);
			Assert.Equal(new[] { "ppm", "ppm" }, r.Units);
			Assert.Equal(new[] { "9", "13" }, r.ProbeIDs);
			Assert.Equal(new[] { "0", "2" }, r.Channels);
			// The reading text keeps its surrounding spaces, so the test trims it.
			Assert.Equal("450", r.Readings[0].Trim());
			Assert.True(r.HasSensorCodes);
			Assert.Equal(new[] { 4, 10 }, r.SensorCodes);
			// With this data, one stabilizing channel marks the whole set as stabilizing, and a
			// DSII probe counts as attached.
			Assert.True(r.ProbesAttached && r.ProbesStabilizing && r.DSIIProbeAttached);
			// Sensor names match without regard to case.
			Assert.True(r.IsSensorInList("carbon monoxide"));
			// Each probe is listed as its name followed by its serial.
			Assert.Equal(new[] { "IQ-610 12345", "DSII-8 1001" }, r.ProbeInfo.ToArray());
			// The friendly line reads "parameter: value unit (probe name)" and uses the trimmed
			// 450.
			Assert.Equal("Carbon Dioxide: 450 ppm (IQ-610)", r.FriendlyReadings[0]);
			Assert.Equal("Ready", r.StatusMessage);

			string quick = "<READINGS type=\"quick\" discovery=\"0\" alarms=\"-,HA\">450,1.2</READINGS>";
			// A quick reading carries only comma-separated values with no names, so no sensors are
			// listed.
			Assert.Empty(new ProbeReadingsDecode(quick, true).Sensors);
			Assert.False(new ProbeReadingsDecode(quick, false).ProbesAttached);
			// A null reply decodes to no probes attached instead of throwing.
			Assert.False(new ProbeReadingsDecode(null, true).ProbesAttached);

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Readings);
			// Decodes a single READING element taken from the full reply.
			ProbeChannelReadingDecode one = new ProbeChannelReadingDecode(doc.DocumentElement.ChildNodes[1].OuterXml);
			Assert.Equal(13, one.id);
			Assert.Equal(2, one.channel);
			Assert.Equal("Carbon Monoxide", one.paramname);
			Assert.Equal("DSII-8", one.probename);
			// Serial 1001 is kept as a four-character string.
			Assert.Equal(4, one.serial.Length);
			// The state keeps its text, and a comparison of its lower-cased form with
			// "stabilizing" gives 0.
			Assert.Equal(0, one.state.ToLower().CompareTo("stabilizing"));
		}

		[Fact]
		public void ProbeStatusGivesProbesTheirDSIISensorsAndPorts()
		{
			// Probe 9 is ready and simulated with a good battery. Probe 13 is a DSII-8 that is not
			// ready, has a critical battery and carries a GWDSII block with two sensors.
			XmlNode s = Struct("<PROBESTATUS status=\"2 probes attached\" selectedchannels=\"5\">"
				+ "<PROBE id=\"9\" name=\"IQ-610\" serial=\"12345\" model=\"0\" ready=\"1\" simulated=\"1\" batteryok=\"1\" batterypercent=\"90\" batterystatus=\"OK\" />"
				+ "<PROBE id=\"13\" name=\"DSII-8\" serial=\"1001\" model=\"51\" ready=\"0\" simulated=\"0\" batteryok=\"0\" batterypercent=\"5\" batterystatus=\"Critical\">"
				+ "<GWDSII format=\"v1.0\"><HEADER><SN>1001</SN><FWVERSION>1.66</FWVERSION></HEADER>"
				+ "<STATUS freeram=\"67344\" batterypercent=\"80\" batteryvolts=\"4\" powerupseconds=\"28\" sensorvolts=\"13\" errorcode=\"7\" crc=\"9332\" />"
				+ "<SENSOR serial=\"5001\" name=\"Carbon Monoxide\" warmup=\"120\" expired=\"0\" /><SENSOR serial=\"5002\" name=\"Ozone\" warmup=\"0\" expired=\"1\" /></GWDSII></PROBE>"
				+ "<PORT name=\"COM3\" description=\"USB Serial Port\" /></PROBESTATUS>");
			ProbeStatusDecode d = new ProbeStatusDecode(s);
			Assert.Equal(2, d.NumProbes);
			Assert.Equal(5, d.NumSelectedChannels);
			Assert.Equal("2 probes attached", d.Status);
			// A flag such as AnyProbeSimulated needs only one probe, while AllProbesReady and
			// AllProbesBatteryOK fail because of probe 13 alone.
			Assert.True(d.ProbesAttached && d.AnyProbeSimulated);
			Assert.False(d.AllProbesReady);
			Assert.False(d.AllProbesBatteryOK);
			Assert.Equal(51, d.Probes[1].probemodelnum);
			// The PROBE element's batterypercent of 5 is used, not the 80 inside its GWDSII
			// STATUS.
			Assert.Equal(5, d.Probes[1].batterypercent);
			// DSIIDecode is indexed like Probes and holds null for a probe without a GWDSII block.
			Assert.Null(d.DSIIDecode[0]);
			DSIIDecode dsii = d.DSIIDecode[1];
			Assert.Equal(new long[] { 5001, 5002 }, dsii.Serials);
			// Sensor details are looked up by sensor serial.
			Assert.Equal(120, dsii.WarmUpRequired(5001));
			Assert.Equal("Ozone", dsii.SensorName(5002));
			Assert.True(dsii.HasAnyExpiredSensors);
			Assert.Equal("1001", dsii.ProbeSerial);
			// Info carries a fan fault message for this status block.
			Assert.Contains("Fan Fault detected", dsii.Info);
			// A sensor that still has warm-up time is shown as stabilizing, followed by its
			// seconds.
			Assert.Equal("Carbon Monoxide (5001): stabilizing, 120 s", dsii.SensorLine(5001));
			// Each PORT becomes "name: description" followed by CR LF, and a status with no ports
			// gives an empty string.
			Assert.Equal("COM3: USB Serial Port\r\n", new PortStatusDecode(s).AllInfo);
			Assert.Equal("", new PortStatusDecode(Struct("<PROBESTATUS />")).AllInfo);
			// With no probes, AllProbesReady is true because no probe fails it.
			Assert.True(new ProbeStatusDecode(Struct("<PROBESTATUS />")).AllProbesReady);
		}

		[Fact]
		public void AnOlderProbeGivesItsStatusFromItsHeartbeatInAnyCulture()
		{
			CultureInfo was = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				// An older probe sends HEARTBEAT where a newer one sends STATUS. Under de-DE, 4.21
				// and 13.65 must still be read with a period as the decimal separator.
				DSIIStatusDecode status = new DSIIStatusDecode("<GWDSII format=\"v1.0\"><HEADER><SN>1001</SN></HEADER>"
					+ "<HEARTBEAT freeram=\"67344\" batterypercent=\"80\" batteryvolts=\"4.21\" powerupseconds=\"32\" sensorvolts=\"13.65\" ext=\"0\" errorcode=\"0\" /></GWDSII>");
				Assert.True(status.ParseOK);
				Assert.Equal(80, status.BatteryPercent);
				Assert.Equal(4.21, status.BatteryVolts);
				Assert.Equal(13.65, status.SensorVolts);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = was;
			}
		}

		[Fact]
		public void ChannelsListAllOrOnlyEnabled()
		{
			XmlNode s = Struct("<CHANNELS><CHANNEL probeid=\"9\" probename=\"IQ-610\" channel=\"0\" parameter=\"Carbon Dioxide\" sensor=\"4\" unit=\"ppm\" unitcode=\"4\" baseunit=\"4\" enabled=\"1\" />"
				+ "<CHANNEL probeid=\"11\" probename=\"AV101\" channel=\"1\" parameter=\"Air Velocity\" sensor=\"5\" unit=\"ft/min\" unitcode=\"6\" baseunit=\"5\" enabled=\"0\" /></CHANNELS>");
			// true lists every channel, including the disabled AV101.
			ProbeChannelsDecode all = new ProbeChannelsDecode(s, true);
			Assert.Equal(new[] { 9, 11 }, all.Ids);
			Assert.Equal(new[] { 0, 1 }, all.Channels);
			Assert.Equal(new[] { 4, 5 }, all.SensorNums);
			Assert.Equal(new[] { 4, 6 }, all.UnitCodes);
			Assert.Equal(new[] { 4, 5 }, all.BaseUnits);
			Assert.Equal(new[] { "IQ-610", "AV101" }, all.ProbeNames);
			Assert.Equal(new[] { "ppm", "ft/min" }, all.Units);
			Assert.Equal(new[] { true, false }, all.Enabled);
			// false keeps only enabled channels, so only the CO2 channel remains.
			Assert.Equal(new[] { "Carbon Dioxide" }, new ProbeChannelsDecode(s, false).Parameters);
		}

		/// <summary>
		/// Probe 9 has one calibrated parameter whose last date includes a time of day, and probe
		/// 13 has none.
		/// </summary>
		const string Summary = "<CALSUMMARY><PROBE probeid=\"9\" name=\"IQ-610\" serialnum=\"12345\" model=\"48\" factorycaldate=\"2026-01-05\">"
			+ "<PARAM sensornum=\"4\" sensorname=\"Carbon Dioxide\" unitcode=\"4\" low=\"0\" high=\"1000.5\" lastcaldate=\"2026-02-01T10:30:00\" stabtime=\"60\" gwserial=\"10001\" /></PROBE>"
			+ "<PROBE probeid=\"13\" name=\"DSII-8\" serialnum=\"1001\" model=\"51\" factorycaldate=\"2025-11-20\" /></CALSUMMARY>";

		[Fact]
		public void CalibrationSummaryIsReadAndKeptWithItsHistory()
		{
			CalibrationDecode d = new CalibrationDecode(Summary);
			Assert.Equal(2, d.Probes.Length);
			// Probes are found by probe ID, and an unknown ID such as 7 gives null.
			CalibrationProbeDecode p = d.GetProbeByID(9);
			Assert.Equal("12345", p.serialnum);
			Assert.Equal(48, p.probeModel);
			// A date-only attribute decodes to midnight of that day.
			Assert.Equal(new DateTime(2026, 1, 5), p.factorycaldate);
			CalibrationParameterItemDecode c = p.Parameters[0];
			Assert.Equal(4, c.sensornum);
			Assert.Equal("Carbon Dioxide", c.sensorname);
			Assert.Equal(1000.5, c.high);
			Assert.Equal(new DateTime(2026, 2, 1, 10, 30, 0), c.lastcaldate);
			Assert.Equal(60, c.stabtime);
			Assert.Null(d.GetProbeByID(7));

			string file = TestSupport.NewFolder() + "12345.clx";
			// The first record is built for probe 9 and the second for -1, and after the merge the
			// file read back lists both probes.
			CalibrationInfo first = new CalibrationInfo(d, 9);
			first.AddFactoryReset(9, 4, true, new DateTime(2026, 3, 1), 2);
			first.Save(file);
			CalibrationInfo second = new CalibrationInfo(d, -1);
			// Merges the saved history into the new record under the label "before", which the
			// full report later shows as "Record before saved".
			second.ConsolidateWith(file, "before");
			second.Save(file);

			CalibrationInfo read = new CalibrationInfo(file);
			ComboBox combo = new ComboBox();
			ProbeInfo[] probes = null;
			// Fills both the combo box and the probe array through ref arguments, and each item
			// reads "name (ID) serial".
			read.PopulateProbeDropDown(ref combo, ref probes);
			Assert.Equal(new[] { 9, 13 }, probes.Select(x => x.id));
			Assert.Equal("IQ-610 (9) 12345", combo.Items[0]);
			TextBox text = new TextBox();
			// The text for probe 9 with model 48 shows the calibrated range and also the factory
			// reset event added to the first record, so the merge kept the older entry.
			read.PopulateTextControl(text, 9, 48);
			Assert.Contains("Carbon Dioxide: low 0, high 1000.5 ppm", text.Text);
			Assert.Contains("factory reset of sensor 4 on probe 9", text.Text);
			string report = read.ExportFullCalibrationReport(true);
			Assert.Contains("Record before saved", report);
			// Probe 13 appears in the report even though it has no calibrated parameter.
			Assert.Contains("DSII-8 (ID 13) serial 1001", report);
		}

		[Fact]
		public void RemindersCountOverdueSoonAndUserCalibrations()
		{
			// Due dates are built relative to today, so overdue and upcoming cases hold whenever
			// the test runs.
			string day(int d) { return DateTime.Now.AddDays(d).ToString("yyyy-MM-dd"); }
			// Reminder A has both due dates passed. B is factory due in 20 days and user due in
			// 90. C is factory due far ahead and user due yesterday. D is inactive with a passed
			// factory date.
			XmlNode s = Struct("<CALREMINDERS>"
				+ "<REMINDER probename=\"A\" serial=\"1\" sensorname=\"CO\" status=\"active\" factorydue=\"" + day(-3) + "\" usercaldue=\"" + day(-3) + "\" />"
				+ "<REMINDER probename=\"B\" serial=\"2\" sensorname=\"CO2\" status=\"active\" factorydue=\"" + day(20) + "\" usercaldue=\"" + day(90) + "\" />"
				+ "<REMINDER probename=\"C\" serial=\"3\" sensorname=\"O3\" status=\"active\" factorydue=\"" + day(300) + "\" usercaldue=\"" + day(-1) + "\" />"
				+ "<REMINDER probename=\"D\" serial=\"4\" sensorname=\"NO2\" status=\"inactive\" factorydue=\"" + day(-30) + "\" /></CALREMINDERS>");
			CalibrationReminderDecode d = new CalibrationReminderDecode(s);
			Assert.Equal(4, d.CalibrationReminders.Count);
			// One factory warning is counted from the four reminders, and a factory date falls
			// within 45 days.
			Assert.Equal(1, d.FactoryWarningCount);
			Assert.True(d.Within45Days);
			Assert.Equal(1, d.UserCalWarningCount);
			// Turning off user reminders drops the user warning count to 0 without changing the
			// reminders.
			d.CanGiveUserCalReminders = false;
			Assert.Equal(0, d.UserCalWarningCount);

			string body = "", headline = "";
			CalibrationReminderData.CalibrationInterpretation[] seen = new CalibrationReminderData.CalibrationInterpretation[3];
			for (int i = 0; i < 3; i++)
			{
				// body and headline are passed by ref and shared by all three calls.
				seen[i] = ((CalibrationReminderData)d.CalibrationReminders[i]).Interpret(ref body, ref headline, true);
			}
			Assert.Equal(new[] { CalibrationReminderData.CalibrationInterpretation.FactoryCalOverdue, CalibrationReminderData.CalibrationInterpretation.FactoryCalWarning, CalibrationReminderData.CalibrationInterpretation.UserCalWarning }, seen);
			// With false, C's reminder is read as user calibration done instead of a warning.
			Assert.Equal(CalibrationReminderData.CalibrationInterpretation.UserCalDone, ((CalibrationReminderData)d.CalibrationReminders[2]).Interpret(ref body, ref headline, false));
			Assert.Equal(CalibrationReminderData.CalDataStatus.Inactive, ((CalibrationReminderData)d.CalibrationReminders[3]).status);
		}

		[Fact]
		public void AlarmStatisticsAndOEMRepliesDecode()
		{
			// The attributes give the counts, and each LINE becomes one report line. An empty
			// reply gives a null report.
			AlarmReportDecode a = new AlarmReportDecode("<ALARMREPORT set=\"2\" tripped=\"1\"><LINE>CO2 Hi Alarm: TRIPPED</LINE><LINE>CO Low Warn</LINE></ALARMREPORT>");
			Assert.Equal(2, a.NumAlarmsSet);
			Assert.Equal(1, a.NumAlarmsTripped);
			Assert.Equal(new[] { "CO2 Hi Alarm: TRIPPED", "CO Low Warn" }, a.Report);
			Assert.Null(new AlarmReportDecode("").Report);

			StatisticsDecode st = new StatisticsDecode(Struct("<STATISTICS count=\"12\" error=\"\"><STAT parameter=\"Carbon Dioxide\" unit=\"ppm\" min=\"410\" max=\"480\" average=\"445.5\" /></STATISTICS>"));
			Assert.Equal(12, st.Count);
			DataRow row = st.Table.Rows.Cast<DataRow>().Single();
			// Statistics values are kept as strings in the table, so the average reads as "445.5".
			Assert.Equal("445.5", row["average"]);
			StatisticsDecode none = new StatisticsDecode(Struct("<STATISTICS count=\"0\" error=\"Logger not running\" />"));
			// With an error and no STAT rows there is no table, and the error text is kept.
			Assert.Null(none.Table);
			Assert.Equal("Logger not running", none.ErrorMessage);

			XmlDocument avg = new XmlDocument();
			avg.LoadXml("<ALARMAVERAGES><AVG sensor=\"4\" probeid=\"9\" eighthour=\"455.2\" fifteenmin=\"470.1\" /></ALARMAVERAGES>");
			// Looked up by sensor and probe ID; the alarm type picks the eight-hour or
			// fifteen-minute attribute.
			Assert.Equal(455.2, StatisticsAlarmDecode.GetAlarm(avg, 4, 9, StatisticsAlarmDecode.AlarmType.EightHour));
			Assert.Equal(470.1, StatisticsAlarmDecode.GetAlarm(avg, 4, 9, StatisticsAlarmDecode.AlarmType.FifteenMin));
			// No AVG exists for probe 11, which gives double.MinValue.
			Assert.Equal(double.MinValue, StatisticsAlarmDecode.GetAlarm(avg, 4, 11, StatisticsAlarmDecode.AlarmType.EightHour));

			OEMDecode oem = new OEMDecode("<OEM><POINT name=\"CO2 span\" value=\"1.02\" expected=\"1.00\" pass=\"0\" /><POINT name=\"CO2 zero\" value=\"0\" expected=\"0\" pass=\"1\" /></OEM>");
			Assert.False(oem.AllOEMPointsPassed());
			// Each failing point becomes "name: value (expected x)" with CR LF, and passing points
			// are left out.
			Assert.Equal("CO2 span: 1.02 (expected 1.00)\r\n", oem.OEMPointsFail());
			Assert.True(new OEMDecode("<OEM><POINT name=\"x\" pass=\"1\" /></OEM>").AllOEMPointsPassed());
			// An OEM reply with no points does not count as all passed.
			Assert.False(new OEMDecode("<OEM />").AllOEMPointsPassed());
		}

		[Fact]
		public void AlarmPointsAndHardwareSetupComeFromTheRegistry()
		{
			// Saved per sensor, unit and channel; loading with the same three fields restores the
			// type and value.
			AlarmDetails saved = new AlarmDetails() { Sensor = 4, Unit = 4, Channel = AlarmDetails.AlarmChannel.HiAlarm, AlarmType = AlarmDetails.AlarmTypes.Min15, Value = 1000.5 };
			saved.Save();
			AlarmDetails loaded = new AlarmDetails() { Sensor = 4, Unit = 4, Channel = AlarmDetails.AlarmChannel.HiAlarm };
			loaded.Load();
			Assert.Equal(AlarmDetails.AlarmTypes.Min15, loaded.AlarmType);
			Assert.Equal(1000.5, loaded.Value);
			AlarmDetails other = new AlarmDetails() { Sensor = 4, Unit = 4, Channel = AlarmDetails.AlarmChannel.LowWarn };
			other.Load();
			// Nothing was saved for the LowWarn channel, so it loads as Disabled.
			Assert.Equal(AlarmDetails.AlarmTypes.Disabled, other.AlarmType);

			string key = "SOFTWARE\\PrineRex\\WolfSense20XX\\Hardware";
			RegistryRelated.WriteRegistryItem(key, "PortMode", (int)HardwareConfig.PortMode.Manual);
			// A manual port list with spaces and one entry that is not a number parses to 1, 3, 4,
			// skipping x.
			RegistryRelated.WriteRegistryItem(key, "PortList", "1, 3,x,4");
			// Only port 3 is marked external.
			RegistryRelated.WriteRegistryItem(key, "ExternalPorts", "3");
			RegistryRelated.WriteRegistryItem(key, "BatteryLowVoltage", 6.9);
			HardwareConfig hw = new HardwareConfig();
			Assert.Equal(HardwareConfig.PortMode.Manual, hw.Mode);
			Assert.Equal(new[] { 1, 3, 4 }, hw.PortList);
			Assert.True(hw.IsAnExteralPort(3));
			Assert.False(hw.IsAnExteralPort(1));
			Assert.Equal(6.9, hw.BatteryLowVoltage);
			// This test does not write BatteryType, yet it reads as Backpack.
			Assert.Equal(HardwareConfig.BatteryTypes.Backpack, hw.BatteryType);
		}
	}
}
