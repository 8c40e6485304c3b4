/*
 * Single operation maps a byte array to a byte array; no faults are declared.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Contracts.Client
{
    [ServiceContract(
     Namespace = "http://licensing.example/Norrovo.Distributor"
     )]
    public interface ISetupSignedSession
    {
        [OperationContract]
        byte[] Open(byte[] @object);
    }
}
