/*
 * Returns the named-user repository scoped to one product identifier.
 */
using Norrovo.Distributor.Services.Products;

internal interface INamedUserRepositoryFactory
{
	Norrovo.Distributor.Services.INamedUserRepository GetRepository(ProductId productId);
}
