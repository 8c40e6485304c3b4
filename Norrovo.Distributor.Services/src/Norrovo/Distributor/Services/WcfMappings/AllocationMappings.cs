/*
 * Registers AutoMapper maps from server allocation types to their contract types: open-usage
 * reports with their lessees and lease tags, allocation limitations, and checkout allocations.
 * Extension methods then convert those server objects for the WCF contracts. Initialize must run
 * before any conversion, because the maps live in AutoMapper's static Mapper configuration.
 * Lessees and lease tags get maps of their own, so members of those types can be converted
 * wherever they appear inside other mapped objects.
 */
using AutoMapper;
using ServerLimitations = Norrovo.Distributor.Services.Allocation.AllocationLimitations;
using ClientCheckoutAllocation = Norrovo.Distributor.Contracts.Client.Allocation.Checkout.CheckoutAllocation;
using ServerModel = Norrovo.Distributor.Services.Allocation.Reports.OpenUsage;
using ServerCheckoutAllocation = Norrovo.Distributor.Services.Allocation.CheckoutAllocation;
using ServerLessee = Norrovo.Distributor.Services.Allocation.Reports.Lessee;
using ServerLeaseTag = Norrovo.Distributor.Services.Allocation.Reports.LeaseTag;
using ContractsLeaseTag = Norrovo.Distributor.Contracts.Server.LeaseTag;
using ContractOpenLeasedUsage = Norrovo.Distributor.Contracts.Server.OpenLeasedUsage;
using ContractLessee = Norrovo.Distributor.Contracts.Server.Lessee;

namespace Norrovo.Distributor.Services.WcfMappings
{
    internal static class AllocationMappings
    {
        internal static void Initialize()
        {
            Mapper.CreateMap<ServerLeaseTag, ContractsLeaseTag>();
            Mapper.CreateMap<ServerLessee, ContractLessee>();
            Mapper.CreateMap<ServerModel, ContractOpenLeasedUsage>();

            // Limitations map to the client allocation contract, not to a server contract type.
            Mapper.CreateMap<ServerLimitations, Contracts.Client.Allocation.AllocationLimitations>();

            Mapper.CreateMap<ServerCheckoutAllocation, ClientCheckoutAllocation>();
        }

        /// <summary>
        /// Returns an array, so the whole sequence is converted at once rather than lazily.
        /// </summary>
        internal static ContractOpenLeasedUsage[] MapToContractModel(this System.Collections.Generic.IEnumerable<ServerModel> usages)
        {
            return AutoMapperMappings.Map<ServerModel,ContractOpenLeasedUsage>(usages);
        }

        internal static Contracts.Client.Allocation.AllocationLimitations MapToClientModel(this ServerLimitations limitations)
        {
            // Mapper.Map throws if Initialize has not registered this pair of types.
            return Mapper.Map<ServerLimitations, Contracts.Client.Allocation.AllocationLimitations>(limitations);
        }

        /// <summary>
        /// This overload shares its name with the one above but takes a sequence and yields an
        /// array of client checkout allocations.
        /// </summary>
        internal static Contracts.Client.Allocation.Checkout.CheckoutAllocation[] MapToClientModel(this System.Collections.Generic.IEnumerable<ServerCheckoutAllocation> allocations)
        {
            return AutoMapperMappings.Map<ServerCheckoutAllocation, Contracts.Client.Allocation.Checkout.CheckoutAllocation>(allocations);
        }
    }
}
