/*
 * Answers three type checks: a class or the Enum base type, a value type other than the Enum base
 * type, and a primitive or string. Concrete enum types are value types, so they pass the second
 * check.
 */
using System;

namespace Norrovo.Distributor.Server.Licensing
{
    internal static class TypeHelper
    {
        public static bool IsReferenceType(Type type)
        {
            bool result = type.IsClass || type == typeof(Enum);
            return result;
        }

        public static bool IsPlainValueType(Type type)
        {
            bool result = type.IsValueType && !(type == typeof(Enum));
            return result;
        }

        public static bool IsPrimitiveOrString(Type type)
        {
            bool result = type.IsPrimitive || type == typeof(string);
            return result;
        }
    }
}
