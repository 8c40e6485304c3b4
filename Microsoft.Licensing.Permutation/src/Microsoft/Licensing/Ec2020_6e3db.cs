/*
 * Type predicates for serialization in which System.Enum itself counts as a reference rather than
 * a value type, and string counts as primitive alongside the CLR primitive types.
 */
using System;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing {
    internal static class Ec2020_6e3db {
        public static bool IsReference(Type type) {
            return
                type.IsClass ||
                type == typeof(System.Enum);
        }

        public static bool IsValuetype(Type type) {
            return
                type.IsValueType &&
                !(type == typeof(Enum));
        }

        public static bool IsPrimitive(Type type) {
            return
                type.IsPrimitive ||
                type == typeof(String);
        }
    }
}
