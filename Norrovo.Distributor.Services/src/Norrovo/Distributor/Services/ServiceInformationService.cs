/*
 * Publishes Visitor's inherited behaviour under IServiceInformation and IClientEndpoint as a
 * single-instance WCF service with no members of its own.
 */
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Diagnostics;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class ServiceInformationService : Visitor, IServiceInformation, IClientEndpoint
    {
        /// <summary>
        /// The registry and the pool store go to Visitor in the same order.
        /// </summary>
        public ServiceInformationService( Products.ProductRegistry serviceContext, Products.PoolStore informationProvider ) : 
                base(serviceContext, informationProvider)
        {
        }
    }
}
