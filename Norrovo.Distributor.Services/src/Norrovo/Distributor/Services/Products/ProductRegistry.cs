/*
 * Looks up products held in a LicenseStore, matching name and version without regard to case, and
 * turns a failed lookup into an UnknownProductFault for callers that need the product to exist.
 */
namespace Norrovo.Distributor.Services.Products
{
    using Data;

    internal class ProductRegistry
    {
        private readonly LicenseStore store;

        public ProductRegistry(LicenseStore store)
        {
            this.store = store;
        }

        public ProductId[] ListAll()
        {
            return this.store.GetAll();
        }

        public ProductId Get(ProductId productId)
        {
            // Matching ignores case, unlike ProductId.Equals, so the result carries the stored
            // casing rather than the argument's. The result is null when nothing matches.
            return this.store.Get(match: candidate => Matches(candidate, productId));
        }

        public static bool Matches(ProductId productId, ProductId match)
        {
            // Ordinal comparison ignoring case; a null productId or match throws
            // NullReferenceException.
            return string.Equals(productId.Name, match.Name, System.StringComparison.OrdinalIgnoreCase) && string.Equals(productId.Version, match.Version, System.StringComparison.OrdinalIgnoreCase);
        }

        public ProductId GetExisting(ProductId productId)
        {
            var found = this.Get(productId);
            // A null result from Get is the only not-found signal, and it becomes a fault that is
            // thrown.
            if (found == null)
                throw LicensingActivation.FaultExceptionFactory.Construct<Contracts.UnknownProductFault>();

            return found;
        }

        public static ProductId Create(string name, string version)
        {
            return CreateProductId(name, version);
        }

        private static ProductId CreateProductId(string name, string version)
        {
            return new ProductId(name, version);
        }
    }
}
