/*
 * Groups the session members (the current session, an open flag, and the open and close calls)
 * that ISLMRuntime also declares directly.
 */
namespace Microsoft.Licensing {
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface ISLMSessionManagement {
        ILicenseSession Session {
            get;
        }
        bool IsSessionOpen {
            get;
        }

        void OpenSession(string product, string version);

        [Obsolete("as of 3.1.1919, invalidateHandler will no longer be called")]
        void OpenSession(string product, string version, LicenseSessionEvent invalidateHandler);

        void CloseSession();
    }
}
