/*
 * Pairs a vendor name with an optional product version. ToString puts the product version directly
 * after the vendor with no separator, or the text "(protected only)" when ProductVersion is null.
 */
using System;

namespace Norrovo.Distributor.Internal
{
    public class InternalVendorProductVersion
    {
        public InternalVendorProductVersion(String vendor, InternalProductVersion productVersion) {
            this.Vendor = vendor;
            this.ProductVersion = productVersion;
        }

        public String Vendor { get; set; }
        public InternalProductVersion ProductVersion { get; set; }

        public override string ToString ()
        {
            return Vendor + (ProductVersion == null ? "(protected only)" : ProductVersion.ToString());
        }

    }
}
