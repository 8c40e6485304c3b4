/*
 * Declares a context-driven allocation contract in which each call carries a string-keyed
 * dictionary of byte arrays and may fault with signature rejection. Use sends a base time and a
 * feature id, Renew only a base time, and both return raw bytes; Relinquish returns nothing.
 */
using Norrovo.Distributor.Contracts.Client.Allocation;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.Allocation
{
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface IBatchAllocation
    {
        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        byte[] Use(
                System.Collections.Generic.IDictionary<String, byte[]> context,
                DateTime baseTime,
                FeatureId feature);

        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        byte[] Renew(
                System.Collections.Generic.IDictionary<String, byte[]> context,
                DateTime baseTime);

        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        void Relinquish(
                System.Collections.Generic.IDictionary<String, byte[]> context);
    }
}
