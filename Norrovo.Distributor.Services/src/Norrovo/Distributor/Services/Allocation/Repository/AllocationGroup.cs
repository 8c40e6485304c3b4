/*
 * Data-contract type pairing an integer type id with a jagged array of byte arrays; both members
 * are serialized and publicly settable.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Services.Allocation.Repository
{
    [DataContract]
    internal class AllocationGroup
    {
        public AllocationGroup(int typeId, byte[][] data)
        {
            Data = data;
            TypeId = typeId;
        }

        [DataMember]
        public int TypeId { get; set; }

        [DataMember]
        public byte[][] Data { get; set; }
    }
}
