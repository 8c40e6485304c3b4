/// <summary>
/// Base for entries in a licence item table; each entry deserialises itself from the reader.
/// </summary>
internal abstract class LicenseItem : EK2020_6e3db {
    public abstract void ybt(EG2020_6e3db reader);
    protected LicenseItem() {
    }
}
