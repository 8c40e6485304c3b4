/*
 * Makes a ProductAllocator for one product by asking the Ninject kernel for it and passing the
 * product id as a constructor argument.
 */
using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// Resolves the allocator for one product.
    /// </summary>
    internal class ProductAllocatorFactory : IProductAllocatorFactory
    {
        private readonly IResolutionRoot resolutionRoot;

        public ProductAllocatorFactory(IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
        }

        public ProductAllocator Create(ProductId productId)
        {
            // The name "productId" must match ProductAllocator's constructor parameter, or Ninject
            // will not pass the id in.
            return resolutionRoot.Get<ProductAllocator>(new ConstructorArgument("productId", productId));
        }
    }
}
