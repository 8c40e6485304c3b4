/*
 * Returns a product's pool summary. The contract ProductId is mapped to the internal type, the
 * pool is read from the PoolStore, and the result is mapped back to a PoolContent contract.
 */
using System;
using System.Linq;
using AutoMapper;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using System.ServiceModel;
namespace Norrovo.Distributor.Services
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	internal class PoolStatusService : Norrovo.Distributor.Contracts.Server.IPoolStatus
	{
		private readonly Products.PoolStore poolStatus;
		
		public PoolStatusService(Products.PoolStore provider)
		{
			poolStatus = provider;
		}
		
		public Norrovo.Distributor.Contracts.Server.PoolContent Summary(Norrovo.Distributor.Contracts.ProductId productId)
		{
			return WcfMappings.PoolMappings.MapToServerContract(poolStatus.GetPool(WcfMappings.ProductMappings.MapToProductId(productId)));
		}
	}
}
