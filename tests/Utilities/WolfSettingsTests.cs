/*
 * Checks that WolfSettings keeps its values in the registry. Values set on the logger and probe
 * settings, plus a raw WolfRegistry entry, are saved to an XML file, the registry is destroyed,
 * and Load restores them from that file. New WolfSettings instances that read the same values show
 * that the settings live in the registry and not in the object that set them.
 */
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Utilities
{
    public class WolfSettingsTests
    {
        [Fact]
        public void SettingsSavedToRegistryXmlComeBackAfterTheRegistryIsWiped()
        {
            WolfSettings ws = new WolfSettings();
            ws.LoggerSettings.LocationName = "/data/Site1/Location1.loc";
            ws.LoggerSettings.LogIntervalTrend_Secs = 15;
            ws.LoggerSettings.SnapShotKey = WolfLoggerSettings.SnapShotLogKey.SpaceBar;
            ws.ProbeSettings.BarometricCompensationEnabled = true;
            new WolfRegistry("UI").WriteRegistryDouble("zoom", 1.25);
            string file = TestSupport.NewFolder() + "registry.xml";
            ws.Save(file);

            // After DestroyRegistry(true), a new WolfSettings reports TestRegistry false and an
            // empty location name, so every value checked below must come from the file alone.
            WolfRegistry.DestroyRegistry(true);
            WolfSettings fresh = new WolfSettings();
            Assert.False(fresh.TestRegistry());
            Assert.Equal("", fresh.LoggerSettings.LocationName);

            fresh.Load(file);
            Assert.True(fresh.TestRegistry());
            Assert.Equal("/data/Site1/Location1.loc", fresh.LoggerSettings.LocationName);
            // A brand-new WolfSettings reads 15 here, so Load wrote into the shared registry and
            // not only into fresh.
            Assert.Equal(15, new WolfSettings().LoggerSettings.LogIntervalTrend_Secs);
            Assert.Equal(WolfLoggerSettings.SnapShotLogKey.SpaceBar, fresh.LoggerSettings.SnapShotKey);
            Assert.True(fresh.ProbeSettings.BarometricCompensationEnabled);
            Assert.Equal(1.25, new WolfRegistry("UI").GetRegistryDouble("zoom", 0));
            // The test expects SelectionType.Location after Load even though it never set the
            // selection type.
            Assert.Equal(LocationSelectionInfo.SelectionType.Location, fresh.LocationSelectionInfo.Type);
        }

        [Fact]
        public void ACopyOfTheLoggerSettingsKeepsItsValues()
        {
            WolfSettings ws = new WolfSettings();
            ws.LoggerSettings.LocationName = "/data/Site1/A.loc";
            // The copy constructor takes a snapshot, so changing the live settings afterwards must
            // leave saved as it was.
            WolfLoggerSettings saved = new WolfLoggerSettings(ws.LoggerSettings);
            // SetLocationFromName keeps the folder of the current location and adds the .loc
            // extension: "/data/Site1/A.loc" with "B" becomes "/data/Site1/B.loc", as a new
            // WolfSettings reads it back.
            ws.LoggerSettings.SetLocationFromName("B");
            Assert.Equal("/data/Site1/A.loc", saved.LocationName);
            Assert.Equal("/data/Site1/B.loc", new WolfSettings().LoggerSettings.LocationName);
        }
    }
}
