using Microsoft.Licensing;

internal class UH2020_6e3db : Ek2020_6e3db
{
    private byte[] data;
    private byte[] secondaryData;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public UH2020_6e3db()
    {
        data = new byte[0];
        secondaryData = null;
    }
    
    private static bool IsNullOrEmpty(byte[] value)
    {
        return ((value == null) 
                    || (value.Length == 0));
    }
    
    public override void ybu(Ee2020_6e3db writer)
    {
        writer.geu(data);
    }

    public override void ybt(EG2020_6e3db reader)
    {
        data = reader.sap();
    }
    
    private static void XorAt(byte[] buffer, int index, byte mask)
    {
        buffer[index] = ((byte)((buffer[index] ^ mask)));
    }
}
