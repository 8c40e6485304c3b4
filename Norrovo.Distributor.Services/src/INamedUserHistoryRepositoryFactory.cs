/*
 * Returns the history repository scoped to one product identifier.
 */
using Norrovo.Distributor.Services.Products;

internal interface INamedUserHistoryRepositoryFactory
{
	cI2052_6e3db GetHistoryRepository(ProductId productId);
}
