/*
 * Serves the IBatchAllocation and IClientEndpoint contracts from the inherited AllocationService
 * logic, hosted by WCF as one instance shared by all callers.
 */
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Allocation;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class BatchAllocationService : AllocationService, IBatchAllocation, IClientEndpoint
    {
        /// <summary>
        /// The four dependencies go to AllocationService unchanged and in the same order.
        /// </summary>
        public BatchAllocationService( IProductAllocatorFactory allocator, Cryptograph.LicenseSigner sessionStore, Products.ProductRegistry serviceContext, ServerIdentity allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }
    }
}
