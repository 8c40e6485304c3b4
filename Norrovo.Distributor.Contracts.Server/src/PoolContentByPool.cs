/*
 * Serializable pairing of a PoolId with a PoolContent, both sent as data members of one contract.
 */
using Norrovo.Distributor.Contracts;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server {
    [DataContract]
    public class PoolContentByPool {
        [DataMember]
        public PoolId Id { get; set; }

        [DataMember]
        public PoolContent Content { get; set; }
    }
}
