/*
 * Contract returning the HW2020_6e3db activation for a given product identifier.
 */
using Norrovo.Distributor.Services.Products;
namespace Norrovo.Distributor.Services
{
    interface IActivationSource
    {
        HW2020_6e3db GetActivation(ProductId productId);
    }
}
