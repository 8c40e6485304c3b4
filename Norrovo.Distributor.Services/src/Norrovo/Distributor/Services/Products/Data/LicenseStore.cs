/*
 * Answers product and license queries by handing each one to the shared DistributorRuntime, which
 * does the work; the store holds no state beyond that reference.
 */
using System;
using System.Collections.Generic;

namespace Norrovo.Distributor.Services.Products.Data
{
    /// <summary>
    /// The products and licenses that the distributor runtime holds.
    /// </summary>
    internal class LicenseStore : IProductStore, IProductLicenseStore
    {
        private readonly DistributorRuntime distributor;

        public LicenseStore(DistributorRuntime distributor)
        {
            this.distributor = distributor;
        }

        public ProductId[] GetAll()
        {
            return this.distributor.LicencedProducts();
        }

        /// <summary>
        /// The runtime applies the predicate; the store adds no filtering of its own.
        /// </summary>
        public ProductId Get(Predicate<ProductId> match)
        {
            return this.distributor.ProductIdSingleOrDefault(match);
        }

        /// <summary>
        /// For IProductStore, this returns the runtime's upgradable licenses.
        /// </summary>
        public IEnumerable<IDistributorLicense> FindLicenses()
        {
            return this.distributor.UpgradableLicenses();
        }

        public IEnumerable<IDistributorLicense> Search(ProductId productId)
        {
            // ProductLicenses is called through the IDistributorRuntime interface, which the
            // services share.
            return ((IDistributorRuntime)this.distributor).ProductLicenses(productId);
        }
    }
}
