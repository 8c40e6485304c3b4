namespace Microsoft.Licensing.Runtime
{
/// <summary>
/// Slot descriptor: a slot number paired with a type token, read in that order.
/// </summary>
sealed class tz2020_6e3db : Eh2020_6e3db
{
    int muf;
    int mug;

    public tz2020_6e3db()
    {
    }
    public tz2020_6e3db(int acq, int acr)
    {
        muf = acq;
        mug = acr;
    }

    public int thg
    {
        get { return muf; }
    }
    public int thh
    {
        get { return mug; }
    }

    public override void ybt(EG2020_6e3db bnk)
    {
        muf = bnk.sax();
        mug = bnk.sax();
    }
}
}
