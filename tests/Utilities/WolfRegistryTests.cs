/*
 * Checks that WolfRegistry maps each section to a key under Root in the current user hive, or
 * under another product key when OverrideKey is set, and that its typed reads and writes
 * round-trip. RegistryRelated and Microsoft.Win32 read the same keys directly to show where each
 * value lands.
 */
using System;
using com.PrineRex.Utilities;
using Microsoft.Win32;
using Xunit;

namespace WolfSense.Tests.Utilities
{
    public class WolfRegistryTests
    {
        private const string Root = "SOFTWARE\\PrineRex\\WolfSense20XX\\";

        [Fact]
        public void ASectionIsAKeyUnderWolfSense20XXAndOverrideKeyReplacesTheProduct()
        {
            new WolfRegistry("OS").WriteRegistryItem("PID", 4321);
            Assert.Equal(4321, (int)RegistryRelated.GetRegistryItem(Root + "OS", "PID", 0));

            RegistryRelated.WriteRegistryItem(Root + "Application", "ApplicationPath", "/opt/wolf/");
            Assert.Equal("/opt/wolf/", (string)new WolfRegistry("Application").GetRegistryItem("ApplicationPath", ""));

            WolfRegistry mail = new WolfRegistry("TEMPLATE");
            // OverrideKey replaces the product part of the path, so TEMPLATE lands under the
            // WolfMail key instead of under Root.
            mail.OverrideKey = "WolfMail";
            mail.WriteRegistryItem("from", "me");
            Assert.True(RegistryRelated.TestForEntry("SOFTWARE\\PrineRex\\WolfMail\\TEMPLATE", "from"));
            Assert.True(mail.TestForKey());
        }

        [Fact]
        public void TypedReadsGiveTheDefaultWhenMissingAndTheWrittenValueBack()
        {
            WolfRegistry r = new WolfRegistry("TypedTest");
            // Clearing first makes the missing-value defaults testable even when a key was left
            // over. TestForKey is false afterwards, so DeleteAllEntries removes the key itself.
            r.DeleteAllEntries();
            Assert.False(r.TestForKey());
            Assert.True(r.GetRegistryBool("flag", true));
            Assert.Equal(2.5, r.GetRegistryDouble("size", 2.5));
            Assert.Equal(DateTime.MinValue, r.ReadRegistryDate("LastSync", DateTime.MinValue));
            // With no stored value, the encrypted read returns the default as given.
            Assert.Equal("Standard", r.GetEncryptedRegistryItem("Configuration", "Standard"));

            DateTime when = new DateTime(2026, 3, 4, 5, 6, 7);
            r.WriteRegistryItem("flag", false);
            r.WriteRegistryDouble("size", 0.1);
            r.WriteRegistryDate("LastSync", when);
            r.WriteEncryptedRegistryItem("Configuration", "Expert");
            Assert.False(r.GetRegistryBool("flag", true));
            Assert.Equal(0.1, r.GetRegistryDouble("size", 2.5));
            Assert.Equal(when, r.ReadRegistryDate("LastSync", DateTime.MinValue));
            // Dates are OLE Automation dates, as WolfLogPolice writes them.
            Assert.Equal(when.ToOADate(), (double)RegistryRelated.GetRegistryItem(Root + "TypedTest", "LastSync", 0.0));
            Assert.Equal("Expert", r.GetEncryptedRegistryItem("Configuration", "Standard"));
            // The raw registry value differs from the plain text, so the item is stored encrypted.
            Assert.NotEqual("Expert", (string)r.GetRegistryItem("Configuration", ""));

            // DeleteEntry reports success, and the next read falls back to the default again.
            Assert.True(r.DeleteEntry("flag"));
            Assert.True(r.GetRegistryBool("flag", true));
        }

        [Fact]
        public void DestroyRegistryRemovesEveryUserSection()
        {
            new WolfRegistry("UI").WriteRegistryItem("x", 1);
            // Passing true removes every section under Root, while the parent key one level up
            // remains.
            Assert.True(WolfRegistry.DestroyRegistry(true));
            Assert.False(RegistryRelated.TestForKey(Root + "UI"));
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey("SOFTWARE\\PrineRex"))
            {
                Assert.NotNull(k);
            }
        }
    }
}
