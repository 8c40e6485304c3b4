/*
 * Exposes the allocation logic inherited from AllocationService as a WCF service under the
 * IAcquireFeatures, IProductInstanceAllocation and IClientEndpoint contracts, and adds no members
 * of its own.
 */
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// WCF creates one instance of this class for all calls, so any state held by the base class is
    /// shared by every client.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class AcquireFeaturesService : AllocationService, IAcquireFeatures, IProductInstanceAllocation, IClientEndpoint
    {
        /// <summary>
        /// The four dependencies go to AllocationService unchanged and in the same order.
        /// </summary>
        public AcquireFeaturesService( IProductAllocatorFactory allocator, Cryptograph.LicenseSigner sessionStore, Products.ProductRegistry serviceContext, ServerIdentity allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }
    }
}
