/*
 * Locates and opens the store's registry tree under a given hive, building its path from a
 * SOFTWARE prefix and a leaf path. Callers open the root key or a subkey for reading or writing,
 * optionally creating it, check installation or readiness, or delete the whole tree. Readiness
 * also depends on two application settings read through GlobalSettingsManager. One combination of
 * setting and hive raises an alert and then an exception.
 */
using System;
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;
using Microsoft.Win32;
using Norrovo.Runtime.Core.Settings;
using Norrovo.Runtime.Core.Warnings;


namespace Norrovo.Runtime.Core.Storage {
    /// <summary>
    /// Class facilitating access to Registry
    /// </summary>
    class RegistryEntityStore {
        /// <summary>
        /// Receives the user-visible messages raised during readiness checks.
        /// </summary>
        readonly ISrtWarning m_alerter;
        /// <summary>
        /// Path below the SOFTWARE prefix; it may hold several levels separated by backslashes.
        /// </summary>
        readonly string m_registryTreeLeaf;
        /// <summary>
        /// The hive key, compared by reference with Registry.CurrentUser to choose between user and
        /// machine behavior.
        /// </summary>
        readonly RegistryKey m_rootParent;

        /// <summary>
        ///   construct a representation of the subkeys we want to use underneath the rootParent
        /// </summary>
        internal RegistryEntityStore(string registryTreeLeaf, RegistryKey rootParent, ISrtWarning alerter) {
            this.m_registryTreeLeaf = registryTreeLeaf;
            this.m_rootParent = rootParent;
            this.m_alerter = alerter;
        }

        /// <summary>
        /// Removes the whole tree at the store path under the hive, through RegistryHelper.
        /// </summary>
        internal void DeleteRootKey() {
            string path = RegistryTreePathInLocalMachineHive;
            RegistryHelper.DeleteSubKeyTree(Root, path);
        }

        /// <summary>
        /// Returns true whenever opening the root key for writing raises no exception, whether or
        /// not a key comes back; only a thrown exception gives false.
        /// </summary>
        internal bool IsInstalled() {
            try {
                using(OpenRootKeyForReading()) {
                    return true;
                }
            }
            catch {
                // exception catch is OK - can find by breakpoint and examine cause
            }
            return false;
        }

        /// <summary>
        /// User stores always count as ready. Otherwise the inhibit setting ends the check early,
        /// and failing that the root key must open for writing and come back non-null.
        /// </summary>
        internal bool IsReady() {
            if(SeemsItShouldNotExist()) {
                return true;
            }

            // If inhibiting the check, then say that the Registry Store environment is ready.
            if(GlobalSettingsManager.Instance.ReadBooleanSetting(AppSettingNames.InhibitRootCheck)) {
                m_alerter.Show("Software Potential: Inhibiting installation check due to appSetting: Norrovo.InhibitRootCheck");
                return true;
            }

            try {
                using(RegistryKey rootKey = OpenRootKeyForReading()) {
                    return rootKey != null;
                }
            }
            catch {
                // exception catch is OK - can find by breakpoint and examine cause
            }
            return false;
        }

        /// <summary>
        /// Returns true only for the current-user hive, where the redirect setting draws a warning.
        /// For a machine hive that setting is fatal: an alert is shown and then
        /// InvalidOperationException is thrown. Without the setting the result is false.
        /// </summary>
        private bool SeemsItShouldNotExist() {
            bool bRedirectMachineToUser = GlobalSettingsManager.Instance.ReadBooleanSetting(StoreAppSettings.RedirectMachineToUser);

            if(m_rootParent == Registry.CurrentUser) {
                // UserStore
                if(bRedirectMachineToUser) {
                    m_alerter.Show(@"Software Potential: WARNING: Ignoring deprecated appSetting: Norrovo.RedirectMachineToUser. Please remove this setting as it will not be used by versions 3.x.1915 or later and hence will serve only to confuse.");
                }
                return true;
            }
            else if(bRedirectMachineToUser) {
                string message = @"Software Potential: FATAL ERROR: Limiting machine licenses to user due to appSetting: Norrovo.RedirectMachineToUser is no longer supported in this form. Please refer to http://support.ralvito.com/KB11 for details regarding suitable migration and workaround approaches.";
                m_alerter.Show(message);

                throw new InvalidOperationException(message);
            }
            return false; // not direct user mode
        }

        /// <summary>
        /// Asks for write access but never creates the key, so a missing root returns null after
        /// the write probe in OpenRegistryKeyImpl.
        /// </summary>
        private RegistryKey OpenRootKeyForReading() {
            return OpenRegistryKeyImpl(String.Empty, true);
        }

        /// <summary>
        /// Opens read-only and never creates; a missing subkey gives null.
        /// </summary>
        internal RegistryKey OpenSubkeyForReading(string subkeyPath) {
            return OpenRegistryKeyImpl(subkeyPath, false);
        }

        /// <summary>
        ///   path, starting under HKLM etc, until the key on which OpenRootKeyForWriting will open a subkey
        /// </summary>
        /// <returns></returns>
        private string RegistryParentPathInLocalMachineHive() {
            // For leaf "Vendor\Service" under HKLM in a 64-bit process this gives
            // "SOFTWARE\Wow6432Node\Vendor\Service"; under HKCU, or in a 32-bit process, it gives
            // "SOFTWARE\Vendor\Service".
            return StoreLeafPathWithinHive + @"\" + m_registryTreeLeaf;
        }

        string StoreLeafPathWithinHive {
            get {
                // IntPtr.Size is 4 in a 32-bit process, which uses plain SOFTWARE. A 64-bit
                // process on a machine hive is pointed explicitly at the Wow6432Node key.
                if((m_rootParent == Registry.CurrentUser) || (IntPtr.Size == 4)) {
                    return @"SOFTWARE";
                }
                return @"SOFTWARE\Wow6432Node";
            }
        }

        /// <summary>
        /// Creates the root key when it is missing, so the caller normally gets a key back.
        /// </summary>
        internal RegistryKey OpenRootKeyForWriting() {
            return OpenRegistryKeyImpl(string.Empty, true, true);
        }

        RegistryKey OpenRegistryKeyImpl(string subkeyPath, bool writable) {
            return OpenRegistryKeyImpl(subkeyPath, writable, false);
        }

        internal RegistryKey OpenSubkeyForWriting(string subkeyPath) {
            return OpenRegistryKeyImpl(subkeyPath, true, true);
        }

        /// <summary>
        /// A non-empty subkey path is joined to the root path with a backslash, so "Data" gives
        /// "&lt;root&gt;\Data". A missing key is created when createIfMissing is set; otherwise
        /// null comes back.
        /// </summary>
        RegistryKey OpenRegistryKeyImpl(string subkeyPath, bool writable, bool createIfMissing) {
            string pathToRootKeyUnderHive = RegistryTreePathInLocalMachineHive;
            string pathToDesiredSubkey = StringUtil.IsStringInitialized(subkeyPath) ?
                String.Format("{0}\\{1}", pathToRootKeyUnderHive, subkeyPath) : pathToRootKeyUnderHive;

            RegistryKey rootParent = this.m_rootParent;

            RegistryKey subkey = rootParent.OpenSubKey(pathToDesiredSubkey, writable);
            if((subkey == null) && (createIfMissing)) {
                subkey = rootParent.CreateSubKey(pathToDesiredSubkey);
                return subkey;
            }
            else if(subkey == null && !createIfMissing && writable) {
                string attemptedTemp = RegistryTreePathInLocalMachineHive + " Temp";
                using(RegistryKey rootKeyTemp = rootParent.CreateSubKey(attemptedTemp)) {
                    rootKeyTemp.DeleteSubKeyTree(string.Empty); // otherwise would be empty tree - may as well remove
                }
            }
            return subkey;
        }

        public string RegistryTreePathInLocalMachineHive {
            get {
                return this.RegistryParentPathInLocalMachineHive();
            }
        }

        public RegistryKey Root {
            get {
                return this.m_rootParent;
            }
        }

        /// <summary>
        /// Holds the application setting name that lets IsReady skip the installation check.
        /// </summary>
        internal class AppSettingNames {
            internal const string InhibitRootCheck = "Norrovo.InhibitRootCheck";
        }
    }
}
