/// <summary>
/// Names a member by its declaring type, its name and its binding flags. Read builds one from a
/// stream, and Equals and GetHashCode compare by value rather than by reference.
/// </summary>
internal class MemberReference {
    private readonly TypeReference declaringType;
    private readonly string name;
    private readonly System.Reflection.BindingFlags bindingFlags;
    public MemberReference(TypeReference type, string memberName, System.Reflection.BindingFlags flags) {
        if (memberName == null) {
            // Only the name is checked, and the exception's parameter name reads "String". A null
            // declaring type is stored as is, and EqualsReference and GetHashCode later
            // dereference it.
            throw new System.ArgumentNullException(typeof(string).Name);
        }
        declaringType = type;
        name = memberName;
        bindingFlags = flags;
    }
    public TypeReference DeclaringType {
        get {
            return declaringType;
        }
    }
    public string Name {
        get {
            return name;
        }
    }
    public System.Reflection.BindingFlags BindingFlags {
        get {
            return bindingFlags;
        }
    }
    public static MemberReference Read(BinaryObjectReader reader) {
        // Stream order is the type reference first, then the name, then the flags as an Int32.
        TypeReference type = TypeReference.Read(reader);
        string memberName = reader.ReadString();
        System.Reflection.BindingFlags flags = (System.Reflection.BindingFlags)reader.ReadInt32();
        return new MemberReference(type, memberName, flags);
    }
    public bool EqualsReference(MemberReference other) {
        return IsSameType(other) && DeclaringType.EqualsReference(other.DeclaringType) && Name == other.Name && BindingFlags == other.BindingFlags;
    }
    public override int GetHashCode() {
        // The three hashes are combined by XOR, so two parts with equal hashes cancel to 0 and
        // leave only the third.
        return DeclaringType.GetHashCode() ^ Name.GetHashCode() ^ BindingFlags.GetHashCode();
    }
    public override bool Equals(object obj) {
        return IsSameType(obj) && EqualsReference((MemberReference)obj);
    }
    private bool IsSameType(object other) {
        return other != null && (object)other.GetType() == (object)GetType();
    }
}
