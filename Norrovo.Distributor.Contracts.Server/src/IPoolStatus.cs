/*
 * Service contract that returns a product's pool content, the license resources held in its pool.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Server
{
    [ServiceContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public interface IPoolStatus
    {
        [OperationContract]
        PoolContent Summary(ProductId productId);
    }
}
