/*
 * Polymorphic data contracts for pool resources: either an unlimited resource, or a limited one
 * whose Quantity gives a count.
 */
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
    /// <summary>
    /// KnownType names both subclasses so the serializer accepts them where Resource is declared,
    /// as in PoolContent.Resources. A new subclass needs its own entry here.
    /// </summary>
    [DataContract]
    [KnownType(typeof(UnlimitedProductLicenseResource))]
    [KnownType(typeof(LimitedProductLicenseResource))]
    public abstract class Resource
    {
    }

    [DataContract]
    public class UnlimitedProductLicenseResource : Resource
    {
    }

    [DataContract]
    public class LimitedProductLicenseResource : Resource
    {
        [DataMember]
        public Quantity Amount { get; set; }
    }

    [DataContract]
    public class Quantity
    {
        [DataMember]
        public int Count { get; set; }
    }
}
