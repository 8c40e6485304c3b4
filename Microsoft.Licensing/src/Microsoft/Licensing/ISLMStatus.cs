/*
 * Reports runtime usage through a COM-visible interface. QuerySessions and
 * QueryFeaturesRuntimeData take product and version filter strings and return arrays of matches.
 * GetFeatureRuntimeData returns one entry for a given product, version and feature. Each call has
 * an obsolete overload with localOnly, hidden from IntelliSense.
 */
namespace Microsoft.Licensing {
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    [Guid("BBE29DF4-5541-47ba-9211-4957C7E22C56")]
    [ComVisible(true)]
    public interface ISLMStatus {
        /// <summary>
        /// Returns session data for the sessions that match the product and version filters.
        /// </summary>
        ILicenseSessionData[] QuerySessions(string productFilter, string versionFilter);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("The localOnly parameter has become obsolete, please remove the last parameter in order to call the simplified overload instead " +
            "(All remote license management is now via Distributor)")]
        ILicenseSessionData[] QuerySessions(string productFilter, string versionFilter, bool localOnly);

        /// <summary>
        /// Is the per-feature counterpart of QuerySessions with the same two filters.
        /// </summary>
        IFeatureRuntimeData[] QueryFeaturesRuntimeData(string productFilter, string versionFilter);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("The localOnly parameter has become obsolete, please remove the last parameter in order to call the simplified overload instead " +
            "(All remote license management is now via Distributor)")]
        IFeatureRuntimeData[] QueryFeaturesRuntimeData(string productFilter, string versionFilter, bool localOnly);

        /// <summary>
        /// Takes exact product, version and feature names and returns a single record, not an
        /// array.
        /// </summary>
        IFeatureRuntimeData GetFeatureRuntimeData(string productName, string productVersion, string feature);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("The localOnly parameter has become obsolete, please remove the last parameter in order to call the simplified overload instead " +
            "(All remote license management is now via Distributor)")]
        IFeatureRuntimeData GetFeatureRuntimeData(string productName, string productVersion, string feature, bool localOnly);
    }
}
