using Norrovo.Distributor.Services.Products;

/// <summary>
/// Gives the named-user repository for one product.
/// </summary>
internal interface INamedUserRepositoryFactory
{
	ct2052_6e3db GetRepository(ProductId productId);
}
