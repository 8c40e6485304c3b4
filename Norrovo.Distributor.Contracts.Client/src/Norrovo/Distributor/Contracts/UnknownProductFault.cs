/*
 * Empty fault type in the outer Contracts namespace, so nested Client namespaces resolve it
 * unqualified.
 */
namespace Norrovo.Distributor.Contracts
{
    [System.Runtime.Serialization.DataContract(
     Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class UnknownProductFault
    {
        //empty class for now
    }
}
