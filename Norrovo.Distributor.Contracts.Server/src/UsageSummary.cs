/*
 * Data contracts for a usage summary: pool content plus an array of polymorphic Usage entries.
 * Each entry is either an available quantity or a lease held by a lessee, with tags.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [DataContract]
    public class UsageSummary
    {
        [DataMember]
        public PoolContent Content { get; set; }
        [DataMember]
        public Usage[] Usages { get; set; }
    }

    [DataContract]
    [KnownType(typeof(LeasedUsage))]
    [KnownType(typeof(AvailableUsage))]
    public abstract class Usage
    {
    }

    [DataContract]
    public class AvailableUsage : Usage
    {
        [DataMember]
        public Quantity Total { get; set; }
    }

    /// <summary>
    /// Usage lists only LeasedUsage and AvailableUsage, so OpenLeasedUsage is registered here on
    /// its own base.
    /// </summary>
    [DataContract]
    [KnownType(typeof(OpenLeasedUsage))]
    public abstract class LeasedUsage : Usage
    {
        [DataMember]
        public Lessee Lessee { get; set; }
        [DataMember]
        public LeaseTag[] Tags { get; set; }
    }

    [DataContract]
    public class OpenLeasedUsage : LeasedUsage
    {
        /// <summary>
        /// This is a non-nullable TimeSpan, unlike LicenseDetail.Remaining, so it always carries a
        /// value.
        /// </summary>
        [DataMember]
        public System.TimeSpan Remaining { get; set; }
        [DataMember]
        public string[] Features { get; set; }
    }

    [DataContract]
    public class Lessee
    {
        [DataMember]
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// LeaseTag is concrete and names IdentityLeaseTag and CustomLeaseTag as known types. A Tags
    /// entry may therefore arrive as either subclass or as a plain key-value LeaseTag.
    /// </summary>
    [DataContract]
    [KnownType(typeof(IdentityLeaseTag))]
    [KnownType(typeof(CustomLeaseTag))]
    public class LeaseTag
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Value { get; set; }
    }
}
