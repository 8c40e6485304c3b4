using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.Allocation
{
    /// <summary>
    /// Has no Equals override, so equality compares references.
    /// </summary>
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class InstanceId
    {
        //For now we treat this as an unstructured set of named parameters
        [DataMember]
        public Dictionary<string,string> Parameters{ get; set; }
    }
}
