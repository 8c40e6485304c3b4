/*
 * Pairs a pool id with its available time span; its DataContract sets no Namespace, so the
 * serializer default applies.
 */
using System;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.Allocation.Checkout
{
    [DataContract]
    public class PoolAvailability
    {
        [DataMember]
        public PoolId Id { get; set; }

        [DataMember]
        public TimeSpan AvailableTimeSpan { get; set; }
    }
}
