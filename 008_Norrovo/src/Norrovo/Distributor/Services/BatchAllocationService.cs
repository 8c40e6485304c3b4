using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Allocation;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// One shared instance, so anything it keeps between calls is seen by every client.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class BatchAllocationService : Xi2072_6e3db, IBatchAllocation, CU2072_6e3db
    {
        public BatchAllocationService( Rh2072_6e3db allocator, RS2072_6e3db sessionStore, CA2072_6e3db serviceContext, cO2072_6e3db allocationSettings ) : 
                base(allocator, sessionStore, serviceContext, allocationSettings)
        {
        }
    }
}
