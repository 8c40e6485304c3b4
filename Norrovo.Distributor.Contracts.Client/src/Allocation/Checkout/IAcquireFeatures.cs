/*
 * Declares a WCF contract whose two operations take a context dictionary of byte arrays keyed by
 * string and may fault with a signature rejection; Acquirable lists pool availability, while
 * Acquire sends a base time and feature names and returns raw bytes.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.Allocation.Checkout
{
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface IAcquireFeatures
    {
        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        PoolAvailability[] Acquirable(
                System.Collections.Generic.IDictionary<String, byte[]> context);

        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        byte[] Acquire(
                System.Collections.Generic.IDictionary<String, byte[]> context,
                DateTime baseTime,
                String[] features);
    }
}
