/*
 * Looks up product identities through the injected stock service, matching name and version
 * without regard to case, and turns a failed lookup into a WCF fault. GetByInformation builds on
 * GetProductById. CompareProductIds applies the same name-and-version rule to two identities
 * without touching the stock.
 */
using System;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Core.Entitlement;
using Norrovo.Distributor.Core.Inventory;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Inventory;
using ProductId = Norrovo.Distributor.Services.Products.ProductId;
using Norrovo.Distributor.Services.WcfMappings;
using LicenseDetail = Norrovo.Distributor.Services.Core.License.LicenseDetail;

namespace Norrovo.Distributor.Services
{
    internal class ProductService
    {
        private readonly IStockService _stockService;

        public ProductService(IStockService stockService)
        {
            _stockService = stockService;
        }

        public ProductId[] GetAllProducts()
        {
            return _stockService.GetAll();
        }

        /// <summary>
        /// GetByInformation treats a null result from this method as an unknown product.
        /// </summary>
        public ProductId GetProductById(ProductId productId)
        {
            // Example: a request for name "Editor" and version "2.0" matches a stored "EDITOR" /
            // "2.0", but not "Editor" / "2.0.0".
            var prod =
                _stockService.GetById(
                    p =>
                    string.Equals(p.Name, productId.Name, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(p.Version, productId.Version, StringComparison.OrdinalIgnoreCase));

            return prod;
        }

        /// <summary>
        /// Throws NullReferenceException if either argument is null. A Name or Version that is null
        /// on both sides compares as equal.
        /// </summary>
        public static bool CompareProductIds(ProductId first, ProductId second)
        {
            var result = string.Equals(first.Name, second.Name, StringComparison.OrdinalIgnoreCase) &&
                         string.Equals(first.Version, second.Version, StringComparison.OrdinalIgnoreCase);
            return result;
        }


        public ProductId GetByInformation(ProductId productId)
        {
            var product = GetProductById(productId);
            if (product == null)
            {
                // Callers receive an UnknownProductFault over WCF instead of a null product.
                throw Networker.CreateFaultException<UnknownProductFault>();
            }
            return product;
        }

        /// <summary>
        /// Builds a ProductId straight from the given values without consulting the stock, so the
        /// product need not exist.
        /// </summary>
        public static ProductId GetKnownProduct(string name, string version)
        {
            return LessGetKnownProduct(name, version);
        }

        private static ProductId LessGetKnownProduct(string name, string version)
        {
            return new ProductId(name, version);
        }
    }
}
