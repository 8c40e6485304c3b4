using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.LicensingActivation
{
    /// <summary>
    /// Bound in ServiceModule; nothing in the server asks for it yet.
    /// </summary>
    internal interface IActivationServerProxy
    {
    }

    /// <summary>
    /// Made for one product: ServiceModule hands it the productId its requester was given.
    /// </summary>
    internal class ActivationServerProxy : IActivationServerProxy
    {
        private readonly ProductId _productId;

        public ActivationServerProxy(ProductId productId)
        {
            _productId = productId;
        }
    }

    internal interface IActivationCodesProvider
    {
    }

    internal class ActivationCodesProvider : IActivationCodesProvider
    {
    }
}
