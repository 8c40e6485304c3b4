/// <summary>
/// Describes a generic parameter by owner kind and position rather than by type name. Read builds
/// one from the stream through ReadBody. Equality and hashing use only the owner kind and the
/// position, so two references with the same pair compare equal.
/// </summary>
internal class GenericParameterReference : TypeReference {
    private readonly Li2020_6e3db ownerKind;
    private readonly int position;
    internal GenericParameterReference() {
    }
    /// <summary>
    /// The base gets an empty name and suffix and no generic arguments, so the inherited fields
    /// carry no type identity.
    /// </summary>
    public GenericParameterReference(Li2020_6e3db kind, int parameterPosition) : base(string.Empty, string.Empty, new TypeReference[0]) {
        ownerKind = kind;
        position = parameterPosition;
    }
    internal override LS2020_6e3db Kind {
        get {
            return LS2020_6e3db.lmn;
        }
    }
    public override bool IsGenericParameter {
        get {
            return true;
        }
    }
    public Li2020_6e3db OwnerKind {
        get {
            return ownerKind;
        }
    }
    public int Position {
        get {
            return position;
        }
    }
    protected override TypeReference ReadBody(BinaryObjectReader reader) {
        // The base fields are consumed from the stream so that the position is right, but the
        // object base.ReadBody returns is discarded; kind and position then follow as two Int32
        // values.
        base.ReadBody(reader);
        Li2020_6e3db kind = (Li2020_6e3db)reader.ReadInt32();
        int parameterPosition = reader.ReadInt32();
        return new GenericParameterReference(kind, parameterPosition);
    }
    public override string ToString() {
        // The default owner kind prints as "!!" and any other kind as "!". For example, position 2
        // with a non-default kind gives "!2".
        string prefix = ownerKind == default(Li2020_6e3db) ? "!!" : "!";
        return prefix + position.ToString();
    }
    public bool EqualsParameter(GenericParameterReference other) {
        return IsSameType(other) && OwnerKind == other.OwnerKind && Position == other.Position;
    }
    public override int GetHashCode() {
        // With position 0 and a kind that hashes to 0, the result is 17*23*23 = 8993.
        int hash = 17;
        hash = hash * 23 + OwnerKind.GetHashCode();
        hash = hash * 23 + Position.GetHashCode();
        return hash;
    }
    public override bool Equals(object obj) {
        // IsSameType demands the exact runtime type before the cast, so the cast cannot fail.
        return IsSameType(obj) && EqualsParameter((GenericParameterReference)obj);
    }
    private bool IsSameType(object other) {
        return other != null && (object)other.GetType() == (object)GetType();
    }
}
