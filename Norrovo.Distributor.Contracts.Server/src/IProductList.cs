/*
 * Service contract that lists all product ids and looks up one product by an example ProductId.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Server
{
    [ServiceContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public interface IProductList
    {
        [OperationContract]
        ProductId[] AllProducts();

        [OperationContract]
        ProductId Search(ProductId example);
    }
}
