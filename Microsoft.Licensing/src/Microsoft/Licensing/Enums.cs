/*
 * Declares the licensing enums that the interfaces use for levels, states, store kinds, handler
 * modes and exit codes. Every member has an explicit number, and most of the types are
 * Serializable or ComVisible. The numbers are therefore what persisted data and COM callers see,
 * so keep them fixed even where they leave gaps.
 */
namespace Microsoft.Licensing {
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum LicenseLevel {
        Evaluation = 0,
        Commercial = 1,
        /// <summary>
        /// Sits well apart from Evaluation and Commercial at 128, so it cannot be mistaken for
        /// either real level.
        /// </summary>
        Unspecified = 128,
    }

    [Serializable]
    [ComVisible(true)]
    public enum LicenseState {
        Valid = 0,
        Expired = 1,
        NotValidYet = 2,
        IntegrityProblem = 3,
        StoreIdMismatch = 4,
        WorkingTimeLimitExceeded = 5,
        ForeignVendor = 6,
        TotalUsageLimitExceeded = 7,
    }

    [Serializable]
    [ComVisible(true)]
    public enum LicenseStoreState {
        Valid = 0,
        Failure = 1,
    }

    [Serializable]
    [ComVisible(true)]
    public enum LicenseStoreType {
        Unspecified = 0,
        Machine = 1,
        NoLock = 3,
        Memory = 5,
        [Obsolete("Not supported in builds after 3.1.1918")]
        IIsWebVirtualDir = 6,
        Challenge = 7,
        Virtual = 8,
        Linked = 9,
    }

    [ComVisible(true)]
    public enum LicenseTicketProviderType : byte {
        V1 = 0,
    }

    public enum NamedUsersType {
        None = 0,
    }

    [ComVisible(true)]
    public enum NoLicenseHandlerType {
        None = 0,
        Standard = 1,
        Custom = 2,
    }

    [Serializable]
    [ComVisible(true)]
    public enum PersistentStoreSupport {
        Mandatory = 0,
        Optional = 1,
        None = 2,
    }

    public enum ProtectedProcessExitCode {
        ActivationCanceled = 2090,
        NotLicensed = 2091,
    }

    /// <summary>
    /// Unlike the neighbouring enums, this one is hidden from COM.
    /// </summary>
    [ComVisible(false)]
    public enum RedistributableAssembly {
        Runtime = 0,
        Permutation = 1,
    }

    [Serializable]
    [ComVisible(true)]
    public enum StoreLocation {
        LegacyRegistry = 0,
        Registry = 1,
        UserProfile = 2,
    }
}
