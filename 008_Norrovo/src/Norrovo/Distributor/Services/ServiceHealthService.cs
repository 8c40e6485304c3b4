using System;
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Diagnostics;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// With no parameterless constructor, the host needs a built instance or an instance provider.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class ServiceHealthService : Xp2072_6e3db, IServiceHealth, CU2072_6e3db
    {
        public ServiceHealthService( CA2072_6e3db serviceContext, Rr2072_6e3db monitor, Rv2072_6e3db reporter, cW2072_6e3db settings ) : 
                base(serviceContext, monitor, reporter, settings)
        {
        }
    }
}
