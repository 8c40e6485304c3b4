/*
 * Publishes the IProductList contract as a single-instance WCF service, with all behavior
 * inherited from ServiceImplementationBase, which receives the mapping engine and service context
 * provider unchanged.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Microsoft.Licensing;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Services.Allocation;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class ProductListService : ServiceImplementationBase, IProductList
    {
        public ProductListService(IMappingEngine mappingEngine, IServiceContextProvider serviceContextProvider) : base(mappingEngine, serviceContextProvider)
        {
        }
    }
}
