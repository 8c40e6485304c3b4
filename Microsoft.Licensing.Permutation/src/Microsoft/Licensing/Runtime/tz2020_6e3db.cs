/*
 * Describes one argument or local: thg is its slot number in the frame's slot table and thh is a
 * type token resolved through pbw. Handle reads the two as consecutive Int32 values, slot first.
 */
namespace Microsoft.Licensing.Runtime
{
sealed class tz2020_6e3db : VersionedSerializable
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

    public override void Handle(BinaryObjectReader bnk)
    {
        muf = bnk.ReadInt32();
        mug = bnk.ReadInt32();
    }
}
}
