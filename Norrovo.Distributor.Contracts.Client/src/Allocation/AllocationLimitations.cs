/*
 * Carries three serializable allocation limits, returned by lease requests and renewals and held
 * by checkout allocations: a time to live, a time to refresh and an integer gather threshold.
 */
using System;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.Allocation
{
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class AllocationLimitations
    {
        [DataMember]
        public TimeSpan TimeToLive { get; set; }

        [DataMember]
        public TimeSpan TimeToRefresh { get; set; }

        [DataMember]
        public int GatherThreshold { get; set; }
    }
}
