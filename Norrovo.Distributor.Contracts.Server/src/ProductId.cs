using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts
{
    /// <summary>
    /// A product by name and version. Two ids with the same name and version are equal, so ids
    /// that arrive in separate messages compare equal.
    /// </summary>
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class ProductId
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }

        public override bool Equals(object obj)
        {
            var that = obj as ProductId;
            return that != null && Name == that.Name && Version == that.Version;
        }

        public override int GetHashCode()
        {
            return (Name ?? "").GetHashCode() ^ (Version ?? "").GetHashCode();
        }

        public static bool operator ==(ProductId left, ProductId right)
        {
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(ProductId left, ProductId right)
        {
            return !(left == right);
        }
    }
}
