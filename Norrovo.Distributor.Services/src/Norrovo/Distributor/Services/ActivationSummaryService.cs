/*
 * Publishes ActivationService's inherited behaviour under the IActivationSummary contract as a
 * single-instance WCF service with no members of its own.
 */
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class ActivationSummaryService : ActivationService, IActivationSummary
    {
        /// <summary>
        /// The base constructor takes the handler first and the store second, the reverse of this
        /// signature's order.
        /// </summary>
        public ActivationSummaryService( LicenseRepository store, ActivationClient handler ) : 
                base(handler, store)
        {
        }
    }
}
