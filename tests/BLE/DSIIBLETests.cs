/*
 * Checks the probe driver against a simulated probe: finding it, reading its status, a channel's
 * structure and that channel's value. It also checks how the probe serial number type parses,
 * formats, validates and increments.
 */
using System.Threading;
using com.PrineRex.Shared.BLECore;
using Xunit;
using Kind = com.PrineRex.Shared.BLECore.BLECharacteristic.Characteristics;

namespace WolfSense.Tests.BLE
{
    public class DSIIBLETests
    {
        [Fact]
        public void StatusStructureAndValuesDecodeFromTheProbesBytes()
        {
            var found = new BLEFoundIDS();
            var probe = new DSIIBLE(ref found);
            probe.FindDSIIProbe();
            try
            {
                // Waits up to 10 s for discovery, then stops searching so that the reads below run
                // against the probe already found.
                Assert.True(SpinWait.SpinUntil(() => probe.HasDiscoveredDSIIProbe, 10000));
                probe.StopSearching();
                BLEDataSet data;
                // A value is kept only on a channel whose structure has been read.
                Assert.False(probe.GetData(Kind.SensorValues, 0, out data));

                // Channel -1 is used for the probe-wide status read.
                Assert.True(probe.GetData(Kind.ProbeStatus, -1, out data));
                Assert.Equal(9, data.ProbeSerialPrefix);
                Assert.Equal(0, data.Model);
                Assert.Contains(data.ProbeSerialPostFix, new[] { 1901, 1902 });
                // The serial number formatted from the status must match the one the driver keeps.
                Assert.Equal(data.FormatSerialNumber(), probe.SerialNumber.Formatted());

                Assert.True(probe.GetData(Kind.SensorStructure, 0, out data));
                Assert.Equal(new[] { 0, 4, 4 }, new[] { data.Channel, data.Sensor, data.Unit });
                Assert.Contains(data.GWSerialNum, new[] { 190101L, 190201L });
                // Once the structure has been read, the value read on channel 0 succeeds, unlike
                // the earlier attempt.
                Assert.True(probe.GetData(Kind.SensorValues, 0, out data));
                Assert.InRange(data.Value, 500f, 1100f);
                // GetChannelData returns the same instance that GetData filled, so the driver
                // holds channel data rather than copying it.
                Assert.Same(data, probe.GetChannelData(0));

                // No probe has a sixth sensor: the read fails at once.
                Assert.False(probe.GetData(Kind.SensorStructure, 5, out data));
            }
            finally
            {
                // ShutDown runs in finally, so a failed assertion still stops the driver.
                probe.ShutDown();
            }
        }

        [Fact]
        public void ProbeSerialNumbersParseFormatAndValidate()
        {
            // Short parts are zero-padded to two and four digits; a third part makes the number
            // Invalid.
            Assert.Equal("03-0042", new ProbeSerialNumber("3-42").ToString());
            Assert.Equal("Invalid", new ProbeSerialNumber("03-0042-1").ToString());
            // A prefix of 13 fails validation.
            Assert.False(new ProbeSerialNumber(13, 1).IsValid());
            var last = new ProbeSerialNumber(5, 9999);
            // Incrementing past 9999 carries into the prefix, so 05-9999 becomes 06-0000, which is
            // no longer valid.
            last.Increment();
            Assert.Equal("06-0000", last.Formatted());
            Assert.False(last.IsValid());
        }
    }
}
