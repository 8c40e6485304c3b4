/*
 * Identifies a feature by name and gives it value equality: names compare with string ==, which is
 * ordinal and case-sensitive, and the type is sealed, so no runtime type check is needed.
 */
using System;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.Allocation
{
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public sealed class FeatureId
    :
    IEquatable<FeatureId>
    {
        [DataMember]
        public string Name { get; set; }

        public bool Equals(FeatureId other)
        {
            // Here != goes through the overloaded operator, whose null checks return before
            // calling Equals, so this does not recurse.
            return other != null && Name == other.Name;
        }

        public override int GetHashCode()
        {
            // Requires Name to be non-null.
            return Name.GetHashCode();
        }

        public static bool operator ==(FeatureId left, FeatureId right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (((object)left == null) || ((object)right == null)) return false;
            return left.Equals(right);
        }

        public static bool operator !=(FeatureId left, FeatureId right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FeatureId);
        }
    }
}
