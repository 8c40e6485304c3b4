/// <summary>
/// wae wraps a su2020_6e3db in a new instance's source field, leaving tag null.
/// </summary>
internal class Eu2020_6e3db
{
    private object source;
    private object tag;

    internal static Eu2020_6e3db wae(su2020_6e3db value)
    {
        return new Eu2020_6e3db() {source = (object) value};
    }
}
