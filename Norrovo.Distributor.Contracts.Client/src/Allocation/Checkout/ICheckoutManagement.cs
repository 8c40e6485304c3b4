/*
 * Declares a checkout contract addressed by product instance instead of a context dictionary: it
 * lists pool availability, checks out a pool for a duration and checks in. Every operation may
 * fault with an unknown product or a signature rejection.
 */
using System;
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.Allocation.Checkout
{
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface ICheckoutManagement
    {
        [OperationContract]
        [FaultContract(typeof(UnknownProductFault))]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        PoolAvailability[] AvailableCheckouts(
                ProductInstanceId productInstanceId);

        /// <summary>
        /// Returns typed allocations per feature and, alone among these operations, adds a fault
        /// for an unavailable checkout.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnknownProductFault))]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        [FaultContract(typeof(CheckoutUnavailableFault))]
        CheckoutAllocation[] Checkout(
                ProductInstanceId productInstanceId,
                PoolId poolId,
                TimeSpan duration);

        [OperationContract]
        [FaultContract(typeof(UnknownProductFault))]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        void Checkin(
                ProductInstanceId productInstanceId);
    }
}
