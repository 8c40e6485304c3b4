/*
 * Data-contract types that identify a lessee. The identity's constructor sets its allocation
 * group, machine and instance hashes and display name, while Address, Instance and TsSessionHash
 * are set only through their properties. The audit compares identities by instance-hash bytes
 * alone.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Services.Allocation.Repository
{
    [DataContract]
    internal class LesseeInstance
    {
        [DataMember]
        public string Id { get; set; }
    }

    [DataContract]
    internal class LesseeIdentity
    {
        public LesseeIdentity(AllocationGroup allocationGroup, byte[] machineHash, byte[] instanceHash, string displayName)
        {
            AllocationGroup = allocationGroup;
            MachineHash = machineHash;
            InstanceHash = instanceHash;
            DisplayName = displayName;
        }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public LesseeInstance Instance { get; set; }

        [DataMember]
        public AllocationGroup AllocationGroup { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public byte[] MachineHash { get; set; }

        [DataMember]
        public byte[] InstanceHash { get; set; }

        [DataMember]
        public byte[] TsSessionHash { get; set; }
    }
}
