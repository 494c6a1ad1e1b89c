/*
 * Checks WolfPaths' folder properties. The setters store paths in the Application registry
 * section, so a new WolfPaths instance sees them, and derived folders are built by appending
 * backslash-joined names.
 */
using System;
using System.IO;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Utilities
{
    public class WolfPathsTests
    {
        [Fact]
        public void FoldersLieUnderTheInstallSettingsAndDocumentsFolders()
        {
            WolfPaths p = new WolfPaths();
            p.ApplicationFolder = "/opt/wolf";
            // The setter appends a backslash even to a forward-slash path, storing /opt/wolf\ in
            // the registry.
            Assert.Equal("/opt/wolf\\", (string)RegistryRelated.GetRegistryItem("SOFTWARE\\PrineRex\\WolfSense20XX\\Application", "ApplicationPath", ""));
            // A second instance reads the stored path, so the value is shared through the registry
            // rather than through the object.
            Assert.Equal("/opt/wolf\\Experiments\\", new WolfPaths().ExperimentDefinitionFolder);
            Assert.Equal("/opt/wolf\\Application Files\\", p.ApplicationFilesFolder);

            string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            Assert.StartsWith(appdata, p.SettingsFolder);
            Assert.Equal(p.SettingsFolder + "registry.xml", new WolfSettings().DefaultRegistryBackupFile);

            string docs = TestSupport.NewFolder();
            p.MyDocsFolder = docs;
            // MakeErrorLoggerFile joins the documents folder, the logs subfolder and the name, and
            // creates that subfolder.
            string log = new WolfPaths().MakeErrorLoggerFile("VELMELIX-LOG.txt");
            Assert.Equal(docs + "WolfSenseLogs\\VELMELIX-LOG.txt", log);
            Assert.True(Directory.Exists(docs + "WolfSenseLogs"));
        }

        [Fact]
        public void TheSyncFoldersAreTheOnesTheSyncProgramReads()
        {
            WolfPaths p = new WolfPaths();
            p.VELMELIXSyncFolder = "/tmp/sync";
            // A path that already ends in a separator is stored unchanged, while the sync folder
            // above gets a backslash added.
            p.VELMELIXCommandFolder = "/tmp/command/";
            WolfRegistry app = new WolfRegistry("Application");
            Assert.Equal("/tmp/sync\\", (string)app.GetRegistryItem("VELMELIXSync", ""));
            Assert.Equal("/tmp/command/", (string)app.GetRegistryItem("VELMELIXCommand", ""));
        }
    }
}
