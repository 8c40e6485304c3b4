/*
 * Registers AutoMapper maps both ways between the contract ProductId and the server ProductId and
 * exposes extension methods for single ids and sequences. MapToContractModel takes a contract id
 * and returns a server one, and MapToServerModel goes the other way.
 */
using AutoMapper;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Services.Products;
using ContractModel = Norrovo.Distributor.Contracts.ProductId;
using ServerModel = Norrovo.Distributor.Services.Products.ProductId;

namespace Norrovo.Distributor.Services.WcfMappings
{
    internal static class ProductMappings
    {
        internal static void Initialize()
        {
            Mapper.CreateMap<ContractModel, ServerModel>();
            // Both directions are registered because the methods below convert ids each way.
            Mapper.CreateMap<ServerModel, ContractModel>();
        }

        internal static ServerModel MapToContractModel(this ContractModel productId)
        {
            return Mapper.Map<ContractModel, ServerModel>(productId);
        }

        internal static ContractModel MapToServerModel(this ServerModel productId)
        {
            return Mapper.Map<ServerModel, ContractModel>(productId);
        }

        /// <summary>
        /// Returns an array, so the whole sequence is converted at once.
        /// </summary>
        internal static ContractModel[] MapToServerModel(this System.Collections.Generic.IEnumerable<ServerModel> productIds)
        {
            return AutoMapperMappings.Map<ServerModel, ContractModel>(productIds);
        }
    }
}
