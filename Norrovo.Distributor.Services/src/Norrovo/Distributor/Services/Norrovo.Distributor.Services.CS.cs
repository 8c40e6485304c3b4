/*
 * Combine hands the parts array to SLMRuntime.ExecuteMethod as its only argument, with a null
 * instance, and casts the returned object to byte[].
 */
using Microsoft.Licensing;

namespace Norrovo.Distributor.Services {internal static class ByteArrayHelper {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static byte[] Combine(byte[][] parts) { object[] __o = new object[] { parts }; return (byte[])global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "b5996ba1eab74a50bd80a97bc5a64c11", "", __o, null, null); }
}
}
