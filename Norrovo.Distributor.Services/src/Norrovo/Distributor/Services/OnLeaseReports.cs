/*
 * Registers AutoMapper maps from allocation and report types to their client and server contract
 * counterparts, and offers extension methods that convert with them. CreateMaps must already have
 * run, as it does through AutoMapperMappings.Register, before any conversion, because the static
 * Mapper only maps type pairs it has been given.
 */
namespace Norrovo.Distributor.Services
{
	using System.Collections.Generic;

	using AutoMapper;

	using Norrovo.Distributor.Contracts.Server;
	using Norrovo.Distributor.Services.Allocation.Reports;
	using Norrovo.Distributor.Services.Allocation;
	using Norrovo.Distributor.Services.WcfMappings;
	using Norrovo.Distributor.Services.Core.License;

	static class OnLeaseReports
	{
		internal static void CreateMaps()
		{
			// Types that share a short name in both namespaces are fully qualified, so each map
			// runs from the services type to the contracts type.
			Mapper.CreateMap<Norrovo.Distributor.Services.Allocation.Reports.LeaseTag, Norrovo.Distributor.Contracts.Server.LeaseTag>();
			Mapper.CreateMap<Norrovo.Distributor.Services.Allocation.Reports.Lessee, Norrovo.Distributor.Contracts.Server.Lessee>();
			Mapper.CreateMap<OpenUsage, OpenLeasedUsage>();
			Mapper.CreateMap<AllocationLimitations, Norrovo.Distributor.Contracts.Client.Allocation.AllocationLimitations>();
			Mapper.CreateMap<Norrovo.Distributor.Services.Allocation.CheckoutAllocation, Norrovo.Distributor.Contracts.Client.Allocation.Checkout.CheckoutAllocation>();
		}

		/// <summary>
		/// Maps each open usage eagerly into a new array; ReportVisitor uses this for the leased
		/// part of a summary.
		/// </summary>
		internal static OpenLeasedUsage[] ToOpenLeasedUsages(this IEnumerable<OpenUsage> @this)
		{
			return @this.Map<OpenUsage, OpenLeasedUsage>();
		}

		internal static Norrovo.Distributor.Contracts.Client.Allocation.AllocationLimitations ToContract(this AllocationLimitations @this)
		{
			return Mapper.Map<AllocationLimitations, Norrovo.Distributor.Contracts.Client.Allocation.AllocationLimitations>(@this);
		}

		internal static Norrovo.Distributor.Contracts.Client.Allocation.Checkout.CheckoutAllocation[] ToCheckoutAllocations(this IEnumerable<Norrovo.Distributor.Services.Allocation.CheckoutAllocation> @this)
		{
			return @this.Map<Norrovo.Distributor.Services.Allocation.CheckoutAllocation, Norrovo.Distributor.Contracts.Client.Allocation.Checkout.CheckoutAllocation>();
		}
	}
}
