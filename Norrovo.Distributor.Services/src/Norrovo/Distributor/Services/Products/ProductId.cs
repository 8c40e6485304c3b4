/*
 * Identifies a product by a name and version pair, both required to be non-null, compared by exact
 * case-sensitive string equality and only against objects of the same runtime type.
 */
namespace Norrovo.Distributor.Services.Products
{
    using System;

    public class ProductId : IEquatable<ProductId>
    {
        /// <summary>
        /// With error set to true, any direct call is a compile error, but reflection can still use
        /// this constructor and leave Name and Version null.
        /// </summary>
        [Obsolete("Only to be used for AutoMapping", error: true)]
        public ProductId()
        {
        }

        public ProductId(string name, string version)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (version == null) throw new ArgumentNullException(nameof(version));

            this.Name = name;
            this.Version = version;
        }

        public string Name { get; private set; }
        public string Version { get; private set; }

        public bool Equals(ProductId that)
        {
            // IsSameType rejects null and derived types before the fields are compared.
            return this.IsSameType(that) && this.Name == that.Name && this.Version == that.Version;
        }

        public override int GetHashCode()
        {
            // XOR of the two string hashes, so an id whose name equals its version hashes to 0. A
            // null Name or Version throws here.
            return this.Name.GetHashCode() ^ this.Version.GetHashCode();
        }

        public static bool operator ==(ProductId lhs, ProductId rhs)
        {
            if (ReferenceEquals(lhs, rhs))
                return true;

            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
                return false;

            return lhs.Equals(rhs);
        }

        public static bool operator !=(ProductId lhs, ProductId rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            return this.IsSameType(obj) && this.Equals((ProductId)obj);
        }

        private bool IsSameType(object that)
        {
            return that != null && that.GetType() == this.GetType();
        }
    }
}
