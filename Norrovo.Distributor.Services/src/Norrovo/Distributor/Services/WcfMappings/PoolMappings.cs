/*
 * Registers maps for pool ids in both directions, plus one-way maps from PoolStore's pool content
 * and resource types and from core pool availability to contract types. Extension methods then
 * apply these maps. The alias makes PoolContent mean the server contract type, so the store's type
 * is always written in full.
 */
namespace Norrovo.Distributor.Services.WcfMappings
{
    using AutoMapper;
    using Contracts;
    using PoolContent = Contracts.Server.PoolContent;

    internal static class PoolMappings
    {
        internal static void CreateMappings()
        {
            // Both directions are registered because MapToServerContract and MapToPoolIdContract
            // below convert pool ids each way.
            Mapper.CreateMap<PoolId, Services.PoolId>();
            Mapper.CreateMap<Services.PoolId, PoolId>();
            Mapper.CreateMap<Products.PoolStore.PoolContent, PoolContent>();
            Mapper.CreateMap<Products.PoolStore.LimitedProductLicenseResource, Contracts.Server.LimitedProductLicenseResource>();
            Mapper.CreateMap<Products.PoolStore.UnlimitedProductLicenseResource, Contracts.Server.UnlimitedProductLicenseResource>();
            // Include makes each element of Resources map to the contract subclass that matches
            // its runtime type, so the limited and unlimited variants stay distinct. It depends on
            // the two derived maps registered above, and the Quantity map below handles the
            // limited variant's Amount.
            Mapper.CreateMap<Products.PoolStore.Resource, Contracts.Server.Resource>()
                .Include<Products.PoolStore.LimitedProductLicenseResource, Contracts.Server.LimitedProductLicenseResource>()
                .Include<Products.PoolStore.UnlimitedProductLicenseResource, Contracts.Server.UnlimitedProductLicenseResource>();
            Mapper.CreateMap<Products.PoolStore.Quantity, Contracts.Server.Quantity>();
            Mapper.CreateMap<Core.Pool.PoolAvailability, Contracts.Client.Allocation.Checkout.PoolAvailability>();
        }

        internal static Services.PoolId MapToServerContract(this PoolId poolId)
        {
            return Mapper.Map<PoolId, Services.PoolId>(poolId);
        }

        internal static PoolId MapToPoolIdContract(this Services.PoolId poolId)
        {
            return Mapper.Map<Services.PoolId, PoolId>(poolId);
        }

        internal static PoolContent MapToServerContract(this Products.PoolStore.PoolContent resources)
        {
            // Maps the whole content at once; the Resources array is converted through the
            // Resource map and its Include entries.
            return Mapper.Map<Products.PoolStore.PoolContent, PoolContent>(resources);
        }

        internal static Contracts.Client.Allocation.Checkout.PoolAvailability[] MapToServerContract(this System.Collections.Generic.IEnumerable<Core.Pool.PoolAvailability> availability)
        {
            // Uses the AutoMapperMappings helper and returns an array.
            return AutoMapperMappings.Map<Core.Pool.PoolAvailability, Contracts.Client.Allocation.Checkout.PoolAvailability>(availability);
        }
    }
}
