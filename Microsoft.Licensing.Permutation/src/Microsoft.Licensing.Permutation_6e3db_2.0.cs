/*
 * Holds boxed values for an interpreter and converts them between CLR primitive types using a
 * widened "stack type": small integers, bool and char become Int32, UInt64 becomes Int64, and
 * UIntPtr becomes IntPtr. Lm2020_6e3db wraps the value, and LH2020_6e3db pairs it with a flag that
 * says whether it is a direct value or a slot that reads and writes through an Fb2020_6e3db.
 * LX2020_6e3db and LG2020_6e3db read exception-clause ranges from a BinaryObjectReader, and
 * Lq2020_6e3db picks the innermost clause that covers an offset. Lz2020_6e3db runs instructions:
 * ofi calls context.uyu and then the subclass's yma, which for Ln2020_6e3db converts and hands
 * over a method's return value.
 */
using Microsoft.Licensing.Runtime;
internal struct Lm2020_6e3db {
    /// <summary>
    /// The boxed value, which may be null; NormalizeNative and every converter built on it call
    /// GetType on it and throw NullReferenceException when it is null.
    /// </summary>
    private object content;

    private static readonly System.Type[] signedIntegerTypes;

    private static readonly System.Type[] floatingTypes;

    private const int int32Size = 4;

    private static readonly System.Type uintType;

    public static readonly System.Type yuy;

    private static readonly System.Type shortType;

    public static readonly System.Type yva;

    public static readonly System.Type yvb;

    public static readonly System.Type yvc;

    public static readonly System.Type yvd;

    private static readonly System.Type charType;

    private static readonly System.Type byteType;

    private static readonly System.Type sbyteType;

    public static readonly System.Type yvh;

    private static readonly System.Type floatType;

    /// <summary>
    /// The type fields are assigned before the two arrays because the arrays read them; moving the
    /// array lines up would fill them with nulls.
    /// </summary>
    static Lm2020_6e3db() {
        uintType = typeof(uint);
        yuy = typeof(nuint);
        shortType = typeof(short);
        yva = typeof(int);
        yvb = typeof(long);
        yvc = typeof(nint);
        yvd = typeof(bool);
        charType = typeof(char);
        byteType = typeof(byte);
        sbyteType = typeof(sbyte);
        yvh = typeof(double);
        floatType = typeof(float);
        signedIntegerTypes = new System.Type[] { sbyteType, shortType, yva, yvb, yvc };
        floatingTypes = new System.Type[] { floatType, yvh };
    }

    public Lm2020_6e3db(object value) {
        content = value;
    }

    /// <summary>
    /// The setter changes only this copy of the struct; callers that hold other copies keep the old
    /// value.
    /// </summary>
    public object oye {
        get {
            return content;
        }

        set {
            content = value;
        }
    }

    /// <summary>
    /// The value is unwrapped from IntPtr or UIntPtr first because those types do not implement
    /// IConvertible and Convert would reject them; any nonzero number gives true, so 5 becomes
    /// true.
    /// </summary>
    internal bool imt() {
        object raw = NormalizeNative().content;
        return System.Convert.ToBoolean(raw, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    private char ToCharValue() {
        object raw = NormalizeNative().content;
        return System.Convert.ToChar(raw, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Convert.ToInt32 checks the range, so a long above Int32.MaxValue throws OverflowException,
    /// and a double is rounded to the nearest even number, so 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    internal int imv() {
        object raw = NormalizeNative().content;
        return System.Convert.ToInt32(raw, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    private long ToInt64Value() {
        object raw = NormalizeNative().content;
        return System.Convert.ToInt64(raw, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The value goes through Int64, so on a 32-bit process a value outside the Int32 range throws
    /// OverflowException from the IntPtr constructor.
    /// </summary>
    private nint ToIntPtrValue() {
        return new System.IntPtr(ToInt64Value());
    }

    /// <summary>
    /// Unlike ink, which reinterprets bits, Convert.ToUInt64 throws OverflowException for negative
    /// input such as -1.
    /// </summary>
    private ulong ToUInt64Value() {
        object raw = NormalizeNative().content;
        return System.Convert.ToUInt64(raw, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    private nuint ToUIntPtrValue() {
        return new System.UIntPtr(ToUInt64Value());
    }

    internal double ina() {
        object raw = NormalizeNative().content;
        return System.Convert.ToDouble(raw, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    private Lm2020_6e3db AsBoolean() {
        return new Lm2020_6e3db((object)imt());
    }

    private Lm2020_6e3db AsChar() {
        return new Lm2020_6e3db((object)ToCharValue());
    }

    internal Lm2020_6e3db ind() {
        return new Lm2020_6e3db((object)ToIntPtrValue());
    }

    internal Lm2020_6e3db ine() {
        return new Lm2020_6e3db((object)ToUIntPtrValue());
    }

    internal Lm2020_6e3db inf() {
        return new Lm2020_6e3db((object)ina());
    }

    /// <summary>
    /// This uses the raw content rather than NormalizeNative, so Convert.ChangeType needs content
    /// that implements IConvertible.
    /// </summary>
    private Lm2020_6e3db ChangeTypeTo(System.Type type) {
        object converted = System.Convert.ChangeType(content, type, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
        return new Lm2020_6e3db(converted);
    }

    /// <summary>
    /// The cast reinterprets the checked Int32 result in C#'s default unchecked context, so -1
    /// becomes 4294967295.
    /// </summary>
    internal Lm2020_6e3db inh() {
        int signedValue = imv();
        uint unsignedValue = (uint)signedValue;
        return new Lm2020_6e3db((object)unsignedValue);
    }

    /// <summary>
    /// The cast keeps only the low 16 bits: 65537 becomes 1 and -1 becomes 65535.
    /// </summary>
    private Lm2020_6e3db AsUInt16() {
        int signedValue = imv();
        ushort unsignedValue = (ushort)signedValue;
        return new Lm2020_6e3db((object)unsignedValue);
    }

    /// <summary>
    /// The cast keeps only the low 8 bits: 300 becomes 44 and -1 becomes 255.
    /// </summary>
    private Lm2020_6e3db AsByte() {
        int signedValue = imv();
        byte unsignedValue = (byte)signedValue;
        return new Lm2020_6e3db((object)unsignedValue);
    }

    /// <summary>
    /// The Int64 value is reinterpreted as UInt64, so -1 becomes 18446744073709551615.
    /// </summary>
    internal Lm2020_6e3db ink() {
        long signedValue = ToInt64Value();
        ulong unsignedValue = (ulong)signedValue;
        return new Lm2020_6e3db((object)unsignedValue);
    }

    /// <summary>
    /// Content must be a boxed IntPtr, or the unbox throws InvalidCastException; the pointer is
    /// sign-extended to Int64 and then read as an unsigned value.
    /// </summary>
    private Lm2020_6e3db IntPtrAsUIntPtr() {
        System.IntPtr pointer = (nint)content;
        long signedValue = pointer.ToInt64();
        nuint unsignedPointer = new System.UIntPtr((ulong)signedValue);
        return new Lm2020_6e3db((object)unsignedPointer);
    }

    /// <summary>
    /// Native and 64-bit values keep their width, while every other type goes through the Int32
    /// path; a double 3.7, for example, is rounded to 4 and then boxed as 4u.
    /// </summary>
    internal Lm2020_6e3db inm() {
        if (content is nint) {
            return IntPtrAsUIntPtr();
        }

        if (content is nuint) {
            return this;
        }

        if (content is long) {
            return ink();
        }

        if (content is ulong) {
            return this;
        }

        return inh();
    }

    /// <summary>
    /// Type codes that are not unsigned integers return this unchanged, the same boxed object,
    /// which ConvertCore detects by reference to fall back to Convert.ChangeType.
    /// </summary>
    private Lm2020_6e3db AsUnsigned(System.TypeCode typeCode) {
        switch (typeCode) {
        case System.TypeCode.UInt64:
            return ink();
        case System.TypeCode.UInt32:
            return inh();
        case System.TypeCode.UInt16:
            return AsUInt16();
        case System.TypeCode.Byte:
            return AsByte();
        default:
            return this;
        }
    }

    /// <summary>
    /// Native-sized content may become only UIntPtr; asking for any other type throws LW2020_6e3db,
    /// and plain integers go through the type-code switch instead.
    /// </summary>
    private Lm2020_6e3db AsUnsignedType(System.Type type) {
        if (IsOfType(yvc)) {
            if (type != yuy) {
                throw new Norrovo.Engine.LW2020_6e3db(@"{3BE5B061-A4ED-46ba-8108-33BAF1DBE1F5}");
            }

            return IntPtrAsUIntPtr();
        }

        if (IsOfType(yuy)) {
            if (type != yuy) {
                throw new Norrovo.Engine.LW2020_6e3db(@"{81A805B5-0113-46c0-B941-1B72470AC14B}");
            }

            return this;
        }

        return AsUnsigned(System.Type.GetTypeCode(type));
    }

    /// <summary>
    /// Compares exact runtime types, not assignability, so an enum whose underlying type is int
    /// does not count as int.
    /// </summary>
    private bool IsOfType(System.Type type) {
        if (content == null) {
            return false;
        }

        return type == content.GetType();
    }

    /// <summary>
    /// A linear scan by reference equality of Type objects.
    /// </summary>
    private static bool Contains(System.Type type, System.Type[] types) {
        foreach (System.Type candidate in types) {
            if (type == candidate) {
                return true;
            }
        }

        return false;
    }

    private bool IsOfAnyType(System.Type[] types) {
        if (content == null) {
            return false;
        }

        return Contains(content.GetType(), types);
    }

    /// <summary>
    /// True only for a boxed Int32, not for smaller integers or enums.
    /// </summary>
    internal bool oyf {
        get {
            return IsOfType(yva);
        }
    }

    internal bool oyg {
        get {
            return IsOfType(uintType);
        }
    }

    internal bool oyh {
        get {
            return IsOfType(yvb);
        }
    }

    /// <summary>
    /// Bool and char targets accept only a boxed Int32 source, so a long or a byte throws
    /// InvalidCastException here.
    /// </summary>
    private void EnsureInt32() {
        if (!oyf) {
            throw new System.InvalidCastException(string.Format((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, @"Can't convert {0} to Int32 {{1686C9BA-5818-440d-A89E-F7C7A347A5C4}}", new object[] { this }));
        }
    }

    internal bool oyi {
        get {
            return IsOfAnyType(floatingTypes);
        }
    }

    /// <summary>
    /// The signed set includes nint, so a boxed IntPtr also reports true.
    /// </summary>
    internal bool oyj {
        get {
            return IsOfAnyType(signedIntegerTypes);
        }
    }

    /// <summary>
    /// Maps a declared type to the type its values have once normalized: an enum is replaced by its
    /// underlying type first, so an enum backed by byte yields Int32, UInt64 yields Int64, and int,
    /// long, float, double, nint and all non-primitives are returned as they are.
    /// </summary>
    public static System.Type inu(System.Type type) {
        System.Type baseType;
        if (type.IsEnum) {
            baseType = System.Enum.GetUnderlyingType(type);
        }
        else {
            baseType = type;
        }

        if (baseType == yvc) {
            return baseType;
        }

        if (baseType == yuy) {
            return yvc;
        }

        if (baseType.IsPrimitive) {
            switch (System.Type.GetTypeCode(baseType)) {
            case System.TypeCode.UInt64:
                return yvb;
            case System.TypeCode.Boolean:
            case System.TypeCode.Char:
            case System.TypeCode.SByte:
            case System.TypeCode.Byte:
            case System.TypeCode.Int16:
            case System.TypeCode.UInt16:
            case System.TypeCode.UInt32:
                return yva;
            }
        }

        return baseType;
    }

    /// <summary>
    /// Returns the value in its widened stack form. Exact int, double and byte are handled before
    /// the switch, so the TypeCode cases for Byte, Int32, UInt32 and the others are reached by
    /// enums, whose type code is that of their underlying type; unboxing strips the enum type. For
    /// example, uint 4294967295 becomes -1 and ulong.MaxValue becomes -1L.
    /// </summary>
    public Lm2020_6e3db inv() {
        if (content == null) {
            return this;
        }

        System.Type actualType = content.GetType();
        if (actualType == yva) {
            return this;
        }

        if (actualType == yvh) {
            return this;
        }

        if (actualType == byteType) {
            return new Lm2020_6e3db((object)System.Convert.ToInt32((byte)content));
        }

        switch (System.Type.GetTypeCode(actualType)) {
        // Type code Object covers IntPtr and every non-primitive; these stay unchanged, and only
        // UIntPtr is reinterpreted as IntPtr through a 64-bit value.
        case System.TypeCode.Object:
            if (actualType != yuy) {
                return this;
            }

            return new Lm2020_6e3db((object)(System.IntPtr)(long)((System.UIntPtr)(nuint)content).ToUInt64());
        case System.TypeCode.Char:
        case System.TypeCode.SByte:
        case System.TypeCode.Int16:
            return new Lm2020_6e3db((object)System.Convert.ToInt32(content));
        case System.TypeCode.Boolean:
            // Booleans become 0 or 1 rather than going through Convert.
            return new Lm2020_6e3db((object)((bool)content ? 1 : 0));
        case System.TypeCode.Int64:
            if (actualType == yvb) {
                return this;
            }

            return new Lm2020_6e3db((object)(long)content);
        case System.TypeCode.UInt64:
            return new Lm2020_6e3db((object)(long)(ulong)content);
        case System.TypeCode.Byte:
            return new Lm2020_6e3db((object)System.Convert.ToInt32((byte)content));
        case System.TypeCode.UInt16:
            return new Lm2020_6e3db((object)(int)System.Convert.ToUInt32((ushort)content));
        case System.TypeCode.UInt32:
            return new Lm2020_6e3db((object)(int)(uint)content);
        case System.TypeCode.Int32:
            return new Lm2020_6e3db((object)(int)content);
        // Single, Decimal, String and other codes are left as they are.
        default:
            return this;
        }
    }

    /// <summary>
    /// Works like inu but neither unwraps enums nor widens bool and char, since ConvertCore handles
    /// those targets before it calls this.
    /// </summary>
    private static System.Type StackTypeOf(System.Type type) {
        if (type == yuy) {
            return yvc;
        }

        switch (System.Type.GetTypeCode(type)) {
        case System.TypeCode.SByte:
        case System.TypeCode.Byte:
        case System.TypeCode.Int16:
        case System.TypeCode.UInt16:
        case System.TypeCode.UInt32:
            return yva;
        case System.TypeCode.UInt64:
            return yvb;
        default:
            return type;
        }
    }

    /// <summary>
    /// Native-int targets receive the MemberInfo object itself; handle targets cast the member to
    /// FieldInfo, MethodBase or Type, and that cast throws InvalidCastException if the member is of
    /// another kind.
    /// </summary>
    private static Lm2020_6e3db FromMemberInfo(System.Reflection.MemberInfo member, System.Type type) {
        if (type == yvc) {
            return new Lm2020_6e3db(member);
        }

        if (type == yuy) {
            return new Lm2020_6e3db(member);
        }

        System.Reflection.FieldInfo field;
        System.RuntimeFieldHandle fieldHandle;
        if (type == typeof(System.RuntimeFieldHandle)) {
            field = (System.Reflection.FieldInfo)(object)member;
            fieldHandle = field.FieldHandle;
            return new Lm2020_6e3db((object)fieldHandle);
        }

        System.Reflection.MethodBase method;
        System.RuntimeMethodHandle methodHandle;
        if (type == typeof(System.RuntimeMethodHandle)) {
            method = (System.Reflection.MethodBase)(object)member;
            methodHandle = method.MethodHandle;
            return new Lm2020_6e3db((object)methodHandle);
        }

        System.Type memberType;
        System.RuntimeTypeHandle typeHandle;
        if (type == typeof(System.RuntimeTypeHandle)) {
            memberType = (System.Type)(object)member;
            typeHandle = memberType.TypeHandle;
            return new Lm2020_6e3db((object)typeHandle);
        }

        string description;
        // Formatting is guarded so that an exception thrown while building the text still leads to
        // the LW2020_6e3db below.
        try {
            description = string.Format((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, @"MemberInfo {0} to type {1}", new object[] { member.GetType(), type });
        }
        catch {
            description = @"*err*";
        }

        throw new Norrovo.Engine.LW2020_6e3db(@"{783A4C8D-A311-4f9a-B69A-CE8205C6E1F9} " + description);
    }

    /// <summary>
    /// The same as inz with the perturbation flag switched off.
    /// </summary>
    public Lm2020_6e3db iny(System.Type type, bool allowHandles) {
        return inz(type, allowHandles, false);
    }

    /// <summary>
    /// Null content is returned untouched whatever the target, and a Nullable&lt;T&gt; target is
    /// converted to T, so int? is handled as int.
    /// </summary>
    public Lm2020_6e3db inz(System.Type type, bool allowHandles, bool corrupt) {
        if (content == null) {
            return this;
        }

        System.Type underlyingType = System.Nullable.GetUnderlyingType(type);
        System.Type targetType = underlyingType ?? type;
        return ConvertCore(targetType, allowHandles, corrupt);
    }

    /// <summary>
    /// Stages run in order: exact match, open generic, assignable, enum, bool, char, handle or
    /// pointer, then widening to the stack type and finally narrowing or reinterpretation to the
    /// target.
    /// </summary>
    private Lm2020_6e3db ConvertCore(System.Type targetType, bool allowHandles, bool corrupt) {
        System.Type actualType = content.GetType();
        Lm2020_6e3db result = this;
        if (actualType == targetType) {
            // When corrupt is set and the types match exactly, an array with more than one element
            // has element 0 overwritten with element 1, in place on the shared array object, and
            // an Int32 is raised by one, so 41 becomes 42.
            if (corrupt) {
                if (targetType.IsArray && ((System.Array)result.content).Length > 1) {
                    ((System.Array)result.content).SetValue(((System.Array)result.content).GetValue(1), 0);
                }

                if (yva.IsAssignableFrom(targetType)) {
                    result.content = (int)result.content + 1;
                }
            }

            return result;
        }

        if (targetType.IsGenericParameter || targetType.ContainsGenericParameters) {
            return result;
        }

        // Reference targets such as object or an implemented interface keep the same object.
        if (targetType.IsInstanceOfType(content)) {
            return result;
        }

        System.Type stackType;
        // Enum.ToObject accepts integral content; when corrupt is set, the result is replaced with
        // the first entry of Enum.GetValues instead.
        if (targetType.IsEnum) {
            object enumValue = System.Enum.ToObject(targetType, content);
            result = new Lm2020_6e3db(enumValue);
            if (corrupt) {
                result = new Lm2020_6e3db(System.Enum.GetValues(targetType).GetValue(0));
            }

            return result;
        }

        if (targetType == yvd) {
            EnsureInt32();
            result = AsBoolean();
            return result;
        }

        if (targetType == charType) {
            EnsureInt32();
            result = AsChar();
            return result;
        }

        // With handles allowed, pointer and by-ref targets pass through and MemberInfo content is
        // turned into a runtime handle.
        if (allowHandles) {
            if (targetType.IsPointer || targetType.IsByRef) {
                return result;
            }

            if (content is System.Reflection.MemberInfo) {
                return FromMemberInfo(content as System.Reflection.MemberInfo, targetType);
            }
        }

        // Only conversions between native int and Int32 or Int64 are done here, and any other
        // mismatch throws; for example a boxed Int64 headed for an Int16 target has stack type
        // Int32 and fails.
        stackType = StackTypeOf(targetType);
        if (!IsOfType(stackType)) {
            bool failed = !TryConvertNative(stackType, out result);
            if (failed) {
                throw new System.InvalidCastException(string.Format((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, @"Can't convert {0} ({1}) to {2} {{99639AB3-0482-4f3d-BDA1-80C5D1667574}}", new object[] { actualType, content, targetType }));
            }
        }

        // oye is compared by reference, so a new box from AsUnsignedType, even one with an equal
        // value, skips the fallback. An Int32 of 300 for a byte target becomes 44, while -5 for an
        // sbyte target reaches ChangeType and becomes (sbyte)-5.
        if (targetType != stackType) {
            Lm2020_6e3db previous = result;
            result = result.AsUnsignedType(targetType);
            if (result.oye == previous.oye) {
                result = previous.ChangeTypeTo(targetType);
            }
        }

        return result;
    }

    /// <summary>
    /// On failure, result is set to this so that the out parameter is always assigned;
    /// IntPtr.ToInt32 on a 64-bit process throws OverflowException for values outside the Int32
    /// range.
    /// </summary>
    private bool TryConvertNative(System.Type stackType, out Lm2020_6e3db result) {
        System.Type actualType = content.GetType();
        if (actualType == yvc) {
            System.IntPtr pointer = (nint)content;
            if (stackType == yva) {
                result = new Lm2020_6e3db((object)pointer.ToInt32());
                return true;
            }

            if (stackType == yvb) {
                result = new Lm2020_6e3db((object)pointer.ToInt64());
                return true;
            }
        }
        else if (stackType == yvc) {
            if (actualType == yva) {
                int intValue = imv();
                result = new Lm2020_6e3db((object)new System.IntPtr(intValue));
                return true;
            }

            if (actualType == yvb) {
                long longValue = ToInt64Value();
                result = new Lm2020_6e3db((object)new System.IntPtr(longValue));
                return true;
            }
        }

        result = this;
        return false;
    }

    /// <summary>
    /// Returns an Int32 on a 32-bit process and an Int64 on a 64-bit one, and leaves content that
    /// is not an IntPtr unchanged.
    /// </summary>
    internal Lm2020_6e3db ioc() {
        if (content.GetType() != yvc) {
            return this;
        }

        System.IntPtr pointer = (nint)content;
        if (System.IntPtr.Size == 4) {
            return new Lm2020_6e3db((object)pointer.ToInt32());
        }

        return new Lm2020_6e3db((object)pointer.ToInt64());
    }

    internal Lm2020_6e3db iod() {
        if (content.GetType() != yuy) {
            return this;
        }

        System.UIntPtr pointer = (nuint)content;
        if (System.UIntPtr.Size == 4) {
            return new Lm2020_6e3db((object)pointer.ToUInt32());
        }

        return new Lm2020_6e3db((object)pointer.ToUInt64());
    }

    /// <summary>
    /// Combines ioc and iod so that the Convert-based readers above never receive IntPtr or
    /// UIntPtr, which do not implement IConvertible.
    /// </summary>
    private Lm2020_6e3db NormalizeNative() {
        System.Type actualType = content.GetType();
        if (actualType == yvc) {
            System.IntPtr pointer = (nint)content;
            if (System.IntPtr.Size == 4) {
                return new Lm2020_6e3db((object)pointer.ToInt32());
            }

            return new Lm2020_6e3db((object)pointer.ToInt64());
        }

        if (actualType == yuy) {
            System.UIntPtr unsignedPointer = (nuint)content;
            if (System.UIntPtr.Size == 4) {
                return new Lm2020_6e3db((object)unsignedPointer.ToUInt32());
            }

            return new Lm2020_6e3db((object)unsignedPointer.ToUInt64());
        }

        return this;
    }

    /// <summary>
    /// Only IntPtr and Int32 content are accepted, and any other type throws LW2020_6e3db.
    /// </summary>
    internal int iof() {
        System.Type actualType = content.GetType();
        if (actualType == yvc) {
            return ((System.IntPtr)(nint)content).ToInt32();
        }

        if (actualType == yva) {
            return (int)content;
        }

        throw new Norrovo.Engine.LW2020_6e3db(@"{6F57FA33-571C-45d4-B786-357EC06F0BA9}");
    }

    /// <summary>
    /// Requires an exact Int32, which IntPtr sign-extends on a 64-bit process, so -1 becomes an
    /// all-ones pointer.
    /// </summary>
    internal Lm2020_6e3db iog() {
        if (!oyf) {
            throw new System.InvalidCastException(@"{E3635A19-47C2-4f70-94D3-668BA2FC7669} from " + this.ToString());
        }

        int intValue = (int)content;
        nint pointer = new System.IntPtr(intValue);
        return new Lm2020_6e3db((object)pointer);
    }
}

/// <summary>
/// A slot that holds either a direct value or, when isDirect is false and the content is an
/// Fb2020_6e3db, a reference that reads and writes go through.
/// </summary>
internal struct LH2020_6e3db {
    private readonly Lm2020_6e3db value;

    private readonly bool isDirect;

    public static LH2020_6e3db uov(Lm2020_6e3db value, bool isDirect) {
        return new LH2020_6e3db(value, isDirect);
    }

    internal static LH2020_6e3db uow(Fb2020_6e3db reference) {
        return LH2020_6e3db.uov(new Lm2020_6e3db(reference), false);
    }

    private LH2020_6e3db(Lm2020_6e3db value, bool isDirect) {
        this.value = value;
        this.isDirect = isDirect;
    }

    /// <summary>
    /// The default has null content and isDirect false; Reference is null, so bxe returns the empty
    /// value and uoz does nothing.
    /// </summary>
    public static LH2020_6e3db bxc {
        get {
            return default(LH2020_6e3db);
        }
    }

    /// <summary>
    /// With a reference, the write goes through it and this slot is returned unchanged; without
    /// one, a new slot with the same flag is returned, so callers must use the return value.
    /// </summary>
    public LH2020_6e3db uox(Lm2020_6e3db newValue) {
        Fb2020_6e3db target = Reference;
        if (target == null) {
            return new LH2020_6e3db(newValue, isDirect);
        }

        target.ycn(newValue);
        return this;
    }

    /// <summary>
    /// The stored value as it is, which for an indirect slot is the Fb2020_6e3db wrapper itself,
    /// not the value it points to.
    /// </summary>
    public Lm2020_6e3db bxd {
        get {
            return value;
        }
    }

    /// <summary>
    /// Reads through the reference when there is one, via target.yco, and otherwise returns the
    /// stored value.
    /// </summary>
    public Lm2020_6e3db bxe {
        get {
            Fb2020_6e3db target = Reference;
            if (target == null) {
                return value;
            }

            return target.yco();
        }
    }

    public bool bxf {
        get {
            Fb2020_6e3db target = Reference;
            return target != null;
        }
    }

    public bool bxg {
        get {
            return isDirect;
        }
    }

    /// <summary>
    /// Gives null for direct slots, null content, content that is not an Fb2020_6e3db, and any
    /// Fb2020_6e3db instance deriving from MarshalByRefObject; such content is then treated as a
    /// plain value.
    /// </summary>
    private Fb2020_6e3db Reference {
        get {
            if (isDirect) {
                return null;
            }

            object raw = value.oye;
            if (raw != null) {
                Fb2020_6e3db target = raw as Fb2020_6e3db;
                if (target == null) {
                    return null;
                }

                if (marshalByRefType.IsAssignableFrom(target.GetType())) {
                    return null;
                }

                return target;
            }
            else {
                return null;
            }
        }
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this empty method are removed unless
    /// INCLUDE_INTERNAL is defined where it is called.
    /// </summary>
    [System.Diagnostics.Conditional(@"INCLUDE_INTERNAL")]
    public void uoy() {
    }

    /// <summary>
    /// A write to a slot without a usable reference is dropped silently.
    /// </summary>
    public void uoz(Lm2020_6e3db newValue) {
        Fb2020_6e3db target = Reference;
        if (target == null) {
            return;
        }

        target.ycn(newValue);
    }

    /// <summary>
    /// For direct int, double and bool, unboxing and boxing again gives the new slot its own box
    /// instead of sharing the original; other value types go through LQ2020_6e3db.rsr, and
    /// reference types and indirect slots are returned unchanged.
    /// </summary>
    public LH2020_6e3db upa() {
        if (isDirect) {
            object raw = value.oye;
            if (raw != null) {
                System.Type rawType = raw.GetType();
                if (rawType == Lm2020_6e3db.yva) {
                    return LH2020_6e3db.uov(new Lm2020_6e3db((object)(int)raw), true);
                }

                if (rawType == Lm2020_6e3db.yvh) {
                    return LH2020_6e3db.uov(new Lm2020_6e3db((object)(double)raw), true);
                }

                if (rawType == Lm2020_6e3db.yvd) {
                    return LH2020_6e3db.uov(new Lm2020_6e3db((object)(bool)raw), true);
                }

                if (rawType.IsValueType) {
                    return LH2020_6e3db.uov(new Lm2020_6e3db(LQ2020_6e3db.rsr(raw)), true);
                }
            }
        }

        return this;
    }

    private static readonly System.Type marshalByRefType = typeof(System.MarshalByRefObject);
}

/// <summary>
/// A try range and a handler range as offset and length; the try range is half-open, from tryOffset
/// up to but not including bwr.
/// </summary>
internal struct LX2020_6e3db {
    private int tryOffset;

    private int tryLength;

    private int handlerOffset;

    private int handlerLength;

    internal int bwn {
        get {
            return tryOffset;
        }
    }

    internal int bwo {
        get {
            return tryLength;
        }
    }

    internal int bwp {
        get {
            return handlerOffset;
        }
    }

    internal int bwq {
        get {
            return handlerLength;
        }
    }

    internal int bwr {
        get {
            return tryOffset + tryLength;
        }
    }

    /// <summary>
    /// With offset 10 and length 5, offsets 10 through 14 are inside and 15 is not.
    /// </summary>
    internal bool ttl(int offset) {
        bool inside = offset >= bwn && offset < bwr;
        return inside;
    }

    internal bool ttm(int offset) {
        bool after = offset >= bwr;
        return after;
    }

    internal bool ttn(int offset) {
        bool started = offset >= bwn;
        return started;
    }

    /// <summary>
    /// Fields are read in the order handler length, handler offset, try length, try offset; this
    /// order must match the stream layout, or the fields silently swap values.
    /// </summary>
    internal void tto(BinaryObjectReader reader) {
        handlerLength = reader.ReadInt32();
        handlerOffset = reader.ReadInt32();
        tryLength = reader.ReadInt32();
        tryOffset = reader.ReadInt32();
    }
}

internal class LG2020_6e3db : VersionedSerializable {
    /// <summary>
    /// Meaningful only when catchesAll is false; LK2020_6e3db resolves it to a Type.
    /// </summary>
    private int catchTypeToken;

    private bool catchesAll;

    private LX2020_6e3db range;

    internal int hej {
        get {
            return catchTypeToken;
        }

        set {
            catchTypeToken = value;
        }
    }

    internal bool hek {
        get {
            return catchesAll;
        }

        set {
            catchesAll = value;
        }
    }

    internal LX2020_6e3db hel {
        get {
            return range;
        }

        set {
            range = value;
        }
    }

    /// <summary>
    /// The token is present in the stream only for clauses that do not catch everything, so the
    /// bool must be read before deciding whether to read it.
    /// </summary>
    public override void Handle(BinaryObjectReader reader) {
        range.tto(reader);
        hek = reader.ReadBool();
        if (!hek) {
            hej = reader.ReadInt32();
        }
    }

    public LG2020_6e3db() {
    }
}

internal class Lq2020_6e3db {
    protected readonly tc2020_6e3db mmv;

    protected readonly LG2020_6e3db[] mmw;

    public Lq2020_6e3db(tc2020_6e3db module, LG2020_6e3db[] clauses) {
        mmv = module;
        mmw = clauses;
    }

    /// <summary>
    /// Among the clauses whose try range contains offset and that accept the exception, it keeps
    /// the one with the shortest try length, the innermost for nested ranges; ties keep the earlier
    /// clause, and null means none. For ranges [0,100) and [10,30) at offset 20, the second wins.
    /// </summary>
    public LG2020_6e3db gry(int offset) {
        LG2020_6e3db best = null;
        foreach (LG2020_6e3db clause in mmw) {
            bool matches;
            if (clause.hel.ttl(offset)) {
                matches = false;
                if (clause.hek) {
                    matches = true;
                }
                else {
                    matches = xok(clause);
                }

                if (matches) {
                    bool isInner = best == null || clause.hel.bwo < best.hel.bwo;
                    if (isInner) {
                        best = clause;
                    }
                }
            }
        }

        return best;
    }

    /// <summary>
    /// The base version rejects every typed clause, so here and in LM2020_6e3db only catch-all
    /// clauses can match.
    /// </summary>
    protected virtual bool xok(LG2020_6e3db clause) {
        return false;
    }

    /// <summary>
    /// A jump whose target is still inside the matched clause's try range does not leave it, so
    /// null is returned; for try [10,30) and offset 20, target 25 gives null and target 40 gives
    /// the clause.
    /// </summary>
    public LG2020_6e3db grz(int offset, int targetOffset) {
        LG2020_6e3db clause = gry(offset);
        if (clause == null || clause.hel.ttl(targetOffset)) {
            clause = null;
        }

        return clause;
    }
}

internal class LK2020_6e3db : Lq2020_6e3db {
    protected readonly System.Exception mmx;

    public LK2020_6e3db(tc2020_6e3db module, LG2020_6e3db[] clauses, System.Exception exception)
        : base(module, clauses) {
        mmx = exception;
    }

    /// <summary>
    /// The clause token is resolved through mmv.pbw, and the clause matches when the thrown
    /// exception's type is that type or derives from it.
    /// </summary>
    protected override bool xok(LG2020_6e3db clause) {
        System.Type catchType = mmv.pbw(clause.hej);
        System.Type thrownType = mmx.GetType();
        bool matches = catchType.IsAssignableFrom(thrownType);
        return matches;
    }
}

internal class LM2020_6e3db : Lq2020_6e3db {
    public LM2020_6e3db(tc2020_6e3db module, LG2020_6e3db[] clauses)
        : base(module, clauses) {
    }
}

internal abstract class Lz2020_6e3db {
    internal abstract void yma(tw2020_6e3db context);

    /// <summary>
    /// uyu is always called on the context before the subclass's yma runs.
    /// </summary>
    internal void ofi(tw2020_6e3db context) {
        context.uyu();
        yma(context);
    }

    internal virtual void vpp(Fz2020_6e3db frame) {
    }

    /// <summary>
    /// Produces the runtime type name followed, in parentheses, by the operands from ofn joined
    /// with commas.
    /// </summary>
    public override string ToString() {
        object[] arguments = ofn();
        return string.Format((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, @"{0} ({1})", new object[] { GetType().Name, Microsoft.Licensing.Utils.StringUtil.ToCommaDelimitedString((System.Collections.ICollection)arguments) });
    }

    protected virtual object[] ofn() {
        return new object[] { };
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so reference-type operand fields are shared with the
    /// original.
    /// </summary>
    public Lz2020_6e3db ofj() {
        return MemberwiseClone() as Lz2020_6e3db;
    }

    public virtual void ymb(BinaryObjectReader reader) {
    }

    protected Lz2020_6e3db() {
    }
}

internal sealed class Ln2020_6e3db : Lz2020_6e3db {
    public Ln2020_6e3db() {
    }

    /// <summary>
    /// If context.cre.Stack.Exit returns false, corrupt is set and inz then perturbs the converted
    /// return value. For a non-void method, a value-type return read from an indirect slot with
    /// content throws; otherwise the slot is dereferenced, converted to the declared return type,
    /// stored as direct only for value types and passed to context.uys. After that, uyv runs
    /// whether or not the method returns a value.
    /// </summary>
    internal override void yma(tw2020_6e3db context) {
        bool corrupt = !context.cre.Stack.Exit(context.crd.gel);
        System.Type returnType = context.uze();
        if (returnType != typeof(void)) {
            LH2020_6e3db slot = context.cra.nwv();
            bool isValueType = returnType.IsValueType;
            Lm2020_6e3db value, converted;
            LH2020_6e3db result;
            if ((!slot.bxg && slot.bxd.oye != null) & isValueType) {
                string message = string.Format((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, @"Got {0} instead of {1} ({{19FF604C-9779-434e-8CEA-E22F3974DCB6}})", new object[] { slot, returnType });
                throw new Norrovo.Engine.LW2020_6e3db(message);
            }

            value = slot.bxe;
            converted = value.inz(returnType, false, corrupt);
            result = LH2020_6e3db.uov(converted, isValueType);
            context.uys(result);
        }

        context.uyv();
    }
}

internal sealed class Le2020_6e3db : Lz2020_6e3db {
    public Le2020_6e3db() {
    }

    /// <summary>
    /// Takes no action beyond the uyu call made by ofi.
    /// </summary>
    internal override void yma(tw2020_6e3db context) {
    }
}

internal sealed class Lg2020_6e3db : Lz2020_6e3db {
    public Lg2020_6e3db() {
    }

    /// <summary>
    /// Only calls context.uzl with true, after ofi has already called uyu.
    /// </summary>
    internal override void yma(tw2020_6e3db context) {
        context.uzl(true);
    }
}
