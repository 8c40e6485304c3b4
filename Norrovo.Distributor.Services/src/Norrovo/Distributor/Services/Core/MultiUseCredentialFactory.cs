/*
 * Creates a MultiUseCredential for one product through the Ninject resolution root.
 */
using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.Core
{
    internal class MultiUseCredentialFactory : IMultiUseCredentialFactory
    {
        private readonly IResolutionRoot resolutionRoot;

        public MultiUseCredentialFactory(IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
        }

        public MultiUseCredential Create(ProductId productId)
        {
            // The argument name productId matches the MultiUseCredential constructor parameter.
            // Encoding, feature provider and store come from kernel bindings.
            return resolutionRoot.Get<MultiUseCredential>(new ConstructorArgument("productId", productId));
        }
    }
}
