/*
 * Serializable data contract carrying a single string Id.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server {
    [DataContract]
    public class Leasee {
        [DataMember]
        public string Id { get; set; }
    }
}
