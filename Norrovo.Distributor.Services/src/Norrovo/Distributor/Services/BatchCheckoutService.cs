/*
 * Adds check-in and pool availability calls to the inherited AllocationService, keyed by a
 * string-to-bytes dictionary, and exposes them through IBatchCheckout as a single-instance WCF
 * service. Neither method holds its logic here. Each one wraps its dictionary in a one-element
 * object array and passes it to SLMRuntime.ExecuteMethod together with this instance and a fixed
 * identifier string.
 */
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using Microsoft.Licensing;
using Norrovo.Distributor.Contracts.Client.Allocation;
using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class BatchCheckoutService : AllocationService, IBatchCheckout, IClientEndpoint
    {
        public BatchCheckoutService( IProductAllocatorFactory allocator, Cryptograph.LicenseSigner sessionStore, Products.ProductRegistry serviceContext, ServerIdentity allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Checkin(IDictionary<string, byte[]> context)
        {
            // The result of ExecuteMethod is discarded, so the caller learns of a failed check-in
            // only through an exception.
            SLMRuntime.ExecuteMethod(this, "fd901ae3190746ee8293b5cb55c95296", "", new object[] { context }, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PoolAvailability[] AvailableCheckouts(IDictionary<string, byte[]> context)
        {
            // The result comes back untyped as object.
            var checkoutPools = SLMRuntime.ExecuteMethod(this, "b4118dd72b3945d89b8033e11654cabb", "", new object[] { context }, null, null);
            // The cast passes a null result through as null and throws InvalidCastException for
            // any other type.
            return (PoolAvailability[])checkoutPools;
        }
    }
}
