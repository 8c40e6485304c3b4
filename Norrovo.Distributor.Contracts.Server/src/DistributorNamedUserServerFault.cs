/*
 * Fault detail declared on INamedUserRepository's Assign and Unassign, naming which
 * NamedUserServerFailureReason caused the failure.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [DataContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public class DistributorNamedUserServerFault
    {
        [DataMember]
        public NamedUserServerFailureReason ServerFailureReason { get; set; }
    }
}
