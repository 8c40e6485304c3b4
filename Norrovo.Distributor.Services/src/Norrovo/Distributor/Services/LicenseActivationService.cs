/*
 * Publishes ActivationService's inherited behaviour under ILicenseActivation as a single-instance
 * WCF service with no members of its own.
 */
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class LicenseActivationService : ActivationService, ILicenseActivation
    {
        /// <summary>
        /// The base constructor receives the handler before the store, the reverse of this
        /// signature's order.
        /// </summary>
        public LicenseActivationService( LicenseRepository store, ActivationClient handler ) : 
                base(handler, store)
        {
        }
    }
}
