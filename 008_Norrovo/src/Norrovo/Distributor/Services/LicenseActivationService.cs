using System.ServiceModel;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// One instance serves every call, so its state outlives each request.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class LicenseActivationService : Xl2072_6e3db, ILicenseActivation
    {
        public LicenseActivationService( zh2072_6e3db store, Jx2072_6e3db handler ) : 
                base(store, handler)
        {
        }
    }
}
