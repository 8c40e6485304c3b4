/// <summary>
/// Deletes a registry key and everything beneath it when both the key and its parent exist, and
/// does nothing otherwise.
/// </summary>
internal static class CI2020_6e3db
{
    public static void cnu(Microsoft.Win32.RegistryKey root, string keyPath)
    {
        // keyPath must contain a backslash: "Software\A\B" splits into parent "Software\A" and
        // child "B", while a path without one reaches Substring(0, -1), which throws.
        int num = keyPath.LastIndexOf('\\');
        string lname = keyPath.Substring(num + 1);
        string name = keyPath.Substring(0, num);
        // The parent is opened writable, as DeleteSubKeyTree requires; a missing parent is
        // ignored.
        using (Microsoft.Win32.RegistryKey registryKey = root.OpenSubKey(name, true))
        {
            if (registryKey != null)
            {
                CI2020_6e3db.DeleteSubKeyTreeIfExists(registryKey, lname);
            }
        }
    }

    private static void DeleteSubKeyTreeIfExists(Microsoft.Win32.RegistryKey parent, string subKeyName)
    {
        if (CI2020_6e3db.SubKeyExists(parent, subKeyName))
        {
            parent.DeleteSubKeyTree(subKeyName);
        }
    }

    private static bool SubKeyExists(Microsoft.Win32.RegistryKey parent, string subKeyName)
    {
        bool result;
        using (Microsoft.Win32.RegistryKey registryKey = parent.OpenSubKey(subKeyName))
        {
            result = (registryKey != null);
        }
        return result;
    }
}
