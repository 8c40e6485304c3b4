/*
 * Internal contract producing a UsageSummaryReport for one product identified by ProductId.
 */
using Norrovo.Distributor.Services.Allocation.Reports;
using Norrovo.Distributor.Services.Products;
namespace Norrovo.Distributor.Services
{
    internal interface IUsageSummaryReporter
    {
        UsageSummaryReport GetUsageSummary(ProductId productId);
    }
}
