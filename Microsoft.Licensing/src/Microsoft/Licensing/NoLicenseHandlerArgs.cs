using System;
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
	/// <summary>
	/// Raised when no license is found. A handler can set Cancel to stop the operation that
	/// triggered it.
	/// </summary>
	public class NoLicenseHandlerArgs : EventArgs
	{
        private readonly string m_sVendorName;
        private readonly string m_sProductName;
        private readonly string m_sProductVersion;
        /// <summary>
        /// The only mutable member, so handlers can change the outcome through Cancel.
        /// </summary>
        private bool m_bCancel;

        public NoLicenseHandlerArgs(string sVendorName, string sProductName, string sProductVersion, bool bCancel)
        {
            m_sVendorName     = sVendorName;
            m_sProductName    = sProductName;
            m_sProductVersion = sProductVersion;
            // The initial value comes from the raiser, so a handler sees whatever default was
            // chosen there.
            m_bCancel         = bCancel;
        }

        /// <summary>
        /// Gets the vendor name for which the application wants to request a license.
        /// </summary>
        public string VendorName
        {
            get { return m_sVendorName; }
        }

        /// <summary>
        /// Gets the product name for which the application wants to request a license.
        /// </summary>
        public string ProductName
        {
            get { return m_sProductName; }
        }

        /// <summary>
        /// Gets the product version for which the application wants to request a license.
        /// </summary>
        public string ProductVersion
        {
            get { return m_sProductVersion; }
        }

        /// <summary>
        /// Gets or sets the cancellation flag.
        /// </summary>
        public bool Cancel
        {
            get { return m_bCancel; }
            set { m_bCancel = value; }
        }
	} // class NoLicenseHandlerArgs
} // namespace Microsoft.Licensing
