using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.Allocation.Reports
{
    /// <summary>
    /// Gives the lease report of one product; the open usages are read from it by the licensing
    /// runtime.
    /// </summary>
    internal class LeaseReports
    {
        public LeaseReport For(ProductId productId)
        {
            return new LeaseReport(productId);
        }
    }

    internal class LeaseReport
    {
        public LeaseReport(ProductId productId)
        {
            ProductId = productId;
        }

        public ProductId ProductId { get; private set; }
    }
}
