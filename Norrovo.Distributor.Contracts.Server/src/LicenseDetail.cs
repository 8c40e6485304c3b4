/*
 * Data contract for one installed license as returned by ILicenseDetails.Installed. It carries
 * evaluation, VM, renewal, distributor, checkout and seat flags, expiry and remaining-time values,
 * named-user settings and the license's features.
 */
using System;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    /// <summary>
    /// Unlike the enums, faults and activation types, this contract sets no Namespace, so the
    /// serializer derives one from the CLR namespace.
    /// </summary>
    [DataContract]
    public class LicenseDetail
    {
        [DataMember]
        public string ActivationKey { get; set; }
        [DataMember]
        public bool IsEvaluation { get; set; }
        [DataMember]
        public bool IsVmAllowed { get; set; }
        [DataMember]
        public bool IsRenewable { get; set; }
        [DataMember]
        public bool IsDistributor { get; set; }
        [DataMember]
        public string InternalState { get; set; }
        /// <summary>
        /// The nullable date and time members are sent as nil when unset, so clients can tell a
        /// missing value from a zero one.
        /// </summary>
        [DataMember]
        public TimeSpan? Remaining { get; set; }
        [DataMember]
        public DateTime? ActualExpirationDate { get; set; }
        [DataMember]
        public DateTime? ExpireDate { get; set; }
        [DataMember]
        public int Revision { get; set; }
        [DataMember]
        public bool CanBeCheckedOut { get; set; }
        [DataMember]
        public bool IsSeatBased { get; set; }
        [DataMember]
        public bool RequiresNamedUsers { get; set; }
        /// <summary>
        /// This is a nullable int, and it pairs with the int lockDuration parameter of
        /// INamedUserRepository.Assign.
        /// </summary>
        [DataMember]
        public int? NamedUserLockDuration { get; set; }
        [DataMember]
        public LicenseFeature[] Features { get; set; }
    }
}
