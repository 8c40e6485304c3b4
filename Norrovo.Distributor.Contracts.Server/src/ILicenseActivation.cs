/*
 * Service contract for license activation: activating by key, creating a manual activation request
 * string, installing a license from raw bytes, and checking a key.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Server
{
    [ServiceContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public interface ILicenseActivation
    {
        [OperationContract]
        [FaultContract(typeof(DistributorActivationServerFault))]
        ActivationResult Activate(string activationKey);

        [OperationContract]
        [FaultContract(typeof(DistributorActivationServerFault))]
        string CreateManualActivationRequest(string activationKey);

        [OperationContract]
        [FaultContract(typeof(DistributorActivationServerFault))]
        ActivationResult InstallLicense(byte[] license);

        /// <summary>
        /// Unlike the other three operations, this one declares no fault contract, so its failures
        /// are not typed as DistributorActivationServerFault.
        /// </summary>
        [OperationContract]
        bool IsValidActivationKey(string activationKey);
    }
}
