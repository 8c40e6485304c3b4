/*
 * Stores named values in the registry under a base key chosen by StoreLocation, built on
 * RegistryKeyAccess. Reads and writes lock on the RegistryStore type, so all instances in the
 * process share one lock. A write needs the base key to exist, and Reset creates that key and
 * grants the built-in Users group rights on it. Registry errors are wrapped in GenException, and
 * failed write attempts are logged before they are retried.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;
using Microsoft.Win32;
using Norrovo.Runtime.Core.Warnings;

class RegistryStore : StorageProvider
{
    private readonly RegistryKeyAccess keyAccess;

    /// <summary>
    /// The two registry locations use the local machine hive with different sub paths, and
    /// UserProfile uses the current user hive. Any other value throws ArgumentOutOfRangeException.
    /// </summary>
    public static RegistryStore Create(StoreLocation location)
    {
        RegistryKey key;
        string path;
        switch (location)
        {
            case StoreLocation.LegacyRegistry:
                {
                    key = Registry.LocalMachine;
                    path = string.Format(@"Microsoft\SLP Services");
                    break;
                }
            case StoreLocation.Registry:
                {
                    key = Registry.LocalMachine;
                    path = @"RalviTo\SLP Services";
                    break;
                }
            case StoreLocation.UserProfile:
                {
                    RegistryKey currentUser = Registry.CurrentUser;
                    string subkey = @"RalviTo\SLP Services\UserStore";
                    key = currentUser;
                    path = subkey;
                    break;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException(typeof(StoreLocation).Name, location, "unknown");
                }
        }
        RegistryStore store = new RegistryStore(path, key);
        return store;
    }

    public RegistryStore(string path, RegistryKey rootKey)
    {
        this.keyAccess = new RegistryKeyAccess(path, rootKey, new DefaultSrtWarner());
    }

    public override bool IsSupported
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Both checks open the base key for writing. CanRead succeeds whenever that open raises no
    /// exception, while CanWrite also needs the key to exist.
    /// </summary>
    public override bool CanRead()
    {
        return this.keyAccess.CanOpenRoot();
    }

    public override bool CanWrite()
    {
        return this.keyAccess.RootExists();
    }

    /// <summary>
    /// Creates the base key if it is missing and adds an Allow rule for built-in Users. Subkeys and
    /// values inherit the rule, which grants querying, setting, creating and enumerating subkeys,
    /// notification and reading permissions.
    /// </summary>
    public override void Reset()
    {
        using (RegistryKey key = this.keyAccess.OpenOrCreateRoot())
        {
            RegistrySecurity sec = key.GetAccessControl();
            // When the existing rules are not in canonical order, the new rule is not added to
            // them. A fresh RegistrySecurity holding only that rule is applied instead.
            if (!sec.AreAccessRulesCanonical)
            {
                Log.Write(LogSeverity.Error, "Registry permissions (likely ones inherited from parent) are inconsistent (RegistrySecurity.AreAccessRulesCanonical is false), so using alternate permissioning algorithm, Has NewSID or another tool mangled permissions? regedt32 can be used to analyze the issue.");
                sec = new RegistrySecurity();
            }
            sec.AddAccessRule(new RegistryAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null)
            , RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.CreateSubKey | RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.ReadPermissions
            , InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit
            , PropagationFlags.None
            , AccessControlType.Allow));
            key.SetAccessControl(sec);
        }
    }

    /// <summary>
    /// A missing subkey and a missing value both give defaultValue. Any exception, including one
    /// from opening the key, is wrapped with the value name.
    /// </summary>
    public override object ReadValue(string subKey, string name, object defaultValue)
    {
        Type type = typeof(RegistryStore);
        // Locking on the type object shares one lock with WriteValue across every RegistryStore in
        // the process.
        System.Threading.Monitor.Enter(type);
        try
        {
            using (RegistryKey key = this.keyAccess.OpenForRead(subKey))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }
        catch (Exception ex)
        {
            throw new GenException(ex, "Failed to get registry parameter [{0}]", new object[] { name });
        }
        finally
        {
            System.Threading.Monitor.Exit(type);
        }
    }

    public override void WriteValue(string subKey, string name, object value)
    {
        // Checked before the lock by opening the base key for writing; a missing base key fails
        // here instead of being created.
        if (!this.keyAccess.RootExists())
        {
            throw new GenException("LanmeRia: Runtime not installed correctly, please ensure the root node has been created and the permissions have been applied correctly");
        }
        Type type = typeof(RegistryStore);
        System.Threading.Monitor.Enter(type);
        try
        {
            // Up to five attempts with a random pause of 0 to 49 ms between them to ride out
            // transient registry errors. If all five fail, the last error is thrown to the caller.
            for (int i = 0; i < 5; i++)
            {
                using (RegistryKey key = this.keyAccess.OpenOrCreate(subKey))
                {
                    try
                    {
                        // A null value deletes the name. Deleting a name that does not exist
                        // throws ArgumentException, which is retried like any other error.
                        if (value == null)
                        {
                            key.DeleteValue(name);
                        }
                        else
                        {
                            key.SetValue(name, value);
                        }
                        // Leaves the retry loop after the first success.
                        break;
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogSeverity.Warning, string.Format("Set value error {0} details {1}", ex.GetType(), ex.Message));
                        System.Threading.Thread.Sleep(new Random().Next(50));
                        // On the fifth failure the exception reaches the outer catch, which wraps
                        // it with the name and value.
                        if (i == 4)
                        {
                            throw;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            throw new GenException(ex, "Failed to set registry parameter [{0}] to value {1}", new object[] { name, value });
        }
        finally
        {
            System.Threading.Monitor.Exit(type);
        }
    }

    public string KeyPath
    {
        get
        {
            return this.keyAccess.FullPath;
        }
    }

    public RegistryKey RootKey
    {
        get
        {
            return this.keyAccess.RootKey;
        }
    }
}
