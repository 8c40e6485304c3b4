using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts
{
    /// <summary>
    /// Names one license pool.
    /// </summary>
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class PoolId
    {
        [DataMember]
        public string Name { get; set; }
    }
}
