/*
 * Identifies one feature within one product instance and gives the pair value equality, delegating
 * each comparison to the members' own == operators; the type is sealed, so no runtime type check
 * is needed.
 */
using System;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.Allocation.FeatureLeasing
{
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public sealed class ProductInstanceFeatureId
    :
    IEquatable<ProductInstanceFeatureId>
    {
        [DataMember]
        public ProductInstanceId ProductInstanceId { get; set; }
        
        [DataMember]
        public FeatureId FeatureId { get; set; }

        public bool Equals(ProductInstanceFeatureId other)
        {
            // Two null members count as equal, since each member operator returns true when both
            // sides are the same reference.
            return other != null && ProductInstanceId == other.ProductInstanceId && FeatureId == other.FeatureId;
        }

        public override int GetHashCode()
        {
            // Combines member hashes with XOR, so equal pairs hash alike; both members must be
            // non-null.
            return ProductInstanceId.GetHashCode() ^ FeatureId.GetHashCode();
        }

        public static bool operator ==(ProductInstanceFeatureId left, ProductInstanceFeatureId right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (((object)left == null) || ((object)right == null)) return false;
            return left.Equals(right);
        }

        public static bool operator !=(ProductInstanceFeatureId left, ProductInstanceFeatureId right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ProductInstanceFeatureId);
        }
    }
}
