/*
 * Sets and removes a value under the current user's BCStatic.RegKey through RegistryHelper. The
 * test creates the key and deletes it afterwards only if it did not exist before.
 * GetRegistryStatus reports 2 while the value is absent and 1 once ApplyRegistryValue has written
 * it.
 */
using Microsoft.Win32;
using Xunit;

public class RegistryHelperTests
{
    [Fact]
    public void SetStatusAndRemoveAValueUnderTheStartUpKey()
    {
        string name = "ProgramTests.Value";
        bool existed = Registry.CurrentUser.OpenSubKey(BCStatic.RegKey) != null;
        Registry.CurrentUser.CreateSubKey(BCStatic.RegKey).Close();
        try
        {
            Assert.Equal(2, RegistryHelper.GetRegistryStatus(name));

            Assert.True(RegistryHelper.ApplyRegistryValue(name, "program.exe", true));
            Assert.Equal(1, RegistryHelper.GetRegistryStatus(name));

            // Passing false with null data removes the value and reports success.
            Assert.True(RegistryHelper.ApplyRegistryValue(name, null, false));
            Assert.Equal(2, RegistryHelper.GetRegistryStatus(name));
        }
        finally
        {
            // Removes the value again even when an assertion above has failed.
            RegistryHelper.ApplyRegistryValue(name, null, false);
            if (!existed)
                Registry.CurrentUser.DeleteSubKeyTree(BCStatic.RegKey);
        }
    }
}
