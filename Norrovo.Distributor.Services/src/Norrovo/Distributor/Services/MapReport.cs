/*
 * Builds the usage summary for one product. An OpenUsageQuery over the product's lease report
 * supplies the open usages, and the product's pool supplies the summary content and the license
 * resources. The usages list each open usage as leased, then one available entry whose count is
 * the pack total less the number of distinct lessee display names.
 */
namespace Norrovo.Distributor.Services
{
	using System.Linq;

	using Microsoft.Licensing;

	using Norrovo.Distributor.Contracts.Server;
	using Norrovo.Distributor.Services.Allocation.Reports;
	using Norrovo.Distributor.Services.Products;
	using System;

	class ReportVisitor
	{
		private readonly PoolStore _productSets;

		private readonly LeaseReports _leaseReports;

        private readonly UsageSummaryReport _usageSummaryReport;

		public ReportVisitor(PoolStore productSets, LeaseReports leaseReports, UsageSummaryReport usageSummaryReport)
		{
			_productSets = productSets;
			_leaseReports = leaseReports;
		    _usageSummaryReport = usageSummaryReport;
		}

		public UsageSummary Summarize(Contracts.ProductId id)
		{
			return Summarize(WcfMappings.ProductMappings.MapToProductId(id));
		}

		private OpenUsageQuery QueryFor(ProductId productId)
		{
			return new OpenUsageQuery(_leaseReports.For(productId), _usageSummaryReport);
		}

		private UsageSummary Summarize(ProductId productId)
		{
			var query = QueryFor(productId);
			var openUsages = query.OpenUsages();
			// Null means no summary at all; an empty array still gets one.
			if (openUsages == null)
			{
				return null;
			}

			var ctx = _productSets.GetPool(productId);

			var resources = ctx.Resources;
			// Sums the limited amounts. Once an unlimited resource is met the total becomes null
			// and stays null, and every other resource must be a LimitedProductLicenseResource for
			// the cast to work. Limited amounts of 5 and 3 give 8.
			var packCount = resources.Aggregate((int?)0, (current, resource) =>
				!current.HasValue || resource is PoolStore.UnlimitedProductLicenseResource
					? (int?)null
					: current.Value + ((PoolStore.LimitedProductLicenseResource)resource).Amount.Count);
			var summary = new UsageSummary();
			summary.Content = WcfMappings.PoolMappings.MapToServerContract(ctx);

			var leased = openUsages.ToOpenLeasedUsages();
			// With 8 packs and usages held by A, A and B, Total is 8 - 2 = 6. A null total adds no
			// available entry.
			var packs = packCount.HasValue ?
				new[] { new AvailableUsage { Total = new Quantity { Count = packCount.Value - openUsages.Cast<OpenUsage>().GroupBy(x => x.Lessee.DisplayName).Count() } } } as Usage[] :
				Enumerable.Empty<Usage>();
			summary.Usages = leased.Concat(packs).ToArray();
			return summary;
		}
    }

    internal class OpenUsageQuery
    {
        private readonly LeaseReport _leaseReport;

        private readonly UsageSummaryReport _usageSummaryReport;

        public OpenUsageQuery(LeaseReport leaseReport, UsageSummaryReport usageSummaryReport)
        {
            _leaseReport = leaseReport;
            _usageSummaryReport = usageSummaryReport;
        }

        /// <summary>
        /// Hands this instance to SLMRuntime.ExecuteMethod and casts its result to OpenUsage[].
        /// </summary>
        internal OpenUsage[] OpenUsages()
        {
            return (OpenUsage[])SLMRuntime.ExecuteMethod(this, "7aa86716e744469ab1ed0b352b1d9cb5", "", new object[0], null, null);
        }
    }
}
