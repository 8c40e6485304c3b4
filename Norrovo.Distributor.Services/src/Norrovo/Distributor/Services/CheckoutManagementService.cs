/*
 * Gives check-in and available-checkout queries for one ProductInstanceId on top of
 * AllocationService. WCF hosts the class as a single instance under ICheckoutManagement,
 * IProductInstanceAllocation and IClientEndpoint. Both methods wrap the id in a one-element object
 * array and pass it to SLMRuntime.ExecuteMethod with this instance and a fixed identifier string.
 * Check-in ignores the returned value, while the query casts it to a PoolAvailability array.
 */
using System;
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
    internal class CheckoutManagementService : AllocationService, ICheckoutManagement, IProductInstanceAllocation, IClientEndpoint
    {
        public CheckoutManagementService( IProductAllocatorFactory allocator, Cryptograph.LicenseSigner sessionStore, Products.ProductRegistry serviceContext, ServerIdentity allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Checkin(ProductInstanceId productInstanceId)
        {
            // Nothing is returned to the caller, so any failure shows up only as a propagated
            // exception.
            SLMRuntime.ExecuteMethod(this, "ae62973629784ad0a00d9436f2cbac16", "", new object[] { productInstanceId }, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PoolAvailability[] AvailableCheckouts(ProductInstanceId productInstanceId)
        {
            var checkoutPools = SLMRuntime.ExecuteMethod(this, "df0879a96e3a486999bba2474d0574f6", "", new object[] { productInstanceId }, null, null);
            // A null result is returned as null, and any non-array result throws
            // InvalidCastException here.
            return (PoolAvailability[])checkoutPools;
        }
    }
}
