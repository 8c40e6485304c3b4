/*
 * Read-only view model for a pool usage page. It holds the lease tag headers, the leases, and a
 * summary of limited resources. Each lease carries its own item headers and items, and every value
 * is set once in a constructor and stored as given, without checks.
 */
using System;
using Norrovo.Distributor.Web.App_LocalResources.Views.Usage;

namespace Norrovo.Distributor.Web.Models {
	public class PoolUsageModel {
		public string[] LeaseTagHeaders { get; private set; }

		public LeaseUsage[] Leases { get; private set; }

		public SummaryModel Summary { get; private set; }


		public PoolUsageModel(string[] leaseTagHeaders, LeaseUsage[] leases, SummaryModel summary) {
			LeaseTagHeaders = leaseTagHeaders;
			Leases = leases;
			Summary = summary;
		}


		/// <summary>
		/// LeaseTagValues is object[], while each item's LeaseItemTagValues is string[].
		/// Lease-level values can be of any type, and nothing here converts them.
		/// </summary>
		public class LeaseUsage {
			public string Identity { get; private set; }

			public TimeSpan SummaryTtl { get; private set; }

			public object[] LeaseTagValues { get; private set; }
			public string[] LeaseItemTagHeaders { get; private set; }

			public LeaseItem[] Items { get; private set; }



			public LeaseUsage(string identity, TimeSpan summaryTtl, object[] leaseTagValues, string[] leaseItemTagHeaders, LeaseItem[] items) {
				Identity = identity;
				SummaryTtl = summaryTtl;
				LeaseTagValues = leaseTagValues;
				LeaseItemTagHeaders = leaseItemTagHeaders;
				Items = items;
			}


			public class LeaseItem {
				public string[] LeaseItemTagValues {get; private set;}
				public TimeSpan ItemTtl { get; private set; }
				public string Features { get; private set; }

				public LeaseItem(string features, string[] leaseItemTagValues, TimeSpan itemTtl) 
				{
					Features = features;
					LeaseItemTagValues = leaseItemTagValues;
					ItemTtl = itemTtl;
				}
			}
		}

		public class SummaryModel {
			public int? TotalLimitedResources { get; private set; }
			public int? Available { get; private set; }


			public SummaryModel(int? totalLimitedResources, int? available) {
				Available = available;
				TotalLimitedResources = totalLimitedResources;
			}


			/// <summary>
			/// Depends only on the total. Available may hold a value while the total is null, and
			/// that still counts as unlimited.
			/// </summary>
			public bool HasLimitedResources {
				get { return TotalLimitedResources != null; }
			}

			public string TotalLimitedResourcesDisplayString {
				get {
					// A null total shows the localized Unlimited text from the usage view
					// resources; a total of 25 shows "25".
					if (!HasLimitedResources)
						return PoolUsageTable.Unlimited;

					return TotalLimitedResources.ToString();
				}
			}
		}
	}
}
