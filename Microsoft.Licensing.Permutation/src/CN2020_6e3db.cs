/// <summary>
/// Base for store providers; akb defaults to the same stores as sqn.
/// </summary>
internal abstract class CN2020_6e3db
{
    public abstract oG2020_6e3db[] sqn();

    public virtual oG2020_6e3db[] akb()
    {
        return this.sqn();
    }

    protected CN2020_6e3db()
    {
    }
}
