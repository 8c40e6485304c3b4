/*
 * Empty serializable fault type declared by most service operations in these contracts.
 */
namespace Norrovo.Distributor.Contracts.Client
{
    [System.Runtime.Serialization.DataContract(
     Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class MessageSignatureRejectedFault
    {
        //empty class for now
    }
}
