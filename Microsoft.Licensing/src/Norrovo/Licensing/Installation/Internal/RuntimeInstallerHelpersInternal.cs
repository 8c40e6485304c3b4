/*
 * Creates a runtime for the calling assembly and the given permutation id, runs the installation
 * check on it, and then disposes it.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Licensing;

namespace Norrovo.Licensing.Installation.Internal
{
    public static class RuntimeInstallerHelpersInternal
    {
       /// <summary>
       /// NoInlining keeps this method in its own stack frame, so GetCallingAssembly returns the
       /// assembly that called VerifyInstalled.
       /// </summary>
       [MethodImpl(MethodImplOptions.NoInlining)]
        public static void VerifyInstalled(string permutationShortId)
        {
           using (var runtime = SLMRuntimeFactory.NewFor(Assembly.GetCallingAssembly(), permutationShortId))
           {
               RuntimeInstallerHelpers.VerifyInstalledWith(runtime);
           }
        }
    }
}
