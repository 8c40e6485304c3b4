/*
 * Implements the IStore contract on a RegistryEntityStore and maps each StoreLocation to a hive
 * and a tree path. Install gives the built-in Users group create, read and set rights on the root
 * key, and Uninstall deletes the tree. GetValueIn and SetValueIn read and write named values under
 * a subkey path. Both take a lock on the RegistryStore type object, so every instance in the
 * process shares one lock. Writes first require IsReady and retry failed set or delete calls.
 */
using System;
using System.Security.AccessControl;
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;
using Microsoft.Win32;
using Norrovo.Runtime.Core.Settings;
using Norrovo.Runtime.Core.Warnings;


namespace Norrovo.Runtime.Core.Storage {
    /// <summary>
    ///   Registry-based persistence mechanism. Just uses the relevant LocalMachine or CurrentUser Registry trees.
    /// </summary>
    class RegistryStore : IStore {
        /// <summary>
        /// Handles path building, key opening and readiness checks; this class adds locking,
        /// retries and permissions.
        /// </summary>
        readonly RegistryEntityStore m_registryEntityStore;

        /// <summary>
        /// Shared and Experimental use HKLM and User uses HKCU, each with its own tree root; any
        /// other value throws ArgumentOutOfRangeException carrying the enum type's name.
        /// </summary>
        static public RegistryStore Instance(StoreLocation location) {
            RegistryKey rootParent;
            string registryTreeRoot;

            switch (location) {
                case StoreLocation.Shared:
                    rootParent = Registry.LocalMachine;
                    registryTreeRoot = @"Microsoft\SLP Services";
                    break;
                case StoreLocation.Experimental:
                    rootParent = Registry.LocalMachine;
                    registryTreeRoot = @"RalviTo\SLP Services";
                    break;
                case StoreLocation.User:
                    rootParent = Registry.CurrentUser;
                    registryTreeRoot = @"RalviTo\SLP Services\UserStore";
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(typeof(StoreLocation).Name, location, "unknown");
            }

            Norrovo.Runtime.Core.Storage.RegistryStore store = new Norrovo.Runtime.Core.Storage.RegistryStore(registryTreeRoot, rootParent);
            return store;
        }

        /// <param name="rootParent">
        ///   the node under which to create a tree - e.g. specifying Registry.LocalMachine will work out to [SOFTWARE\Microsoft] for a 32-bit process and 
        ///   [SOFTWARE\Wow6432Node\Microsoft] for a 64-bit process.
        /// </param>
        public RegistryStore(string registryTreeRoot, RegistryKey rootParent) {
            // Warnings from readiness checks go to a DefaultSrtWarner.
            m_registryEntityStore = new RegistryEntityStore(registryTreeRoot, rootParent, new Norrovo.Runtime.Core.Warnings.DefaultSrtWarner());
        }

        #region IEntityStore Members
        /// <summary>
        /// Always true for this store.
        /// </summary>
        override public bool PerSessionInvocationMandatory {
            get {
                return true;
            }
        }

        override public bool IsInstalled() {
            return m_registryEntityStore.IsInstalled();
        }
        override public bool IsReady() {
            return m_registryEntityStore.IsReady();
        }

        /// <summary>
        /// Opens the root key for writing, creating it if needed, then adds an Allow rule for
        /// built-in Users to its security.
        /// </summary>
        override public void Install() {
            using (RegistryKey rootKey = m_registryEntityStore.OpenRootKeyForWriting()) {
                RegistrySecurity ac = rootKey.GetAccessControl();

                // If the rule order is not canonical, a fresh RegistrySecurity is used, so the
                // rule added below is the only explicit rule in the object written back.
                if (!ac.AreAccessRulesCanonical) {
                    Log.Write(LogSeverity.Warning, "Registry permissions (likely ones inherited from parent) are inconsistent (RegistrySecurity.AreAccessRulesCanonical is false), so using alternate permissioning algorithm, Has NewSID or another tool mangled permissions? regedt32 can be used to analyze the issue.");
                    ac = new RegistrySecurity();
                }

                // Grants creating and enumerating subkeys, change notification, reading
                // permissions, and querying and setting values, without delete rights. The rule is
                // inherited by subkeys and values.
                ac.AddAccessRule(new RegistryAccessRule(
                    new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null),

                    // perms listed in http://msdn.microsoft.com/en-us/library/w0d933k0(VS.85).aspx
                    RegistryRights.CreateSubKey |
                    RegistryRights.EnumerateSubKeys |
                    RegistryRights.Notify |
                    RegistryRights.ReadPermissions |
                    RegistryRights.QueryValues |
                    RegistryRights.SetValue,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None,
                    AccessControlType.Allow));

                rootKey.SetAccessControl(ac);
            }
        }

        override public void Uninstall() {
            m_registryEntityStore.DeleteRootKey();
        }

        override public object GetValueIn(string subkeyPath, string name, object defaultValue) {
            // Locking on the Type object gives one lock for the whole process, shared with
            // SetValueIn.
            Type @lock = typeof(RegistryStore);
            System.Threading.Monitor.Enter(@lock);
            try {
                // A missing subkey or value yields defaultValue; any exception is wrapped in
                // GenException naming the value.
                using (RegistryKey subkey = m_registryEntityStore.OpenSubkeyForReading(subkeyPath)) {
                    if (subkey == null) {
                        return defaultValue;
                    }
                    return subkey.GetValue(name, defaultValue);
                }
            }
            catch (Exception e) {
                throw new GenException(e, "Failed to get registry parameter [{0}]", name);
            }
            finally {
                // Ensure that the lock is released
                System.Threading.Monitor.Exit(@lock);
            }
        }

        override public void SetValueIn(string subkeyPath, string name, object value) {
            // Readiness is checked before the lock is taken, and a failure throws GenException
            // directly instead of the wrapped form below.
            if (!m_registryEntityStore.IsReady()) {
                throw new GenException("Software Potential: Runtime not installed correctly, please ensure the root node has been created and the permissions have been applied correctly");
            }
            Type @lock = typeof(RegistryStore);
            System.Threading.Monitor.Enter(@lock);
            try {
                // Up to five attempts, each followed by a random pause of 0 to 49 ms, to ride out
                // transient contention. If all five fail, the last error is thrown to the caller.
                int iAttempt = 0;
                do {
                    ++ iAttempt;

                    // Opening creates missing subkeys. An exception while opening falls outside
                    // the inner try, so it skips the retries and goes straight to the outer catch.
                    using (RegistryKey subkey = m_registryEntityStore.OpenSubkeyForWriting(subkeyPath)) {
                        try {
                            // A null value deletes the named value instead. DeleteValue fails when
                            // that value is absent, and such a failure goes through the same retry
                            // path.
                            if (value == null) {
                                subkey.DeleteValue(name);
                            }
                            else {
                                subkey.SetValue(name, value);
                            }

                            break;
                        }
                        catch (Exception e) {
                            Log.Write(LogSeverity.Error, string.Format("Set value error {0} details {1}", e.GetType(), e.Message));
                            System.Threading.Thread.Sleep(new Random().Next(50));
                            // On the fifth failure the random pause has already happened before
                            // the error is rethrown.
                            if (iAttempt >= 5) {
                                throw;
                            }
                            continue;
                        }
                    }
                } while (iAttempt < 5);
            }
            catch (Exception e) {
                // Wraps whatever escapes, including the rethrown fifth failure, in a GenException
                // carrying the name and the value.
                throw new GenException(e, "Failed to set registry parameter [{0}] to value {1}", name, value);
            }
            finally {
                // Ensure that the lock is released
                System.Threading.Monitor.Exit(@lock);
            }
        }

        /// <summary>
        /// Gives the tree path below the hive, with the Wow6432Node segment for a machine store in
        /// a 64-bit process.
        /// </summary>
        public string ContainerPath {
            get {
                return m_registryEntityStore.RegistryTreePathInLocalMachineHive;
            }
        }
        /// <summary>
        /// Returns the hive key that the tree lives under.
        /// </summary>
        public RegistryKey PrecreationObject {
            get {
                return m_registryEntityStore.Root;
            }
        }
        #endregion
    }
}
