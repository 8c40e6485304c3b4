/*
 * Exposes HealthCheck's inherited behaviour under the IServiceHealth and IClientEndpoint
 * contracts, hosted by WCF as a single instance that serves every client.
 */
using System;
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Client.Diagnostics;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class ServiceHealthService : HealthCheck, IServiceHealth, IClientEndpoint
    {
        /// <summary>
        /// The four dependencies go to HealthCheck unchanged and in the same order.
        /// </summary>
        public ServiceHealthService( Products.ProductRegistry serviceContext, Products.ProductDefinitionStore monitor, INamedUserRepositoryFactory reporter, NamedUsers.NamedUserSettings settings ) : 
                base(serviceContext, monitor, reporter, settings)
        {
        }
    }
}
