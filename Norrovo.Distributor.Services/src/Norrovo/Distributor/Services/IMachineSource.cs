/*
 * Contract returning the xF2020_6e3db machine value for a given product identifier.
 */
namespace Norrovo.Distributor.Services
{
    interface IMachineSource
    {
        xF2020_6e3db GetMachine(Products.ProductId productId);
    }
}
