/*
 * Declares one operation returning a version string, with no declared fault contract.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.Diagnostics
{
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface IServiceVersion
    {
        [OperationContract]
        string ServiceVersion();
    }
}
