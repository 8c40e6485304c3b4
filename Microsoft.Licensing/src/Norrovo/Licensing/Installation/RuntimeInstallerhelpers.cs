using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Licensing;

namespace Norrovo.Licensing.Installation
{
    /// <summary>
    /// Provides methods useful for configuring storages and permissions; often used internally in tools.
    /// </summary>
    public static class RuntimeInstallerHelpers
    {
        /// <summary>
        /// Causes the NORROVO permutation license store for a given permutation to be setup, including store folders and the DACLs.
        /// </summary>
        /// <param name="permutationShortId">The permutation short id.</param>
        /// <see cref="RuntimeInstaller" />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConfigureLicenseStoresAndPermissions(string permutationShortId)
        {
            // NoInlining on this method keeps GetCallingAssembly returning the caller's assembly,
            // and both runtime and installer are disposed even if Install throws.
            using (var runtime = SLMRuntimeFactory.NewFor(Assembly.GetCallingAssembly(), permutationShortId))
            using (var ri = new RuntimeInstaller(runtime))
            {
                ri.Install();
            }
        }

        internal static void VerifyInstalledWith(ISLMRuntime permutationRuntime)
        {
            using (var ri = new RuntimeInstaller(permutationRuntime))
            {
                ri.VerifyInstalled();
            }
        }

        /// <summary>
        ///     A simple static method most often used to see if anything fatal would occur in a Product installer -- but usable
        ///     in a runtime license acquisition context.
        ///     Do not use RuntimeInstallerHelpers.VerifyInstalled() catch(e) Install(); the method is not guaranteed to work
        ///     (exceptions will likely be thrown).
        /// </summary>
        /// <param name="permutationShortId">The permutation short id.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void VerifyInstalled(string permutationShortId)
        {
            // The runtime is built for the caller's assembly; VerifyInstalledWith disposes only
            // its own installer, and this using disposes the runtime.
            using (var runtime = SLMRuntimeFactory.NewFor(Assembly.GetCallingAssembly(), permutationShortId))
            {
                VerifyInstalledWith(runtime);
            }
        }
    }
}
