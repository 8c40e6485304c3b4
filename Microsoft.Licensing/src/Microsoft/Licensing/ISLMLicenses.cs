/*
 * Exposes activation keys and licenses through a COM-visible interface. Licenses can be opened
 * from a file, bytes or a stream, and installed. Licenses can be listed in full, filtered by
 * product and version, or fetched by id. The localOnly overloads stay in the interface but are
 * hidden from IntelliSense by EditorBrowsable(Never).
 */
namespace Microsoft.Licensing {
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.InteropServices;

    [Guid("717DC32B-C12F-439c-ABA1-FF8F9E560649")]
    [ComVisible(true)]
    public interface ISLMLicenses {
        /// <summary>
        /// Parses an activation key string into an IActivationKey.
        /// </summary>
        IActivationKey OpenActivationKey(string key);
        ILicense OpenLicense(string fileName);
        ILicense OpenLicense(byte[] licenseData);
        ILicense ReadLicense(Stream stream);
        /// <summary>
        /// Takes a license opened by one of the members above.
        /// </summary>
        void InstallLicense(ILicense license);

        ILicenseCollection GetLicenses();
        [Obsolete("The localOnly parameter has become obsolete, please remove the last parameter in order to call the simplified overload instead " +
            "(All remote license management is now via Distributor)")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        ILicenseCollection GetLicenses(bool localOnly);
        /// <summary>
        /// Is the replacement for the obsolete overload that adds localOnly.
        /// </summary>
        ILicenseCollection GetLicenses(string product, string version);
        [Obsolete("The localOnly parameter has become obsolete, please remove the last parameter in order to call the simplified overload instead " +
            "(All remote license management is now via Distributor)")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        ILicenseCollection GetLicenses(string product, string version, bool localOnly);

        /// <summary>
        /// Looks up a single license by its id string.
        /// </summary>
        ILicense GetLicense(string licenseId);
    }
}
