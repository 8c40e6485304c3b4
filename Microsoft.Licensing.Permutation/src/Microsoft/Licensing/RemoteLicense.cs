/*
 * Builds a license object from installed license parameter bytes and reports it as not local.
 */
using System;

namespace Microsoft.Licensing
{
    internal class RemoteLicense : oo2020_6e3db
    {
        private Uq2020_6e3db installedParams;

        /// <summary>
        /// Null bytes throw ArgumentNullException. Otherwise Uq2020_6e3db parses the bytes, its ysj
        /// value goes into mxg, and xrz is called with false.
        /// </summary>
        public RemoteLicense(byte[] installedLicenseParams, Ey2020_6e3db context) : base(context)
        {
            if (installedLicenseParams == null)
            {
                throw new ArgumentNullException("oInstalledLicenseParams", "Can't be null");
            }
            installedParams = new Uq2020_6e3db(installedLicenseParams);
            mxg = installedParams.ysj;
            xrz(false);
        }

        public override bool IsLocal
        {
            get
            {
                return false;
            }
        }
    }
}
