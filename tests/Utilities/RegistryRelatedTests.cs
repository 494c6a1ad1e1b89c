/*
 * Checks RegistryRelated's static reads and writes against Microsoft.Win32 directly. The key path
 * is taken under HKEY_CURRENT_USER, a missing key or value returns the given default, and the
 * default's type decides the type returned.
 */
using System;
using com.PrineRex.Utilities;
using Microsoft.Win32;
using Xunit;

namespace WolfSense.Tests.Utilities
{
    public class RegistryRelatedTests
    {
        private const string Key = "SOFTWARE\\PrineRex\\Tests\\RegistryRelated";

        [Fact]
        public void ValuesLiveAtTheirFullPathUnderCurrentUser()
        {
            RegistryRelated.WriteRegistryItem(Key, "PID", 1234);
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key))
            {
                Assert.Equal(1234, k.GetValue("PID"));
            }
            Assert.Equal(1234, (int)RegistryRelated.GetRegistryItem(Key, "PID", 0));
        }

        [Fact]
        public void MissingKeyOrValueGivesTheDefault()
        {
            Assert.Equal(7, (int)RegistryRelated.GetRegistryItem(Key + "\\Nowhere", "PID", 7));
            Assert.Equal("", (string)RegistryRelated.GetRegistryItem(Key, "NoSuchValue", ""));
        }

        [Fact]
        public void ValuesComeBackInTheTypeOfTheDefault()
        {
            double t = new DateTime(2026, 1, 2, 3, 4, 5).ToOADate();
            RegistryRelated.WriteRegistryItem(Key, "LastTipsLoad", t);
            // The double read back must equal the written OLE Automation date exactly.
            Assert.Equal(t, (double)RegistryRelated.GetRegistryItem(Key, "LastTipsLoad", 0.0));

            RegistryRelated.WriteRegistryItem(Key, "BLE_ENABLED", true);
            // A bool written as true reads back as the int 1 when the default passed is an int.
            Assert.Equal(1, (int)RegistryRelated.GetRegistryItem(Key, "BLE_ENABLED", 0));
        }
    }
}
