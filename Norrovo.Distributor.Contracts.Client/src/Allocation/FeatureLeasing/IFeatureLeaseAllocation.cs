/*
 * Declares a feature lease contract: Request and Renew each take a product instance and feature
 * pair and return the allocation limits, while CloseInstance takes just the product instance.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.Allocation.FeatureLeasing
{
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface IFeatureLeaseAllocation
    {
        [OperationContract]
        [FaultContract(typeof(UnknownProductFault))]
        [FaultContract(typeof(FeatureUnavailableFault))]
        [FaultContract(typeof(FeatureLimitedFault))]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        AllocationLimitations Request(
                ProductInstanceFeatureId productInstanceFeatureId);

        [OperationContract]
        [FaultContract(typeof(UnknownProductFault))]
        [FaultContract(typeof(FeatureUnavailableFault))]
        [FaultContract(typeof(FeatureLimitedFault))]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        AllocationLimitations Renew(
                ProductInstanceFeatureId productInstanceFeatureId);

        /// <summary>
        /// Declares signature rejection as its only fault, unlike Request and Renew, which also
        /// list unknown product and both feature faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        void CloseInstance(
                ProductInstanceId productInstanceId);
    }
}
