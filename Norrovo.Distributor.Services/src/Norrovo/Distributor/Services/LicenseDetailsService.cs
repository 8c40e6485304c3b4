/*
 * Publishes ProductService's inherited behaviour under the ILicenseDetails contract, hosted by WCF
 * as one instance shared by all calls.
 */
using System;
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class LicenseDetailsService : ProductService, ILicenseDetails
    {
        /// <summary>
        /// The catalog and the license store go to ProductService in the same order.
        /// </summary>
        public LicenseDetailsService( Products.ProductRegistry catalog, Products.ProductStore licenseStore ) : 
                base(catalog, licenseStore)
        {
        }
    }
}
