/*
 * Searches a LicenseStore for a product's licenses and turns each license into a LicenseDetail.
 */
namespace Norrovo.Distributor.Services.Products
{
    using System.Collections.Generic;
    using System.Linq;
    using Core.License;
    using Data;

    internal class ProductStore
    {
        private readonly LicenseStore store;

        public ProductStore(LicenseStore store)
        {
            this.store = store;
        }

        internal IEnumerable<LicenseDetail> Search(ProductId productId)
        {
            // Select is deferred, so the conversion runs again on each enumeration.
            return this.store.Search(productId).Select(license => license.ToLicenseDetail());
        }
    }
}
