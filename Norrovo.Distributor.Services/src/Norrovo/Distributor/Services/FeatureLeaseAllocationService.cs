/*
 * Exposes AllocationService's inherited logic under the IFeatureLeaseAllocation,
 * IProductInstanceAllocation and IClientEndpoint contracts, with WCF using one instance for every
 * call.
 */
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Allocation.FeatureLeasing;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class FeatureLeaseAllocationService : AllocationService, IFeatureLeaseAllocation, IProductInstanceAllocation, IClientEndpoint
    {
        /// <summary>
        /// All four dependencies are handed to AllocationService unchanged and in the same order.
        /// </summary>
        public FeatureLeaseAllocationService( IProductAllocatorFactory allocator, Cryptograph.LicenseSigner sessionStore, Products.ProductRegistry serviceContext, ServerIdentity allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }
    }
}
