/*
 * Pairs a product name with a version string; ToString joins them with one space, so product "X"
 * with version "2.0" gives "X 2.0".
 */
using System;

namespace Norrovo.Distributor.Internal
{
    public class InternalProductVersion {

        public InternalProductVersion(String product, String version) {
            this.Product = product;
            this.Version = version;
        }

        public String Product { get; set; }
        public String Version { get; set; }

        public override string ToString ()
        {
            return Product + " " + Version;
        }
    }
}
