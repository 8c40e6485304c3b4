namespace Norrovo.Distributor.Services.Products.Data
{
    /// <summary>
    /// The pool data PoolStore reads; its protected bodies alone use these.
    /// </summary>
    internal class PoolDataStore
    {
    }

    internal class LicenseEntity
    {
    }

    /// <summary>
    /// One set of features that share a resource in a product's pool.
    /// </summary>
    internal class ProductResource
    {
        public System.Collections.Generic.IEnumerable<string> Names { get; set; }
    }
}
