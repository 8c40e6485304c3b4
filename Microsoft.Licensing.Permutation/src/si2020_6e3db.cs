/// <summary>
/// SubmittedLock store whose StoreId is always the constant npt, so the store table holds at most
/// one store under that id; it is saved under the value name "NoLockData".
/// </summary>
internal class si2020_6e3db : sZ2020_6e3db
{
    private const string DataName = "NoLockData";
    internal const string npt = "B0A7B6298308";

    public si2020_6e3db(sd2020_6e3db storage) : base(storage)
    {
    }

    public override Microsoft.Licensing.LicenseStoreType StoreType
    {
        get
        {
            return Microsoft.Licensing.LicenseStoreType.SubmittedLock;
        }
    }

    public override string StoreId
    {
        get
        {
            return si2020_6e3db.npt;
        }
    }

    protected override string GetRegValue()
    {
        return si2020_6e3db.DataName;
    }
}
