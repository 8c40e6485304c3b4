using System;
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class LicenseDetailsService : Xe2072_6e3db, ILicenseDetails
    {
        /// <summary>
        /// Arguments go to the base constructor unchanged and in the same order.
        /// </summary>
        public LicenseDetailsService( CA2072_6e3db serviceContext, CB2072_6e3db catalog ) : 
                base(serviceContext, catalog)
        {
        }
    }
}
