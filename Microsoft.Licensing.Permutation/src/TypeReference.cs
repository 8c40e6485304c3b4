/// <summary>
/// Describes a type by assembly-qualified name, a suffix string and generic arguments, and serves
/// as the base for GenericParameterReference. Read dispatches on a leading Int32 kind to the
/// matching class's ReadBody, which recurses through ReadArray for generic arguments. Equality and
/// hashing compare name, suffix and arguments by value.
/// </summary>
internal class TypeReference {
    private readonly string assemblyQualifiedName;
    private readonly TypeReference[] genericArguments;
    private readonly string suffix;
    /// <summary>
    /// Leaves every field null. Read uses such an instance only to call ReadBody, which returns a
    /// new, filled object.
    /// </summary>
    protected TypeReference() {
    }
    public TypeReference(string assemblyQualifiedName, params TypeReference[] genericArguments) : this(assemblyQualifiedName, string.Empty, genericArguments) {
    }
    public TypeReference(string assemblyQualifiedName, string suffix, params TypeReference[] genericArguments) {
        if (assemblyQualifiedName == null) {
            throw new System.ArgumentNullException("assemblyQualifiedName");
        }
        if (suffix == null) {
            throw new System.ArgumentNullException("suffix");
        }
        if (genericArguments == null) {
            throw new System.ArgumentNullException("genericArguments");
        }
        this.assemblyQualifiedName = assemblyQualifiedName;
        this.genericArguments = genericArguments;
        this.suffix = suffix;
    }
    internal virtual LS2020_6e3db Kind {
        get {
            return LS2020_6e3db.lmm;
        }
    }
    public string AssemblyQualifiedName {
        get {
            return assemblyQualifiedName;
        }
    }
    public TypeReference[] GenericArguments {
        get {
            return genericArguments;
        }
    }
    public string Suffix {
        get {
            return suffix;
        }
    }
    public bool HasSuffix {
        get {
            // Compares against string.Empty, so only the empty suffix counts as none; the
            // constructor already rules out null.
            return Suffix != string.Empty;
        }
    }
    public virtual bool IsGenericParameter {
        get {
            return false;
        }
    }
    public static TypeReference Read(BinaryObjectReader reader) {
        // The kind comes first: lmm gives a plain reference, lmn a generic parameter, and any
        // other value throws GenException.
        switch ((LS2020_6e3db)reader.ReadInt32()) {
        case LS2020_6e3db.lmm:
            return new TypeReference().ReadBody(reader);
        case LS2020_6e3db.lmn:
            return new GenericParameterReference().ReadBody(reader);
        default:
            throw new Microsoft.Licensing.Utils.GenException("{DD5B6A3A-010A-43fa-B060-08DDB98A5269}");
        }
    }
    protected virtual TypeReference ReadBody(BinaryObjectReader reader) {
        string name = reader.ReadString();
        string typeSuffix = reader.ReadString();
        TypeReference[] arguments = ReadArray(reader);
        return new TypeReference(name, typeSuffix, arguments);
    }
    internal static TypeReference[] ReadArray(BinaryObjectReader reader) {
        int count = reader.ReadInt32();
        // A zero count gives an empty array, and a negative count makes the allocation throw
        // OverflowException.
        TypeReference[] result = new TypeReference[count];
        for (int i = 0; i < count; i++) {
            result[i] = Read(reader);
        }
        return result;
    }
    public bool EqualsReference(TypeReference other) {
        // IsSameType requires identical runtime types, so a GenericParameterReference never equals
        // a plain TypeReference, even with the same fields.
        return IsSameType(other) && AssemblyQualifiedName == other.AssemblyQualifiedName && Suffix == other.Suffix && Fh2020_6e3db.wkg<TypeReference>(GenericArguments, other.GenericArguments);
    }
    public override bool Equals(object obj) {
        return IsSameType(obj) && EqualsReference((TypeReference)obj);
    }
    private bool IsSameType(object other) {
        return other != null && (object)other.GetType() == (object)GetType();
    }
    public override int GetHashCode() {
        // The parts are folded as ((17*23+name)*23+suffix)*23+arguments, so swapping name and
        // suffix changes the hash.
        int hash = 17;
        hash = hash * 23 + AssemblyQualifiedName.GetHashCode();
        hash = hash * 23 + Suffix.GetHashCode();
        hash = hash * 23 + Fh2020_6e3db.wkj<TypeReference, int>(GenericArguments, 17, (seed, item) => seed * 23 + item.GetHashCode());
        return hash;
    }
}
