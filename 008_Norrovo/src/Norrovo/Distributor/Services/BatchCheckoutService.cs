using System.Linq;
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Allocation;
using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// One instance serves all clients, and calls queue behind each other because ConcurrencyMode
    /// keeps its default.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class BatchCheckoutService : Xi2072_6e3db, IBatchCheckout, CU2072_6e3db
    {
        public BatchCheckoutService( Rh2072_6e3db allocator, RS2072_6e3db sessionStore, CA2072_6e3db serviceContext, cO2072_6e3db allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }
    }
}
