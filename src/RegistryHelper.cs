using System;
using Microsoft.Win32;

/// <summary>
/// Static helpers that read and write named values under BCStatic.RegKey in the machine hive and
/// the user hive.
/// </summary>
public sealed class RegistryHelper
{
    public RegistryHelper()
    {
    }

    /// <summary>
    /// Returns 1 if the value exists in either hive, 2 if the key exists but the value does not, 0
    /// if neither key opens; HKLM wins only when it returns 1.
    /// </summary>
    public static int GetRegistryStatus(string valuekey)
    {
        //Check both HKLM and HKCU for the key
        try
        {
            int lm = GetRegistryStatus(Registry.LocalMachine, valuekey);
            if (lm == 1)
                return lm; //Found in HKLM
            //Since we failed to find the key in HKLM, check if we can find it in the HKCU instead.
            return GetRegistryStatus(Registry.CurrentUser, valuekey);
        }
        catch
        {
            //Silent rule, make not found
            return 0;
        }
    }

    private static int GetRegistryStatus(RegistryKey key, string valuekey)
    {
        try
        {
            RegistryKey subKey = key.OpenSubKey(BCStatic.RegKey, false);
            if (subKey != null)
            {
                // A fresh object used as the default lets a reference comparison tell "value
                // absent" apart from any stored value, even an empty string.
                object notExists = "???";
                object value = subKey.GetValue(valuekey, notExists);
                subKey.Close();
                if (value == notExists || value == null)
                    return 2; //Return missing key
                return 1; //Found something
            }
        }
        catch { }
        return 0;
    }

    /// <summary>
    /// With both true the value is written to HKLM, falling back to HKCU only if HKLM cannot be
    /// opened for writing; with both false it is deleted from both hives and value is ignored.
    /// </summary>
    public static bool ApplyRegistryValue(string valuekey, string value, bool both)
    {
        bool ret = false;
        if (both)
        {
            //Write value in HKLM or HKCU (Try HKLM first)
            ret = ApplyRegistryValue(Registry.LocalMachine, valuekey, value, true);
            if (!ret)
                ret = ApplyRegistryValue(Registry.CurrentUser, valuekey, value, true);
        }
        else
        {
            //Remove from HKLM and HKCU
            ret |= ApplyRegistryValue(Registry.LocalMachine, valuekey, value, false);
            // Uses |= so the user hive is still cleaned when the machine hive fails, and the
            // result is true if either deletion ran.
            ret |= ApplyRegistryValue(Registry.CurrentUser, valuekey, value, false);
        }
        return ret;
    }

    /// <summary>
    /// Returns false when the subkey is missing or not writable; it never creates BCStatic.RegKey.
    /// </summary>
    private static bool ApplyRegistryValue(RegistryKey key, string valuekey, string value, bool set)
    {
        try
        {
            RegistryKey subKey = key.OpenSubKey(BCStatic.RegKey, true);
            if (subKey != null)
            {
                if (set == true)
                    subKey.SetValue(valuekey, value, RegistryValueKind.String);
                else
                    subKey.DeleteValue(valuekey, false);
                subKey.Close();
                return true;
            }
        }
        catch { }
        return false;
    }
}
