/*
 * Service contract that returns the installed licenses for a given product as LicenseDetail
 * records.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Server
{
    [ServiceContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public interface ILicenseDetails
    {
        [OperationContract]
        LicenseDetail[] Installed(ProductId product);
    }
}
