/*
 * Holds a name and a string value, serialized as a version header and a blob with the name first
 * and then the value. Handle reads them back in the same order.
 */
using MsUtil=Microsoft.Licensing.Utils;


internal sealed class UW2020_6e3db : SerializableBase
{
    private string itemName;
    private string itemValue;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    public UW2020_6e3db()
    {
    }
    
    /// <summary>
    /// The name can be set only through this constructor or by deserialization; the value also has
    /// a setter.
    /// </summary>
    public UW2020_6e3db(string name, string value)
    {
        itemName = name;
        itemValue = value;
    }
    
    /// <summary>
    /// Fills both fields from serialized bytes at construction.
    /// </summary>
    public UW2020_6e3db(byte[] data)
    {
        this.DeserializeFromBytes(data);
    }
    
    public string uud
    {
        get
        {
            return itemName;
        }
    }
    
    public string uue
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
        itemValue = reader.ReadString();
        reader.EndBlob();
    }
}
