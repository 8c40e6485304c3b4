/*
 * Returns the session repository scoped to one product identifier.
 */
using Norrovo.Distributor.Services.Products;

internal interface INamedUserSessionRepositoryFactory
{
	in2052_6e3db GetSessionRepository(ProductId productId);
}
