using System;
using System.Linq;

/// <summary>
/// Equality also needs the same runtime type, so different subclasses never compare equal.
/// </summary>
internal class Vf2052_6e3db : IEquatable<Vf2052_6e3db>
{
    /// <summary>
    /// Hashing reads the first four bytes, so the identifier needs at least four bytes or
    /// GetHashCode throws.
    /// </summary>
    private readonly byte[] cvidBytes;
    private bool enableLockValue;
    private bool revocableValue;
    private bool enableRevListValue;
    /// <summary>
    /// Initializes a new instance of Vf2052_6e3db.
    /// </summary>
    /// <param name="productId">The product ID bytes.</param>
    /// <exception cref="System.ArgumentNullException">Thrown when any arguments are null.</exception>
    protected Vf2052_6e3db(byte[] productId)
    {
        if (productId == null)
            throw new ArgumentNullException(typeof(byte[]).Name);
        // The array is kept as passed, not copied, so later changes by the caller alter equality
        // and the hash.
        this.cvidBytes = productId;
    }

    public bool enablelock { get { return this.enableLockValue; } set { this.enableLockValue = value; } }

    /// <summary>
    /// Only derived types can set this.
    /// </summary>
    public bool revocable { get { return this.revocableValue; } protected set { this.revocableValue = value; } }

    public bool enablerevlist { get { return this.enableRevListValue; } set { this.enableRevListValue = value; } }

    /// <summary>
    /// See <see cref="System.Object.Equals" />.
    /// </summary>
    public override bool Equals(Object o) { return Equals(o as Vf2052_6e3db); }

    /// <summary>
    /// See <see cref="System.Object.GetHashCode" />.
    /// </summary>
    public override int GetHashCode() { return BitConverter.ToInt32(this.cvidBytes, 0); }

    /// <summary>
    /// Implements <see cref="System.IEquatable&lt;T&gt;.Equals" />.
    /// </summary>
     public bool Equals(Vf2052_6e3db other) { return other != null && this.GetType() == other.GetType() && this.cvidBytes.SequenceEqual(other.cvidBytes); }

    public byte[] cvid { get { return this.cvidBytes; } }
}
