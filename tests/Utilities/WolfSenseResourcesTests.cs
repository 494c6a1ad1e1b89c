/*
 * Checks how WolfSenseResources looks up pictures and strings by name within a chosen
 * ResourceSystem. A name matches whatever its case, and a name that is missing gives back the
 * caller's default string or a null picture. Several ResourceSystem values read one shared set,
 * while Animations and ERROR read other sets. Each assertion builds a fresh WolfSenseResources, so
 * no result depends on an earlier lookup.
 */
using System;
using System.Drawing;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Utilities
{
    /// <summary>The resources assembly is copied beside the tests by the test project.</summary>
    public class WolfSenseResourcesTests
    {
        [Fact]
        public void NameFoundGivesItsPictureWhateverItsCase()
        {
            // A real picture is required here, not just a non-null object, so its width must also
            // be positive.
            Bitmap next = new WolfSenseResources(WolfSenseResources.ResourceSystem.UI).GetBitmap("WB_Next");
            Assert.NotNull(next);
            Assert.True(next.Width > 0);
            // RunWolfRun asks for ANIM8; the set stores anim8.
            Assert.NotNull(new WolfSenseResources(WolfSenseResources.ResourceSystem.Animations).GetBitmap("ANIM8"));
        }

        [Fact]
        public void NameNotFoundGivesTheDefault()
        {
            WolfSenseResources errors = new WolfSenseResources(WolfSenseResources.ResourceSystem.Errors);
            Assert.Equal("Location file already exists.", errors.GetString("FILEEXISTS", "Location file already exists."));
            // A name absent from the Errors set returns the given default unchanged, here
            // "Nothing".
            Assert.Equal("Nothing", errors.GetString("NO_SUCH_NAME", "Nothing"));
            // A tile whose icon is not there is drawn without one.
            Assert.Null(new WolfSenseResources(WolfSenseResources.ResourceSystem.Tile).GetBitmap("WB_CloseTile"));
        }

        [Fact]
        public void NamesOfOneSetReadTheSameSet()
        {
            // The seven menu-related systems each must give trash24 and must not give ANIM1, which
            // shows that they read the same set and not the animation set.
            WolfSenseResources.ResourceSystem[] menus =
            {
                WolfSenseResources.ResourceSystem.UI, WolfSenseResources.ResourceSystem.UserInterface,
                WolfSenseResources.ResourceSystem.UserApp, WolfSenseResources.ResourceSystem.Tile,
                WolfSenseResources.ResourceSystem.Cfx, WolfSenseResources.ResourceSystem.WolfSenseMobile,
                WolfSenseResources.ResourceSystem.LightIconSet11
            };
            foreach (WolfSenseResources.ResourceSystem s in menus)
            {
                Assert.NotNull(new WolfSenseResources(s).GetBitmap("trash24"));
                Assert.Null(new WolfSenseResources(s).GetBitmap("ANIM1"));
            }
            // Animations and ERROR both lack trash24, so neither of them reads the shared menu
            // set.
            Assert.Null(new WolfSenseResources(WolfSenseResources.ResourceSystem.Animations).GetBitmap("trash24"));
            Assert.Null(new WolfSenseResources(WolfSenseResources.ResourceSystem.ERROR).GetBitmap("trash24"));
        }
    }
}
