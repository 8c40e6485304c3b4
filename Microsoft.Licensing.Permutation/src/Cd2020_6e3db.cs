/*
 * Read-only collection of feature lock data, looked up by position or by feature name, built on
 * the EN2020_6e3db base from the given items.
 */
using Microsoft.Licensing.Utils;
internal class Cd2020_6e3db : EN2020_6e3db<Microsoft.Licensing.IFeatureLockData>, Microsoft.Licensing.IFeatureLockDataCollection, System.Collections.Generic.ICollection<Microsoft.Licensing.IFeatureLockData>, System.Collections.Generic.IEnumerable<Microsoft.Licensing.IFeatureLockData>, System.Collections.IEnumerable
{
    public Cd2020_6e3db(System.Collections.Generic.IEnumerable<Microsoft.Licensing.IFeatureLockData> items) : base(items)
    {
    }

    public Microsoft.Licensing.IFeatureLockData this[int index]
    {
        get
        {
            return base.ItemAtIndex(index);
        }
    }

    public Microsoft.Licensing.IFeatureLockData this[string name]
    {
        get
        {
            // Name lookup matches against each item's FeatureName through the base ItemForName.
            return base.ItemForName(name, (Microsoft.Licensing.IFeatureLockData item) => item.FeatureName);
        }
    }

    public bool Contains(string name)
    {
        // Treats a null result from the name lookup as absent.
        return this[name] != null;
    }
}
