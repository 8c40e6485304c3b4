/*
 * Service contract with one operation that returns the vendor name as a formatted string.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Server
{
    [ServiceContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public interface IVendorInformation
    {
        [OperationContract]
        string FormatVendorName();
    }
}
