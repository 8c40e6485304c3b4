/*
 * Exposes named-user management for a product over WCF: listing users, assigning and unassigning a
 * user, and listing available positions. Each call builds a new ProductNamedUserStore from the
 * product's repository, the shared settings and the mapped product id, so no per-product store
 * outlives a call. Assign and Unassign turn the store's ArgumentException and
 * InvalidOperationException into a DistributorNamedUserServerFault that carries a failure reason.
 * Exceptions of other types propagate unchanged.
 */
using System;
using System.Linq;
using AutoMapper;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Services.NamedUsers;
using System.ServiceModel;
namespace Norrovo.Distributor.Services
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	internal class NamedUserRepositoryService : Norrovo.Distributor.Contracts.Server.INamedUserRepository
	{
		private readonly INamedUserRepositoryFactory storageProvider;
		
		private readonly NamedUserSettings settings;
		
		public NamedUserRepositoryService(INamedUserRepositoryFactory provider, NamedUserSettings namedUserSettings)
		{
			storageProvider = provider;
			settings = namedUserSettings;
		}
		
		Norrovo.Distributor.Contracts.NamedUser[] Norrovo.Distributor.Contracts.Server.INamedUserRepository.All(ProductId productId)
		{
			// The contract ProductId is mapped twice, once to pick the repository and once for the
			// store itself. Both mappings come from the same input.
			Norrovo.Distributor.Services.NamedUsers.IProductNamedUserStore a = new ProductNamedUserStore(storageProvider.GetRepository(WcfMappings.ProductMappings.MapToProductId(productId)), settings, WcfMappings.ProductMappings.MapToProductId(productId));
			return OnNamedUsers.ToContracts(a.All());
		}
		
		void Norrovo.Distributor.Contracts.Server.INamedUserRepository.Assign(ProductId productId, string username, int lockDuration)
		{
			Norrovo.Distributor.Services.NamedUsers.IProductNamedUserStore a = new ProductNamedUserStore(storageProvider.GetRepository(WcfMappings.ProductMappings.MapToProductId(productId)), settings, WcfMappings.ProductMappings.MapToProductId(productId));
			try
			{
				// lockDuration is passed through unchanged. Its unit and allowed range are decided
				// by the store.
				a.Assign(username, lockDuration);
			}
			catch (System.ArgumentException)
			{
				// Any ArgumentException from Assign is reported as DuplicateUsername. Derived
				// types such as ArgumentNullException also land in this branch.
				DistributorNamedUserServerFault b = new DistributorNamedUserServerFault();
				b.ServerFailureReason = NamedUserServerFailureReason.DuplicateUsername;
				throw Core.FaultFactory.Create<DistributorNamedUserServerFault>(b);
			}
			catch (System.InvalidOperationException)
			{
				// An InvalidOperationException from Assign becomes InsufficientAvailability.
				DistributorNamedUserServerFault d = new DistributorNamedUserServerFault();
				d.ServerFailureReason = NamedUserServerFailureReason.InsufficientAvailability;
				throw Core.FaultFactory.Create<DistributorNamedUserServerFault>(d);
			}
		}
		
		void Norrovo.Distributor.Contracts.Server.INamedUserRepository.Unassign(ProductId productId, string username)
		{
			Norrovo.Distributor.Services.NamedUsers.IProductNamedUserStore a = new ProductNamedUserStore(storageProvider.GetRepository(WcfMappings.ProductMappings.MapToProductId(productId)), settings, WcfMappings.ProductMappings.MapToProductId(productId));
			try
			{
				a.Unassign(username);
			}
			catch (System.ArgumentException)
			{
				// In Unassign an ArgumentException maps to UnkownUsername instead, so the same
				// exception type gives a different reason depending on the operation.
				DistributorNamedUserServerFault b = new DistributorNamedUserServerFault();
				b.ServerFailureReason = NamedUserServerFailureReason.UnkownUsername;
				throw Core.FaultFactory.Create<DistributorNamedUserServerFault>(b);
			}
			catch (System.InvalidOperationException)
			{
				DistributorNamedUserServerFault d = new DistributorNamedUserServerFault();
				// An InvalidOperationException during Unassign is reported as Locked.
				d.ServerFailureReason = NamedUserServerFailureReason.Locked;
				throw Core.FaultFactory.Create<DistributorNamedUserServerFault>(d);
			}
		}
		
		Norrovo.Distributor.Contracts.NamedUserAvailablePosition[] Norrovo.Distributor.Contracts.Server.INamedUserRepository.Available(ProductId productId)
		{
			Norrovo.Distributor.Services.NamedUsers.IProductNamedUserStore a = new ProductNamedUserStore(storageProvider.GetRepository(WcfMappings.ProductMappings.MapToProductId(productId)), settings, WcfMappings.ProductMappings.MapToProductId(productId));
			// Like All, this builds the store fresh and maps the result to contract types through
			// OnNamedUsers.ToContracts.
			return OnNamedUsers.ToContracts(a.Available());
		}
	}
}
