/*
 * Builds license details for a product by asking the injected stock service for that product's
 * content and turning each content item into a LicenseDetail through UpdateDetails.
 */
using System.Collections.Generic;
using System.Linq;
using Norrovo.Distributor.Core.Entitlement;
using Norrovo.Distributor.Core.Inventory;
using Norrovo.Distributor.Core.Runtime;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Inventory;
using Norrovo.Distributor.Services.WcfMappings;
using ProductId = Norrovo.Distributor.Services.Products.ProductId;

namespace Norrovo.Distributor.Services
{
    internal class LicenseService
    {
        private readonly IStockService _stockService;

        public LicenseService(IStockService stockService)
        {
            _stockService = stockService;
        }

        internal IEnumerable<LicenseDetail> GetProductLicenseDetails(ProductId productId)
        {
            // GetContent runs at once, but UpdateDetails runs only as the caller enumerates the
            // result, and runs again on each enumeration.
            return _stockService.GetContent(productId).Select((content) => content.UpdateDetails());
        }
    }
}
