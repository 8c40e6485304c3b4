/*
 * Validates a requested use of a feature resource for a product: Validate passes its three inputs
 * and this instance to SLMRuntime.ExecuteMethod and casts the returned object to bool.
 */
using Distributor = Norrovo.Distributor.Services.Core;
using Products = Norrovo.Distributor.Services.Products;

internal class FeatureUsageValidator
{
    private readonly Norrovo.Distributor.Services.DistributorRuntime permutation;

    public FeatureUsageValidator(Norrovo.Distributor.Services.DistributorRuntime permutation)
    {
        this.permutation = permutation;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual bool Validate(Products.ProductId productId, Distributor.License.FeatureResource resource, int count)
    {
        // The arguments go in as product id, resource, count, and the call receives them in that
        // order.
        object[] args = new object[3];
        args[0] = productId;
        args[1] = resource;
        args[2] = count;
        return (bool)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "3ec7b90fe3454fe28b6baee447d9cb5d", "", args, null, null);
    }
}
