/*
 * Data contract for one license feature. It has optional concurrent and total usage limits, a
 * working-time limit and an expiry date.
 */
using System;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [DataContract]
    public class LicenseFeature
    {
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Each limit is nullable, so an unset limit stays distinct from zero.
        /// </summary>
        [DataMember]
        public int? ConcurrentUsageLimit { get; set; }
        [DataMember]
        public int? TotalUsageLimit { get; set; }
        [DataMember]
        public TimeSpan? WorkingTimeLimit { get; set; }
        [DataMember]
        public DateTime? ExpireDate { get; set; }
    }
}
