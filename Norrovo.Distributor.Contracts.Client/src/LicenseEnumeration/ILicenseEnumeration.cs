/*
 * Declares one operation that returns candidate license blobs for a product and may fault with an
 * unknown product or signature rejection.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.LicenseEnumeration
{
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface ILicenseEnumeration
    {
        [OperationContract]
        [FaultContract(typeof(UnknownProductFault))]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        LicenseBlob[] FetchCandidates(
                ProductId productId);
    }
}
