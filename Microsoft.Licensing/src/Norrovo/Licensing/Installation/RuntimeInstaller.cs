using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Security.Principal;
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;

namespace Norrovo.Licensing.Installation
{
    /// <summary>
    /// This utility class is intended to be used for performing license related installation 
    /// processes as well as validating that licensing has been installed correctly.
    /// </summary>
    public class RuntimeInstaller : IDisposable
    {
        /// <summary>
        /// Delegate used to create new <see cref="ISLMRuntime"/> instances.
        /// </summary>
        /// <returns>ISLMRuntime</returns>
        public delegate ISLMRuntime SLMRuntimeFactoryDelegate();

        /// <summary>
        /// Options for the Runtime Installer
        /// </summary>
        [Flags]
        public enum OptionsEnum
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,
            /// <summary>
            /// Permit Registry Virtualization
            /// </summary>
            PermitRegistryVirtualization = 1,
            /// <summary>
            /// Dispose Supplied Runtime
            /// </summary>
            DisposeSuppliedRuntime = 2
        }

        /// <summary>
        /// Combination of caller options and, when the installer created the runtime itself,
        /// DisposeSuppliedRuntime.
        /// </summary>
        private readonly OptionsEnum m_options;
        private readonly Distributor.Internal.DistributorCustomizations m_customizations;

        internal RuntimeInstaller(string permutationShortId, Assembly callingAssembly) : this(permutationShortId, callingAssembly, OptionsEnum.None)
        {

        }

        /// <summary>
        /// Constructs an installer working on a new runtime, which is disposed together with the installer.
        /// </summary>
        /// <param name="permutationShortId">Short id of the permutation</param>
        /// <param name="callingAssembly">Assembly the runtime is created for</param>
        /// <param name="options">Installer options</param>
        public RuntimeInstaller(string permutationShortId, Assembly callingAssembly, OptionsEnum options) : this(true, SLMRuntimeFactory.NewFor(callingAssembly, permutationShortId), options)
        {

        }

        internal RuntimeInstaller(ISLMRuntime runtime) : this(runtime, OptionsEnum.None)
        {

        }

        /// <summary>
        /// Constructs an installer working on the supplied runtime.
        /// </summary>
        /// <param name="runtime">Runtime whose customizations are used</param>
        /// <param name="options">Installer options</param>
        public RuntimeInstaller(ISLMRuntime runtime, OptionsEnum options) : this(false, runtime, options)
        {

        }

        /// <summary>
        /// Every public and internal constructor funnels here; ownsRuntime decides whether Dispose
        /// releases the runtime's customizations.
        /// </summary>
        private RuntimeInstaller(bool ownsRuntime, ISLMRuntime runtime, OptionsEnum options)
        {
            m_options = options;
            // An owned runtime always gets DisposeSuppliedRuntime added, so a caller cannot keep a
            // runtime the installer created alive past Dispose.
            if (ownsRuntime)
                m_options |= OptionsEnum.DisposeSuppliedRuntime;
            // The cast requires runtime.Customizations to be a DistributorCustomizations; any
            // other implementation throws InvalidCastException here.
            m_customizations = (Distributor.Internal.DistributorCustomizations)runtime.Customizations;
        }

        /// <summary>
        /// Only the customizations object is disposed, and only when DisposeSuppliedRuntime is set;
        /// a runtime supplied without that flag stays with the caller.
        /// </summary>
        public void Dispose()
        {
            if ((m_options & OptionsEnum.DisposeSuppliedRuntime) != 0)
                ((IDisposable)m_customizations).Dispose();
        }

        /// <summary>
        /// Use to do the enabling step (typically during software installation).  
        /// Must be run as an administrator.
        /// </summary>
        public void Install()
        {
            VerifyInstallationNotVirtualized();
            m_customizations.InitializeStorageRepository();
        }


        /// <summary>
        /// Use when you need to obliterate the LocalMachine and CurrentUser stores, 
        /// discarding any underlying hardware licensing, etc.
        /// </summary>
        public void DangerousObliterateLicenseStoresAndContents()
        {
            m_customizations.DangerousObliterateStorageRepository();
        }


        /// <summary>
        /// This will throw an exception if the License Manager is not found to be
        /// installed-enough for proper operation, else returns silently.
        /// </summary>
        /// <remarks>
        /// Currently performs:
        ///  -- Check that stores are configured as mandatory (=> must be software release builds)
        ///  -- Check that the required store is accessible i.e. should exist and have permissions
        ///     set suitable for product operation.
        /// </remarks>
        /// <exception cref="Norrovo.Licensing.Installation.StorageNotConfiguredException">Thrown when storage is not configured.</exception>
        public void VerifyInstalled()
        {
            // The virtualization check runs before the mandatory-storage test, so a virtualized
            // process throws even when the install check would otherwise be skipped.
            VerifyNotVirtualized();
            
            // If the PersistentStoresSupport= setting is not mandatory, 
            // we can't safely test for installedness so we return silently
            if (!m_customizations.IsMandatoryStorageSupportConfigured())
            {
                Log.Write(LogSeverity.Warn, "Software Potential: WARN: Persistent Store Support is currently configured as non-Mandatory " +
                    "hence so no installation check will be performed");
                return;
            }
            // Reached only when storage support is mandatory; IsInstalled can itself throw before
            // returning false.
            if (!IsInstalled())
                throw new StorageNotConfiguredException();
        }


        /// <summary>
        /// Is the storage accessible right now (i.e. ok if it's uninitialized)
        /// </summary>
        /// <returns>The is persistent storage support available now.</returns>
        public bool IsPersistentStorageSupportAvailableNow()
        {
            return m_customizations.IsPersistentStorageSupportConfiguredAndInitialized();
        }

        /// <summary>
        /// This will return false if the License Manager is not found to be installed-enough 
        /// for proper operation, else it returns true.
        /// </summary>
        /// <remarks>
        /// Currently performs:
        ///  -- Check that the LocalMachine store is configured as mandatory (=> release build only)
        ///  -- Check that the LocalMachine store is accessible i.e. should exist and have 
        ///     permissions set suitable for product operation.
        /// </remarks>
        public bool IsInstalled()
        {
            // Three checks run in order, and the first two throw instead of returning false, so a
            // false result means the store is accessible but not initialized.
            VerifyNotVirtualized();

            VerifyStorageRepositoryPotentiallyPersistent();

            VerifyStorageRepositoryAccessible();

            return m_customizations.IsPersistentStorageSupportConfiguredAndInitialized();
            


        }

        // No installed-ness checks (i.e. CanAccess() may report true, but IsInstalled()
        // may report false too).
        public void VerifyStorageRepositoryAccessible()
        {
            if (!IsStorageRepositoryAccessible())
                throw new Microsoft.Licensing.StorageInaccessibleException();
        }

        public void VerifyStorageRepositoryPotentiallyPersistent()
        {
            if (!m_customizations.IsStorageRepositoryPotentiallyPersistent())
            {
                throw new InvalidOperationException("Installation checks are not permitted when " +
                    "PersistentStoreSupport has been set to PersistentStoreSupport.None. Please use " +
                    "PersistentStoreSupport.Optional or PersistentStoreSupport.Mandatory");
            }
        }

        // No installed-ness checks (i.e. CanAccess() may report true, but IsInstalled()
        // may report false too).
        [Obsolete("Use IsStorageRepositoryAccessible instead.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool CanAccessDefaultLicenseStore()
        {
            return IsStorageRepositoryAccessible();
        }

        /// <summary>
        /// Is license storage accessible?
        /// </summary>
        /// <returns>Is license store accessible?</returns>
        public bool IsStorageRepositoryAccessible()
        {
            return m_customizations.IsStorageRepositoryAccessible();
        }
      
        /// <summary>
        /// Used by the checking methods; installation uses VerifyInstallationNotVirtualized, which
        /// throws a different exception type.
        /// </summary>
        private void VerifyNotVirtualized()
        {
            if (IsXpVirtualized())
                throw new StorageAccessCouldBeVirtualizedException();
        }


        internal void VerifyInstallationNotVirtualized()
        {
            if (IsXpVirtualized())
                throw new StorageInstallationWouldBeVirtualizedException();
        }

        /// <summary>
        /// PermitRegistryVirtualization turns off the token query entirely, so no Win32 call is
        /// made.
        /// </summary>
        private bool IsXpVirtualized()
        {
            if ((m_options & OptionsEnum.PermitRegistryVirtualization) != 0)
                return false;
            return IsCurrentUserVirtualized();
        }


        /// <summary>
        /// Looks at the process token, not any impersonation token on the thread.
        /// </summary>
        internal static bool IsCurrentUserVirtualized()
        {
            return TokenHasVirtualizedApplicationFlag(WindowsIdentity.GetCurrent().Token);
        }

        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(
            System.IntPtr TokenHandle,
            int TokenInformationClass,
            ref int TokenInformation,
            int TokenInformationLength,
            out int ReturnLength);

        /// <summary>
        /// Returns true only when the token reports the virtualization flag as nonzero;
        /// ERROR_INVALID_FUNCTION and ERROR_INVALID_PARAMETER count as not virtualized, and any
        /// other failure throws.
        /// </summary>
        private static bool TokenHasVirtualizedApplicationFlag(System.IntPtr token)
        {
            const int TOKINFCLASS_VirtualizationAllowed = 24;

            // The buffer is a single 4-byte int, matching the DWORD that this information class
            // returns.
            int returnLength = 4;
            int isVirtualizationAllowed = 0;

            if (!GetTokenInformation(token, TOKINFCLASS_VirtualizationAllowed, ref isVirtualizationAllowed, returnLength, out returnLength))
            {
                int error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();

                // Per http://msdn2.microsoft.com/en-gb/library/ms683209.aspx, see error section:
                //
                // ERROR_INVALID_PARAMETER
                //   If the access token is an impersonation token, the TokenIsVirtualized token information class is not available and
                //   the GetTokenInformation function returns ERROR_INVALID_PARAMETER.

                const int ERROR_INVALID_FUNCTION = 1;
                const int ERROR_INVALID_PARAMETER = 0x57;

                if (error == ERROR_INVALID_FUNCTION)
                    return false;

                if (error == ERROR_INVALID_PARAMETER)
                    return false;

                throw new Exception("GetTokenInformationNative: Win32 error " + error);
            }

            return (isVirtualizationAllowed != 0);
        }
    }
}
