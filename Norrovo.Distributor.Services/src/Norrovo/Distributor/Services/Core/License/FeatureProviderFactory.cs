/*
 * Builds a feature provider for one product by asking the Ninject resolution root for
 * IFeatureProvider.
 */
using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.Core.License
{
    internal class FeatureProviderFactory : IFeatureProviderFactory
    {
        private readonly IResolutionRoot resolutionRoot;

        public FeatureProviderFactory(IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
        }

        /// <summary>
        /// The product id is passed by name, so the bound type's constructor needs a parameter
        /// named productId; the kernel fills the rest.
        /// </summary>
        public IFeatureProvider Create(ProductId productId)
        {
            return resolutionRoot.Get<IFeatureProvider>(new ConstructorArgument("productId", productId));
        }
    }
}
