/*
 * Builds a checkout limitations store for one product by asking the Ninject resolution root for
 * ICheckoutLimitationsStore.
 */
using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.Allocation
{
    internal class CheckoutLimitationsStoreFactory : ICheckoutLimitationsStoreFactory
    {
        private readonly IResolutionRoot resolutionRoot;

        public CheckoutLimitationsStoreFactory(IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
        }

        /// <summary>
        /// The product id is matched by name, so the bound store's constructor needs a parameter
        /// named productId; other parameters come from kernel bindings.
        /// </summary>
        public ICheckoutLimitationsStore Create(ProductId productId)
        {
            return resolutionRoot.Get<ICheckoutLimitationsStore>(new ConstructorArgument("productId", productId));
        }
    }
}
