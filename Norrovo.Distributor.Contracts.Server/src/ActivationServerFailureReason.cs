/*
 * Lists the causes a server can report in DistributorActivationServerFault when a license
 * activation operation fails.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [DataContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public enum ActivationServerFailureReason
    {
        [EnumMember]
        Unclassified,
        [EnumMember]
        CommunicationError,
        [EnumMember]
        MaxActivationsExceeded,
        [EnumMember]
        Disabled,
        [EnumMember]
        Expired,
        [EnumMember]
        DeviceChanged,
        [EnumMember]
        TagsChanged,
        [EnumMember]
        InvalidVersion
    }
}
