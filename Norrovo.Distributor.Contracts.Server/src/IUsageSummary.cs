/*
 * Service contract that returns a product's pool content together with its usage entries.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Server
{
    [ServiceContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public interface IUsageSummary
    {
        [OperationContract]
        UsageSummary Summarize(ProductId id);
    }
}
