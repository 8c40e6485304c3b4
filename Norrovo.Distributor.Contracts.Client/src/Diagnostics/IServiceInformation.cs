/*
 * Declares one diagnostic operation returning a jagged array of strings for each ProductId, with
 * signature rejection as its declared fault.
 */
using Norrovo.Distributor.Contracts.Client;
using System.Collections.Generic;
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client.Diagnostics
{
    [ServiceContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public interface IServiceInformation
    {
        [OperationContract]
        [FaultContract(typeof(MessageSignatureRejectedFault))]
        IDictionary<ProductId, string[][]> PoolFeatures();
    }
}
