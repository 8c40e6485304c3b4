/*
 * Creates a ProductCheckoutLimitationsProvider for one product through the Ninject resolution
 * root.
 */
using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;

namespace Norrovo.Distributor.Services.Products
{
    internal class ProductCheckoutLimitationsProviderFactory : IProductCheckoutLimitationsProviderFactory
    {
        private readonly IResolutionRoot resolutionRoot;

        public ProductCheckoutLimitationsProviderFactory(IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
        }

        public ProductCheckoutLimitationsProvider Create(ProductId productId)
        {
            // The product id is passed by name, so the provider's constructor needs a parameter
            // named productId; the kernel supplies the rest.
            return resolutionRoot.Get<ProductCheckoutLimitationsProvider>(new ConstructorArgument("productId", productId));
        }
    }
}
