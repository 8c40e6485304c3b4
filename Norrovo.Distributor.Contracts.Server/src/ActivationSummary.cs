/*
 * Pairs an activation key with the product it belongs to. IActivationSummary.List returns an array
 * of these.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [DataContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public class ActivationSummary
    {
        [DataMember]
        public string ActivationKey { get; set; }
        [DataMember]
        public ProductId ProductId { get; set; }
    }
}
