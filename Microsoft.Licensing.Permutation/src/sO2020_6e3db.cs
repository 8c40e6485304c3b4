/// <summary>
/// StringLicense store that keeps its parameters only in memory.
/// </summary>
internal class sO2020_6e3db : oG2020_6e3db
{
    internal const string npr = "7C2F5D8128";
    private Ue2020_6e3db storedParams;

    public override Microsoft.Licensing.LicenseStoreType StoreType
    {
        get
        {
            return Microsoft.Licensing.LicenseStoreType.StringLicense;
        }
    }

    protected override Ue2020_6e3db LoadParamsImpl()
    {
        if (this.storedParams != null)
        {
            return this.storedParams;
        }
        // Until StoreParamsImpl has run, each load returns a new empty Ue2020_6e3db, so edits to
        // it are lost unless they are stored.
        return new Ue2020_6e3db();
    }

    protected override void StoreParamsImpl(Ue2020_6e3db oParams)
    {
        this.storedParams = oParams;
    }
}
