/*
 * Wraps license content as a single serializable byte array, returned in arrays by license
 * enumeration.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.LicenseEnumeration
{
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class LicenseBlob
    {
        [DataMember]
        public byte[] Content { get; set; }
    }
}
