/*
 * Fault detail declared on Activate, CreateManualActivationRequest and InstallLicense in
 * ILicenseActivation, naming the failure reason.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [DataContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public class DistributorActivationServerFault
    {
        [DataMember]
        public ActivationServerFailureReason ServerFailureReason { get; set; }

    }
}
