/*
 * Keeps chunks in a public raw field, while the Chunks getter returns whatever the licensing
 * runtime yields for this instance, called with an empty argument array.
 */
using System.Runtime.CompilerServices;

internal class ChunkedData
{
    public byte[][] RawChunks;

    public byte[][] Chunks
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Method arguments
            var args = new object[0];
            return (byte[][])Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this,
                "ad36406e0a154e9681f9f1aaefdde4df",
                "",
                args,
                null,
                null);
        }
    }
}
