/*
 * Extension methods that read typed values (byte arrays, strings, an Int32 and a bool) from a
 * string-keyed dictionary of byte arrays. Each one forwards the dictionary to
 * Microsoft.Licensing.SLMRuntime.ExecuteMethod with a null instance and its own identifier string,
 * then casts the result. Which entries are read and how bytes become values is therefore decided
 * by that call, not by this class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Norrovo.Distributor.Contracts.Server;

internal static class PropertyBagExtensions {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] ReadPrimaryData(this IDictionary<string, byte[]> properties) {
        // A null result passes through as null. A returned object that is not a byte[] throws
        // InvalidCastException.
        return (byte[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "ebb2b09f5c264b4a82d0212d527cd9c0", "", new object[] { properties }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static String ReadPrimaryText(this IDictionary<string, byte[]> properties) {
        // The String cast lets null through unchanged but throws InvalidCastException for any
        // other type.
        return (String)Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "d23497f52e3d4e76b512a9c9d85c254f", "", new object[] { properties }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] ReadSecondaryData(this IDictionary<string, byte[]> properties) {
        return (byte[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "bd9959926f794694a04a88e9737559d9", "", new object[] { properties }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Int32 ReadNumber(this IDictionary<string, byte[]> properties) {
        // Unboxing to Int32 throws NullReferenceException on a null result, and
        // InvalidCastException if the runtime returns another boxed type, for example a boxed long
        // holding 5.
        return (Int32)Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "3eddbc9344ad4c7a8ff8a488cd60573a", "", new object[] { properties }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] ReadTertiaryData(this IDictionary<string, byte[]> properties) {
        return (byte[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "db4bb926cecd463cb8bfe4a45282b987", "", new object[] { properties }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static String ReadSecondaryText(this IDictionary<string, byte[]> properties) {
        return (String)Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "50e565ae7d1f440fa84c8363cb30fa43", "", new object[] { properties }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool ReadFlag(this IDictionary<string, byte[]> properties) {
        // A null result throws NullReferenceException when unboxed to bool, rather than reading as
        // false.
        return (bool)Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "0dca9bacb3da450bbaf16682d7dc2952", "", new object[] { properties }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static String ReadTertiaryText(this IDictionary<string, byte[]> properties) {
        return (String)Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "d56331d07c94493395dbf5cc548d6116", "", new object[] { properties }, null, null);
    }
}
