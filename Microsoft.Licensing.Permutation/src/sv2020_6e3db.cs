/// <summary>
/// Feature lock that counts as held while it has a session. Release passes the feature name,
/// license key and count to session.quc and then detaches, so Release and Dispose do nothing after
/// the first call.
/// </summary>
internal class sv2020_6e3db : sJ2020_6e3db, Microsoft.Licensing.IFeatureLock, Microsoft.Licensing.IFeatureLockData, System.IDisposable
{
    private sH2020_6e3db session;

    public sv2020_6e3db(sY2020_6e3db data, sH2020_6e3db session) : base(data)
    {
        this.session = session;
    }

    public bool IsLockValid
    {
        get
        {
            // Valid only while held and while the session reports itself valid.
            return this.IsHeld && this.session.IsValid();
        }
    }

    public void Release()
    {
        if (!this.IsHeld)
        {
            return;
        }
        this.session.quc(base.FeatureName, base.LicenseKey, base.Count);
        this.Detach();
    }

    public void Dispose()
    {
        this.Release();
    }

    private bool IsHeld
    {
        get
        {
            return this.session != null;
        }
    }

    private void Detach()
    {
        this.session = null;
    }
}
