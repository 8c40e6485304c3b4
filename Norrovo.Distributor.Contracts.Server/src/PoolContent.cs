/*
 * Data contract holding a pool's resources as an array of Resource subtypes.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    [DataContract]
    public class PoolContent
    {
        [DataMember]
        public Resource[] Resources { get; set; }
    }
}
