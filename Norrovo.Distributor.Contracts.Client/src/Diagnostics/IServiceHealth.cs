using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.Diagnostics
{
    /// <summary>
    /// Signature faults are declared even for this simple probe.
    /// </summary>
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface IServiceHealth
    {
        /// <summary>Is this service healthy</summary>
        /// <returns>true if this service is healthy; false otherwise</returns>
        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        bool IsHealthy();
    }
}
