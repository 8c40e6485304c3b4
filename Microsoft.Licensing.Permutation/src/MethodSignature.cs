/// <summary>
/// Identifies a method by a Guid, a name, a static flag, parameter types and generic arguments,
/// read from a stream by Read. Equality compares id, name and both arrays through Fh2020_6e3db.wkg.
/// Hashing passes each array to wkj with a seed of 17 and a step of seed * 23 + item hash. IsStatic
/// takes no part in either, so two signatures that differ only in that flag are equal.
/// </summary>
internal class MethodSignature {
    private readonly System.Guid id;
    private readonly string name;
    private readonly TypeReference[] parameterTypes;
    private readonly TypeReference[] genericArguments;
    private readonly bool isStatic;
    public MethodSignature(System.Guid methodId, bool staticMethod, string methodName, TypeReference[] parameters, TypeReference[] arguments) {
        isStatic = staticMethod;
        // Both arrays must be non-null, and an empty array is accepted. The "(a)" and "(b)"
        // suffixes tell the two exceptions apart. The name is not checked, and a null name makes
        // GetHashCode throw.
        if (parameters == null) {
            throw new System.ArgumentNullException(typeof(TypeReference[]).Name + "(a)");
        }
        if (arguments == null) {
            throw new System.ArgumentNullException(typeof(TypeReference[]).Name + "(b)");
        }
        genericArguments = arguments;
        id = methodId;
        parameterTypes = parameters;
        name = methodName;
    }
    public System.Guid Id {
        get {
            return id;
        }
    }
    public bool IsStatic {
        get {
            return isStatic;
        }
    }
    public string Name {
        get {
            return name;
        }
    }
    public TypeReference[] ParameterTypes {
        get {
            return parameterTypes;
        }
    }
    public TypeReference[] GenericArguments {
        get {
            return genericArguments;
        }
    }
    public static MethodSignature Read(BinaryObjectReader reader) {
        // Stream order is Guid, name, static flag, then the parameter array and the generic
        // argument array, each read by TypeReference.ReadArray. The constructor takes the static
        // flag before the name, unlike the stream.
        System.Guid methodId = reader.ReadGuid();
        string methodName = reader.ReadString();
        bool staticMethod = reader.ReadBool();
        TypeReference[] parameters = TypeReference.ReadArray(reader);
        TypeReference[] arguments = TypeReference.ReadArray(reader);
        return new MethodSignature(methodId, staticMethod, methodName, parameters, arguments);
    }
    public bool EqualsSignature(MethodSignature other) {
        return IsSameType(other) && Id == other.Id && Name == other.Name && Fh2020_6e3db.wkg<TypeReference>(ParameterTypes, other.ParameterTypes) && Fh2020_6e3db.wkg<TypeReference>(GenericArguments, other.GenericArguments);
    }
    public override int GetHashCode() {
        // Each step multiplies by 23 and adds the next hash. With part hashes h1 to h4 the result
        // is (((17*23+h1)*23+h2)*23+h3)*23+h4, and overflow wraps in the default unchecked
        // context.
        int hash = 17;
        hash = hash * 23 + Id.GetHashCode();
        hash = hash * 23 + Name.GetHashCode();
        hash = hash * 23 + Fh2020_6e3db.wkj<TypeReference, int>(ParameterTypes, 17, (seed, item) => seed * 23 + item.GetHashCode());
        hash = hash * 23 + Fh2020_6e3db.wkj<TypeReference, int>(GenericArguments, 17, (seed, item) => seed * 23 + item.GetHashCode());
        return hash;
    }
    public override bool Equals(object obj) {
        return IsSameType(obj) && EqualsSignature((MethodSignature)obj);
    }
    private bool IsSameType(object other) {
        return other != null && (object)other.GetType() == (object)GetType();
    }
}
