using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;
using Norrovo.Distributor.Services.Products;

/// <summary>
/// Resolves the named-user repository binding for one product.
/// </summary>
internal class NamedUserRepositoryFactory : INamedUserRepositoryFactory
{
	private readonly IResolutionRoot resolutionRoot;

	public NamedUserRepositoryFactory(IResolutionRoot resolutionRoot)
	{
		this.resolutionRoot = resolutionRoot;
	}

	public Norrovo.Distributor.Services.INamedUserRepository GetRepository(ProductId productId)
	{
		// The bound repository takes a constructor parameter named productId.
		return resolutionRoot.Get<Norrovo.Distributor.Services.INamedUserRepository>(new ConstructorArgument("productId", productId));
	}
}
