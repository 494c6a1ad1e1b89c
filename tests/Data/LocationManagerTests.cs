/*
 * Tests site and location file operations on a temporary root. A location's notes share its name
 * as a prefix (Room.txt, Room_photo1.jpg, Room Checklist.rtf). Renaming, copying, overwriting and
 * deleting a location must carry those files with it while leaving alone a neighbour whose name
 * merely starts the same, such as Room_1. It also checks that the cached master tree of sites and
 * locations changes only after a forced rebuild.
 */
using System;
using System.IO;
using System.Linq;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Data
{
    public class LocationManagerTests
    {
        // A site with the location "Room" and its notes, and a neighbour "Room_1" with its own note.
        private static string MakeSite()
        {
            string root = TestSupport.NewFolder();
            // Setting RootSiteFolder on an instance sets the root that the static
            // TheRootSiteFolder returns later in the copy test.
            new MemoryManager(null).RootSiteFolder = root;
            string site = root + "Plant";
            Assert.True(LocationManager.CreateSite(site));
            // The tests use both backslashes and forward slashes, relying on either one to reach
            // the same file.
            Assert.True(LocationManager.CreateEmptyLocation(site + "\\Room.loc"));
            // The location is then given content, so the later overwrite can show it being
            // emptied.
            File.WriteAllText(site + "/Room.loc", "data");
            File.WriteAllText(site + "/Room.txt", "note");
            File.WriteAllText(site + "/Room_photo1.jpg", "jpg");
            File.WriteAllText(site + "/Room Checklist.rtf", "form");
            // Room_1 shares its name's start with Room's photo note, which tests that only Room's
            // own files are moved.
            File.WriteAllText(site + "/Room_1.loc", "other");
            File.WriteAllText(site + "/Room_1.txt", "other note");
            return site;
        }

        private static string[] Names(string dir)
        {
            // Ordinal order puts ' ' before '.' before '_', which fixes the order of the expected
            // arrays, for example "Hall Checklist.rtf" before "Hall.loc" before "Hall_photo1.jpg".
            return Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void RenameTakesTheNotesAndLeavesTheNeighbour()
        {
            string site = MakeSite();
            // Rename returns the new path, and each note is renamed to the same new prefix.
            string renamed = LocationManager.RenameLocation(site + "\\Room.loc", "Hall");
            Assert.True(File.Exists(renamed));
            Assert.Equal(new[] { "Hall Checklist.rtf", "Hall.loc", "Hall.txt", "Hall_photo1.jpg", "Room_1.loc", "Room_1.txt" }, Names(site));
            // Renaming to the name of an existing location gives null.
            Assert.Null(LocationManager.RenameLocation(site + "\\Hall.loc", "Room_1"));
        }

        [Fact]
        public void CopyOverwriteAndKillActOnTheLocationWithItsNotes()
        {
            string site = MakeSite();
            string target = TestSupport.NewFolder();
            string output;
            // The copy rebuilds the site's path under the target relative to the root, so the
            // files land in target\Plant and the neighbour stays behind.
            LocationManager.CopyLocation(site + "\\Room.loc", MemoryManager.TheRootSiteFolder, target, out output);
            Assert.Equal(new[] { "Room Checklist.rtf", "Room.loc", "Room.txt", "Room_photo1.jpg" }, Names(target + "Plant"));

            // With false only the location file is emptied; with true its notes are deleted as
            // well.
            Assert.True(LocationManager.OverwriteLocation(site + "\\Room.loc", false));
            Assert.Equal(0, new FileInfo(site + "/Room.loc").Length);
            Assert.True(File.Exists(site + "/Room.txt"));
            Assert.True(LocationManager.OverwriteLocation(site + "\\Room.loc", true));
            Assert.Equal(new[] { "Room.loc", "Room_1.loc", "Room_1.txt" }, Names(site));

            // KillLocation removes the location together with its notes, leaving only Room_1.
            LocationManager.KillLocation(site + "\\Room.loc");
            Assert.Equal(new[] { "Room_1.loc", "Room_1.txt" }, Names(site));
        }

        [Fact]
        public void MasterTreeListsSitesAndLocationsUntilRebuilt()
        {
            string site = MakeSite();
            // An empty location inside a sub-site.
            LocationManager.CreateEmptyLocation(site + "\\Inner\\Empty.loc");
            // The tree is cached, so it is rebuilt here to include this test's site.
            LocationManager.ForceMasterLocationTreeRebuild();
            LocationNode plant = LocationManager.GetMasterLocationTree().GetSubSites().Single();
            Assert.Equal(site, plant.Path);
            Assert.Equal("Inner", plant.GetSubSites().Single().Shortname);
            Assert.Equal(LocationNode.NodeType.Empty, plant.GetSubSites().Single().GetSubLocations().Single().Type);
            // Locations come back in order of their short names.
            Assert.Equal(new[] { "Room", "Room_1" }, plant.GetSubLocations().Select(n => n.Shortname).ToArray());

            // A file added after the build is not seen until the next forced rebuild: 2 locations,
            // then 3.
            File.WriteAllText(site + "/New.loc", "");
            Assert.Equal(2, LocationManager.GetMasterLocationTree().GetSubSites().Single().GetSubLocations().Count);
            LocationManager.ForceMasterLocationTreeRebuild();
            Assert.Equal(3, LocationManager.GetMasterLocationTree().GetSubSites().Single().GetSubLocations().Count);
            // The XML gives paths relative to the root and marks empty locations.
            Assert.Contains("path=\"Plant\\Inner\\Empty.loc\" empty=\"true\"", LocationManager.GetAllSitesAndLocationsAsXML());
        }
    }
}
