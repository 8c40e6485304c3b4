/*
 * Identifies a product instance by product and instance ids with value equality, combining the
 * members' == operators and XOR of their hashes; the type is sealed, so no runtime type check is
 * needed.
 */
using System;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.Allocation
{
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public sealed class ProductInstanceId
    :
    IEquatable<ProductInstanceId>
    {
        [DataMember]
        public ProductId ProductId { get; set; }
        
        [DataMember]
        public InstanceId InstanceId { get; set; }

        public bool Equals(ProductInstanceId other)
        {
            // InstanceId overloads no operator and overrides no Equals, so its comparison here is
            // by reference: two ids holding equal parameter dictionaries in separate InstanceId
            // objects are unequal.
            return other != null && ProductId == other.ProductId && InstanceId == other.InstanceId;
        }

        public override int GetHashCode()
        {
            // Both members must be non-null.
            return ProductId.GetHashCode() ^ InstanceId.GetHashCode();
        }

        public static bool operator ==(ProductInstanceId left, ProductInstanceId right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (((object)left == null) || ((object)right == null)) return false;
            return left.Equals(right);
        }

        public static bool operator !=(ProductInstanceId left, ProductInstanceId right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ProductInstanceId);
        }
    }
}
