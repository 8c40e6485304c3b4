/*
 * Service contract with one argument-free operation that returns activation summaries as an array.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Server
{
    [ServiceContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public interface IActivationSummary
    {
        [OperationContract]
        ActivationSummary[] List();
    }
}
