/*
 * Returns the lock repository scoped to one product identifier.
 */
using Norrovo.Distributor.Services.Products;

internal interface INamedUserLockRepositoryFactory
{
	Vx2052_6e3db GetLockRepository(ProductId productId);
}
