/*
 * Checks when the sensor tips are due for a preload, using a time stamp kept under the UI registry
 * key. It also checks that a preload which cannot reach the tips service leaves the kept tip files
 * alone and says so in the version text.
 */
using System;
using System.IO;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Data
{
    public class SensorTipsManagerTests
    {
        [Fact]
        public void PreLoadIsDueAfterAWeekOrWhenNeverDone()
        {
            WolfRegistry ui = new WolfRegistry("UI");
            // The stamp is stored as an OLE Automation date, and 0.0 counts as never loaded, so a
            // preload is due.
            ui.WriteRegistryDouble("LastTipsLoad", 0.0);
            Assert.True(SensorTipsManager.ShouldPreLoadAllTips());
            // Eight days ago is past the one-week limit.
            ui.WriteRegistryDouble("LastTipsLoad", DateTime.Now.AddDays(-8).ToOADate());
            Assert.True(SensorTipsManager.ShouldPreLoadAllTips());
            // WolfLogPolice sets it to now when it restarts the program.
            ui.WriteRegistryDouble("LastTipsLoad", DateTime.Now.ToOADate());
            Assert.False(SensorTipsManager.ShouldPreLoadAllTips());
        }

        [Fact]
        public void WithoutTheServiceTheKeptTipsStayAndTheVersionSaysSo()
        {
            Directory.CreateDirectory(SensorTipsManager.TipsFolder);
            File.WriteAllText(SensorTipsManager.TipsFolder + "categories.json", "[]");
            File.WriteAllText(SensorTipsManager.TipsFolder + "tip_6_4_11.txt", "Keep the CO2 sensor dry.");

            // No service is reachable here, and the assertions below expect the files written
            // above to come through unchanged.
            SensorTipsManager.DoPreLoadAllTips();

            Assert.Equal("[]", File.ReadAllText(SensorTipsManager.TipsFolder + "categories.json"));
            Assert.Equal("Keep the CO2 sensor dry.", SensorTipsManager.GetTip(6, 4, 11));
            // The version text reports that the service was not reached instead of naming a tips
            // version.
            Assert.Contains("service not reached", SensorTipsManager.GetVersion());
        }
    }
}
