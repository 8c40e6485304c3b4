/*
 * Configures and creates runtimes as a COM-visible factory: set the permutation short id, the
 * associated assembly and CacheByAssembly, then call CreateSLMRuntime.
 */
namespace Microsoft.Licensing {
    using System.Reflection;
    using System.Runtime.InteropServices;

    [Guid("51C0AAFB-99D1-4468-99B6-34E88DFEACF8")]
    [ComVisible(true)]
    public interface ISLMRuntimeFactory {
        string PermutationShortId {
            get;
            set;
        }
        Assembly AssociatedAssembly {
            get;
            set;
        }
        bool CacheByAssembly {
            get;
            set;
        }

        /// <summary>
        /// Returns the runtime as ISLMRuntime, which callers must Dispose.
        /// </summary>
        ISLMRuntime CreateSLMRuntime();
    }
}
