/*
 * Builds a usage summary report for one product identifier.
 */
using Norrovo.Distributor.Services.Allocation.Reports;
using Norrovo.Distributor.Services.Products;

internal interface IUsageSummaryRepository
{
	UsageSummaryReport GetUsageSummary(ProductId productId);
}
