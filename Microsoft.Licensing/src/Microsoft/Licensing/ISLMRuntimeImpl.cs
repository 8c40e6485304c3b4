/*
 * Is the .NET-only implementation contract behind ISLMRuntime. It exposes the same sub-interfaces,
 * but groups the session members under SessionManagement. It also adds a full and a short
 * permutation id and an Initialize step that receives the associated assembly.
 */
namespace Microsoft.Licensing {
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Norrovo.Engine.Execution.Internal;

    [ComVisible(false)]
    public interface ISLMRuntimeImpl : IDisposable {
        ISLMLicenseStores LicenseStores {
            get;
        }
        ISLMLicenses Licenses {
            get;
        }
        ISLMStatus Status {
            get;
        }
        ISLMActivation Activation {
            get;
        }
        ISLMCustomizations Customizations {
            get;
        }
        ISLMSessionManagement SessionManagement {
            get;
        }
        IExecutionEngine ExecutionEngine {
            get;
        }
        string PermutationId {
            get;
        }
        string PermutationShortId {
            get;
        }
        string VendorName {
            get;
        }

        /// <summary>
        /// Receives the assembly, a short code string, and a callback that is given the
        /// ISLMCustomizations so that global customization handlers can be attached.
        /// </summary>
        void Initialize(Assembly associatedAssembly, string runtimeShortCode, Action<ISLMCustomizations> onApplyGlobalCustomizationHandlers);
    }
}
