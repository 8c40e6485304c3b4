using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Licensing.Utils;
using Norrovo.Distributor.Internal;

namespace Microsoft.Licensing
{
    /// <summary>
    /// APIs associated with provsioning of SLMRuntime as a Service of SLM/SLP
    /// </summary>
    [ComVisible(true)]
    [Guid("1A06B12B-85BC-4685-AD8A-FA2E785589C8")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class SLMRuntimeFactory : ISLMRuntimeFactory
    {
        /// <summary>
        /// Gets or sets the PermutationShortId 
        /// </summary>
        public string PermutationShortId
        {
            get;
            set;
        }

        /// <summary>
	    /// This must be set to the ProtectedAssembly to access 
        /// services of that Protected Assembly from the Permutation Assembly
        /// which provides the ISLMRuntime for a ProtectedAssembly.
        /// </summary>
        public Assembly AssociatedAssembly
        {
            // Required: CreateSLMRuntime throws InvalidOperationException while this is null.
            get;
            set;
        }

        /// <summary>
        /// true - cache the runtime state per assembly; false - create
        /// an uncached runtime.
        /// </summary>
        public bool CacheByAssembly
        {
            // The default is false, which gives an uncached runtime.
            get;
            set;
        }

        public ISLMRuntime CreateSLMRuntime()
        {
            if (AssociatedAssembly == null)
            {
                throw new InvalidOperationException("AssociatedAssembly must be set to create a Runtime");
            }

            // Checked on every creation, so a null or malformed id never reaches SLMRuntime by
            // this path.
            ValidatePermutationShortId(PermutationShortId);

            return new SLMRuntime(PermutationShortId, AssociatedAssembly, CacheByAssembly);
        }

        public static void ValidatePermutationShortId(string permutationShortId)
        {
            if (permutationShortId == null)
            {
                throw new ArgumentException("A Permutation Short Code must be supplied to create a Runtime",  "permutationShortId");
            }

            int val;
            // Both the length and hex parsing must pass. For example, with a length of 5, "1a2b3"
            // is accepted but "1a2b" or "1a2g3" throws.
            if
            (
                /* invalid length */ permutationShortId.Length != TextTruncation.MaxLength 
                ||
                /* invalid number base */ Int32.TryParse
                                                (
                                                    permutationShortId, 
                                                    NumberStyles.HexNumber, 
                                                    null, 
                                                    out val
                                                )
                                                == false
            )
            {
                throw new ArgumentException
                        (
                            string.Format
                            (
                                "A Permutation Short Code must be exactly {0} hex digits long (Value: \"{1}\").",
                                TextTruncation.MaxLength,
                                permutationShortId
                            ),
                            "permutationShortId"
                        );
            }
        }

        /// <summary>
        /// Instantiate a new instance of the default implementation of the runtime 
        /// for the callers assembly and the specified Permutation Id.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SLMRuntime NewForCallingAssembly(string permutationShortId)
        {
            // NoInlining keeps this method's own frame on the stack, so GetCallingAssembly reports
            // the caller of this method and not some other assembly.
            return (SLMRuntime)NewFor
                    (
                        Assembly.GetCallingAssembly(),
                        permutationShortId
                    ); 
        }

        /// <summary>
        /// Instantiate a new uncached instance of the default implementation of the runtime 
        /// for the specified assembly and Permutation Id.
        /// </summary>
        /// <returns></returns>
        public static ISLMRuntime NewFor(Assembly associatedAssembly, string permutationShortId)
        {
            // Uncached: disposing the returned runtime also disposes its engine.
            ISLMRuntimeFactory factory = new SLMRuntimeFactory()
            {
                AssociatedAssembly = associatedAssembly,
                PermutationShortId = permutationShortId,
                CacheByAssembly    = false
            };

            return factory.CreateSLMRuntime();
        }

        /// <summary>
        /// Instantiate a new cached instance of the default implementation of the runtime 
        /// for the specified assembly and Permutation Id.
        /// </summary>
        /// <returns></returns>
        public static ISLMRuntime CachedFor(Assembly associatedAssembly, string permutationShortId)
        {
            // Cached: the engine is shared per assembly and outlives Dispose on the returned
            // runtime, until DisposeCachedForAll runs.
            ISLMRuntimeFactory factory = new SLMRuntimeFactory()
            {
                AssociatedAssembly = associatedAssembly,
                PermutationShortId = permutationShortId,
                CacheByAssembly    = true
            };

            return factory.CreateSLMRuntime();
        }

        /// <summary>
        /// Instantiate a new instance of the default implementation of the runtime 
        /// for the specified Protected Assembly, resolving its Permutation Id
        /// from the assembly.
        /// </summary>
        /// <returns></returns>
        public static ISLMRuntime CachedForProtectedAssembly(Assembly associatedAssembly)
        {
            // The id is null, so the engine has to resolve it from the assembly itself. The
            // runtime and its cache entry are created before the protection check below.
            ISLMRuntime rt = new SLMRuntime(null, associatedAssembly, true);

            // This must be a Protected Assembly in order to continue
            if (((DistributorHooks)rt).IsProtected(associatedAssembly) == false)
            {
                throw new InvalidOperationException("The associatedAssembly must be Protected in order to use this API. Please use CachedFor instead in order to supply the PermutationShortCode if this is intentional.") ;
            }

            return rt;
        }

        /// <summary>
        /// Disposes all cached runtime state.
        /// </summary>
        public static void DisposeCachedForAll()
        {
            // Also runs on its own on domain unload or process exit.
            SLMRuntime.DisposeAllCached();
        }

        public static class Internal
        {
            /// <summary>
            /// Creates the Master SVM from a loaded Assembly. 
            /// </summary>
            public static ISLMRuntime NewMasterFor(Assembly associatedAssembly)
            {
                // Uses a fixed short id, and the runtime is uncached.
                ISLMRuntime runtime = SLMRuntimeFactory.NewFor(associatedAssembly, "b0eb8");

                // Turns off persistent store support for this runtime through its customizations.
                runtime.Customizations.PersistentStoreSupport = PersistentStoreSupport.None;

                return runtime;
            }

            /// <summary>
            /// Creates a cached runtime without validating the Permutation Id.
            /// </summary>
            /// <returns></returns>
            public static ISLMRuntime CachedFor(Assembly associatedAssembly, string permutationShortId)
            {
                // Skips ValidatePermutationShortId, so any string, including null, reaches the
                // engine.
                return new SLMRuntime(permutationShortId, associatedAssembly, true);
            }

        }
    }
} // namespace Microsoft.Licensing
