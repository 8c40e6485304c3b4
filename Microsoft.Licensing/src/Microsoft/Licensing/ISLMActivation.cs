/*
 * Sets out the activation surface of the runtime as a COM-visible interface, whose identity comes
 * from its Guid. It has three groups of members. The builders start a license request from an
 * activation key. The Open and Read members load an existing request from a file, string, bytes or
 * stream. The factories return either a non-visual activation client or a wizard. Each group comes
 * in two forms: one tied to a named product and version, and one that is product-neutral. Obsolete
 * members still form part of the COM layout, so leave member order and signatures alone.
 */
namespace Microsoft.Licensing {
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    [Guid("9E67CFC1-5793-4020-BDB4-A9920298540B")]
    [ComVisible(true)]
    public interface ISLMActivation {
        /// <summary>
        /// Exposes the configured activation server list as a read-only array.
        /// </summary>
        string[] ActivationServers {
            get;
        }

        // NB for these overloads, supplying null/empty product name/version values will 
        //    yield an AgumentException. Alternatively, use CreateProductNeutralLicenseRequestBuilder() 
        //    to prevent this critical cross-check being applied.
        [Obsolete("This method has been deprecated. Please replace with a call to CreateLicenseRequestBuilder(activationKey, productName, productVersion); " + 
            "NB for this variant, supplying null/empty product name/version values will yield an AgumentException. Alternatively, use " +
            "CreateProductNeutralLicenseRequestBuilder() to prevent this critical cross-check being applied.")]
        ILicenseRequestBuilder GetLicenseRequestBuilder(string activationKey);
        /// <summary>
        /// Builds a request tied to one product name and version, which the caller must supply.
        /// </summary>
        ILicenseRequestBuilder CreateLicenseRequestBuilder(string activationKey, string productName, string productVersion);
        /// <summary>
        /// Builds a request from the key alone, with no product name or version given.
        /// </summary>
        ILicenseRequestBuilder CreateProductNeutralLicenseRequestBuilder(string activationKey);
        /// <summary>
        /// Is the product-neutral variant that also takes a Version and a device label string for
        /// the request.
        /// </summary>
        ILicenseRequestBuilder CreateProductNeutralLicenseRequestBuilderForVersion(
            string activationKey, Version version, string deviceLabel);

        /// <summary>
        /// Loads a request from a file path; the overloads that follow take the same content as a
        /// string, raw bytes or an open stream.
        /// </summary>
        ILicenseRequest OpenLicenseRequest(string fileName);
        ILicenseRequest OpenLicenseRequestString(string licenseRequestString);
        ILicenseRequest OpenLicenseRequest(byte[] requestData);
        /// <summary>
        /// Is the same as the byte-array overload, but also hands back a Version through the out
        /// parameter.
        /// </summary>
        ILicenseRequest OpenLicenseRequest(byte[] requestData, out Version version);
        ILicenseRequest ReadLicenseRequest(Stream stream);

        // NB for these overloads, supplying null/empty product name/version values will 
        //    yield an AgumentException. Alternatively, use CreateProductNeutralActivationClient() 
        //    to prevent this critical cross-check being applied.
        [Obsolete("This method has been deprecated. Please replace with a call to CreateActivationClientFor(productName, productVersion); " +
            "NB for this variant, supplying null/empty product name/version values will yield an AgumentException. Alternatively, use " +
            "CreateProductNeutralActivationClient() to prevent this critical cross-check being applied.")]
        IActivationClient CreateActivationClient(string productName, string productVersion, IWin32Window parentWindow);
        [Obsolete("This method has been deprecated. Please replace with a call to CreateActivationClientFor(productName, productVersion); " +
            "NB for this variant, supplying null/empty product name/version values will yield an AgumentException. Alternatively, use " +
            "CreateProductNeutralActivationClient() to prevent this critical cross-check being applied.")]
        IActivationClient CreateActivationClient(string productName, string productVersion);
        /// <summary>
        /// Returns an activation client for the named product and version; these replace the
        /// obsolete CreateActivationClient overloads.
        /// </summary>
        IActivationClient CreateActivationClientFor(string productName, string productVersion);
        /// <summary>
        /// Takes no product arguments, so the client gets no product name or version.
        /// </summary>
        IActivationClient CreateProductNeutralActivationClient();

        // NB for these overloads, supplying null/empty product name/version values will 
        //    yield an AgumentException. Alternatively, use CreateProductNeutralActivationDialog() 
        //    to prevent this critical cross-check being applied.
        [Obsolete ("This method has been deprecated. Please replace with a call to " +
            " CreateActivationDialogFor(productName, productVersion); " +
            "NB for this variant, supplying null/empty product name/version values will yield an AgumentException. Alternatively, use " +
            "CreateProductNeutralActivationDialog() to prevent this critical cross-check being applied.")]
        IActivationWizard CreateActivationDialog(string productName, string productVersion);
        /// <summary>
        /// Returns the wizard for a named product and version, in place of the obsolete
        /// CreateActivationDialog.
        /// </summary>
        IActivationWizard CreateActivationDialogFor(string productName, string productVersion);
        /// <summary>
        /// Creates the wizard without giving it any product name or version.
        /// </summary>
        IActivationWizard CreateProductNeutralActivationDialog();
    }
}
