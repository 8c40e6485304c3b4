/*
 * Serializable record of one lease: the lessee identity, granted features, UTC expiry, tags as
 * key-value pairs, and flags. The lessee member is serialized under the data-member name given in
 * its attribute, not the property name, so that name must be kept for stored data to round-trip.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Norrovo.Distributor.Services.Core.License;

namespace Norrovo.Distributor.Services.Allocation.Repository
{
    [DataContract]
    internal class LeaseContextData
    {
        /// <summary>
        /// The constructor is private and leaves Feature unset.
        /// </summary>
        private LeaseContextData(LesseeIdentity lessee, string[] features, DateTime expiresAtUtc, bool isDynamic, KeyValuePair<string, string>[] tags, bool isClientOs)
        {
            Lessee = lessee;
            Features = features;
            ExpiresAtUtc = expiresAtUtc;
            IsDynamic = isDynamic;
            Tags = tags;
            IsClientOs = isClientOs;
        }

        [DataMember(Name = "Leasee")]
        public LesseeIdentity Lessee { get; set; }

        [DataMember]
        public FeatureResource Feature { get; set; }

        [DataMember]
        public DateTime ExpiresAtUtc { get; set; }

        [DataMember]
        public bool IsDynamic { get; set; }

        [DataMember]
        public string[] Features { get; set; }

        [DataMember]
        public KeyValuePair<string, string>[] Tags { get; set; }

        [DataMember]
        public bool IsClientOs { get; set; }

        internal bool IsUnexpired(DateTime utcNow)
        {
            // An expiry equal to utcNow counts as expired.
            return ExpiresAtUtc > utcNow;
        }
    }
}
