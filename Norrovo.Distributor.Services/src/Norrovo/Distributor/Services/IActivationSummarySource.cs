/*
 * Contract returning the xz2020_6e3db activation summary for a given product.
 */
using Norrovo.Distributor.Services.Products;
namespace Norrovo.Distributor.Services
{
    interface IActivationSummarySource
    {
        xz2020_6e3db GetActivationSummary(ProductId productId);
    }
}
