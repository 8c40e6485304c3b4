/*
 * Declares one operation returning a product's configuration as raw bytes, with signature
 * rejection as its only declared fault.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.LicenseEnumeration
{
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface IBatchProductConfiguration
    {
        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        byte[] FetchProductConfiguration(ProductId productId);
    }
}
