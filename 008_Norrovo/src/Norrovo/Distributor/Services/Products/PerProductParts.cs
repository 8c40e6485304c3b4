namespace Norrovo.Distributor.Services.Products
{
    /// <summary>
    /// The per-product parts the factories in ProductProviders make; their work runs in the
    /// licensing runtime, and readable code calls none of their members yet.
    /// </summary>
    internal class ProductAllocator
    {
    }

    internal class ProductSessionTracker
    {
    }

    internal class ProductUsageLog
    {
    }

    internal class ProductNamedUsers
    {
    }
}
