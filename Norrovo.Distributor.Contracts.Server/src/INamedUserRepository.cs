/*
 * Service contract for a product's named users: listing them, assigning and unassigning usernames,
 * and listing available positions. It also holds the failure reasons its faults carry.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [ServiceContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public interface INamedUserRepository
    {
        [OperationContract]
        NamedUser[] All(ProductId id);

        /// <summary>
        /// Only Assign and Unassign declare DistributorNamedUserServerFault. The other operations
        /// have no typed fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DistributorNamedUserServerFault))]
        void Assign(ProductId id, string username, int lockDuration);

        [OperationContract]
        [FaultContract(typeof(DistributorNamedUserServerFault))]
        void Unassign(ProductId id, string username);

        [OperationContract]
        NamedUserAvailablePosition[] Available(ProductId productId);
    }

    [DataContract(Namespace = "http://srv.example/Norrovo.Distributor")]
    public enum NamedUserServerFailureReason
    {
        [EnumMember]
        Locked,
        [EnumMember]
        InsufficientAvailability,
        /// <summary>
        /// The member's spelling is part of the serialized contract, so renaming it changes the
        /// name that clients expect on the wire.
        /// </summary>
        [EnumMember]
        UnkownUsername,
        [EnumMember]
        DuplicateUsername
    }
}
