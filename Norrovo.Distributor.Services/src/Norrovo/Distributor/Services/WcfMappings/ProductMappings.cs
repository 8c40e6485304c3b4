/*
 * Converts product ids between the contract type and Products.ProductId in both directions through
 * AutoMapper, for single ids and for sequences.
 */
namespace Norrovo.Distributor.Services.WcfMappings
{
    using System.Collections.Generic;
    using AutoMapper;

    internal static class ProductMappings
    {
        internal static void CreateMappings()
        {
            // Both directions are registered because MapToProductId and MapToContract below need
            // one each.
            Mapper.CreateMap<Contracts.ProductId, Products.ProductId>();
            Mapper.CreateMap<Products.ProductId, Contracts.ProductId>();
        }

        internal static Products.ProductId MapToProductId(this Contracts.ProductId productId)
        {
            return Mapper.Map<Contracts.ProductId, Products.ProductId>(productId);
        }

        internal static Contracts.ProductId MapToContract(this Products.ProductId productId)
        {
            return Mapper.Map<Products.ProductId, Contracts.ProductId>(productId);
        }

        internal static Contracts.ProductId[] MapToContracts(this IEnumerable<Products.ProductId> products)
        {
            // The sequence is materialised into an array by the helper, using the map registered
            // in CreateMappings.
            return AutoMapperMappings.Map<Products.ProductId, Contracts.ProductId>(products);
        }
    }
}
