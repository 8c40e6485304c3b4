namespace Norrovo.Distributor.Services.Products
{
    /// <summary>
    /// The per-product parts the factories in ProductProviders make; their work runs in the
    /// licensing runtime.
    /// </summary>
    internal class ProductAllocator
    {
        private readonly ProductId productId;

        public ProductAllocator(ProductId productId)
        {
            this.productId = productId;
        }

        /// <summary>
        /// Takes back what a client holds of this product. The release runs in the licensing
        /// runtime; no readable code of it stands in this tree.
        /// </summary>
        public void Relinquish(System.Collections.Generic.IDictionary<string, byte[]> context)
        {
            throw new System.NotSupportedException("Relinquishing " + productId.Name + " " + productId.Version + " runs in the licensing runtime.");
        }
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
