using System;
using System.Collections;
using System.Reflection;
using System.Configuration.Install;
using System.Runtime.CompilerServices;
using Microsoft.Licensing;
using Norrovo.Licensing;

namespace Norrovo.Licensing.Installation
{
    /// <summary>
    ///     Provides a class suitable for installation within an .msi via e.g.MSBuild or CustomAction from the Windows installer to configure all the things, or not.
    /// </summary>
    /// <see cref="Action" />
    public abstract class PermutationInstallerBase : Installer, IDisposable
    {
        private readonly RuntimeInstaller _rt;

        /// <summary>
        /// Initializes a new instance of the <see cref="PermutationInstallerBase"/> class.
        /// </summary>
        /// <param name="runtime">The permutation runtime.</param>
        /// <param name="options">The options.</param>
        protected PermutationInstallerBase(ISLMRuntime runtime, RuntimeInstaller.OptionsEnum options)
        {
            // All storage work is delegated to this installer; the constructors differ only in how
            // it is created.
            _rt = new RuntimeInstaller(runtime, options);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PermutationInstallerBase"/> class with default options.
        /// </summary>
        protected internal PermutationInstallerBase(ISLMRuntime runtime)
            : this(runtime, RuntimeInstaller.OptionsEnum.None)
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="permutationShortId">SCID</param>
        /// <param name="options"></param>
        /// <see cref="Action" />
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PermutationInstallerBase(string permutationShortId, RuntimeInstaller.OptionsEnum options)
            : this(permutationShortId, Assembly.GetCallingAssembly(), options)
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="permutationShortId">SCID</param>
        /// <param name="callingAssembly">The Assembly to associate for local store under other entities</param>
        /// <param name="options"></param>
        /// <see cref="Action" />
        protected PermutationInstallerBase(string permutationShortId, Assembly callingAssembly, RuntimeInstaller.OptionsEnum options)
        {
            _rt = new RuntimeInstaller(permutationShortId, callingAssembly, options);
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="permutationShortId">SCID</param>
        /// <see cref="Action" />
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PermutationInstallerBase(string permutationShortId)
            : this(permutationShortId, Assembly.GetCallingAssembly())
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="permutationShortId">SCID</param>
        /// <param name="callingAssembly">The Assembly to associate for local store under other entities (such as pfx host)</param>
        /// <see cref="Action" />
        protected PermutationInstallerBase(string permutationShortId, Assembly callingAssembly) : this(permutationShortId, callingAssembly, RuntimeInstaller.OptionsEnum.None)
        {
        }

        /// <see cref="IDisposable.Dispose" />
        void IDisposable.Dispose()
        {
            _rt.Dispose();
        }

        /// <summary>
        ///     See: <see cref="Installer.Install(IDictionary)" />
        /// </summary>
        /// <param name="stateSaver">See: <see cref="Installer.Install(IDictionary)" /></param>
        /// <see cref="Installer.Install(IDictionary)" />
        public override void Install(IDictionary stateSaver)
        {
            // The base runs first so nested installers act before the license store is set up.
            base.Install(stateSaver);
            ExecuteInstall();
        }

        /// <summary>
        ///     See: <see cref="Installer.Commit(IDictionary)" />
        /// </summary>
        /// <param name="savedState">See: <see cref="Installer.Commit(IDictionary)" /></param>
        /// <see cref="Installer.Commit(IDictionary)" />
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }

        /// <summary>
        /// Performs the actual install activity; calling `PrepareInstall`, installing and then `VerifyInstalled`
        /// </summary>
        protected virtual void ExecuteInstall()
        {
            // The checks come before the install so a virtualized or unreachable store fails
            // without writing, and the install is checked afterwards.
            PrepareInstall();
            _rt.Install();
            VerifyInstalled();
        }

        /// <summary>
        ///     See: <see cref="Installer.Uninstall(IDictionary)" />
        /// </summary>
        /// <param name="savedState">See: <see cref="Installer.Uninstall(IDictionary)" /></param>
        /// <see cref="Installer.Uninstall(IDictionary)" />
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            // Uninstall and rollback only check that the store is reachable; they delete nothing.
            ExecuteUninstall();
        }

        /// <summary>
        ///    Causes the installer to verify storage is configured sufficiently for the uninstall.
        /// </summary>
        protected virtual void ExecuteUninstall()
        {
            _rt.VerifyStorageRepositoryAccessible();
        }

        /// <summary>
        ///     See: <see cref="Installer.Rollback(IDictionary)" />
        /// </summary>
        /// <param name="savedState">See: <see cref="Installer.Rollback(IDictionary)" /></param>
        /// <see cref="Installer.Rollback(IDictionary)" />
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            ExecuteRollback();
        }

        /// <summary>
        /// Executes the rollback.
        /// </summary>
        protected virtual void ExecuteRollback()
        {
            _rt.VerifyStorageRepositoryAccessible();
        }

        /// <summary>
        ///     Determines whether the license storage is installed.
        /// </summary>
        public bool IsInstalled()
        {
            return _rt.IsInstalled();
        }

        /// <summary>
        /// Determines whether the context for the current installer is virtualized from host operating system.
        /// </summary>
        /// <returns></returns>
        protected bool IsVirtualized()
        {
            return RuntimeInstaller.IsCurrentUserVirtualized();
        }

        /// <summary>
        /// The virtualization check comes first, so a per-user redirected store is reported before
        /// access is tested.
        /// </summary>
        private void PrepareInstall()
        {
            _rt.VerifyInstallationNotVirtualized();
            _rt.VerifyStorageRepositoryAccessible();
        }

        /// <summary>
        /// Verifies that the license storage is installed.
        /// </summary>
        public virtual void VerifyInstalled()
        {
            _rt.VerifyInstalled();
        }

        /// <summary>
        /// Intended for DEBUG (Temp Dev) use only; causes the license store to be deleted for the caller.
        /// </summary>
        public void Obliterate()
        {
            // Accessibility is checked first so the delete runs only against a reachable store.
            _rt.VerifyStorageRepositoryAccessible();
            _rt.DangerousObliterateLicenseStoresAndContents();
        }
    }
}
