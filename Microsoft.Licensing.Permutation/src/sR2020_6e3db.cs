/// <summary>
/// Store provider for ClientId stores, holding the shared storage.
/// </summary>
internal class sR2020_6e3db : CN2020_6e3db
{
    private readonly sd2020_6e3db storage;
    private CY2020_6e3db store;

    public sR2020_6e3db(sd2020_6e3db storage)
    {
        this.storage = storage;
    }
}
