/*
 * Combines an array of byte chunks into one byte array by passing the chunks as the sole argument
 * to the licensing runtime, which returns the result.
 */
using System.Runtime.CompilerServices;

internal static class ChunkCombiner
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] Combine(byte[][] chunks)
    {
        // Method arguments
        var args = new object[] {chunks};
        return (byte[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(
            null,
            "2070dc68e1d24601a7bbf68eb4e6431c",
            "",
            args,
            null,
            null);
    }
}
