/*
 * Wraps a byte array whose only serialized form is the array itself, with no version header or
 * blob around it. Handle replaces the array with whatever the reader returns.
 */
using Microsoft.Licensing;

internal class UH2020_6e3db : SerializableBase
{
    private byte[] data;
    private byte[] secondaryData;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public UH2020_6e3db()
    {
        // Starts as an empty array rather than null, so Process on a fresh instance writes a
        // zero-length array.
        data = new byte[0];
        secondaryData = null;
    }
    
    private static bool IsNullOrEmpty(byte[] value)
    {
        return ((value == null) 
                    || (value.Length == 0));
    }
    
    public override void Process(BinaryObjectWriter writer)
    {
        writer.WriteByteArray(data);
    }

    public override void Handle(BinaryObjectReader reader)
    {
        data = reader.ReadByteArray();
    }
    
    private static void XorAt(byte[] buffer, int index, byte mask)
    {
        buffer[index] = ((byte)((buffer[index] ^ mask)));
    }
}
