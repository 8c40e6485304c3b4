/*
 * Serializable record grouping a PoolId, its PoolContent and an array of Usage values under one
 * data contract.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server {
    [DataContract]
    public class UsagesPerPool {
        [DataMember]
        public PoolId Pool { get; set; }

        [DataMember]
        public PoolContent Content { get; set; }

        [DataMember]
        public Usage[] Usages { get; set; }
    }
}
