/*
 * Declares a context-driven checkout contract: callers query pool availability, check out from one
 * pool for a duration starting at a base time, and check in, each call carrying a string-keyed
 * dictionary of byte arrays and declaring only signature rejection as a fault. Checkout returns
 * raw bytes rather than typed allocations.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.Allocation.Checkout
{
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface IBatchCheckout
    {
        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        PoolAvailability[] AvailableCheckouts(
                System.Collections.Generic.IDictionary<String,byte[]> context);

        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        byte[] Checkout(
                System.Collections.Generic.IDictionary<String, byte[]> context,
                PoolId poolId,
                DateTime baseTime,
                TimeSpan duration);

        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        void Checkin(
                System.Collections.Generic.IDictionary<String, byte[]> context);
    }
}
