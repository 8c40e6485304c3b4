using System;
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    /// <summary>
    /// Exception class for Activation Client Exceptions
    /// </summary>
    public class ActivationClientException : ApplicationException
    {

        private readonly ActivationClientError m_error;
        private readonly string m_LicenseProductName;
        private readonly string m_LicenseProductVersion;

        /// <summary>
        /// Product name and version describe the license involved. The shorter constructor sets
        /// both to empty, never null.
        /// </summary>
        public ActivationClientException
        (
            ActivationClientError error, 
            string licenseProductName,
            string licenseProductVersion,
            string message
        )
            : base(message)
        {
            m_error = error;
            m_LicenseProductName = licenseProductName;
            m_LicenseProductVersion = licenseProductVersion;
        }

        /// <summary>
        /// Used when no product applies; the product properties then return empty strings.
        /// </summary>
        public ActivationClientException
            (
            ActivationClientError error,
            string message
            )
            : this(error, string.Empty, string.Empty, message)
        { }

        /// <summary>
        /// Provides the Activation Client Error associated with the exception.
        /// </summary>
        public ActivationClientError ActivationError
        {
            get { return m_error; }
        }

        /// <summary>
        /// The license product name associated with the error;
        /// empty if undefined.
        /// </summary>
        public string LicenseProductName
        {
            get { return m_LicenseProductName; }
        }

        /// <summary>
        /// The license product version associated with the error;
        /// empty if undefined.
        /// </summary>
        public string LicenseProductVersion
        {
            get { return m_LicenseProductVersion; }
        }

    } // class ActivationClientException
} // namespace Microsoft.Licensing
