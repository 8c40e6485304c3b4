/// <summary>
/// Store provider for StringLicense stores, which need no storage.
/// </summary>
internal class sa2020_6e3db : CN2020_6e3db
{
    private sO2020_6e3db store;
}
