/*
 * Pairs a product id with certificate sources and builds a key string from both: the sources'
 * prefix, then the product name and version, then the sources' suffix, joined with no separators.
 */
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.Allocation.Repository
{
    internal class AllocationUsageTracker
    {
        private readonly ProductId _productId;
        private readonly CertificateSources _certificateSources;

        public AllocationUsageTracker(ProductId productId, CertificateSources certificateSources)
        {
            _productId = productId;
            _certificateSources = certificateSources;
        }

        public ProductId ProductId
        {
            get
            {
                return _productId;
            }
        }

        private string GetKey()
        {
            return _certificateSources.KeyPrefix + ProductId.Name + ProductId.Version + _certificateSources.GetKeySuffix();
        }
    }
}
