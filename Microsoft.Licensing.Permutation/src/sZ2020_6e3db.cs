/// <summary>
/// Base for stores saved as one binary value in the shared storage; subclasses supply the value
/// name through GetRegValue, and the data is read under an empty key name and written back the same
/// way.
/// </summary>
internal abstract class sZ2020_6e3db : oG2020_6e3db
{
    private readonly sd2020_6e3db storage;

    protected const string npv = "165";

    internal sZ2020_6e3db(sd2020_6e3db storage)
    {
        if (storage == null)
        {
            throw new System.ArgumentNullException();
        }
        this.storage = storage;
    }

    public override Microsoft.Licensing.LicenseStoreState State
    {
        get
        {
            // A storage that fails sum() reports AccessDenied before the base state is consulted.
            if (!this.storage.sum())
            {
                return Microsoft.Licensing.LicenseStoreState.AccessDenied;
            }
            return base.State;
        }
    }

    protected override Ue2020_6e3db LoadParamsImpl()
    {
        string regValue = this.GetRegValue();
        byte[] data = this.storage.jvj(string.Empty, regValue);
        // Missing data gives a new empty parameter set rather than null.
        if (data != null)
        {
            return new Ue2020_6e3db(data);
        }
        return new Ue2020_6e3db();
    }

    protected override void StoreParamsImpl(Ue2020_6e3db oParams)
    {
        string regValue = this.GetRegValue();
        byte[] value = oParams.bkb();
        this.storage.jvl(string.Empty, regValue, value);
    }

    protected abstract string GetRegValue();
}
