/*
 * Registers AutoMapper maps that carry pool identifiers both ways between contract and server
 * forms. Pool contents, their resources and quantities, and availability reports are mapped from
 * the server side to the contract side only. Initialize must run before any of the extension
 * methods, because they use the static Mapper. MapToContractModel on a contract PoolId returns a
 * server PoolId, and MapToServerModel on a server pool returns a contract pool.
 */
using AutoMapper;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Core.Entitlement;
using Norrovo.Distributor.Services.Products;
using ContractModelPool = Norrovo.Distributor.Contracts.Server.PoolContent;
using ContractModelLimitedResource = Norrovo.Distributor.Contracts.Server.LimitedProductLicenseResource;
using ContractModelUnlimitedResource = Norrovo.Distributor.Contracts.Server.UnlimitedProductLicenseResource;
using ContractModelResource = Norrovo.Distributor.Contracts.Server.Resource;
using ContractModelQuantity = Norrovo.Distributor.Contracts.Server.Quantity;
using ContractModelPoolId = Norrovo.Distributor.Contracts.PoolId;
using ServerModelPool = Norrovo.Distributor.Services.PoolContent.Pool;
using ServerModelLimitedResource = Norrovo.Distributor.Services.PoolContent.LimitedProductLicenseResource;
using ServerModelUnlimitedResource = Norrovo.Distributor.Services.PoolContent.UnlimitedProductLicenseResource;
using ServerModelResource = Norrovo.Distributor.Services.PoolContent.Resource;
using ServerModelQuantity = Norrovo.Distributor.Services.PoolContent.Quantity;
using ServerModelPoolId = Norrovo.Distributor.Services.PoolId;
using Norrovo.Distributor.Services.Allocation.Reports;
using ClientModelAvailability = Norrovo.Distributor.Contracts.Client.Allocation.Checkout.PoolAvailability;

namespace Norrovo.Distributor.Services.WcfMappings
{
    internal static class PoolMappings
    {
        internal static void Initialize()
        {
            // Pool ids are the only types in this file mapped in both directions.
            Mapper.CreateMap<ContractModelPoolId, ServerModelPoolId>(); 
            Mapper.CreateMap<ServerModelPoolId, ContractModelPoolId>();
            Mapper.CreateMap<ServerModelPool, ContractModelPool>();
            Mapper.CreateMap<ServerModelLimitedResource, ContractModelLimitedResource>();
            Mapper.CreateMap<ServerModelUnlimitedResource, ContractModelUnlimitedResource>();
            // The Include calls make a map from a base Resource produce the matching limited or
            // unlimited contract subtype when the runtime object is one of those server subtypes.
            // Without them, each resource would map as a plain contract Resource. The subtype maps
            // themselves are created on the lines just above.
            Mapper.CreateMap<ServerModelResource, ContractModelResource>()
                .Include<ServerModelLimitedResource, ContractModelLimitedResource>()
                .Include<ServerModelUnlimitedResource, ContractModelUnlimitedResource>();
            Mapper.CreateMap<ServerModelQuantity, ContractModelQuantity>();
            // Availability comes from the allocation reports namespace and maps to the client
            // checkout PoolAvailability, not to a server contract type.
            Mapper.CreateMap<Availability, ClientModelAvailability>();
        }
        internal static ServerModelPoolId MapToContractModel(this ContractModelPoolId poolId)
        {
            return Mapper.Map<ContractModelPoolId, ServerModelPoolId>(poolId);
        }

        /// <summary>
        /// The reverse of MapToContractModel above: a server PoolId goes in and a contract PoolId
        /// comes out.
        /// </summary>
        internal static ContractModelPoolId MapTo(this ServerModelPoolId poolId)
        {
            return Mapper.Map<ServerModelPoolId, ContractModelPoolId>(poolId);
        }

        internal static ContractModelPool MapToServerModel(this ServerModelPool pool)
        {
            return Mapper.Map<ServerModelPool, ContractModelPool>(pool);
        }

        internal static ClientModelAvailability[] MapToContractModel(this System.Collections.Generic.IEnumerable<Availability> availabilities)
        {
            // Returns an array, so all availabilities are converted at once.
            return AutoMapperMappings.Map<Availability, Contracts.Client.Allocation.Checkout.PoolAvailability>(availabilities);
        }
    }
}
