/*
 * Data contract enum for how an activation or license install ended. Each value has [EnumMember]
 * with no explicit value, so it is serialized by its name.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [DataContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public enum ActivatedLicenseState
    {
        [EnumMember]
        Ok,
        [EnumMember]
        NotDistributor,
        [EnumMember]
        ForeignVendor,
        [EnumMember]
        Indeterminate,
        [EnumMember]
        SeatBasedNotSupported
    }
}
