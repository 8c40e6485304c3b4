/// <summary>
/// Fixed-size array of LH2020_6e3db values, sized by the constructor count. The setter stores
/// value.upa() rather than the value itself, and hoi returns upa() of the stored item. The indexer
/// getter returns the stored item unchanged.
/// </summary>
internal class Ep2020_6e3db
{
    private readonly LH2020_6e3db[] items;

    internal Ep2020_6e3db(int count)
    {
        this.items = new LH2020_6e3db[count];
    }

    [System.Runtime.CompilerServices.IndexerName("kel")]
    public LH2020_6e3db this[int nIndex]
    {
        get
        {
            LH2020_6e3db item = this.items[nIndex];
            return item;
        }
        set
        {
            LH2020_6e3db item = value.upa();
            this.items[nIndex] = item;
        }
    }

    internal LH2020_6e3db hoi(int index)
    {
        LH2020_6e3db item = this.items[index];
        return item.upa();
    }
}
