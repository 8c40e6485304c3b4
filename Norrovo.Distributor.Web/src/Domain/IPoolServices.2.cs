/*
 * Contract with a single query that returns pool content for one product.
 */
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Web.Domain
{
    public interface IPoolServices
    {
        PoolContent Summary(ProductId productId);
    }
}
