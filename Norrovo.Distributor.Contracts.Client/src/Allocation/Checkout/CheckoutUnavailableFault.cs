/*
 * Empty serializable fault type that the checkout management contract declares for its checkout
 * operation.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.Allocation.Checkout
{
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class CheckoutUnavailableFault
    {
        //empty class for now
    }
}
