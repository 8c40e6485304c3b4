/*
 * Serves as the COM-visible root of a runtime instance and is disposable. It groups the store,
 * license, status and activation interfaces and exposes the vendor name. It also carries session
 * open and close members that match ISLMSessionManagement. The execution engine and the
 * customizations are marked ComVisible(false), so only .NET callers see them.
 */
namespace Microsoft.Licensing {
    using System;
    using System.Runtime.InteropServices;
    using Norrovo.Engine.Execution.Internal;
    using Norrovo.Runtime.Internal;

    [Guid("FBAEF771-0D4E-42d4-9D63-627D7CCD7F02")]
    [ComVisible(true)]
    public interface ISLMRuntime : IDisposable {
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

        /// <summary>
        /// Is hidden from COM because IExecutionEngine itself is ComVisible(false).
        /// </summary>
        [ComVisible(false)]
        IExecutionEngine ExecutionEngine {
            get;
        }

        [ComVisible(false)]
        ISLMCustomizations Customizations {
            get;
        }

        /// <summary>
        /// Returns the internal product name of the vendor with whom the runtime instance 
        /// you are using is associated
        /// </summary>
        string VendorName {
            get;
        }

        ILicenseSession Session {
            get;
        }
        bool IsSessionOpen {
            get;
        }

        /// <summary>
        /// Opens a session for a product and version; CloseSession is its counterpart.
        /// </summary>
        void OpenSession(string product, string version);

        [Obsolete("as of 3.1.1919, invalidateHandler will no longer be called")]
        void OpenSession(string product, string version, LicenseSessionEvent invalidateHandler);

        void CloseSession();
    }
}
