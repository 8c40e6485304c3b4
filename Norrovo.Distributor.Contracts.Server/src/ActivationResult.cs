/*
 * Holds the single outcome that ILicenseActivation.Activate and InstallLicense return to the
 * client.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [DataContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public class ActivationResult
    {
        [DataMember]
        public ActivatedLicenseState Outcome { get; set; }
    }
}
