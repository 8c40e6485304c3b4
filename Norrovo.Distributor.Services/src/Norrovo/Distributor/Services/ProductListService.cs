/*
 * Publishes ProductService's inherited behaviour under the IProductList contract as a
 * single-instance WCF service with no members of its own.
 */
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class ProductListService : ProductService, IProductList
    {
        /// <summary>
        /// The catalog and the license store go to ProductService unchanged.
        /// </summary>
        public ProductListService( Products.ProductRegistry catalog, Products.ProductStore licenseStore ) : 
                base(catalog, licenseStore)
        {
        }
    }
}
