using System;
using System.Linq;
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Allocation;
using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;
using Norrovo.Distributor.Core.Client.Allocation;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// A single instance with default concurrency means a slow call delays every other client of
    /// this endpoint.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class CheckoutManagementService : Xi2072_6e3db, ICheckoutManagement, Cg2072_6e3db, CU2072_6e3db
    {
        public CheckoutManagementService( Rh2072_6e3db allocator, RS2072_6e3db sessionStore, CA2072_6e3db serviceContext, cO2072_6e3db allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }
    }
}
