/// <summary>
/// Read-only IFeatureLockData view over an sY2020_6e3db record; each property reads straight
/// through to it.
/// </summary>
internal class sJ2020_6e3db : Microsoft.Licensing.IFeatureLockData
{
    private readonly sY2020_6e3db data;

    public sJ2020_6e3db(sY2020_6e3db data)
    {
        this.data = data;
    }

    public string FeatureName
    {
        get
        {
            return this.data.wgb;
        }
    }

    public string LicenseKey
    {
        get
        {
            return this.data.wfy;
        }
    }

    public uint Count
    {
        get
        {
            return this.data.wgc;
        }
    }

    /// <summary>
    /// Returns the wrapped record itself, not a copy.
    /// </summary>
    internal sY2020_6e3db rgp()
    {
        return this.data;
    }
}
