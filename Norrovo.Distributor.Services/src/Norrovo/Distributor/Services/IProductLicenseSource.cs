/*
 * Contract returning a sequence of IProductLicense values for one product.
 */
using System.Collections.Generic;
using Norrovo.Distributor.Services.Products;
namespace Norrovo.Distributor.Services
{
    interface IProductLicenseSource
    {
        IEnumerable<IProductLicense> GetLicenses(ProductId productId);
    }
}
