using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;
using Norrovo.Distributor.Core.Client.Allocation.Checkout;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class AcquireFeaturesService : Xi2072_6e3db, IAcquireFeatures, Cg2072_6e3db, CU2072_6e3db
    {
        /// <summary>
        /// Created once per host, so every checkout call shares the injected allocator and session
        /// store.
        /// </summary>
        public AcquireFeaturesService( Rh2072_6e3db allocator, RS2072_6e3db sessionStore, CA2072_6e3db serviceContext, cO2072_6e3db allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }
    }
}
