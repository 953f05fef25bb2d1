/*
 * Checks that RegistryData falls back to a value stored under the current user's registry key. It
 * also checks that a later SetDevice is read back without changing that registry value, and that
 * an absent port reads as false with an empty string.
 */
using IxvaLix;
using Microsoft.Win32;
using Xunit;

namespace Clock_Programmer.Tests
{
    public class RegistryDataTests
    {
        [Fact]
        public void ReadsTheIniFirstWithTheRegistryAsFallbackAndWritesOnlyTheIni()
        {
            const string settingsKey = @"SOFTWARE\Clock Programmer\Settings";
            // Clears stored settings first, so the registry value seeded below is the only source
            // GetDevice can find.
            App.ResetSettings();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(settingsKey))
            {
                key.SetValue("DEVICE", "CG2309");
            }
            try
            {
                string value;
                Assert.True(RegistryData.GetDevice(out value));
                Assert.Equal("CG2309", value);

                RegistryData.SetDevice("CG2308");
                Assert.True(RegistryData.GetDevice(out value));
                Assert.Equal("CG2308", value);
                // The registry still holds CG2309, so SetDevice wrote elsewhere and the read above
                // preferred that store.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(settingsKey))
                {
                    Assert.Equal("CG2309", key.GetValue("DEVICE"));
                }

                Assert.False(RegistryData.GetPort(out value));
                Assert.Equal("", value);
            }
            finally
            {
                // Removes the whole product key, not just Settings; false keeps a missing key from
                // throwing.
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Clock Programmer", false);
            }
        }
    }
}
