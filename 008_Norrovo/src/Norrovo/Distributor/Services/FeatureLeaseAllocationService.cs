using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Allocation.FeatureLeasing;
using Norrovo.Distributor.Core.Client.Allocation.FeatureLeasing;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class FeatureLeaseAllocationService : Xi2072_6e3db, IFeatureLeaseAllocation, Cg2072_6e3db, CU2072_6e3db
    {
        /// <summary>
        /// Built once, so every lease request uses these same dependencies, and none may hold
        /// per-request data.
        /// </summary>
        public FeatureLeaseAllocationService( Rh2072_6e3db allocator, RS2072_6e3db sessionStore, CA2072_6e3db serviceContext, cO2072_6e3db allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }
    }
}
