/*
 * Opens registry keys under one base path built from a root hive and a sub path. Every open joins
 * the hive's software key, the sub path and an optional child path. The checks on the base key
 * swallow exceptions and answer false.
 */
using Microsoft.Licensing.Utils;
using Microsoft.Win32;
using Norrovo.Runtime.Core.Warnings;

class RegistryKeyAccess
{
    private readonly ISrtWarning warner;

    private readonly string subPath;

    private readonly RegistryKey rootKey;

    internal RegistryKeyAccess(string path, RegistryKey root, ISrtWarning warning)
    {
        this.subPath = path;
        this.rootKey = root;
        this.warner = warning;
    }

    /// <summary>
    /// Opens the base key for writing. The result is true whenever no exception occurs, even if the
    /// key is missing and null comes back.
    /// </summary>
    internal bool CanOpenRoot()
    {
        try
        {
            using (this.OpenRootForWrite())
            {
                return true;
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Like CanOpenRoot, but the key must also exist.
    /// </summary>
    internal bool RootExists()
    {
        try
        {
            using (RegistryKey key = this.OpenRootForWrite())
            {
                return key != null;
            }
        }
        catch
        {
            return false;
        }
    }

    private RegistryKey OpenRootForWrite()
    {
        return this.Open(string.Empty, true);
    }

    internal RegistryKey OpenForRead(string path)
    {
        return this.Open(path, false);
    }

    private string GetFullPath()
    {
        return this.GetSoftwareRoot() + "\\" + this.subPath;
    }

    private string GetSoftwareRoot()
    {
        // Keys under the current user hive, and any key in a 32-bit process (pointer size 4), go
        // under SOFTWARE. A 64-bit process with another hive uses SOFTWARE\Wow6432Node. For sub
        // path A\B with the local machine hive in a 64-bit process, this gives
        // SOFTWARE\Wow6432Node\A\B.
        if ((object)this.rootKey == (object)Registry.CurrentUser || 4 == System.IntPtr.Size)
        {
            return "SOFTWARE";
        }
        return "SOFTWARE\\Wow6432Node";
    }

    internal RegistryKey OpenOrCreateRoot()
    {
        return this.OpenKey(string.Empty, true, true);
    }

    private RegistryKey Open(string path, bool writable)
    {
        return this.OpenKey(path, writable, false);
    }

    internal RegistryKey OpenOrCreate(string path)
    {
        return this.OpenKey(path, true, true);
    }

    private RegistryKey OpenKey(string path, bool writable, bool create)
    {
        string keyPath = this.GetFullPath();
        // A child path that StringUtil.IsStringInitialized rejects selects the base key itself.
        string fullKeyPath = StringUtil.IsStringInitialized(path) ? string.Format("{0}\\{1}", keyPath, path) : keyPath;
        RegistryKey codeIdentifiers = this.rootKey;
        RegistryKey key = codeIdentifiers.OpenSubKey(fullKeyPath, writable);
        // With create set, a missing key is created; without it, a missing key comes back as null.
        if ((key == null) & create)
        {
            key = codeIdentifiers.CreateSubKey(fullKeyPath);
        }
        else if ((key == null && !create) & writable)
        {
            string tmpKeyTree = this.GetFullPath() + " Temp";
            using (RegistryKey tmp = codeIdentifiers.CreateSubKey(tmpKeyTree))
            {
                tmp.DeleteSubKeyTree(string.Empty);
            }
        }
        return key;
    }

    public string FullPath
    {
        get
        {
            return this.GetFullPath();
        }
    }

    public RegistryKey RootKey
    {
        get
        {
            return this.rootKey;
        }
    }
}
