/// <summary>
/// Store provider for SubmittedLock stores, holding the shared storage.
/// </summary>
internal class sA2020_6e3db : CN2020_6e3db
{
    private readonly sd2020_6e3db storage;
    private si2020_6e3db store;

    public sA2020_6e3db(sd2020_6e3db storage)
    {
        this.storage = storage;
    }
}
