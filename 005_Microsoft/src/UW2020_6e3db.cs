using MsUtil=Microsoft.Licensing.Utils;


internal sealed class UW2020_6e3db : Ek2020_6e3db
{
    private string itemName;
    private string itemValue;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    public UW2020_6e3db()
    {
    }
    
    public UW2020_6e3db(string name, string value)
    {
        itemName = name;
        itemValue = value;
    }
    
    public UW2020_6e3db(byte[] data)
    {
        this.wff(data);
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
        itemValue = reader.sav();
        reader.sao();
    }
}
