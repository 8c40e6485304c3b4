/*
 * Contract returning the Xr2020_6e3db feature value for a given product identifier.
 */
using Norrovo.Distributor.Internal;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Products;
namespace Norrovo.Distributor.Services
{
    interface IFeatureSource
    {
        Xr2020_6e3db GetFeature(ProductId productId);
    }
}
