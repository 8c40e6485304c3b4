/*
 * Contract for product lookups: listing every product id, finding one by name and version, and
 * listing its installed licenses.
 */
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Web.Domain
{
    public interface IProductServices
    {
        ProductId[] ListAllProducts();

        ProductId Search(string productName, string productVersion);

        LicenseDetail[] Installed(ProductId productId);
    }
}
