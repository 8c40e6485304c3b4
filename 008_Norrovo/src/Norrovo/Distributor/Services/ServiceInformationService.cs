using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Diagnostics;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// This type has no parameterless constructor, so the host must be given a ready-made instance.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class ServiceInformationService : Xv2072_6e3db, IServiceInformation, CU2072_6e3db
    {
        public ServiceInformationService( CA2072_6e3db serviceContext, Cp2072_6e3db informationProvider ) : 
                base(serviceContext, informationProvider)
        {
        }
    }
}
