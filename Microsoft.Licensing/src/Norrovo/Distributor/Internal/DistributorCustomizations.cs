/*
 * Extends the customizations with hooks for license bytes per product and version and for usage
 * attempts, plus checks on the storage repository and calls that set it up or wipe it.
 * DistributorHooks offers the same lookups keyed by InternalVendorProductVersion, along with store
 * id, session id and assembly-protection queries.
 */
namespace Norrovo.Distributor.Internal {
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Microsoft.Licensing;

    /// <summary>
    /// Returns UseLimitations flags for an attempt to apply usageCountToApply uses of a feature in
    /// a product version.
    /// </summary>
    public delegate UseLimitations AttemptUseHandler(int usageCountToApply, string featureName, string productName, string productVersion);

    /// <summary>
    /// Returns a jagged array, each element being a separate byte array.
    /// </summary>
    public delegate byte[][] GetDistributorLicensesHandler(string productName, string productVersion);

    public interface DistributorCustomizations : ISLMCustomizations {
        event GetDistributorLicensesHandler OnGetDistributorLicenses;
        event AttemptUseHandler OnAttemptUse;

        DistributorHooks DistributorHooks {
            get;
        }
        bool IsPersistentStorageAvailable {
            get;
        }

        bool IsStorageRepositoryPotentiallyPersistent();
        bool IsStorageRepositoryAccessible();
        void InitializeStorageRepository();
        void DangerousObliterateStorageRepository();
        bool IsMandatoryStorageSupportConfigured();
        bool IsPersistentStorageSupportConfiguredAndInitialized();
    }

    public interface DistributorHooks {
        byte[][] GetDistributorLicenses(InternalVendorProductVersion InternalVendorProductVersion);
        /// <summary>
        /// Takes the count as uint and returns a bool, while AttemptUseHandler takes an int and
        /// returns flags.
        /// </summary>
        bool TryUse(uint usageCountToApply, string featureName, InternalVendorProductVersion InternalVendorProductVersion);
        /// <summary>
        /// Per its name, returns a default when no vendor product version can be taken from the
        /// assembly.
        /// </summary>
        InternalVendorProductVersion ExtractVendorProductVersionOrDefault(Assembly assembly);
        string FetchMachineStoreId();
        string FetchSessionId();
        bool IsProtected(Assembly assembly);
    }

    /// <summary>
    /// Is a Flags enum, so both limits together read as 3.
    /// </summary>
    [ComVisible(true)]
    [Flags]
    public enum UseLimitations {
        None = 0,
        ConcurrentExhausted = 1,
        TotalExhausted = 2,
    }
}
