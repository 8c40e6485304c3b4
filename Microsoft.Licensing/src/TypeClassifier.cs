/*
 * Type tests used to classify values. IsPrimitiveOrString covers the built-in primitives and
 * string, and ReadHelpers.IsDirectlyReadable adds DateTime and TimeSpan to it.
 */
using System;

internal static class TypeClassifier
{
    public static bool IsClassOrEnum(Type type)
    {
        return type.IsClass || type == typeof(Enum);
    }

    public static bool IsStructType(Type type)
    {
        return type.IsValueType && type != typeof(Enum);
    }

    public static bool IsPrimitiveOrString(Type type)
    {
        return type.IsPrimitive || type == typeof(string);
    }
}
