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

    internal class ProductResource
    {
    }
}
