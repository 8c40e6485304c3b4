using System.ServiceModel;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// ConcurrencyMode stays at its default, so calls on this instance are serialized.
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class ProductListService : Xe2072_6e3db, IProductList
    {
        public ProductListService( CA2072_6e3db serviceContext, CB2072_6e3db catalog ) : 
                base(serviceContext, catalog)
        {
        }
    }
}
