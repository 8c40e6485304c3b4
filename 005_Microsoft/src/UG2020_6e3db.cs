using MsUtil=Microsoft.Licensing.Utils;


internal class UG2020_6e3db : Ek2020_6e3db
{
    
    private string itemName;
    private uint itemValue;
    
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
    
    public override void ybu(Ee2020_6e3db writer)
    {
        this.bjv(writer);
        writer.ger();
        writer.gex(itemName);
        writer.gex(itemValue);
        writer.ges();
    }
    
    public override void ybt(EG2020_6e3db reader)
    {
        this.wfh(reader);
        reader.sam();
        itemName = reader.sav();
        itemValue = reader.sba();
        reader.sao();
    }
}
