/// <summary>
/// Derives values of several types (bytes, strings, an int, a bool) from a client context, a
/// dictionary from string keys to byte arrays, as extension methods on IDictionary&lt;string,
/// byte[]&gt;. Every method follows one pattern: it puts the dictionary as the only element of an
/// object array, passes that array with a null instance to SLMRuntime.ExecuteMethod under its own
/// identifier string, and casts the returned object to its declared type. The methods share no
/// state and can be called in any order. What each one takes from the dictionary is decided
/// entirely by that call.
/// </summary>
internal static class ContextExtensions {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static byte[] GetContextBytes(this System.Collections.Generic.IDictionary<string, byte[]> context) {
        // The array has exactly one slot because each method takes only the dictionary, and every
        // method below reuses this shape.
        object[] a = new object[1];
        a[0] = context;
        // The instance argument is null because these are static extension methods with no object
        // to pass. A byte[] cast lets a null result through unchanged.
        return (byte[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod((object)null, "223fbbeb4f6842178c6cd9d2cbb6f72a", "", a, (System.Type[])null, (System.Type[])null);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string GetContextString(this System.Collections.Generic.IDictionary<string, byte[]> context) {
        object[] a = new object[1];
        a[0] = context;
        // A string result is cast the same way, so null reaches the caller as null rather than as
        // an empty string.
        return (string)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod((object)null, "c322b934c4414f6598ef050bbb7603e4", "", a, (System.Type[])null, (System.Type[])null);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static byte[] GetContextData(this System.Collections.Generic.IDictionary<string, byte[]> context) {
        object[] a = new object[1];
        a[0] = context;
        return (byte[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod((object)null, "f78cfc1a62f14be99bd2632027abf3c1", "", a, (System.Type[])null, (System.Type[])null);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static int GetContextNumber(this System.Collections.Generic.IDictionary<string, byte[]> context) {
        object[] a = new object[1];
        a[0] = context;
        // (int)(object) unboxes the result. A null return throws NullReferenceException and a
        // boxed value of another type throws InvalidCastException, instead of either one becoming
        // zero.
        return (int)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod((object)null, "62f65deb6b2042aaac80da11bd45e069", "", a, (System.Type[])null, (System.Type[])null);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static byte[] GetContextPayload(this System.Collections.Generic.IDictionary<string, byte[]> context) {
        object[] a = new object[1];
        a[0] = context;
        return (byte[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod((object)null, "f8431ee21e6e404485d2ca467b23ea98", "", a, (System.Type[])null, (System.Type[])null);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string GetContextText(this System.Collections.Generic.IDictionary<string, byte[]> context) {
        object[] a = new object[1];
        a[0] = context;
        return (string)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod((object)null, "65ec539fd5cc4d599b95ee3584dc962e", "", a, (System.Type[])null, (System.Type[])null);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static bool GetContextFlag(this System.Collections.Generic.IDictionary<string, byte[]> context) {
        object[] a = new object[1];
        a[0] = context;
        // Unboxing to bool has the same edge case as the int method: a null result throws rather
        // than reading as false.
        return (bool)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod((object)null, "9b11da1912c94fbeb679540444f08c59", "", a, (System.Type[])null, (System.Type[])null);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string GetContextName(this System.Collections.Generic.IDictionary<string, byte[]> context) {
        object[] a = new object[1];
        a[0] = context;
        return (string)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod((object)null, "8e46fea1d722407fb6db1d036c0849ea", "", a, (System.Type[])null, (System.Type[])null);
    }
}
