/*
 * Holds a named unsigned 32-bit value and serializes it as a version header followed by a blob
 * holding the name and then the value. Handle reads the same fields in the same order, so Process
 * and Handle must change together.
 */
using MsUtil=Microsoft.Licensing.Utils;


internal class UG2020_6e3db : SerializableBase
{
    
    private string itemName;
    private uint itemValue;
    
    /// <summary>
    /// The defaults give an empty name and zero, so a default instance writes an empty name rather
    /// than null.
    /// </summary>
    public UG2020_6e3db()
    {
        itemName = string.Empty;
        itemValue = ((uint)(0));
    }
    
    internal UG2020_6e3db(string name, uint value)
    {
        itemName = name;
        itemValue = value;
    }
    
    public string rsk
    {
        get
        {
            return itemName;
        }
        set
        {
            itemName = value;
        }
    }
    
    public uint rsl
    {
        get
        {
            return itemValue;
        }
        set
        {
            itemValue = value;
        }
    }
    
    public override void Process(BinaryObjectWriter writer)
    {
        this.WriteVersion(writer);
        writer.BeginBlob();
        writer.WriteValue(itemName);
        writer.WriteValue(itemValue);
        writer.EndBlob();
    }
    
    public override void Handle(BinaryObjectReader reader)
    {
        this.ReadVersion(reader);
        reader.ReadBlob();
        itemName = reader.ReadString();
        itemValue = reader.ReadUInt32();
        reader.EndBlob();
    }
}
