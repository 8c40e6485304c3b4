using Distributor = Norrovo.Distributor.Services.Core;
using Products = Norrovo.Distributor.Services.Products;

internal class FeatureUsageValidator
{
    private readonly cw2072_6e3db permutation;

    public FeatureUsageValidator(cw2072_6e3db permutation)
    {
        this.permutation = permutation;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual bool Validate(Products.ProductId productId, Distributor.License.FeatureResource resource, int count)
    {
        object[] args = new object[3];
        args[0] = productId;
        args[1] = resource;
        args[2] = count;
        return (bool)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "3ec7b90fe3454fe28b6baee447d9cb5d", "", args, null, null);
    }
}
